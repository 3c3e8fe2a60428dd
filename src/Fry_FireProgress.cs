/*
 * Holds the current fire level for frying, shown as a row of images, and lets the buttons raise or
 * lower it by one. A change is accepted only while Fry_Progress is waiting at a phase that needs a
 * fire change. The new level is then passed to Fry_Progress.FireSize and announced with ADD_FIRE
 * or REDUCE_FIRE.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fry_FireProgress : Singleton<Fry_FireProgress> {

	public Image[] imgs;
	int fireSize;
	public int maxFireSize = 5;
	public int startFireSize = 3;

	void Start () {
		fireSize = startFireSize;
		ShowFireSize ();
	}

	void Update () {
	}

	public int GetFireSize()
	{
		return fireSize;
	}

	public void AddFire()
	{
		Singleton<AudioManager>.Instance.PlayEffect ("按钮");
		if (!Singleton<Fry_Progress>.Instance.IsWait ())
			return;
		
		if (!Singleton<Fry_Progress>.Instance.IsNeedChangeFire ()) 
		{
			return;
		}
		fireSize++;
		// The level is clamped to 0..maxFireSize, but the notification is still posted at a bound
		// even when the level did not change.
		fireSize = fireSize > maxFireSize ? maxFireSize : fireSize;
		ShowFireSize ();
		Singleton<Fry_Progress> .Instance.FireSize (fireSize);

		MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("ADD_FIRE",gameObject));
	}

	public void ReduceFire()
	{
		Singleton<AudioManager>.Instance.PlayEffect ("按钮");
		if (!Singleton<Fry_Progress>.Instance.IsWait ())
			return;
		
		if (!Singleton<Fry_Progress>.Instance.IsNeedChangeFire ()) 
		{
			return;
		}
		fireSize--;
		fireSize = fireSize <= 0 ? 0 : fireSize;
		ShowFireSize ();
		Singleton<Fry_Progress> .Instance.FireSize (fireSize);
		MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("REDUCE_FIRE",gameObject));
	}

	void ShowFireSize()
	{
		// imgs needs at least maxFireSize entries; the first fireSize images are shown and the
		// rest are hidden.
		for (int i = 0; i < maxFireSize; i++) 
		{
			if (i < fireSize) {
				imgs [i].gameObject.SetActive (true);
			} else 
			{
				imgs [i].gameObject.SetActive (false);
			}
		}
	}

}
