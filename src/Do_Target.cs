/*
 * Rocks a target bar by pivoting on alternate ends once a second, and counts the dumbbell ends
 * inside its triggers. When two are inside and the player taps, it plays particles at its ends,
 * adds time to the bar, reports one cleared target and hides itself, restoring the end sprites it
 * recorded.
 */
using UnityEngine;

public class Do_Target : MonoBehaviour
{
    public float rotation = 2f;//旋转幅度
    public float speed = 3f;//旋转速度
    private Transform left;//指向左端
    private Transform right;//指向右端
    private Vector3 point;//旋转轴点
    private bool bb = true;//控制方向
    private int index;//初始为0  碰到两个设备结束旋转
    private Do_UIManager uiManager;
    public int targetcount;
    public Do_LevelManager levelManager;

    private SpriteRenderer spritel;
    private Sprite pictureL;
    private SpriteRenderer spriter;
    private Sprite pictureR;
    private void Awake()
    {
        uiManager = GameObject.Find("Canvas").GetComponent<Do_UIManager>();
        left = transform.Find("Left");
        right = transform.Find("Right");
        // Move first runs two seconds after Awake and then once every second.
        InvokeRepeating("Move", 2, 1);
        // levelManager is used here, so it must already be set in the Inspector.
        levelManager.Settargetcount(targetcount);
    }
    /// <summary>
    /// 关卡管理器调该方法
    /// </summary>
    public void Settargetcount()
    {
        levelManager.Settargetcount(targetcount);
    }

    // Update is called once per frame
    void Update()
    {
        // index counts colliders tagged "dumbbell" or "dumbbelr" that are currently inside, so 2
        // needs two of them at once.
        if (index == 2 && Input.GetMouseButtonDown(0))
        {
            Singleton<AudioManager>.Instance.PlayEffect("完成一个哑铃");
            GameObject emitto = GameObject.Find("PlayerRespawn");
            GameObject emitto1 = GameObject.Find("PlayerRespawn1");
            emitto.transform.localPosition = new Vector3(left.transform.position.x, left.transform.position.y, left.transform.position.z);
            emitto1.transform.localPosition = new Vector3(right.transform.position.x, right.transform.position.y, right.transform.position.z);
            emitto.GetComponent<ParticleSystem>().Play();
            emitto1.GetComponent<ParticleSystem>().Play();
            uiManager.AddClovkTime(0.2f);
            levelManager.Addtargetcount();
            this.gameObject.SetActive(false);
            spritel.color = Color.white;
            spriter.color = Color.white;
            spritel.sprite = pictureL;
            spriter.sprite = pictureR;
            // Cleared so the count starts from zero when AgainLevel reactivates this object.
            index = 0;
        }
    }
    /// <summary>
    /// 移动方法
    /// </summary>
    public void Move()
    {
        // Flipping the sign and the pivot together makes each call swing back the other way about
        // the opposite end, 6 degrees a step with the defaults 2 and 3.
        if (bb)
        {
            rotation *= -1;//改变方向
            point = left.position;//指向左端
            bb = false;//切换方向
        }
        else
        {
            rotation *= -1;//改变方向
            point = right.position;//指向右端
            bb = true;//切换方向
        }
        // A cleared target stays in place while it is hidden.
        if (this.gameObject.activeInHierarchy)
        {
            transform.RotateAround(point, new Vector3(0, 0, 1), rotation * speed);
        }
    }
    /// <summary>
    /// 碰撞方法
    /// </summary>
    /// <param name="collision"></param>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Wall")
        {
            rotation *= -1;//改变方向
        }
        if (collision.gameObject.tag == "dumbbell")
        {
            index++;
            // The renderers and sprites saved here are what Update writes back after a clear.
            spritel = collision.gameObject.GetComponent<SpriteRenderer>();
            pictureL = spritel.sprite;
        }
        if (collision.gameObject.tag == "dumbbelr")
        {

            index++;
            spriter = collision.gameObject.GetComponent<SpriteRenderer>();
            pictureR = spriter.sprite;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "dumbbell")
        {
            index--;
        }
        if (collision.gameObject.tag == "dumbbelr")
        {
            index--;
        }
    }
}
