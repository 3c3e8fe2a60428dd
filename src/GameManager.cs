/*
 * On GAME_FINISHED, looks up the selected dish and its phase list and shows the transition to that
 * dish's next scene. If the dish is past phase 0, it zooms the camera, plays a particle effect,
 * records and stops the make timer, and calls Show once the effect ends; otherwise Show runs at
 * once. Show plays the phase animation, advances and saves curPhase, and loads that phase's scene
 * after 2 seconds, or the table scene when all phases are done. EnterCurPhaseScene lets the player
 * skip the wait.
 */
using UnityEngine;
using System.Collections;
using DragonBones;
using System;
using UnityEngine.SceneManagement;

[System.Serializable]
public class DishPhaseData
{
	public string dishName;
	public PhaseData[] phaseData;
}

[System.Serializable]
public class PhaseData
{
	public string sceneName;
	public string animationName;
}

public class GameManager : MonoBehaviour {

	public ParticleSystem ps;
	public UnityArmatureComponent bone;
	public GameObject objGo;
	public DishPhaseData[] phaseData;

	DishPhaseData curDishPhaseData;
	Dish curDish;
	string sceneName;

	Coroutine cor;

	void Awake()
	{
		MyNotificationCenter.GetInstance ().RegisterObserver ("GAME_FINISHED", BiggerCamera);
	}

	void OnDestroy()
	{
		MyNotificationCenter.GetInstance ().RemoveObserver ("GAME_FINISHED", BiggerCamera);
	}

	void BiggerCamera(NotifyEvent evt)
	{
		GameData gameData = Singleton<DataManager>.Instance.GetGameData ();
		curDish = Singleton<DataManager> .Instance.GetDishData (gameData.selectDishName);
		Singleton<GameUI>.Instance.gameObject.SetActive (false);

		if (curDish == null) 
		{

			Debug.Log (gameData.selectDishName + " 菜式为空");
			return;
		}

		for (int i = 0; i < phaseData.Length; i++) 
		{
			if (phaseData [i].dishName == gameData.selectDishName) 
			{
				curDishPhaseData = phaseData [i];
				break;
			}
		}

		if (curDishPhaseData == null) 
		{
			Debug.Log ("菜式数据为空" + curDish.name);
			return;
		}

		if (curDish.curPhase != 0) 
		{

			var cam = Camera.main;
			CameraScale cs = (CameraScale)FindObjectOfType (typeof(CameraScale));
			// Makes sure a CameraScale is present on the main camera before it is scaled.
			if (cs == null)
				cam.gameObject.AddComponent<CameraScale> ();
			Singleton<CameraScale>.Instance.SetDestScale (0.85f, 1);

			Singleton<WaitToDoSomething>.Instance.DoThis (1, delegate 
				{
					ps.Play ();
					Singleton<AudioManager> .Instance .PlayEffect("闪亮1");
					Singleton<WaitToDoSomething>.Instance.DoThis (ps.main.duration + 1, Show);
				});
			
			Singleton<SushiMakeTimer>.Instance.RecordTime ();
			Singleton<SushiMakeTimer>.Instance.StopTimer ();
		} 
		else 
		{
			Show ();
		}
	}

	void Show()
	{
		if (curDish.curPhase == 0) 
		{
			Singleton<UI_ShowAd>.Instance.Show (true);
		}
		objGo.SetActive (true);
		Debug.Log (curDish.curPhase);
		// curPhase counts the phases already entered; with 3 phases, curPhase 3 means all are done
		// and the table scene loads.
		if (curDish.curPhase >= curDishPhaseData.phaseData.Length) 
		{
			Singleton<DataManager> .Instance.SaveGameState (GameState.onGameFinished);
			bone.gameObject.SetActive (false);
			objGo.SetActive (false);
			sceneName = "餐桌";
			cor = StartCoroutine (WaitLoad(2));
		} 
		else 
		{
			Singleton<DataManager> .Instance.SaveGameState (GameState.onGame);
			bone.gameObject.SetActive (true);
			bone.animation.Play (curDishPhaseData.phaseData [curDish.curPhase].animationName, 1);
			sceneName = curDishPhaseData.phaseData [curDish.curPhase].sceneName;

			// Incremented before UpdateDishData saves it, so the next GAME_FINISHED moves on to
			// the following phase.
			curDish.curPhase++;
			cor = StartCoroutine (WaitLoad (2));
		}

		Singleton<DataManager>.Instance.UpdateDishData (curDish);
	}

	public void EnterCurPhaseScene()
	{
		// Stops the pending WaitLoad so the scene is not loaded a second time.
		if (cor != null)
			StopCoroutine (cor);

		Debug.Log("点击过场景音效");
		Singleton<AudioManager>.Instance.PlayEffect ("点击过场景音效");
		bone.gameObject.SetActive (false);
		objGo.SetActive (false);
		Singleton<SceneLoader>.Instance.LoadScene (sceneName);
	}

	IEnumerator WaitLoad(float seconds)
	{
		yield return new WaitForSeconds (seconds);
		bone.gameObject.SetActive (false);
		objGo.SetActive (false);
		Singleton<SceneLoader>.Instance.LoadScene (sceneName);
	}
}
