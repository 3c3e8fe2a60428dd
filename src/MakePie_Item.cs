/*
 * A piece of pie filling that flies to the object given to MoveTo at 15 units per second. On
 * arrival it snaps into place, plays a sound and posts MAKE_PIE_ADD_FOOD once. Any MAKE_PIE_START
 * notification destroys it.
 */
using UnityEngine;

public class MakePie_Item : MonoBehaviour
{
    private GameObject objDest;
    private bool onDest;
    private void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("MAKE_PIE_START", Destory);
    }
    private void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("MAKE_PIE_START", Destory);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Nothing moves until MoveTo sets a target; onDest makes the arrival notification fire
        // once per MoveTo call.
        if (!onDest && objDest != null)
        {
            Vector2 curPos = transform.position;
            Vector2 destPos = objDest.transform.position;
            transform.position = Vector2.MoveTowards(curPos, destPos, Time.deltaTime * 15);
            // The distance is measured from the position before this frame's step, so arrival is
            // seen one frame after the piece reaches the target.
            if ((curPos - destPos).magnitude <= 0.01f)
            {
                transform.position = destPos;
                onDest = true;
                Singleton<AudioManager>.Instance.PlayEffect("摆1");
                MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("MAKE_PIE_ADD_FOOD", gameObject));
            }
        }
    }
    void Destory(NotifyEvent evt)
    {
        DestroyObject(gameObject);
    }
    public void MoveTo(GameObject obj)
    {
        objDest = obj;
        onDest = false;
    }
}
