using UnityEngine;
//测试用的
public class dumbbell1 : MonoBehaviour
{

    // Start is called before the first frame update
    private SpriteRenderer sprite;
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// This turns green on entering a "target" and white on leaving. It plays no sound.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "target")
        {
            sprite.color = Color.green;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "target")
        {
            sprite.color = Color.white;
        }
    }
}
