/*
 * Marks a dumbbell end that overlaps a "target" collider: a sound on entry, a green tint while
 * inside, and white again on exit.
 */
using UnityEngine;

public class Do_dumbbell1 : MonoBehaviour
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
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "target")
        {
            Singleton<AudioManager>.Instance.PlayEffect("哑铃一端触发");
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "target")
        {
            sprite.color = Color.white;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "target")
        {
            // Set on stay rather than on enter, so the tint is applied again on each step while
            // overlapping.
            sprite.color = Color.green;
        }
    }
}
