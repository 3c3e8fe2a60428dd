using UnityEngine;

/// <summary>
/// Plain data class holding an event name and two objects.
/// </summary>
public class FoodMake_Notify
{
    public string notifyName;
    public GameObject objClose;
    public GameObject objOpen;
}

/// <summary>
/// Behaviour-less component; it holds no state and reacts to nothing.
/// </summary>
public class FoodMake_Manager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
