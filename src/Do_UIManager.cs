using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// s.size is the remaining time, from 0 to 1, and the first tap starts the drain. Size is clamped
/// to 0–1, so the exact zero test can hold.
/// </summary>
public class Do_UIManager : MonoBehaviour
{
    public float speed = 1f;//控制滑动速度
    private Scrollbar s;//时间滑动条
    private bool b;//开启变量
    private Animator animator;//摄像机震动
    public Button nextLevelbtn;//通关时的下一关按钮
    public Button againLevelbtn;//通关时的重新按钮
    public Button next;//右下角下一关按钮
    public Button last;//左下角上一关按钮
    private Do_LevelManager level;//关卡管理器
    private GameObject againLevel;//失败弹出UI
    private Text t;//金币数量
    private int t1;//初始值
    private int t2;//数量值
    // Start is called before the first frame update
    private bool _isFail = false;
    void Start()
    {
        t = transform.Find("Text").GetComponent<Text>();
        againLevel = transform.Find("AgainLevel").gameObject;
        s = transform.Find("Scrollbar").GetComponent<Scrollbar>();//获取滑动条组件

        animator = GameObject.Find("Camera").GetComponent<Animator>();//获取摄像机震动
        level = GameObject.Find("Level").GetComponent<Do_LevelManager>();//获取关卡管理器
        //手动绑定方法
        nextLevelbtn.onClick.AddListener(() => { NextLevelbtn(); });
        againLevelbtn.onClick.AddListener(() => { AgainLevelbtn(); });

        // t2 is the saved coin total and t1 the running count. Only NextLevelbtn saves t1, and
        // AgainLevelbtn drops coins gathered since the last save.
        t2 = PlayerPrefs.GetInt("Do_coin");
        t1 = t2;
        t.text = t1.ToString();


        next.onClick.AddListener(() => { NextLevelbtn(); });//绑定方法不在Inspector面板里拖方法
        last.onClick.AddListener(() => { LastLevelbtn(); });
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))//点击开启
        {
            b = true;
        }
        if (b)
        {
            // At 0.05 a full bar drains in 20 s. At the initial 1 it drains in 1 s.
            s.size -= speed * Time.deltaTime;//滑动条滑动
        }
        //滑动条归零即失败
        if (s.size == 0 && !_isFail) {
            againLevel.SetActive(true);
            level.SetSpeed();
            Singleton<AudioManager>.Instance.PlayEffect("失败");
            Debug.Log("哑铃游戏失败弹出广告");
            _isFail = true;
        }

        ComingTime();//心跳摄像机震动
    }
    /// <summary>
    /// 根据滑动条大小控制时钟心跳
    /// </summary>
    public void ComingTime()
    {
        // The trigger and sound fire every frame inside this band. At 0.05 per second the band
        // lasts about 0.4 s.
        if (s.size < 0.25f && s.size > 0.23f)
        {
            animator.SetTrigger("Camera");
            Singleton<AudioManager>.Instance.PlayEffect("心跳");
        }
    }
    /// <summary>
    /// 增加滑动条大小
    /// </summary>
    /// <param name="time"></param>
    public void AddClovkTime(float time)
    {
        // Size is clamped to 1, so time added past full is lost.
        s.size += time;
    }
    /// <summary>
    /// 关卡管理器调的设置速度方法
    /// </summary>
    /// <param name="sd"></param>
    public void Setspeed(float sd)
    {
        speed = sd;
    }
    /// <summary>
    /// 进入下一关
    /// </summary>
    public void NextLevelbtn()
    {
        t2 = t1;
        PlayerPrefs.SetInt("Do_coin",t2);
        s.size = 1;//滑动归一
        b = false;//时计暂停
        // This undoes the Setspeed(0) from the win panel. The drain restarts at 0.05 on the next
        // tap.
        Setspeed(0.05f);//时计暂停
        level.NextLevel();//进入下一关
        _isFail = false;
    }
    /// <summary>
    /// 进入上一关
    /// </summary>
    public void LastLevelbtn()
    {
        // Coins are not saved when going back a level.
        s.size = 1;//滑动归一
        b = false;//时计暂停
        Setspeed(0.05f);//时计暂停
        level.LastLevel();//进入上一关
        _isFail = false;
    }
    /// <summary>
    /// 刷新当前关卡
    /// </summary>
    public void AgainLevelbtn()
    {
        t1 = t2;
        t.text = t1.ToString();
        b = false;//时间暂停
        s.size = 1;//滑动归一
        // Undoes the Setspeed(0) from the win panel, as NextLevelbtn does.
        Setspeed(0.05f);
        againLevel.SetActive(false);//失活重置弹窗
        level.AgainLevel();//刷新当前关卡
        _isFail = false;
    }
    /// <summary>
    /// 增加金币数
    /// </summary>
    public void AddText(int xin)
    {
        // Coins count only on the highest unlocked level. Replaying an earlier level adds none.
        if (level.maxLevel <= level.index + 1)
        {
            t1 += xin;
            t.text = t1.ToString();
        }
    }
    public void Back()
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮");
        Singleton<SceneLoader>.Instance.LoadScene("游戏入口");
    }
}
