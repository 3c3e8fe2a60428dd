/*
 * Runs the cooking timeline. Once every dumpling is placed and the fire is opened, progress grows
 * with time and is drawn by cropping img's sprite width. phaseData lists checkpoints by progress,
 * and at each one cooking pauses until the fire level equals the phase's fireSize and, for a phase
 * with a soy prefab, until Fry_NextPhase arrives. FinishedCurPhase resumes cooking toward the next
 * checkpoint. Reaching maxProgress after the last checkpoint posts CLOSE_FIRE and GAME_FINISHED.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FryPhaseData
{
	public GameObject obj;
	public GameObject prefSoy;
	public Sprite sprite;
	public int fireSize;
	public float progress;
}

public class Fry_Progress : Singleton<Fry_Progress> {
	public Image img;
	public float maxProgress;
	public GameObject objTips;
	public Image imgTips;
	public FryPhaseData[] phaseData;
	public bool IsFry;

	private bool _isPlayAudioEffect;
	private Sprite _sprite;

	/// <summary>
	/// Dumplings still to place; SetupDumpling counts it down, and reaching zero moves to idle so
	/// the fire can be opened.
	/// </summary>
	public int dumplingCount = 4;
	/// <summary>
	/// Set by Fry_NextPhase and cleared when a phase finishes; together with isFireRight it decides
	/// when a soy phase is complete.
	/// </summary>
	private bool isAddSoy = false;
	private bool isFireRight = false;

	public float frySpeed = 1;
	/// <summary>
	/// Starts at disable, the enum's first value, so OpenFire is ignored until all dumplings are
	/// placed.
	/// </summary>
	State state;
	float curProgress = 0;
	int index = 0;

	void Awake()
	{
		MyNotificationCenter.GetInstance ().RegisterObserver ("Fry_NextPhase", NextPhase);
	}

	void Start () {
		ResetTexture ();
		for (int i = 0; i < phaseData.Length; i++) 
		{
			Vector2 v2 = phaseData[i].obj.transform.localPosition;
			// Places each phase marker along the bar at x = (progress / maxProgress - 0.45) ×
			// texture width; for example, progress 50, maxProgress 100 and width 400 give x = 20.
			v2.x = (phaseData[i].progress / maxProgress - 0.45f) * img.sprite.texture.width;
			phaseData[i].obj.transform.localPosition = v2;
		}

		if (dumplingCount == 0) 
		{
			MyNotificationCenter.GetInstance ().PostNotification (new NotifyEvent ("Set_FryFood_Over", gameObject));
			state = State.idle;
			var tempObj = GameObject.Find ("OpenFire");
			if (tempObj != null) 
			{
				Singleton<Tips_Touch>.Instance.ShowFinger (tempObj.transform.position + Vector3.up, 0);
			}
		}

		Singleton<SushiMakeTimer>.Instance.StartTimer ();
		Singleton<SceneLoader>.Instance.ShowScene ();
	}

	void OnDestroy()
	{
		MyNotificationCenter.GetInstance ().RemoveObserver ("Fry_NextPhase", NextPhase);
	}

	void NextPhase(NotifyEvent evt)
	{
		isAddSoy = true;

		// If the fire already matched, the soy was the last requirement, so the phase finishes
		// now; during cooking, the flag lets FireSize finish the phase as soon as its checkpoint
		// arrives.
		if (isFireRight) 
		{
			FinishedCurPhase ();
		}
		else if (state == State.cooking)
		{
			UpdateCooking ();
		}
	}

	void Update () {
		switch (state) 
		{
		case State.cooking:
			UpdateCooking ();
			break;
		}
	}

	void UpdateCooking()
	{
		// Progress rises by frySpeed per second, capped at maxProgress.
		curProgress += Time.deltaTime * frySpeed;
		curProgress = curProgress > maxProgress ? maxProgress : curProgress;
		ResetTexture ();

		if (index < phaseData.Length) {

			var curPhase = phaseData[index];
			if (curProgress >= curPhase.progress) {
				Debug.Log("等待进行操作" + curPhase.fireSize);
				if (curPhase.sprite != null) {
					objTips.SetActive (true);
					Singleton<AudioManager>.Instance.PlayEffect ("提示");
					imgTips.sprite = curPhase.sprite;
					imgTips.SetNativeSize ();

					// The finger points at one of two fixed positions, depending on whether the
					// current fire is above the phase's target.
					if (Singleton<Fry_FireProgress>.Instance.GetFireSize() > curPhase.fireSize) 
					{
						Singleton<Tips_Touch>.Instance.ShowFinger (new Vector2 (5.1f, -0.2f), 0);
					} 
					else 
					{
						Singleton<Tips_Touch>.Instance.ShowFinger (new Vector2 (5.1f, 3.75f), 0);
					}
				}

				// Setting wait before calling FireSize lets a phase whose fire already matches and
				// that needs no soy finish without any player action.
				state = State.wait;
				FireSize(Singleton<Fry_FireProgress>.Instance.GetFireSize());
				if (curPhase.prefSoy != null) {
					Debug.Log ("创建" + curPhase.prefSoy.name);
					var go = GameObject.Instantiate (curPhase.prefSoy);
				}

			}
		}
		else if(curProgress >= maxProgress)
		{
			// Runs only after every checkpoint has been passed, and ends the game once progress is
			// full.
			Debug.Log ("完成");
			state = State.finished;
			MyNotificationCenter.GetInstance ().PostNotification (new NotifyEvent ("CLOSE_FIRE", gameObject));
			MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED",gameObject));
			Singleton<AudioManager>.Instance.StopEffect("煎");
			Debug.Log ("停止煎的音效");

		}

	}

	public void SetupDumpling()
	{
		dumplingCount--;
		if (dumplingCount <= 0) 
		{
			MyNotificationCenter.GetInstance ().PostNotification (new NotifyEvent ("Set_FryFood_Over", gameObject));
			state = State.idle;
			var tempObj = GameObject.Find ("OpenFire");
			if (tempObj != null) 
			{
				Singleton<Tips_Touch>.Instance.ShowFinger (tempObj.transform.position + Vector3.up, 0);
			}
		}
	}

	public void OpenFire()
	{
		Singleton<AudioManager>.Instance.PlayEffect ("点击煤气炉声音");
		if (state != State.idle)
			return;

		if (IsFry) 
		{
			if (!_isPlayAudioEffect) 
			{
				Debug.Log ("煎音效");
				Singleton<AudioManager>.Instance.PlayEffect ("煎", true);
				_isPlayAudioEffect = true;
			}
		} 
		else 
		{
			Debug.Log ("煮音效");
		}

		state = State.cooking;
		Singleton<Tips_Touch>.Instance.Close ();
		MyNotificationCenter.GetInstance ().PostNotification (new NotifyEvent ("OPEN_FIRE", gameObject));
	}

	public float GetProgress()
	{
		return curProgress / maxProgress;
	}


	public bool IsWait()
	{
		return state == State.wait ? true : false;
	}

	/// <summary>
	/// Indexes phaseData directly; it is only meaningful while index is below phaseData.Length, as
	/// it is while waiting at a checkpoint.
	/// </summary>
	public bool IsNeedChangeFire()
	{
		return phaseData [index].sprite != null;
	}

	/// <summary>
	/// A matching level sets disable, which stops Update from cooking until FinishedCurPhase
	/// restores cooking; a non-matching level leaves the state unchanged.
	/// </summary>
	public void FireSize(float fireSize)
	{
		var curPhase = phaseData [index];
		if (fireSize == curPhase.fireSize) 
		{
			isFireRight = true;
			state = State.disable;

			if (curPhase.prefSoy == null) 
			{
				FinishedCurPhase ();
			}
			else if(isAddSoy)
			{
				FinishedCurPhase ();
			}
		}
	}

	void FinishedCurPhase()
	{
		isAddSoy = false;
		isFireRight = false;
		// Moving index to the next checkpoint and restoring cooking resumes the timeline.
		index++;
		state = State.cooking;
		objTips.SetActive (false);
		Singleton<Tips_Touch>.Instance.Close ();

		Debug.Log (index);

		MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Fry_PhaseFinished",gameObject));
		Singleton<AudioManager>.Instance.PlayEffect ("闪亮1");
	}

	/// <summary>
	/// Crops the shared texture to the progress fraction of its width; for example, width 400 at
	/// progress 25 of 100 gives 100 pixels. The texture stays the same after cropping, so later
	/// calls still see the full width. The previously created sprite is destroyed so only one
	/// cropped sprite is kept.
	/// </summary>
	void ResetTexture()
	{
		var oldTexture = img.sprite.texture;
		float width = oldTexture.width * curProgress / maxProgress;
		float height = oldTexture.height;
		// Keeps the crop at least 1 pixel wide at progress 0 and never wider than the texture.
		width = width <= 0 ? 1 : width;
		width = width >= oldTexture.width ? oldTexture.width : width;
		Sprite newSprite = Sprite.Create (oldTexture, new Rect (0, 0, width, height), new Vector2(0.5f, 0.5f));
		if (_sprite != null)
			Destroy (_sprite);
		_sprite = newSprite;
		img.sprite = newSprite;
		img.SetNativeSize ();
	}

	enum State
	{
		disable,
		idle,
		cooking,
		wait,
		finished
	}
}
