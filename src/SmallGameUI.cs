/*
 * Shows the mini game's result panel and handles its buttons. Success and Fail both open objUI,
 * set the result image at native size and choose which button animates; only Success plays the
 * particles. Return and Replay reset Time.timeScale to 1 before loading a scene through
 * SceneLoader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 小游戏的UI控制器
/// </summary>
public class SmallGameUI : Singleton<SmallGameUI>
{
    public GameObject objUI;
    public ParticleSystem ps;

    public Sprite success;
    public Sprite fail;
    public Image img;

    public GameObject objNext;
    public GameObject objBack;

    void Start()
    {

    }

    public void Success()
    {
        Singleton<AudioManager>.Instance.PlayEffect("小游戏通关");
        objUI.SetActive(true);
        ps.Play();
        img.sprite = success;
        img.SetNativeSize();
        SetBtnAnimation();
    }

    public void Fail()
    {
        Singleton<AudioManager>.Instance.PlayEffect("小游戏失败");
        objUI.SetActive(true);
        ps.Stop();
        img.sprite = fail;
        img.SetNativeSize();
        SetBtnAnimation();
    }

    /// <summary>
    /// 返回
    /// </summary>
    /// <param name="sceneName"></param>
    public void Return(string sceneName)
    {
        // Writing -1 makes later SetBtnAnimation calls take the else branch, which animates Next
        // instead of Back.
        PlayerPrefs.SetInt("FristRunHuaRongDao", -1);
        Singleton<AudioManager>.Instance.PlayEffect("按钮");
        Time.timeScale = 1;
        Singleton<SceneLoader>.Instance.LoadScene(sceneName);
    }

    /// <summary>
    /// 重玩
    /// </summary>
    public void Replay()
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮");
        Time.timeScale = 1;
        Singleton<SceneLoader>.Instance.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// 设置按钮动画
    /// </summary>
    private void SetBtnAnimation()
    {
        // GetInt yields 0 for a missing key, so only a stored 1 enters this branch. Back then
        // animates only when the saved level is above 3; otherwise both animators are left
        // unchanged.
        if (PlayerPrefs.GetInt("FristRunHuaRongDao") == 1)
        {
            if (PlayerPrefs.GetInt("huarongdaoLevel") > 3)
            {
                objBack.GetComponent<Animator>().enabled = true;
            }
        }
        else
        {
            objBack.GetComponent<Animator>().enabled = false;
            objNext.GetComponent<Animator>().enabled = true;
        }
    }

}
