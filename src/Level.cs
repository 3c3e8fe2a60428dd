/*
 * Runs the level flow. Start resumes the level index saved in PlayerPrefs, activates that level's
 * object from nextLevel, and schedules AgainLeve. AgainLeve activates and resets the level's
 * balls, and one second later spawns a bomb on levels 6 and 8. Scores from the balls accumulate in
 * ballcount, while the balls and the brush open the win or retry panels in nextLevelUI. The
 * buttons move between levels 0 and 14 with wraparound, clear the brush's strokes and relaunch
 * through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
public class Level : MonoBehaviour
{
    public GameObject[] nextLevel;
    public GameObject[] nextLevelUI;
    Brush line;
    public GameObject[] bomb;
    GameObject b;
    public int index;
    int ballcount;
    public Text t;
    void Start()
    {
        // With no saved value this gives 0, the tutorial level.
        index = PlayerPrefs.GetInt("TestInt");
        t.text = (index + 1).ToString();
        line = GameObject.Find("画笔").GetComponent<Brush>();
        nextLevel[index].SetActive(true);
        BasketballSet(false);
        if (index == 0){
            AgainLeve();
        }else{
            Invoke("AgainLeve",2);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    public int Addcount()
    {
        ballcount++;
        return ballcount;
    }
    public void NextLevelUI()
    {
        nextLevelUI[0].SetActive(true);
    }
    public void AgainLevelUI()
    {
        nextLevelUI[1].SetActive(true);
    }
    public void NextLeve()
    {
        t.text = (index + 1).ToString();
        ballcount = 0;
        // The index is saved on each move so that Start resumes here next time.
        PlayerPrefs.SetInt("TestInt",index);
        nextLevel[index].SetActive(true);
        SetTimg(false);
        if (line != null)
        {
            line.DestoryMeChild();
        }

    }

    public void BasketballSet(bool b1)
    {

        nextLevel[index].transform.Find("Basketball").gameObject.SetActive(b1);
        // Levels 5, 9 and 10 hold a second ball and level 10 a third. On levels 6 and 8 the
        // spawned bomb is shown or hidden along with the balls.
        if (index == 5||index==9||index==10)
        {
            nextLevel[index].transform.Find("Basketball1").gameObject.SetActive(b1);
            if(index==10)
            {
                nextLevel[index].transform.Find("Basketball2").gameObject.SetActive(b1);
            }
        }
        if(index==6||index==8){
            if(b!=null) b.SetActive(b1);
        }
    }
    public void NextLeveButton(bool o)
    {
        nextLevelUI[0].SetActive(false);
        nextLevelUI[1].SetActive(false);
        nextLevel[index].SetActive(false);
        index++;
        // Levels run from 0 to 14: stepping past 14 wraps to 0, and LastLeveButton wraps -1 to 14.
        if (index == 15)
        {
            index = 0;
        }
        NextLeve();
        // Hidden before the replay, which shows level 0's balls at once.
        BasketballSet(false);
        if (o)
        {
            AgainLeveButton();
        }
    }
    public void LastLeveButton()
    {
        nextLevelUI[0].SetActive(false);
        nextLevelUI[1].SetActive(false);
        nextLevel[index].SetActive(false);
        index--;
        if (index == -1)
        {
            index = 14;
        }
        NextLeve();
        BasketballSet(false);
    }
    public void StartLevel()
    {
        AgainLeveButton();
    }
    public void AgainLeveButton()
    {
        nextLevelUI[0].SetActive(false);
        nextLevelUI[1].SetActive(false);
        BasketballSet(false);
        // Drops a launch still pending and removes the previous attempt's bomb before a retry spawns
        // a new one.
        CancelInvoke();
        Destroy(b);
        // Cleared so that scores from the failed attempt do not count toward maxballcount.
        ballcount = 0;
        if (line != null)
        {
            line.DestoryMeChild();
        }
        SetTimg(true);
        // Ends the level 0 demo so drawing can start; Basketball.Again restarts the demo on level
        // 0.
        line.SetTeachLevel(false);
        if (index == 0){
            AgainLeve();
        }else{
            Invoke("AgainLeve",1);
        }
    }
    public void AgainLeve()
    {
        BasketballSet(true);
        Basketball basketball = nextLevel[index].transform.Find("Basketball").GetComponent<Basketball>();
        basketball.Again(index);
        if (index == 5||index==9||index==10)  
        {

            Basketball basketball1 = nextLevel[index].transform.Find("Basketball1").GetComponent<Basketball>();
            basketball1.Again(index);
            if(index==10){
                 Basketball basketball2 = nextLevel[index].transform.Find("Basketball2").GetComponent<Basketball>();
            basketball2.Again(index);
            }
        }
        // BombLevel runs one second after each launch and spawns a bomb only on levels 6 and 8.
        Invoke("BombLevel",1);
    }

    public void SetTimg(bool b)
    {
        if (index != 0)
        {

            nextLevel[index].transform.Find("timg").gameObject.SetActive(b);
            // Hint images: none on level 0, timg on the other levels, timg1 also on 5, 6, 8, 9 and
            // 10, and timg2 on 10.
            if (index == 5 || index == 6 ||index == 8 || index == 9 ||index == 10)
            {

                nextLevel[index].transform.Find("timg1").gameObject.SetActive(b);
                if(index==10){
                    nextLevel[index].transform.Find("timg2").gameObject.SetActive(b);
                }
                
            }
        }
    }
    public void BombLevel()
    {
        if (index == 6)
        {
        
        // Both bombs start at (-2, -5.8); level 6 pushes the bomb up and right, level 8 up and
        // left.
        b = Instantiate(bomb[0], new Vector2(-2, -5.8f), Quaternion.identity);
        b.SetActive(true);
        b.GetComponent<Rigidbody2D>().AddForce(new Vector2(600,800));
        }
        if (index ==8)
        {
           
            b = Instantiate(bomb[0], new Vector2(-2, -5.8f), Quaternion.identity);
            b.SetActive(true);
            b.GetComponent<Rigidbody2D>().AddForce(new Vector2(-800, 600));
        }
    }
    public void PauseButton(bool b)
    {
        if(b){
            // A time scale of 0 freezes physics and the brush's deltaTime countdowns, and
            // PauseGame also stops new strokes.
            Time.timeScale=0;
            line.PauseGame(b);
        }
        else{
            Time.timeScale=1;
            line.PauseGame(b);
        }

    }

}
