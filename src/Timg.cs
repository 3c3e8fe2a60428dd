using UnityEngine;

/// <summary>
/// Hides its object once settime has elapsed and rearms the timer, so it can be shown again.
/// </summary>
public class Timg : MonoBehaviour
{
    private float time = 0;
    public float settime = 1f;
    
	// Start is called before the first frame update
    void Start()
    {
        time = settime;
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        if (time < 0.1f)
        {
            this.gameObject.SetActive(false);
            time = settime;
        }
    }
}
