/*
 * Base class for a draggable 2D item, run as a state machine that Update dispatches every frame.
 * In idle, a left click whose raycast hits objTouch records the grab offset and enters touch.
 * Touch follows the mouse, and on release calls TouchUpOnHit if a hitTag trigger overlaps, or
 * TouchUp otherwise. Subclasses fill in the empty hooks.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Common_Item : MonoBehaviour {

    /// <summary>
    /// disable is the first member and so the default value, so a new item stays in disable until
    /// something calls Idle or sets state. The disable update does nothing.
    /// </summary>
    protected enum State {
        disable,
        idle,
        touch,
        wait,
        other,
        back,
    }

    //具有拖拽功能
    public GameObject objTouch;             //可被触碰的对象
    public LayerMask mask;                  //射线键的层
    public string hitTag;                   //碰撞到x，则重新设置到x的最近距离
    protected State state;                   //物体的状态

    protected Vector2 dis = Vector2.zero;
    /// <summary>
    /// Target of the back state. This class never assigns it, so unless a subclass does, going back
    /// moves the item to the world origin.
    /// </summary>
    protected Vector2 originPos = Vector2.zero;
    protected GameObject objHit;            //碰到了目标物体

    //---------------------------基础拖拽功能-----------------------

	void Start () {}
    public virtual void Update() {
        //总逻辑
        switch (state) {
            case State.disable:
                UpdateDisable();
                break;
            case State.idle:
                UpdateIdle();
                break;
            case State.touch:
                UpdateTouch();
                break;
            case State.wait:
                UpdateWait();
                break;
            case State.other:
                UpdateOther();
                break;
            case State.back:
                UpdateBack();
                break;
            default:
                break;
        }
    }
    //update待触发状态
    public virtual void UpdateIdle() {
        if (Input.GetMouseButtonDown(0)) {
            //若触碰到UI则终止
            if (EventSystem.current.IsPointerOverGameObject()) {
                Debug.Log("点击到UI返回");
                return;
            }
            //获取射线
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            //射线检测碰撞
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 1f, mask);
            // The collider hit must belong to objTouch itself, and the ray is limited to distance
            // 1 and the mask layers.
            if (hit && hit.collider.gameObject == objTouch) {
                //点击到物体
                TouchDown();
            }
        }
    }
    //update返回状态
    public virtual void UpdateBack() {
        //若还没有返回到初始位置
        this.transform.position = Vector2.MoveTowards(this.transform.position, originPos, Time.deltaTime * 30);
        //若已经返回
        if (((Vector2)this.transform.position - (Vector2)originPos).magnitude <= 0.01f) {
            //则切换到初始状态
            Idle();
        }
    }
    //刚按下鼠标
    public virtual void TouchDown() {
        //将当前鼠标位置转为世界坐标
        Vector2 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        //获取当前拖动偏移量
        dis = temp - (Vector2)this.transform.position;
        //切换拖拽物体状态 并播放声音
        state = State.touch;
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
    }
    //按下状态
    public virtual void UpdateTouch() {
        FollowMouse();
        //若鼠标松开
        if (Input.GetMouseButtonUp(0)) {
            if (objHit != null) {
                TouchUpOnHit();
            }
            else {
                TouchUp();
            }
        }      
    }
    //跟随鼠标
    public virtual void FollowMouse() {
        // For example, grabbing at world (3,2) with the item at (1,1) gives dis (2,1). Moving the
        // mouse to (5,4) then puts the item at (3,3), keeping the grab point under the cursor.
        this.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - dis;
    }
    //脱拖拽状态
    public virtual void Idle() {
        state = State.idle;
    }
    //某个状态返回
    public virtual void TouchUp() {
        // Back moves the item toward originPos at 30 units per second and switches to idle once
        // within 0.01 units.
        state = State.back;
    }
    //放开鼠标时碰到了某物体
    public virtual void TouchUpOnHit() {
    
    }
    //等待状态
    public virtual void UpdateWait() {
    
    }

    public virtual void UpdateDisable() {

    }

    //其他状态
    public virtual void UpdateOther() {
        
    }

    //---------------------------碰撞检测需根据不同的物体重写--------------------

    //碰撞检测
    public virtual void OnHitEnter(Collider2D collision) {
        objHit = collision.gameObject;
    }
    public virtual void OnHitExit(Collider2D collision) {
        // objHit is cleared only when leaving the object it currently holds, so exiting an older
        // target that a later trigger replaced keeps the newer one.
        if(objHit == collision.gameObject) {
            objHit = null;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag == hitTag) {
            OnHitEnter(collision);
        }
    }
    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.tag == hitTag) {
            OnHitExit(collision);
        }
    }
}
