/*
 * Switches scenes behind an optional cover object. LoadScene shows the cover, and it stays up
 * until the new scene calls ShowScene. The kept instance lives across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 切换场景：加载时显示遮罩，新场景准备好后调用 ShowScene 隐藏
/// </summary>
public class SceneLoader : Singleton<SceneLoader>
{
    //加载时的遮罩
    public GameObject objCover;

    void Awake()
    {
        // 只保留第一个实例，切换场景不销毁
        if (Singleton<SceneLoader>.Instance.gameObject != gameObject)
            Destroy(gameObject);
        else
            DontDestroyOnLoad(gameObject);
    }

    public void LoadScene(string name)
    {
        if (objCover != null)
            objCover.SetActive(true);
        // The cover is shown before the load call, so it is already up when the scene changes.
        SceneManager.LoadScene(name);
    }

    public void ShowScene()
    {
        if (objCover != null)
            objCover.SetActive(false);
    }
}
