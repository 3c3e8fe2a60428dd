/*
 * Shows a direction hint, either as a looping slide between two points or as a fixed arrow or
 * DragonBones animation at one point. Show(pos1, pos2) sets free mode, in which Update moves the
 * hint to endPos and snaps it back to startPos. Show(pos, type) sets rotation and position and
 * activates the matching child object. Close hides both the DragonBones child and the animator's
 * object.
 */
using DragonBones;
using UnityEngine;

public class TipsDirection : Singleton<TipsDirection>
{
    public UnityArmatureComponent boneTips;
    public Animator animator;
    /// <summary>
    /// Only free makes Update move the hint; down is just the starting value.
    /// </summary>
    TipsDirectionType type = TipsDirectionType.down;

    private Vector2 startPos = Vector2.zero;
    private Vector2 endPos = Vector2.zero;

    void Start()
    {
    }

    void Update()
    {
        if (type == TipsDirectionType.free)
        {
            Vector2 curPos = transform.position;
            // Moves the hint 5 units per second toward endPos.
            Vector2 newPos = Vector2.MoveTowards(curPos, endPos, Time.deltaTime * 5);
            transform.position = newPos;
            // The check uses the position from before this frame's step, so the hint rests one
            // frame at endPos before jumping back to startPos.
            if ((curPos - endPos).magnitude < 0.01f)
            {
                transform.position = startPos;
            }
        }
    }

    /// <summary>
    /// 不固定指示循环方向
    /// </summary>
    /// <param name="pos1">开始位置</param>
    /// <param name="pos2">终止位置</param>
    public void Show(Vector2 pos1, Vector2 pos2)
    {
        type = TipsDirectionType.free;
        startPos = pos1;
        endPos = pos2;
        // The animator component is disabled while its object is shown, leaving the movement to
        // Update.
        animator.enabled = false;
        transform.position = startPos;
        animator.gameObject.SetActive(true);
    }

    public void Show(Vector2 pos, TipsDirectionType type)
    {
        // Leaving free mode stops Update from moving the hint.
        this.type = type;
        animator.enabled = true;
        // leftRight reuses the upNdown animation turned 90 degrees. The arrow cases use left 0°,
        // right 180°, up -90° and down 90°. free has no case here and only changes type.
        switch (type)
        {
            case TipsDirectionType.upDown:
                boneTips.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                transform.position = pos;
                boneTips.animation.Play("upNdown");
                break;
            case TipsDirectionType.leftRight:
                boneTips.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                transform.position = pos;
                boneTips.animation.Play("upNdown");
                break;
            case TipsDirectionType.rotate:
                boneTips.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                transform.position = pos;
                boneTips.animation.Play("Clockwise");
                break;
            case TipsDirectionType.up:
                animator.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                transform.position = pos;
                break;
            case TipsDirectionType.down:
                animator.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                transform.position = pos;
                break;
            case TipsDirectionType.left:
                animator.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                transform.position = pos;
                break;
            case TipsDirectionType.right:
                animator.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                transform.position = pos;
                break;

        }
    }
    public void Close()
    {
        // The armature is stopped only when its object is active; the arrow object is hidden in
        // every case.
        if (boneTips.gameObject.activeSelf)
        {
            boneTips.animation.Stop(null);
            boneTips.gameObject.SetActive(false);
        }
        animator.gameObject.SetActive(false);
    }

}
