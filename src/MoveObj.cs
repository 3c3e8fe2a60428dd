/*
 * Makes a puzzle block draggable along one axis using a state machine with three states: wait,
 * moving and finished. A press in wait records the grab offset, unlocks the chosen axis on
 * objMove's Rigidbody2D and switches to moving. FixedUpdate then follows the pointer each physics
 * step. Releasing or leaving the block returns it to wait, which freezes the body again. Finished,
 * called from Dest, makes the block glide on its own and ignore further presses.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 移动的物体
/// </summary>
public class MoveObj : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
{
    public GameObject objMove;//可以移动的物体
    public GameObject objTips;//提示
    public MoveDirection moveDirection;//方向

    private MoveObjState moveObjState = MoveObjState.wait;

    private float finishedMoveSpeed = 4;//结束时移动的速度
    private Vector2 finishedMoveDt = Vector2.zero;//结束时移动方向
    private Vector2 right = new Vector2(1, 0);
    /// <summary>
    /// Offset from the pointer to the block at press time, kept so the block does not jump its
    /// centre onto the pointer; only x and y are used.
    /// </summary>
    private Vector3 dis = Vector3.zero;//移动的偏移量

    private void Start()
    {
        Wait();
    }

    /// <summary>
    /// Runs on the physics step, where Rigidbody2D.MovePosition is applied.
    /// </summary>
    private void FixedUpdate()
    {
        switch (moveObjState)
        {
            case MoveObjState.wait:
                UpdateWait();
                break;
            case MoveObjState.moving:
                UpdateMoving();
                break;
            case MoveObjState.finished:
                UpdateFinished();
                break;
        }
    }

    /// <summary>
    /// 等待中
    /// </summary>
    private void UpdateWait()
    {

    }

    /// <summary>
    /// 移动中
    /// </summary>
    private void UpdateMoving()
    {
        var tPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 dt = objMove.transform.position;
        // Only the free axis follows the pointer; the other keeps the block's current value. For
        // example, a grab offset x of 0.5 with the pointer at x 3 gives a target x of 3.5.
        switch (moveDirection)
        {
            case MoveDirection.leftRight:
                dt.x = tPos.x;
                dt.x += dis.x;
                break;
            case MoveDirection.UpDown:
                dt.y = tPos.y;
                dt.y += dis.y;
                break;
        }
        objMove.transform.GetComponent<Rigidbody2D>().MovePosition(dt);
    }

    /// <summary>
    /// 移动到结束
    /// </summary>
    private void UpdateFinished()
    {
        Vector3 dt = objMove.transform.position;
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so the block advances 4 units per
        // second along finishedMoveDt.
        dt += (Vector3)finishedMoveDt * Time.deltaTime * finishedMoveSpeed;
        objMove.transform.GetComponent<Rigidbody2D>().MovePosition(dt);
    }

    /// <summary>
    /// 设置为等待状态
    /// </summary>
    private void Wait()
    {
        dis = Vector3.zero;
        objTips.SetActive(false);
        // FreezeAll locks position and rotation while the block is idle.
        objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        moveObjState = MoveObjState.wait;
    }

    /// <summary>
    /// 设置为完成状态
    /// </summary>
    public void Finished(FinishedDirection moveDt)
    {
        // Only moveRight sets a direction; other values keep the previous finishedMoveDt, which
        // starts at zero, so the block stays put. The Rigidbody2D constraints are left as they
        // were.
        switch (moveDt)
        {
            case FinishedDirection.moveRight:
                finishedMoveDt = right;
                break;
        }
        dis = Vector3.zero;
        objTips.SetActive(false);
        moveObjState = MoveObjState.finished;
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        // Blocks that are finished or already being dragged ignore new presses.
        if (moveObjState != MoveObjState.wait) return;
        Singleton<AudioManager>.Instance.PlayEffect("寿司华容道移动");
        // For example, a block at (2, 0) pressed at world point (1.5, 0.3) gives dis (0.5, -0.3).
        dis = (Vector2)objMove.transform.position - (Vector2)Camera.main.ScreenToWorldPoint(eventData.position);
        switch (moveDirection)
        {
            case MoveDirection.leftRight:
                // Freezing the other axis and rotation lets the body move only along its track.
                objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                break;
            case MoveDirection.UpDown:
                objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
                break;
        }
        objTips.SetActive(true);
        moveObjState = MoveObjState.moving;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (moveObjState != MoveObjState.moving) return;
        Wait();
    }

    /// <summary>
    /// Leaving the block's area ends the drag just like a release does.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (moveObjState != MoveObjState.moving) return;
        Wait();
    }

    enum MoveObjState
    {
        wait,
        moving,
        finished,
    }
}
