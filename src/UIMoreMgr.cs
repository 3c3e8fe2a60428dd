/*
 * Toggles a fan-out menu whose items start at zero scale. Each click flips _isShow, then either
 * moves every item to its matching slot in _trans and scales it up, or pulls it back to the center
 * at zero scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIMoreMgr : MonoBehaviour {
	
	[SerializeField] private Transform[] _trans;
	[SerializeField] private Transform[] _Items;
	[SerializeField] private GameObject _goMiniGame;

	private Button _btn;
	private bool _isShow;

	/// <summary>
	/// Original x of the mini-game panel, kept so hiding can slide it back from -460.
	/// </summary>
	private float _miniGamePosX;
	private void Start()
	{
		if(_goMiniGame != null)
			_miniGamePosX = _goMiniGame.GetComponent<RectTransform>().anchoredPosition.x;


		_btn = GetComponent<Button>();
		foreach(Transform item in _Items)
			item.localScale = Vector3.zero;
		_btn.onClick.AddListener(()=>{
			Singleton<AudioManager>.Instance.PlayEffect("按钮");
			_isShow = !_isShow;
			if(_isShow)
			{
				// _trans is indexed with the item index, so it needs at least as many entries as
				// _Items.
				for(int i = 0; i < _Items.Length; ++i)
				{
					_Items[i].DOLocalMove(_trans[i].localPosition,0.2f);
					_Items[i].DOScale(Vector3.one,0.5f);
				}
			}
			else
			{
				for(int i = 0; i < _Items.Length; ++i)
				{
					_Items[i].DOLocalMove(Vector3.zero,0.2f);
					_Items[i].DOScale(Vector3.zero,0.3f);
				}
			}

			if(_goMiniGame != null)
			{
				if(_isShow)
				{
					_goMiniGame.GetComponent<RectTransform>().DOAnchorPosX(-460,0.2f);
				} else {
					_goMiniGame.GetComponent<RectTransform>().DOAnchorPosX(_miniGamePosX,0.2f);
				}
			}
		});
	}
}
