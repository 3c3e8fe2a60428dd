using UnityEngine;


public class Li_Line : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Removes the segment's collider on hoop contact, so later physics ignores that piece.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "hoop")
        {
            Destroy(GetComponent<BoxCollider2D>());
        }
    }
}
