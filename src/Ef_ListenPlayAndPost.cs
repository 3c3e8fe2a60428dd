/*
 * Plays a particle effect and a sound when a listened notification arrives, then, after the
 * effect's duration plus one second, posts a follow-up notification, disables this component and,
 * if destroyOnPost is set, destroys its GameObject. Awake registers Play for each playData entry's
 * listen event and OnDestroy removes it; Play matches the event type against the entries.
 */
using UnityEngine;
using System;

[System.Serializable]
public class EfPlayData
{
	public string listenNotifyEvent;
	public string postNotifyEvent;
	public string audioName;
	public ParticleSystem ps;
}

public class Ef_ListenPlayAndPost : MonoBehaviour {
	public EfPlayData[] playData;
	public bool destroyOnPost = false;


	void Awake()
	{
		foreach (var epd in playData) 
		{
			MyNotificationCenter.GetInstance ().RegisterObserver (epd.listenNotifyEvent, Play);
		}
	}

	void OnDestroy()
	{
		foreach (var epd in playData) 
		{
			MyNotificationCenter.GetInstance().RemoveObserver (epd.listenNotifyEvent, Play);
		}
	}

	void Play(NotifyEvent evt)
	{
		foreach (var epd in playData) 
		{
			if (evt.Type == epd.listenNotifyEvent) {
				epd.ps.Play ();
				Singleton<AudioManager>.Instance.PlayEffect (epd.audioName);
				Singleton<WaitToDoSomething>.Instance.DoThis (epd.ps.main.duration + 1, delegate {
					MyNotificationCenter.GetInstance ().PostNotification (new NotifyEvent (epd.postNotifyEvent, gameObject));
					this.enabled = false;
					if(destroyOnPost)
					{
						DestroyObject (gameObject);
					}
				});
				// Stops at the first entry whose listen event matches, so later entries with the
				// same event type are not played by this call.
				break;
			}
		}
	}
}
