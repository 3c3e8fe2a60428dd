/*
 * A peel step with no drag of its own. When a FOG_REMOVE notification arrives, it optionally
 * records its tag through DataManager and posts postNotifyEvent with itself. The Animator shows
 * state 0 from Start and state 1 on disappearNotifyEvent, and FinishedCut destroys the object.
 */
using UnityEngine;

public class PeelFood : MonoBehaviour {

    public string disappearNotifyEvent;
    public string postNotifyEvent;

    public Animator animator;

    public bool isSave;

	// Use this for initialization
	void Awake () {
        MyNotificationCenter.GetInstance().RegisterObserver(disappearNotifyEvent, Disappear);
        MyNotificationCenter.GetInstance().RegisterObserver("FOG_REMOVE", PeelOff);
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver(disappearNotifyEvent, Disappear);
        MyNotificationCenter.GetInstance().RemoveObserver("FOG_REMOVE", PeelOff);
    }

    void Start()
    {
        animator.SetInteger("state", 0);
    }

    void Disappear(NotifyEvent evt)
    {
        animator.SetInteger("state", 1);
    }

    void PeelOff(NotifyEvent evt)
    {
        if (isSave)
        {
            Singleton<DataManager>.Instance.AddSkyFood(this.tag);
        }
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postNotifyEvent, gameObject));
    }

    public void FinishedCut()
    {
        DestroyObject(gameObject);
    }
}
