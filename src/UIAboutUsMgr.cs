/*
 * Wires the About and privacy buttons, which Start finds by scene name, plus the close button.
 * Each plays the button sound: one opens an external web page, and the other two show or hide the
 * scroll view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIAboutUsMgr : MonoBehaviour {

	private Button _btnAboutUs;
	private Button _btnXieYi;
	[SerializeField] private Button _btnClose;
	[SerializeField] private GameObject _goScroll;

	// Use this for initialization
	void Start () {
		_btnAboutUs = GameObject.Find("关于我们").GetComponent<Button>();
		_btnXieYi = GameObject.Find("隐私协议").GetComponent<Button>();

		_btnAboutUs.onClick.AddListener(()=>{
			Singleton<AudioManager>.Instance.PlayEffect("按钮");
			Application.OpenURL("http://zenvator.com/");
		});
		_btnXieYi.onClick.AddListener(()=>{
			Singleton<AudioManager>.Instance.PlayEffect("按钮");
			_goScroll.SetActive(true);
		});
		_btnClose.onClick.AddListener(()=>{
			Singleton<AudioManager>.Instance.PlayEffect("按钮");
			_goScroll.SetActive(false);
		});
	}
}
