using UnityEngine;

/// <summary>
/// Destroys its own object after time seconds, minus the 0.1 second margin.
/// </summary>
public class Li_TX : MonoBehaviour
{
    public float time = 5;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        if (time < 0.1f)
        {
            Destroy(gameObject);//删除自己
        }
    }
}
