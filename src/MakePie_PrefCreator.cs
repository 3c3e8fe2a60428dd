/*
 * A tap source for pie filling. The listenEventType notification makes it idle and shows a tip on
 * it. A tap spawns prefObj at this position and sends it to objDest through MakePie_Item.MoveTo,
 * then disables the source until the next Ready. MAKE_PIE_START disables it as well.
 */
using UnityEngine;

public class MakePie_PrefCreator : Common_Item
{
    public string listenEventType;
    public GameObject prefObj;
    public GameObject objCheek;
    public GameObject objDest;
    private void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("MAKE_PIE_START", Disable);
        MyNotificationCenter.GetInstance().RegisterObserver(listenEventType, Ready);
    }
    private void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("MAKE_PIE_START", Disable);
        MyNotificationCenter.GetInstance().RemoveObserver(listenEventType, Ready);
    }
    // Use this for initialization
    void Start()
    {
    }

    public override void TouchDown()
    {
        base.TouchDown();
        GameObject obj = GameObject.Instantiate(prefObj);
        obj.transform.position = transform.position;
        // prefObj needs a MakePie_Item component, since GetComponent here is used without a check.
        obj.GetComponent<MakePie_Item>().MoveTo(objDest);
        // One tap gives one piece: the creator stays disabled until its event arrives again.
        state = State.disable;
        Singleton<Tips_Touch>.Instance.Close();
    }
    void Disable(NotifyEvent evt)
    {
        state = State.disable;
    }
    void Ready(NotifyEvent evt)
    {
        originPos = transform.position;
        state = State.idle;
        Singleton<Tips_Touch>.Instance.ShowClick(transform.position);
    }
}
