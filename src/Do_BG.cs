/*
 * Picks one of five backgrounds at random and gives every child sprite a matching translucent icon
 * taken from the same array, five slots later.
 */
using UnityEngine;
using UnityEngine.UI;
public class Do_BG : MonoBehaviour
{

    // Start is called before the first frame update
    private SpriteRenderer bg;
    public Sprite[] do_bg;
    void Start()
    {
        bg = GetComponent<SpriteRenderer>();
        SetBg();
    }

    public void SetBg()
    {
        // Integer Random.Range leaves out the upper bound, so v is 0 to 4 and do_bg must hold at
        // least ten sprites.
        int v = UnityEngine.Random.Range(0, 5);
        bg.sprite = do_bg[v];
        // Each case passes v + 5; for example, v = 2 shows do_bg[2] behind and do_bg[7] on the
        // children.
        switch (v)
        {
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
    
    public void SetIcon(int j)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            SpriteRenderer sr = transform.GetChild(i).GetComponent<SpriteRenderer>();
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0.4f);
            sr.sprite = do_bg[j];
        }
    }
    public void DelBg()
    {
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
