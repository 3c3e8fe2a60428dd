using UnityEngine;

/// <summary>
/// The same swing as Do_Dumbbell, but it rotates from the first frame. Pickups are destroyed, so
/// they cannot be restored.
/// </summary>
public class Dumbbell : MonoBehaviour
{
    /// <summary>
    /// 2/1 is integer division, giving 2.
    /// </summary>
    private float rotation = 2/1;//旋转幅度
    private float speed = 1;//旋转速度
    private Transform left;//指向左端
    private Transform right;//指向右端
    private Vector3 point;//旋转轴点
    private bool bb = true;//控制方向
    private UIManager uiManager;
    // Start is called before the first frame update
    void Start()
    {
        uiManager = GameObject.Find("Canvas").GetComponent<UIManager>();
        left = transform.Find("Left");
        right = transform.Find("Right");
        point = right.position;
    }

    // Update is called once per frame
    void Update()
    {
        Move();
        // The turn is rotation × speed degrees per frame: 2 idle, 4 while held.
        transform.RotateAround(point, new Vector3(0, 0, 1), rotation * speed);
    }
    /// <summary>
    /// 移动方法
    /// </summary>
    public void Move()
    {
        if (Input.GetMouseButtonDown(0))//获取鼠标按下
        {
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
            speed = 2;
        }
        if (Input.GetMouseButtonUp(0))//获取鼠标松开
        {
            speed = 1;
        }
    }
    /// <summary>
    /// 碰撞方法
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only Enter reverses, so there is no one-bounce guard as in Do_Dumbbell.
        if (collision.gameObject.tag == "Wall")
        {
            rotation *= -1;//改变方向
        }

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "coin")
        {
            Debug.Log("得到星星");
            Destroy(collision.gameObject);
        }
        if (collision.gameObject.tag == "clock")
        {
            uiManager.AddClovkTime(1f);
            Destroy(collision.gameObject);
        }
    }

}
