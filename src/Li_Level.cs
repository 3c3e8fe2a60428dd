/*
 * Level controller for a ball mini game played with a drawn line. nextLevel holds one scene object
 * per level, and index, loaded from and saved to the PlayerPrefs key TestInt, chooses which one is
 * active. A replay hides the level's balls, clears the drawing and, after a delay on levels other
 * than 0, calls AgainLeve. AgainLeve shows and relaunches the balls and schedules BombLevel.
 * nextLevelUI[0] is the win panel and nextLevelUI[1] the fail panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Li_Level : MonoBehaviour
{
    public GameObject[] nextLevel;
    public GameObject[] nextLevelUI;
    private Li_Brush line;
    public int index;
    /// <summary>
    /// Counter returned by Addcount. It is reset on each level change and replay.
    /// </summary>
    private int ballcount;
    public GameObject[] bomb;
    private GameObject b;
	
	 //关卡文字
    public Text t;
	/// <summary>
	/// NextLeveButton only advances while index is below this. It starts at index + 1 and
	/// NextLevelUI raises it on a win.
	/// </summary>
	private int maxLevel;

    public Li_BG bg;
    private void Start()
    {
        // PlayerPrefs.GetInt returns 0 when the key is absent, so a first run starts at level 0.
        index = PlayerPrefs.GetInt("TestInt");
        maxLevel = index + 1;
        t.text = (index + 1).ToString();

        // The drawing component is found by object name, so that object must exist in the scene at
        // Start.
        line = GameObject.Find("画笔").GetComponent<Li_Brush>();
        nextLevel[index].SetActive(true);
        BasketballSet(false);
        if (index == 0)
        {
            AgainLeve();
        }
        else 
        { 
            Invoke("AgainLeve", 2f);
        }
    }
    void Update()
    {

    }
    //计算拖动线帧数
    public int Addcount()
    {
        ballcount += 1;
        return ballcount;
    }
    //通关
    public void NextLevelUI()
    {
        if ((index + 1) % 2 == 0)
        {
            Debug.Log("水果游戏偶数关卡弹出广告");
        }
        if (maxLevel <= index + 1)
        {
            maxLevel = index + 1;
        }
        Singleton<AudioManager>.Instance.PlayEffect("通关", false);
        nextLevelUI[0].SetActive(true);
    }
    //失败
    public void AgainLevelUI()
    {
        Debug.Log("小游戏失败，弹出广告");

        Singleton<AudioManager>.Instance.PlayEffect("失败", false);
        nextLevelUI[1].SetActive(true);
    }
    //下一关
    public void NextLeve()
    {
        bg.SetBg();
        t.text = (index + 1).ToString();
        ballcount = 0;
        PlayerPrefs.SetInt("TestInt", index);
        nextLevel[index].SetActive(true);
        SetTimg(false);
        if (line != null)
        {
            line.DestoryMeChild();
        }
    }

    //按钮展示篮筐
    public void BasketballSet(bool b1)
    {
        // Every level has Basketball. Levels 5, 9 and 10 also have Basketball1, and level 10 has
        // Basketball2. Levels 6 and 8 toggle the spawned projectile instead.
        nextLevel[index].transform.Find("Basketball").gameObject.SetActive(b1);
        if (index == 5||index == 9||index == 10)
        {
            nextLevel[index].transform.Find("Basketball1").gameObject.SetActive(b1);
            if (index == 10)
            {
                nextLevel[index].transform.Find("Basketball2").gameObject.SetActive(b1);
            }
        }
        if (index == 6 || index == 8)
        {

            if (b != null)
            {
                b.SetActive(b1);
            }
        }
        
    }
    //下一关按钮
    public void NextLeveButton(bool o)
    {
        if (index < maxLevel)
        {
            nextLevelUI[0].SetActive(false);
            nextLevelUI[1].SetActive(false);
            nextLevel[index].SetActive(false);
            index = index + 1;
            // Advancing past index 14 wraps back to level 0.
            if (index == 15)
            {
                index = 0;
            }
            NextLeve();
            // Hidden before the replay, which shows level 0's balls at once.
            BasketballSet(false);
            if (o == true)
            {
                AgainLeveButton();
            }
        }
    }
    //上一关按钮
    public void LastLeveButton()
    {
        nextLevelUI[0].SetActive(false);
        nextLevelUI[1].SetActive(false);
        nextLevel[index].SetActive(false);
        // The index never goes below 0, so on level 0 this only refreshes the same level.
        if (index >= 1)
        {
            index = index - 1;
        }
        NextLeve();
        BasketballSet(false);
    }
    //玩法提示按钮
    public void StartLevel()
    {
        AgainLeveButton();
    }
    //返回主页
    public void Back()
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
        Singleton<SceneLoader>.Instance.LoadScene("游戏入口");
    }
    //重玩按钮
    public void AgainLeveButton()
    {
        nextLevelUI[0].SetActive(false);
        nextLevelUI[1].SetActive(false);
        BasketballSet(false);
        // Drops a launch still pending and removes the previous attempt's projectile before AgainLeve
        // can spawn a new one.
        CancelInvoke();
        Destroy(b);
        ballcount = 0;
        if (line != null)
        {
            line.DestoryMeChild();
        }
        SetTimg(true);
        line.SetTeachLevel(false);
        if (index == 0)
        {
            AgainLeve();
        }
        else 
        {
            Invoke("AgainLeve", 1f);
        }
    }
    //球掉下
    public void AgainLeve() 
    {
        if (index != 0)
        {
            Singleton<AudioManager>.Instance.PlayEffect("发射", false);
        }
        BasketballSet(true);
        // AgainLeve resolves the same child names BasketballSet toggles, so those children need a
        // Li_Basketball component.
        Li_Basketball Basketball = nextLevel[index].transform.Find("Basketball").GetComponent<Li_Basketball>();
        Basketball.Again(index);
        if (index == 5|| index == 9 || index == 10)
        {
            Li_Basketball Basketball1 = nextLevel[index].transform.Find("Basketball1").GetComponent<Li_Basketball>();
            Basketball1.Again(index);
            if (index == 10)
            {
                Li_Basketball Basketball2 = nextLevel[index].transform.Find("Basketball2").GetComponent<Li_Basketball>();
                Basketball2.Again(index);
            }        
        }
        // The projectile is fired one second after the balls restart.
        Invoke("BombLevel", 1f);
    }
    //timg奔涌的js(临时)
    public void SetTimg(bool b)
    {
        // Level 0 has no timg children, so it is skipped.
        if (index != 0)
        {
            nextLevel[index].transform.Find("timg").gameObject.SetActive(b);
            if (index == 5 || index == 6 || index == 8 || index == 9 || index == 10)
            {
                nextLevel[index].transform.Find("timg1").gameObject.SetActive(b);
            }
            if (index == 10)
            {
                nextLevel[index].transform.Find("timg2").gameObject.SetActive(b);
            }
        }
       
    }
    //发射子弹
    public void BombLevel()
    {
        if (index == 6)
        {
            Singleton<AudioManager>.Instance.PlayEffect("发射", false);
            // Projectiles spawn at a fixed world point, with a level-specific force that sets
            // their arc.
            b = (GameObject)Instantiate(bomb[0], new Vector2(-2, -5.8f), Quaternion.identity);
            b.SetActive(true);
            b.GetComponent<Rigidbody2D>().AddForce(new Vector2(300, 500));
        }
        if (index == 8)
        {
            Singleton<AudioManager>.Instance.PlayEffect("发射", false);
            b = (GameObject)Instantiate(bomb[0], new Vector2(-2, -5.8f), Quaternion.identity);
            b.SetActive(true);
            b.GetComponent<Rigidbody2D>().AddForce(new Vector2(-400, 400));
        }
    }

    //暂停
    public void PauseButton(bool b)
    {
        if (b)
        {
            // A time scale of 0 also holds pending Invoke calls, because Invoke counts scaled
            // time.
            Time.timeScale = 0;
            line.PauseGame(b);
        }
        else
        {
            Time.timeScale = 1;
            line.PauseGame(b);
        }
    }
}
