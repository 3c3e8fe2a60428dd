using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first tap starts draining at speed per second. Once size is clamped to 0, the log repeats
/// every frame.
/// </summary>
public class UIManager : MonoBehaviour
{
    public float speed = 1f;
    private Scrollbar s;
    private bool b;
    // Start is called before the first frame update
    void Start()
    {
        s = transform.Find("Scrollbar").GetComponent<Scrollbar>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            b = true;
        }
        if(b)
        s.size -= speed * Time.deltaTime;
        if(s.size == 0)
        {
            Debug.Log("时间到了");
        }
    }
    public void AddClovkTime(float time)
    {
        s.size += time;
    }
}
