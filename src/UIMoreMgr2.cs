/*
 * Loads a list of promoted entries from a JSON resource and shows them in a panel that slides in.
 * ConfigManagerByJson reads a TextAsset from Resources and parses it into the requested type.
 * MoreUIMgr loads the list lazily on first access and slides the panel in on a button press, or
 * when the stored play count is exactly 3. It fills the container once after the slide; a tile
 * click matches the tile's name to an entry and passes that entry's package name to UI_More.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json;

public static class ConfigManagerByJson
{
    /// <summary>
    /// Returns null with a warning for an empty path. Any exception while loading or parsing,
    /// including a missing resource, is rethrown as a generic exception without the original.
    /// </summary>
    public static T AnalysisJson<T>(string jsonPath) where T : class
    {
        T data_Json = null;
        if (string.IsNullOrEmpty(jsonPath))
        {
            Debug.LogWarning("jsonPath IsNullOrEmpty");
            return null;
        }
        try
        {
            TextAsset ta = Resources.Load<TextAsset>(jsonPath);
            data_Json = JsonUtility.FromJson<T>(ta.text);
        }
        catch (System.Exception)
        {
            throw new System.Exception("JSon解析出错！ConfigManagerByJson/AnalysisJson");
        }


        return data_Json;
    }
}

public class JsonAnalysis
{
    public JsonAnalysis()
    {
    }
}
[System.Serializable]
public class SpreadUIData
{
    public List<SpreadUINode> SpreadUIList;
}
[System.Serializable]
public class SpreadUINode
{
    public string Name;
    public string Packname;
    public string Sprite;
}

public class MoreUIMgr : MonoBehaviour {

	private List<SpreadUINode> _spreadUIList;
	public List<SpreadUINode> SpreadUIList
	{
		// Parsed once on first read; later reads return the cached list.
		get{
			if(_spreadUIList == null)
			{
                _spreadUIList = new List<SpreadUINode>();
                 SpreadUIData sp = ConfigManagerByJson.AnalysisJson<SpreadUIData>("Config/SpreadUIConfig")as SpreadUIData;
                _spreadUIList = sp.SpreadUIList;
            }
            return _spreadUIList;
		}
	}
    [SerializeField] private GameObject _container;
    [SerializeField] private GameObject _goPre;
    [SerializeField] private UI_More _uiMore;
    [SerializeField] private GameObject _goTarget;

	private Button _btnShow;
	[SerializeField] private Button _btnClose;

	private void Start()
	{
		GameData data = Singleton<DataManager>.Instance.GetGameData();
		if(data.playGameTimes == 3)
		{
			_goTarget.transform.DOLocalMoveY(0,0.8f).OnComplete(OnShowComplete);
		}
		
		
		_btnShow = GameObject.Find("更多二级").GetComponent<Button>();
		_btnShow.onClick.AddListener(()=>{
			Singleton<AudioManager>.Instance.PlayEffect("按钮");
			_goTarget.transform.DOLocalMoveY(0,0.8f).OnComplete(OnShowComplete);
		});

		_btnClose.onClick.AddListener(()=>{
			Singleton<AudioManager>.Instance.PlayEffect("按钮");
			_goTarget.transform.DOLocalMoveY(1200,0.8f);	
		});
	}

    private void OnShowComplete()
    {
        // Guards against filling twice: once children exist, later slides reuse them.
        if (_container.transform.childCount > 0)
            return;
        for (int i = 0; i < SpreadUIList.Count; i++)
        {
            GameObject go = Instantiate(_goPre);
			go.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/"+SpreadUIList[i].Sprite);
            go.transform.SetParent(_container.transform);
            go.transform.localScale = Vector3.one;
            // The name is the key OnBtnClick uses to find the entry again.
            go.name = SpreadUIList[i].Name;
            EventTriggerListener.Get(go).onClick = OnBtnClick;
        }
    }

    private void OnBtnClick(GameObject go)
    {
        for (int i = 0; i < SpreadUIList.Count; i++)
        {
            // Every entry whose name matches is acted on, so duplicate names trigger more than one
            // call.
            if (SpreadUIList[i].Name == go.name)
            {
                Debug.Log("name=====" + SpreadUIList[i].Name);
                Debug.Log("packageName=====" + SpreadUIList[i].Packname);
                _uiMore.GoToApp(SpreadUIList[i].Packname);
            }
        }
    }
}
