/*
 * Maps each of three mini-game buttons to a scene. A click plays the button sound and asks the
 * SceneLoader singleton to load that scene by name; the listeners are attached once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIMiniGameMgr : MonoBehaviour {
	
	[SerializeField] private Button _btnFruit;
	[SerializeField] private Button _btnRotater;
	[SerializeField] private Button _btnSushi;
	private void Start()
	{
		_btnFruit.onClick.AddListener(()=>{
			Singleton<AudioManager>.Instance.PlayEffect("按钮");
			Singleton<SceneLoader>.Instance.LoadScene("FallingFruit");
		});

		_btnRotater.onClick.AddListener(()=>{
			Singleton<AudioManager>.Instance.PlayEffect("按钮");
			Singleton<SceneLoader>.Instance.LoadScene("SuperRotater");
		});
		_btnSushi.onClick.AddListener(()=>{
			Singleton<AudioManager>.Instance.PlayEffect("按钮");
			Singleton<SceneLoader>.Instance.LoadScene("寿司迷宫");
		});
	}
}
