/*
 * Drives a two-page menu armature. The Show_Menu notification plays the opening page, and the page
 * buttons play turning clips. Each play attaches a completion listener; based on which clip
 * finished, it plays the matching resting clip, shows or hides the dish groups, then removes
 * itself.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.UI;
using DG.Tweening;

public class MenuMgr : MonoBehaviour {
	
	[SerializeField] private UnityArmatureComponent _menubone;
	[SerializeField] private GameObject _goDish;
	[SerializeField] private GameObject _goDish2;
	[SerializeField] private GameObject _goPageBtn;
	[SerializeField] private Button _btnPrePage;
	[SerializeField] private Button _btnNextPage;
	/// <summary>
	/// Holds 1 or 2; set in Start and switched by the page buttons.
	/// </summary>
	private int _curPage;

	private void Awake()
	{
		MyNotificationCenter.GetInstance().RegisterObserver("Show_Menu",OnShowMenu);
	}

	private void OnDestroy()
	{
		MyNotificationCenter.GetInstance().RemoveObserver("Show_Menu",OnShowMenu);
	}

	private void Start()
	{
		_curPage = 1;

		_btnPrePage.onClick.AddListener(OnBtnPrePageClick);
		_btnNextPage.onClick.AddListener(OnBtnNextPageClick);
	}

	private void OnShowMenu(NotifyEvent evt)
	{
		_menubone.gameObject.SetActive(true);
		_menubone.animation.Play("Page1",1);
		_menubone.AddDBEventListener(EventObject.COMPLETE,OnAnimComplete);
	}

	/// <summary>
	/// Fires for the opening or turning clip. The listener is removed at the end, so the resting
	/// clip played here does not call back again.
	/// </summary>
	private void OnAnimComplete(string type, EventObject eventObject)
	{
		if(eventObject.animationState.name == "Page1")
		{
			//播放另一个动画
			_menubone.animation.Play("Page1_Finish", 1);
			_goDish.SetActive(true);
			_goPageBtn.SetActive(true);
		}

		if(eventObject.animationState.name == "NextPage")
		{
			_menubone.animation.Play("Page2_Locked_Finish", 1);
			_goDish2.SetActive(true);
		}

		if(eventObject.animationState.name == "PreviousPage")
		{
			_menubone.animation.Play("Page1_Finish",1);
			_goDish2.SetActive(false);
		}
		_menubone.RemoveDBEventListener(EventObject.COMPLETE,OnAnimComplete);
	}

	private void OnBtnNextPageClick()
	{
		// Already on page 2: no sound and no animation.
		if(_curPage == 2)
			return;
		Singleton<AudioManager>.Instance.PlayEffect("菜单");
		MenuBonePlayAnim("NextPage");
		_curPage = 2;
	}

	private void OnBtnPrePageClick()
	{
		if(_curPage == 1)
			return;
		Singleton<AudioManager>.Instance.PlayEffect("菜单");
		MenuBonePlayAnim("PreviousPage");
		_curPage = 1;
	}

	private void MenuBonePlayAnim(string name)
	{
		_menubone.animation.Play(name,1);
		_menubone.AddDBEventListener(EventObject.COMPLETE,OnAnimComplete);
	}
}
