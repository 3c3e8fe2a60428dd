using UnityEngine;

/// <summary>
/// The player's bar rotates around one end. Each tap swaps the pivot to the other end and reverses
/// direction.
/// </summary>
public class Do_Dumbbell : MonoBehaviour
{
    private float rotation = 2f;//旋转幅度
    private float speed = 1.5f;//旋转速度
    private Transform left;//指向左端
    private Transform right;//指向右端
    private Vector3 point;//旋转轴点
    private bool oncollision = false;//碰撞到障碍物
    private bool bb = true;//控制方向
    private bool b = false;//是否旋转
    private Do_UIManager uiManager;
    private GameObject xx;

    private void Awake()
    {
        uiManager = GameObject.Find("Canvas").GetComponent<Do_UIManager>();
        left = transform.Find("Left");
        right = transform.Find("Right");
        // The bar starts on the right pivot. Because bb starts true, the first tap moves the pivot
        // to the left end.
        point = right.position;

    }

    // Update is called once per frame
    void Update()
    {
        Move();
        if (b)
        {
            // The turn is rotation × speed degrees per frame, not scaled by time: 3 idle, 6 while
            // held.
            transform.RotateAround(point, new Vector3(0, 0, 1), rotation * speed);
        }
        
    }

    /// <summary>
    /// 移动方法
    /// </summary>
    public void Move()
    {
        if (Input.GetMouseButtonDown(0))//获取鼠标按下
        {
            
            // This arms one wall bounce per tap. Enter or Stay reverses once, then disarms until
            // the next tap.
            oncollision = true;
            b = true;
            rotation *= -1;//改变方向
            if(bb)
            {
                point = left.position;//指向左端
                bb = false;//切换方向
            }    
            else
            {
                point = right.position;//指向右端
                bb = true;
            }
        }
        if (Input.GetMouseButton(0))//获取鼠标按下
        {
            speed = 3;
        }
        if (Input.GetMouseButtonUp(0))//获取鼠标松开
        {
            speed = 1.5f;
        }
    }
    /// <summary>
    /// 碰撞墙，旋转方向
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Enter disarms oncollision, so Stay does not reverse a second time for the same contact.
        if (collision.gameObject.tag == "Wall")
        {
            rotation *= -1;
            oncollision = false;
        }
    }
    /// <summary>
    /// 长按碰撞墙
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Wall" && oncollision)
        {
            rotation *= -1;
            oncollision = false;
        }
    }
    /// <summary>
    /// 撞墙
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionExit2D(Collision2D collision)
    {
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "coin")
        {
            uiManager.AddText(1);
            Singleton<AudioManager>.Instance.PlayEffect("吃到金币");
            // The coin is hidden rather than destroyed so a restart can show it again. Only the
            // last coin is kept for Delxx.
            xx = collision.gameObject;
            collision.gameObject.SetActive(false);
        }
        if (collision.gameObject.tag == "clock")
        {
            Debug.Log("得到闹钟");
            Singleton<AudioManager>.Instance.PlayEffect("吃到时钟");
            uiManager.AddClovkTime(1f);
            collision.gameObject.SetActive(false);
            
        }
    }
    //关卡管理器调这三个方法
    public void SetSpeed()
    {
        // A rotation of 0 freezes the bar while Update keeps running.
        rotation = 0;
    }
    public void Setb()
    {
        // Rotation stops until the next tap, and rotation is restored to a positive 2. The next
        // tap turns the bar about its left end again.
        rotation = 2;
        b = false;
        bb = true;
        point = left.position;
    }
    public void Delxx()
    {
        GameObject.Destroy(xx);
    }
}
