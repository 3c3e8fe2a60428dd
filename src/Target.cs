using UnityEngine;

/// <summary>
/// A standalone target that rocks every second after 2 s. A tap at index 2 adds 0.2 time and
/// destroys it.
/// </summary>
public class Target : MonoBehaviour
{
    public float rotation = 2f;//旋转幅度
    public float speed = 3;//旋转速度
    private Transform left;//指向左端
    private Transform right;//指向右端
    private Vector3 point;//旋转轴点
    private bool bb = true;//控制方向
    private int index;//初始为0  碰到两个设备结束旋转
    private UIManager uiManager;

    // Start is called before the first frame update
    void Start()
    {
        uiManager = GameObject.Find("Canvas").GetComponent<UIManager>();
        left = transform.Find("Left");
        right = transform.Find("Right");
        InvokeRepeating("Move", 2, 1);
    }

    // Update is called once per frame
    void Update()
    {
        if(index == 2 && Input.GetMouseButtonDown(0))
        {
            Debug.Log("消除");
            uiManager.AddClovkTime(0.2f);
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// 移动方法
    /// </summary>
    public void Move()
    {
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
        // Each call turns 6 degrees about the new pivot.
        transform.RotateAround(point, new Vector3(0, 0, 1), rotation * speed);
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
        // Only "dumbbell" counts, so index reaches 2 only when two such colliders overlap.
        if (collision.gameObject.tag == "dumbbell")
        {
            index++;
        }

    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "dumbbell")
        {
            index--;
        }
    }

}
