/*
 * Drives the sliding-block mini game. Start restores the saved level from huarongdaoLevel,
 * instantiates that level's prefab, starts a 60-second CountTimer and loads the play count. Update
 * redraws the remaining time as mm:ss, while TimeOut and NextLevel send the outcome to SmallGameUI
 * and save progress.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小游戏管理器
/// </summary>
public class LevelManager : MonoBehaviour
{
    public Text textLevel;
    public Text textTime;
    public GameObject[] prefLevels;


    private GameObject objLevel;
    private float curTime;

    /// <summary>
    /// Levels are 1-based: level 1 uses prefLevels[0], so a saved value must stay within
    /// 1..prefLevels.Length.
    /// </summary>
    private int curLevel = 1;

    private int curPlayTimes;

    private void Start()
    {
        if (!PlayerPrefs.HasKey("huarongdaoLevel"))
        {
            PlayerPrefs.SetInt("huarongdaoLevel", 1);
        }
        else
        {
            curLevel = PlayerPrefs.GetInt("huarongdaoLevel");
        }
        textLevel.text = "当前难度:" + curLevel;
        objLevel = Instantiate(prefLevels[curLevel - 1]);
        // The level prefab carries its own Canvas, which is pointed at the main camera.
        objLevel.GetComponent<Canvas>().worldCamera = Camera.main;
        // curTime only drives the on-screen clock; the timeout itself comes from the CountTimer
        // callback, which is also set to 60.
        curTime = 60;

        Singleton<CountTimer>.Instance.AddTimer("总时间", 60, TimeOut);

        if (!PlayerPrefs.HasKey("playHuarongdaoTimes"))
        {
            PlayerPrefs.SetInt("playHuarongdaoTimes", 0);
            curPlayTimes = 0;
        }
        else
        {
            curPlayTimes = PlayerPrefs.GetInt("playHuarongdaoTimes");
        }

        Debug.Log("华容道游玩次数为" + curPlayTimes);

        Singleton<AudioManager>.Instance.PlayBGM("小游戏BGM");
        Singleton<SceneLoader>.Instance.ShowScene();
    }

    private void Update()
    {
        curTime -= Time.deltaTime;
        // Clamps the clock so it stops at 00:00 instead of going negative.
        if (curTime <= 0)
        {
            curTime = 0;
        }
        // Splits whole seconds into two-digit minutes and seconds. For example, 75.4 gives intT1
        // 1, t1 0, intT2 15 and t2 1, shown as 01:15.
        var intT1 = (int)curTime / 60;
        var t1 = intT1 / 10;
        var intT2 = (int)curTime - intT1 * 60;
        var t2 = intT2 / 10;
        intT1 = intT1 - t1 * 10;
        intT2 = intT2 - t2 * 10;
        textTime.text = t1.ToString() + intT1.ToString() + ":" + t2.ToString() + intT2;
    }

    /// <summary>
    /// 倒计时超时
    /// </summary>
    public void TimeOut()
    {
        if (Singleton<HuarongdaoTips>.Instance != null && Singleton<HuarongdaoTips>.Instance.firstRun)
        {
            Debug.Log("需要注意移开所有的障碍物哦");
            Singleton<HuarongdaoTips>.Instance.CloseTips();
        }
        Singleton<SmallGameUI>.Instance.Fail();
    }

    /// <summary>
    /// 进入下一关
    /// </summary>
    public void NextLevel()
    {
        curLevel++;
        // Past the last level, progress resets to level 1 and the success screen still shows; the
        // play count is not incremented on this path.
        if (curLevel > prefLevels.Length)
        {
            Debug.Log("关卡已经全部通关");
            PlayerPrefs.SetInt("huarongdaoLevel", 1);
            Singleton<SmallGameUI>.Instance.Success();
            return;
        }
        PlayerPrefs.SetInt("huarongdaoLevel", curLevel);
        Singleton<SmallGameUI>.Instance.Success();

        RecordPlayTimes();
    }

    /// <summary>
    /// 记录游玩次数
    /// </summary>
    public void RecordPlayTimes()
    {
        curPlayTimes++;
        PlayerPrefs.SetInt("playHuarongdaoTimes", curPlayTimes);
    }

}
