/*
 * Shows or hides scene objects when notifications arrive. In Awake every entry registers its
 * listen event, and OnDestroy drops it; all of them route to one handler. That handler sets the
 * matching entry's object active or inactive, then posts that entry's follow-up event with this
 * GameObject as sender.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class ActiveSetData
{
	public GameObject obj;
	public string listenNotifyEvent;
	public string postNotifyEvent;
	public bool isActive;
}

public class Active_ListenAndSet : MonoBehaviour
{
	public ActiveSetData[] playData;

	public bool destroyOnPost;

	void Awake()
	{
		foreach(var apd in playData)
		{
			MyNotificationCenter.GetInstance().RegisterObserver(apd.listenNotifyEvent,SetActive);
		}
	}

	void OnDestroy()
	{
		foreach(var apd in playData)
		{
			MyNotificationCenter.GetInstance().RemoveObserver(apd.listenNotifyEvent,SetActive);
		}
	}

	void SetActive(NotifyEvent evt)
	{
		foreach(var apd in playData)
		{
			if(evt.Type == apd.listenNotifyEvent)
			{
				apd.obj.SetActive(apd.isActive);
				if(evt.Type == "Start_BrushOil")
				{
                    Singleton<Tips_Touch>.Instance.ShowFinger(apd.obj.transform.position,0);
                }
				if(evt.Type == "Show_Apple_Tips")
				{
					SpriteRenderer sr = apd.obj.GetComponentInChildren<SpriteRenderer>();
					sr.DOFade(1,0.5f);
					apd.obj.transform.DOShakeScale(0.3f,1,10,90);
				}
				MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(apd.postNotifyEvent,gameObject));
				// Stops at the first match, so later entries that listen to the same event never
				// run.
				break;
			}
		}
	}
}
