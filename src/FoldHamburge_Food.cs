/*
 * A hamburger ingredient that is dragged onto its slot in the stack. FoldHamburge_Manager decides
 * which food is current: IsRight returns that food's slot object, or null for any other food. On
 * SIGN_FOOD, the current food marks itself with isSign and shows a tap tip. sortingOrder is raised
 * by 2 while the food is held and by 1 after release. A drop on the slot moves the food to the
 * slot during wait, then calls NextFood.
 */
using UnityEngine;

public class FoldHamburge_Food : Common_Item
{
    /// <summary>
    /// True only while this food is the one the manager is waiting for; it decides whether the tip
    /// is shown, closed, or moved back to originPos.
    /// </summary>
    private bool isSign;
    private int originOrder;
    private void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("SIGN_FOOD", IsMyself);
    }
    private void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("SIGN_FOOD", IsMyself);
    }
    // Use this for initialization
    void Start()
    {
        originPos = transform.position;
        state = State.idle;
        originOrder = GetComponent<SpriteRenderer>().sortingOrder;
    }
    void IsMyself(NotifyEvent evt)
    {
        if (Singleton<FoldHamburge_Manager>.Instance.IsRight(gameObject) != null)
        {
            isSign = true;
            Singleton<Tips_Touch>.Instance.ShowClick(transform.position);
        }
    }
    public override void OnHitEnter(Collider2D collision)
    {
        // objHit is only set when this food is the current one, so a wrong food touching a slot
        // gets null.
        objHit = Singleton<FoldHamburge_Manager>.Instance.IsRight(gameObject);
    }
    public override void OnHitExit(Collider2D collision)
    {
        objHit = null;
    }

    public override void TouchDown()
    {
        base.TouchDown();
        GetComponent<SpriteRenderer>().sortingOrder = originOrder + 2;
        if (isSign)
        {
            Singleton<Tips_Touch>.Instance.Close();
            // The manager answers this by showing the tip on the slot this food belongs to.
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("TOUCH_HAMBURGE_FOOD", gameObject));
        }
    }
    public override void TouchUpOnHit()
    {
        state = State.wait;
        Singleton<AudioManager>.Instance.PlayEffect("叠汉堡");
        GetComponent<SpriteRenderer>().sortingOrder = originOrder + 1;
        if (isSign)
        {
            Singleton<Tips_Touch>.Instance.Close();
        }
    }
    public override void TouchUp()
    {
        base.TouchUp();
        GetComponent<SpriteRenderer>().sortingOrder = originOrder + 1;
        if (isSign)
        {
            Singleton<Tips_Touch>.Instance.ShowClick(originPos);
        }
    }
    public override void Idle()
    {
        base.Idle();
        GetComponent<SpriteRenderer>().sortingOrder = originOrder;
    }
    public override void UpdateWait()
    {
        Vector2 curPos = transform.position;
        Vector2 destPos = objHit.transform.position;
        // The food moves toward the slot at 5 units per second. The distance is checked on the
        // position from before this frame's step, so arrival is seen one frame after the food
        // reaches the slot.
        transform.position = Vector2.MoveTowards(curPos, destPos, Time.deltaTime * 5);
        if ((curPos - destPos).magnitude <= 0.01f)
        {
            isSign = false;
            transform.position = objHit.transform.position;
            GetComponent<SpriteRenderer>().sortingOrder = originOrder;
            Singleton<FoldHamburge_Manager>.Instance.NextFood();
            // Turning off the collider and setting disable keeps a placed food from being dragged
            // again; NextFood then signals the next food, or ends the game.
            objTouch.GetComponent<Collider2D>().enabled = false;
            state = State.disable;
        }
    }
}
