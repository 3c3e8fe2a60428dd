/*
 * Chooses how the entry scene starts. A static flag, kept across scene reloads, shows the cartoon
 * only on the first load of a run; later loads show the two canvases and start role creation.
 */
using UnityEngine;

public class EntranceMgr : MonoBehaviour {
	
	[SerializeField] private GameObject _tgCanvas;
	[SerializeField] private GameObject _xyCanvas;
	[SerializeField] private GameObject _cartoonCanvas;
	[SerializeField] private Title_RoleCreator _roleCreator;

	private static bool _isPlayCartoon;
	private void Awake()
	{
		if(!_isPlayCartoon)
		{
			_cartoonCanvas.SetActive(true);
			_isPlayCartoon = true;
		}else
		{
			_tgCanvas.SetActive(true);
			_xyCanvas.SetActive(true);
			_roleCreator.StartCreateRole();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
