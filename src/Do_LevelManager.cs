/*
 * Runs the level sequence: it shows one entry of Do_Level at a time, counts the targets still to
 * clear, and on a win shows the next-level panel and halts the timer and the dumbbell. ResetLevel
 * stores the child positions of the active level in ifself and AgainLevel writes them back, so
 * ResetLevel must run for a level before AgainLevel does. The index saved under "Do_Level" picks
 * the starting level and is only ever raised.
 */
using UnityEngine;
using UnityEngine.UI;

public class Do_LevelManager : MonoBehaviour
{
    public GameObject[] Do_Level;
    public int index;//进入哪一关卡  索引0表示第一关
    public int maxLevel;//已解锁最大关卡 索引+1表示关卡+1

    public GameObject[] nextLevelUI;//通关弹出UI
    private int targetcount;//目标物个数
    private int targetcount1;//目标物初始个数
    private Vector3[] ifself;  //保存关卡物体原来的位置
    public Text t;

    public Do_BG bg;
    // Start is called before the first frame update
    void Start()
    {
        // With nothing saved, GetInt returns 0, so play starts at the first level with maxLevel 1.
        index = PlayerPrefs.GetInt("Do_Level");
        maxLevel = index + 1;
        Do_Level[index].SetActive(true);
        t.text = (index + 1).ToString();
        ResetLevel();
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    /// <summary>
    /// 设置目标物
    /// </summary>
    /// <param name="tc"></param>
    public void Settargetcount(int tc)
    {
        // Both are set because AgainLevel copies targetcount1 back into targetcount on a retry.
        targetcount = tc;
        targetcount1 = tc;
    }
    /// <summary>
    /// 完成一个目标物
    /// </summary>
    public void Addtargetcount()
    {
        targetcount--;//减少目标个数
        if (targetcount <= 0)//判断闯关成功
        {
            Debug.Log("通关声音");
            nextLevelUI[0].SetActive(true);//弹出下一关UI
            nextLevelUI[0].transform.parent.gameObject.GetComponent<Do_UIManager>().Setspeed(0f);
            // maxLevel only moves up here, to the current level number; for example, clearing
            // index 3 makes maxLevel 4, which lets NextLevel leave index 3.
            if(maxLevel <= index + 1)//判断关卡是否解锁
            {
                maxLevel = index + 1;//解锁
            }
            SetSpeed();
            if ((index + 1) % 2 == 0) {
                Debug.Log("哑铃游戏偶数关卡弹出广告");
            }
        }
    }
    /// <summary>
    /// 进入下一关
    /// </summary>
    public void NextLevel()
    {
        // Traced from a fresh start: index 0 and maxLevel 1, so the first move is allowed; after
        // it, index and maxLevel are both 1, so moving on waits for Addtargetcount.
        if (index < maxLevel)//判断关卡是否解锁
        {
            // The level being left is put back at its start positions before it is deactivated.
            if (ifself != null)
            {
                AgainLevel();//回退上一关
            }
            Delxx();
            Do_Level[index].SetActive(false);//失活当前关卡
            // The index stops growing at 14, so Do_Level needs at least fifteen entries.
            if (index <= 13)
            {
                index++;//关卡索引加一
            }
            //解锁到第几关
            t.text = (index + 1).ToString();
            PlayerPrefs.SetInt("Do_Level", Mathf.Max(index, PlayerPrefs.GetInt("Do_Level")));
            Do_Level[index].SetActive(true);//激活当前关卡
            nextLevelUI[0].SetActive(false);//失活提示UI
            ifself = null;//清空原始位置数组，以便赋值
            // The positions are stored for the newly shown level before AgainLevel reads them
            // back.
            ResetLevel();
            Setb1();
            AgainLevel();//刷新当前关卡
        }
    }
    /// <summary>
    /// 进入上一关
    /// </summary>
    public void LastLevel()
    {
        if (ifself != null)
        {
            AgainLevel();//回退上一关
        }
        Delxx();
        Do_Level[index].SetActive(false);//失活当前关卡
        if (index >= 1)
        {
            index--;//关卡索引减一
        }
        t.text = (index + 1).ToString();
        PlayerPrefs.SetInt("Do_Level", Mathf.Max(index, PlayerPrefs.GetInt("Do_Level")));
        Do_Level[index].SetActive(true);//激活当前关卡
        nextLevelUI[0].SetActive(false);//失活提示UI
        ifself = null;//清空原始位置数组，以便赋值
        ResetLevel();
        Setb1();
        AgainLevel();//刷新当前关卡
    }
    /// <summary>
    /// 回退当前关卡
    /// </summary>
    public void AgainLevel()
    {
        bg.SetBg();
        nextLevelUI[0].SetActive(false);//失活提示UI
        targetcount = targetcount1;
        for (int i = 0; i < Do_Level[index].transform.childCount; i++)
        {
            Do_Level[index].transform.GetChild(i).gameObject.SetActive(true);//子物体全部激活
            // Child i is matched to ifself[i] by order, so children must not be reordered or added
            // after ResetLevel.
            Do_Level[index].transform.GetChild(i).transform.position = ifself[i];//还原一关
            Do_Level[index].transform.GetChild(i).transform.rotation = Quaternion.Euler(0, 0, 0);//还原角度
        }
        Setb1();//还原设备状态
    }
    /// <summary>
    /// 设备状态
    /// </summary>
    public void Setb1()
    {
        // Expects children named "Dumbbell" and "target"; the target call resends its targetcount,
        // which resets both counters here.
        Do_Level[index].transform.Find("Dumbbell").GetComponent<Do_Dumbbell>().Setb();
        Do_Level[index].transform.Find("target").GetComponent<Do_Target>().Settargetcount();
    }
    public void Delxx()
    {
        Do_Level[index].transform.Find("Dumbbell").GetComponent<Do_Dumbbell>().Delxx();
    }


    /// <summary>
    /// 调用Dumbbell的设置速度方法
    /// </summary>
    public void SetSpeed()
    {
        Do_Level[index].transform.Find("Dumbbell").GetComponent<Do_Dumbbell>().SetSpeed();
    }
    /// <summary>
    /// 保存初始状态
    /// </summary>
    public void ResetLevel()
    {
        ifself = new Vector3[Do_Level[index].transform.childCount];
        for (int i = 0; i < Do_Level[index].transform.childCount; i++)
        {
            ifself[i] = Do_Level[index].transform.GetChild(i).transform.position;//子物体状态
        }
    }
}
