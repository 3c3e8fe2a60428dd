using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Pause overlay controller; Pause and Continue toggle objUI and objPauseButton as opposites, so
/// exactly one of them is visible during play.
/// </summary>
public class GameUI : Singleton<GameUI>
{
    /// <summary>
    /// 暂停界面UI，Resume，UI.Replay,UI.Return按钮
    /// </summary>
    public GameObject objUI;
    /// <summary>
    /// 暂停按钮
    /// </summary>
    public GameObject objPauseButton;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
        // A timeScale of 0 stops scaled time, so Update movement using deltaTime halts while the
        // overlay is shown.
        Time.timeScale = 0;
        objUI.SetActive(true);
        objPauseButton.SetActive(false);
    }

    /// <summary>
    /// 继续
    /// </summary>
    public void Continue()
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
        Time.timeScale = 1;
        objUI.SetActive(false);
        objPauseButton.SetActive(true);
    }

    /// <summary>
    /// 重玩
    /// </summary>
    public void Replay()
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
        // Time.timeScale persists across scene loads, so it must be reset to 1 before reloading or
        // the new scene would start frozen.
        Time.timeScale = 1;
        objUI.SetActive(false);
        Singleton<SceneLoader>.Instance.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// 返回菜单
    /// </summary>
    public void Return(string sceneName)
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
        // Restores normal time before leaving, since the paused timeScale of 0 would otherwise
        // carry into the target scene.
        Time.timeScale = 1;
        objUI.SetActive(false);
        Singleton<SceneLoader>.Instance.LoadScene(sceneName);
    }
}
