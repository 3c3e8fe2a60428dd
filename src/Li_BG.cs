/*
 * Picks one of five backgrounds at random at Start and gives every child sprite a matching faded
 * icon from the same array.
 */
using UnityEngine;

public class Li_BG : MonoBehaviour
{
    SpriteRenderer bg;
    public Sprite[] do_bg;
    // Start is called before the first frame update
    void Start()
    {
        bg = GetComponent<SpriteRenderer>();
        SetBg();
    }
    public void SetBg(){
      // The integer Random.Range excludes 5, so i is 0 to 4 and the icon index is i+5. For
      // example, background 2 pairs with sprite 7, so do_bg needs ten entries.
      int i= Random.Range(0,5);
      bg.sprite=do_bg[i];
      switch(i){
        case 0:
        SetIcon(5);
        break;
          case 1:
        SetIcon(6);
        break;
          case 2:
        SetIcon(7);
        break;
          case 3:
        SetIcon(8);
        break;
          case 4:
        SetIcon(9);
        break;
      }


    }
    public void SetIcon(int j){
        for (int i = 0; i < transform.childCount; i++)
        {
            SpriteRenderer a = transform.GetChild(i).GetComponent<SpriteRenderer>();
            a.color = new Color(a.color.r, a.color.g, a.color.b, 0.3f);
            a.sprite=do_bg[j];
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
