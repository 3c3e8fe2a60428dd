/*
 * Plays a legacy Animation clip and a sound when a notification arrives, then posts a follow-up
 * notification after the clip's length has passed. Each entry registers its listen event in Awake
 * and unregisters it in OnDestroy, all pointing at Play.
 */
using UnityEngine;


[System.Serializable]
public class AnimationPlayData
{
	public string listenNotifyEvent;
	public string postNotifyEvent;
	public string animName;
	public string audioName;
	public Animation anim;
	public bool destroyOnPost;
}

public class Animation_ListenPlayAndPost : MonoBehaviour {
	
	public AnimationPlayData[] playData;
	private void Awake()
	{
		foreach(var apd in playData)
		{
			MyNotificationCenter.GetInstance().RegisterObserver(apd.listenNotifyEvent,Play);
		}
	}

	private void OnDestroy()
	{
		foreach(var apd in playData)
		{
			MyNotificationCenter.GetInstance().RemoveObserver(apd.listenNotifyEvent,Play);
		}
	}

	private void Play(NotifyEvent evt)
	{
		foreach(var apd in playData)
		{
			if(evt.Type == apd.listenNotifyEvent)
			{
				apd.anim.Play(apd.animName);
				{
					Singleton<AudioManager>.Instance.PlayEffect(apd.audioName);
				}
				//动画播放完毕后执行回调
				Singleton<WaitToDoSomething>.Instance.DoThis(apd.anim.GetClip(apd.animName).length,()=>{
					if(apd.destroyOnPost)
					{
						Object.DestroyObject(gameObject);
						OnDestroy();
					}
					MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(apd.postNotifyEvent,gameObject));
				});
				break;
			}
		}
	}
}
