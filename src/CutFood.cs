/*
 * Runs a multi-phase drag interaction on a DragonBones food armature, where each CutPhaseData
 * entry sets up one phase. A ready notification or Init calls ReadyToCut, which places that
 * phase's tool object and puts cutState into wait. Update then dispatches on the state. UpdateWait
 * detects a press on the tool or on the food. UpdateCutting moves the tool, adds pointer travel to
 * cutLength and scrubs the cut animation in proportion. When cutLength reaches the phase target,
 * the cut-over animation plays. Its COMPLETE event advances curPhase and either readies the next
 * phase or posts postNotifyEvent.
 */
using UnityEngine;
using DragonBones;

/// <summary>
/// Settings for one phase. knifePos is added to this object's position wherever a world point is
/// needed. cutLength is the total pointer travel, in world units, that completes the phase.
/// cutRange limits how far the tool may sit from that point on the drag axis in the leftRight and
/// upDown modes.
/// </summary>
[System.Serializable]
public class CutPhaseData
{
    public CutType cutType;
    public CutDirection cutDirection;
    public Vector2 knifePos;
    public Vector3 knifeAngle;

    public float cutLength;
    public float cutRange;

    public string cutAnimationName;
    public string cutOverAnimationName;

    /// <summary>
    /// The tool for this phase. ReadyToCut activates it and deactivates the previous phase's tool.
    /// </summary>
    public GameObject objWith;
}

public class CutFood : MonoBehaviour
{
    /// <summary>
    /// disable is the initial state and has no case in Update, so nothing runs until ReadyToCut.
    /// cutOverWait is the idle state while the cut-over animation plays, so a new press resumes
    /// tool-only dragging instead of counting progress.
    /// </summary>
    private enum CutState
    {
        wait,
        cutting,
        cutOver,
        finished,
        disable,
        cutOverWait,
    }

    /// <summary>
    /// Indexed by curPhase. ReadyToCut reads the current entry directly, so the array needs at
    /// least one entry before the ready event fires.
    /// </summary>
    public CutPhaseData[] cutPhaseData;

    public string readyNotifyEvent;
    public string disappearNotifyEvent;

    public string postNotifyEvent;

    public Animator animator;

    public UnityArmatureComponent food;
    public bool isSave;

    /// <summary>
    /// Ranges from 0 to cutPhaseData.Length. It is pinned at Length once every phase has finished.
    /// </summary>
    private int curPhase = 0;

    /// <summary>
    /// World-space offset from the grabbed object's position to the pointer. Subtracting it from
    /// the pointer keeps the grab point under the finger, and it is re-captured whenever a move is
    /// refused.
    /// </summary>
    private Vector2 disToObjTouch = Vector2.zero;

    /// <summary>
    /// Progress for the current phase. It is kept across releases, so a phase can be finished over
    /// several drags, and it is reset to 0 only when the phase completes.
    /// </summary>
    private float cutLength = 0;

    /// <summary>
    /// Vector2.zero means there is no previous sample. The first frame of a drag therefore gives a
    /// zero delta instead of a jump from an old position.
    /// </summary>
    private Vector2 lastCutPos = Vector2.zero;

    private CutState cutState = CutState.disable;

    private GameObject objTouch;
    private GameObject objWith;

    /// <summary>
    /// Observers are keyed by inspector-set event names. OnDestroy removes the same pairs so the
    /// notification center keeps no callbacks into a destroyed component.
    /// </summary>
    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver(readyNotifyEvent, Init);
        MyNotificationCenter.GetInstance().RegisterObserver(disappearNotifyEvent, Disappear);
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver(readyNotifyEvent, Init);
        MyNotificationCenter.GetInstance().RemoveObserver(disappearNotifyEvent, Disappear);
    }

    // Use this for initialization
    void Start()
    {
        animator.SetInteger("state", 0);
    }

    /// <summary>
    /// Public entry used by CutFoodAnimatorControl.Appear. The overload below serves the
    /// notification center.
    /// </summary>
    public void Init()
    {
        ReadyToCut();
    }

    void Init(NotifyEvent evt)
    {
        ReadyToCut();
    }

    // Update is called once per frame
    void Update()
    {
        switch (cutState)
        {
            case CutState.wait:
            case CutState.cutOverWait:
                UpdateWait();
                break;
            case CutState.cutting:
                UpdateCutting();
                break;
            case CutState.cutOver:
                UpdateKnife();
                break;
            case CutState.finished:
                break;
        }
    }

    /// <summary>
    /// Only a fresh press on the main camera's 2D raycast counts. The collider that must be hit
    /// depends on the cut type: the tool for fromTo, the food for peel. ReadyToCut enables the
    /// food's BoxCollider2D only for peel, so that the food can be hit.
    /// </summary>
    void UpdateWait()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

            if (hit)
            {
                CutPhaseData cutPhaseData = this.cutPhaseData[curPhase];
                switch (cutPhaseData.cutType)
                {
                    case CutType.fromTo:
                        if (hit.collider.gameObject == objWith.gameObject)
                        {
                            Debug.Log("点中" + objWith.gameObject.name);
                            objTouch = objWith;
                            disToObjTouch = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)objTouch.transform.position;
                            // Entering from cutOverWait goes back to cutOver, so a grab during the
                            // cut-over animation only moves the tool.
                            cutState = cutState == CutState.cutOverWait ? CutState.cutOver : CutState.cutting;
                        }
                        break;
                    case CutType.peel:
                        if (hit.collider.gameObject == food.gameObject)
                        {
                            Debug.Log("点中" + food.gameObject.name);
                            objTouch = food.gameObject;
                            disToObjTouch = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)objTouch.transform.position;
                            cutState = cutState == CutState.cutOverWait ? CutState.cutOver : CutState.cutting;
                        }
                        break;
                }
            }
        }
    }

    void UpdateCutting()
    {
        CutPhaseData cutPhaseData = this.cutPhaseData[curPhase];

        Vector2 curCutPos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Example: on the first frame after a press lastCutPos is zero, so it takes the current
        // point and deltaCutPos becomes (0,0).
        if (lastCutPos == Vector2.zero)
        {
            lastCutPos = curCutPos;
        }
        Vector2 deltaCutPos = curCutPos - lastCutPos;
        lastCutPos = curCutPos;

        switch (cutPhaseData.cutDirection)
        {
            // The tool follows the pointer on x. If it would end up cutRange or more from the
            // knife point, it stays put and the offset is re-captured, so it moves on from there
            // without jumping. Example: with the knife at x 0 and cutRange 2, a target x of 2.5 is
            // refused.
            case CutDirection.leftRight:
                {
                    Vector2 newObjPos = (Vector2)objTouch.transform.position;
                    newObjPos.x = curCutPos.x - disToObjTouch.x;

                    Vector2 knifePos = cutPhaseData.knifePos + (Vector2)transform.position;
                    if (Mathf.Abs((newObjPos - knifePos).x) >= cutPhaseData.cutRange)
                    {
                        disToObjTouch = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)objTouch.transform.position;
                    }
                    else
                    {
                        objWith.transform.position = newObjPos;
                        // Progress counts the pointer's own x travel in either direction, not how
                        // far the tool moved.
                        cutLength += Mathf.Abs(deltaCutPos.x);
                    }
                }
                break;
            // Same as leftRight on the y axis. The starting position here is read from objWith.
            case CutDirection.upDown:
                {
                    Vector2 newObjPos = (Vector2)objWith.transform.position;
                    newObjPos.y = curCutPos.y - disToObjTouch.y;

                    Vector2 knifePos = cutPhaseData.knifePos + (Vector2)transform.position;
                    if (Mathf.Abs((newObjPos - knifePos).y) >= cutPhaseData.cutRange)
                    {
                        disToObjTouch = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)objTouch.transform.position;
                    }
                    else
                    {
                        objWith.transform.position = newObjPos;
                        cutLength += Mathf.Abs(deltaCutPos.y);
                    }
                }
                break;

            // Only upward pointer motion moves the tool and counts. Any other frame asks
            // IsOutControlArea whether the drag should end. The down, left and right cases mirror
            // this with their own sign and axis.
            case CutDirection.up:
                {
                    Vector2 newObjPos = (Vector2)objTouch.transform.position;
                    if (deltaCutPos.y > 0)
                    {
                        newObjPos.y = curCutPos.y - disToObjTouch.y;
                        objWith.transform.position = newObjPos;
                        cutLength += Mathf.Abs(deltaCutPos.y);
                    }
                    else
                    {
                        IsOutControlArea();
                    }
                }
                break;
            case CutDirection.down:
                {
                    Vector2 newObjPos = (Vector2)objTouch.transform.position;
                    if (deltaCutPos.y < 0)
                    {
                        newObjPos.y = curCutPos.y - disToObjTouch.y;
                        objWith.transform.position = newObjPos;
                        cutLength += Mathf.Abs(deltaCutPos.y);
                    }
                    else
                    {
                        IsOutControlArea();
                    }
                }
                break;
            case CutDirection.left:
                {
                    Vector2 newObjPos = (Vector2)objTouch.transform.position;
                    if (deltaCutPos.x < 0)
                    {
                        newObjPos.x = curCutPos.x - disToObjTouch.x;
                        objWith.transform.position = newObjPos;
                        cutLength += Mathf.Abs(deltaCutPos.x);
                    }
                    else
                    {
                        IsOutControlArea();
                    }
                }
                break;
            case CutDirection.right:
                {
                    Vector2 newObjPos = (Vector2)objTouch.transform.position;
                    if (deltaCutPos.x > 0)
                    {
                        newObjPos.x = curCutPos.x - disToObjTouch.x;
                        objWith.transform.position = newObjPos;
                        cutLength += Mathf.Abs(deltaCutPos.x);
                    }
                    else
                    {
                        IsOutControlArea();
                    }
                }
                break;
            case CutDirection.unlimited:
                break;
        }

        // Clamp so the animation fraction below never exceeds 1.
        cutLength = cutLength >= cutPhaseData.cutLength ? cutPhaseData.cutLength : cutLength;
        if (cutPhaseData.cutDirection != CutDirection.unlimited)
        {
            // Play starts the clip so its totalTime is known, then GotoAndStopByTime freezes it at
            // the progress fraction. Example: cutLength 1.5 of 3 with a 2-second clip stops at 1
            // second.
            DragonBones.AnimationState aniState = food.animation.Play(cutPhaseData.cutAnimationName, 1);
            float time = (cutLength / cutPhaseData.cutLength) * aniState.totalTime;
            food.animation.GotoAndStopByTime(cutPhaseData.cutAnimationName, time);
        }
        else
        {
            // Unlimited mode maps the pointer's angle around the knife point to an animation
            // frame, and only while the pointer is left of it, so x is never zero in the division.
            Vector2 newTouchPos = curCutPos - (cutPhaseData.knifePos + (Vector2)transform.position);

            if (newTouchPos.x < 0)
            {
                // Atan gives an angle in the range -90 to 90. It is clamped to the range -45 to
                // 45, shifted to the range -90 to 0, and the absolute value divided by 90 gives a
                // fraction from 0 to 1. Example: a relative point (-1,-1) gives 45, then 0, then
                // fraction 0. A relative point (-1,1) gives -45, then -90, then fraction 1.
                float angle = Mathf.Atan(newTouchPos.y / newTouchPos.x) * 180 / Mathf.PI;

                angle = angle < -45 ? -45 : angle;
                angle = angle > 45 ? 45 : angle;

                angle = angle - 45;

                float tmpVal = Mathf.Abs(angle / 90);

                DragonBones.AnimationState aniState = food.animation.Play(cutPhaseData.cutAnimationName, 1);
                float time = tmpVal * aniState.totalTime;
                food.animation.GotoAndStopByTime(cutPhaseData.cutAnimationName, time);

                // In this mode progress comes from vertical pointer travel, added after the clamp
                // above. The completion check below uses >=, so overshoot still completes the
                // phase.
                cutLength += Mathf.Abs(deltaCutPos.y);
            }
            else
            {
                IsOutControlArea();
            }
        }

        // Releasing ends the drag but keeps cutLength. The completion block below runs after this
        // one, so on a completing frame the state still ends as cutOver.
        if (Input.GetMouseButtonUp(0))
        {
            lastCutPos = Vector2.zero;
            cutState = CutState.wait;
        }

        // On completion the touch hint is closed and a sound matching the cut type plays. The
        // COMPLETE listener is attached before the cut-over clip starts, so its end drives
        // FinishedAnimation.
        if (cutLength >= cutPhaseData.cutLength)
        {
            Debug.Log("切完");
            Singleton<Tips_Touch>.Instance.Close();
            switch (cutPhaseData.cutType)
            {
                case CutType.fromTo:
                    Singleton<AudioManager>.Instance.PlayEffect("切", false);
                    break;
                case CutType.peel:
                    Singleton<AudioManager>.Instance.PlayEffect("剥", false);
                    break;
                default:
                    break;
            }
            cutLength = 0;
            food.AddEventListener(EventObject.COMPLETE, FinishedAnimation);
            food.animation.Play(cutPhaseData.cutOverAnimationName, 1);
            cutState = CutState.cutOver;
        }
    }

    /// <summary>
    /// Moves the tool with the same per-direction rules as UpdateCutting but adds no progress and
    /// scrubs no animation. It runs while the cut-over clip plays.
    /// </summary>
    public void UpdateKnife()
    {
        CutPhaseData cutPhaseData = this.cutPhaseData[curPhase];

        Vector2 curCutPos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (lastCutPos == Vector2.zero)
        {
            lastCutPos = curCutPos;
        }
        Vector2 deltaCutPos = curCutPos - lastCutPos;
        lastCutPos = curCutPos;

        switch (cutPhaseData.cutDirection)
        {
            case CutDirection.leftRight:
                {
                    Vector2 newObjPos = (Vector2)objTouch.transform.position;
                    newObjPos.x = curCutPos.x - disToObjTouch.x;

                    Vector2 knifePos = cutPhaseData.knifePos + (Vector2)transform.position;
                    if (Mathf.Abs((newObjPos - knifePos).x) >= cutPhaseData.cutRange)
                    {
                        disToObjTouch = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)objTouch.transform.position;
                    }
                    else
                    {
                        objWith.transform.position = newObjPos;
                    }
                }
                break;
            case CutDirection.upDown:
                {
                    Vector2 newObjPos = (Vector2)objWith.transform.position;
                    newObjPos.y = curCutPos.y - disToObjTouch.y;

                    Vector2 knifePos = cutPhaseData.knifePos + (Vector2)transform.position;
                    if (Mathf.Abs((newObjPos - knifePos).y) >= cutPhaseData.cutRange)
                    {
                        disToObjTouch = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)objTouch.transform.position;
                    }
                    else
                    {
                        objWith.transform.position = newObjPos;
                    }
                }
                break;

            case CutDirection.up:
                {
                    Vector2 newObjPos = (Vector2)objTouch.transform.position;
                    if (deltaCutPos.y > 0)
                    {
                        newObjPos.y = curCutPos.y - disToObjTouch.y;
                        objWith.transform.position = newObjPos;
                    }
                    else
                    {
                        IsOutControlArea();
                    }
                }
                break;
            case CutDirection.down:
                {
                    Vector2 newObjPos = (Vector2)objTouch.transform.position;
                    if (deltaCutPos.y < 0)
                    {
                        newObjPos.y = curCutPos.y - disToObjTouch.y;
                        objWith.transform.position = newObjPos;
                    }
                    else
                    {
                        IsOutControlArea();
                    }
                }
                break;
            case CutDirection.left:
                {
                    Vector2 newObjPos = (Vector2)objTouch.transform.position;
                    if (deltaCutPos.x < 0)
                    {
                        newObjPos.x = curCutPos.x - disToObjTouch.x;
                        objWith.transform.position = newObjPos;
                    }
                    else
                    {
                        IsOutControlArea();
                    }
                }
                break;
            case CutDirection.right:
                {
                    Vector2 newObjPos = (Vector2)objTouch.transform.position;
                    if (deltaCutPos.x > 0)
                    {
                        newObjPos.x = curCutPos.x - disToObjTouch.x;
                        objWith.transform.position = newObjPos;
                    }
                    else
                    {
                        IsOutControlArea();
                    }
                }
                break;
            case CutDirection.unlimited:
                break;
        }

        if (Input.GetMouseButtonUp(0))
        {
            lastCutPos = Vector2.zero;
            // Releasing here returns to cutOverWait, not wait, so the next press comes back to
            // this method until the phase advances.
            cutState = CutState.cutOverWait;
        }
    }

    /// <summary>
    /// Called when the pointer moves against the allowed direction. It re-captures the offset so
    /// later allowed motion continues from the current spot. If the pointer is no longer over the
    /// grabbed object, or over nothing, the drag ends: cutOver falls back to cutOverWait, and any
    /// other state falls back to wait.
    /// </summary>
    public void IsOutControlArea()
    {
        disToObjTouch = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)objTouch.transform.position;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

        if (hit)
        {
            if (hit.collider.gameObject != objTouch)
            {
                lastCutPos = Vector2.zero;
                cutState = cutState == CutState.cutOver ? CutState.cutOverWait : CutState.wait;
            }
        }
        else
        {
            lastCutPos = Vector2.zero;
            cutState = cutState == CutState.cutOver ? CutState.cutOverWait : CutState.wait;
        }
    }

    /// <summary>
    /// Sets up the current phase. The tool is placed by local position and rotation from the phase
    /// data, the food collider is switched for the cut type, and a direction hint is shown. The
    /// method ends in wait with a cleared lastCutPos.
    /// </summary>
    public void ReadyToCut()
    {
        CutPhaseData cutPhaseData = this.cutPhaseData[curPhase];

        if (objWith != null)
        {
            objWith.SetActive(false);
        }

        objWith = cutPhaseData.objWith;
        // The phase must supply a tool object; it is used without a null check.
        objWith.SetActive(true);
        objWith.transform.localRotation = Quaternion.Euler(cutPhaseData.knifeAngle);
        objWith.transform.localPosition = cutPhaseData.knifePos;

        switch (cutPhaseData.cutType)
        {
            case CutType.fromTo:
                food.transform.GetComponent<BoxCollider2D>().enabled = false;
                break;
            case CutType.peel:
                food.transform.GetComponent<BoxCollider2D>().enabled = true;
                break;
        }

        switch (cutPhaseData.cutDirection)
        {
            case CutDirection.upDown:
                {
                    Vector2 knifePos = cutPhaseData.knifePos + (Vector2)transform.position;
                }
                break;
            case CutDirection.leftRight:
                {
                    Vector2 knifePos = cutPhaseData.knifePos + (Vector2)transform.position;
                }
                break;
            case CutDirection.up:
                {
                    Vector2 knifePos = cutPhaseData.knifePos + (Vector2)transform.position;
                    Singleton<Tips_Touch>.Instance.Show(knifePos, MoveType.up);
                }
                break;
            case CutDirection.down:
                {
                    Vector2 knifePos = cutPhaseData.knifePos + (Vector2)transform.position;
                    Singleton<Tips_Touch>.Instance.Show(knifePos, MoveType.down);
                }
                break;
            case CutDirection.left:
                {
                    Vector2 knifePos = cutPhaseData.knifePos + (Vector2)transform.position;
                    Singleton<Tips_Touch>.Instance.Show(knifePos, MoveType.left);
                }
                break;
            case CutDirection.right:
                {
                    Vector2 knifePos = cutPhaseData.knifePos + (Vector2)transform.position;
                    Singleton<Tips_Touch>.Instance.Show(knifePos, MoveType.right);
                }
                break;
            case CutDirection.unlimited:
                {
                    // For unlimited mode the click hint is drawn two units left of the knife
                    // point, the side where the angle mapping applies.
                    Vector2 knifePos = cutPhaseData.knifePos + (Vector2)transform.position + Vector2.left * 2;
                    Singleton<Tips_Touch>.Instance.ShowClick(knifePos);
                }
                break;
            default:
                break;
        }

        lastCutPos = Vector2.zero;
        cutState = CutState.wait;
    }

    /// <summary>
    /// Called from CutFoodAnimatorControl.Disappear. It removes this whole object.
    /// </summary>
    public void FinishedCut()
    {
        DestroyObject(gameObject);
    }

    /// <summary>
    /// Switches the Animator to its disappear state. FinishedCut is reached from the child's
    /// Disappear method.
    /// </summary>
    void Disappear(NotifyEvent evt)
    {
        animator.SetInteger("state", 1);
    }

    /// <summary>
    /// The listener removes itself on COMPLETE because one is added again at each phase completion.
    /// Past the last phase, the tag is optionally saved, postNotifyEvent is posted with this
    /// object, and the state locks at finished. Otherwise the next phase is readied.
    /// </summary>
    private void FinishedAnimation(string type, EventObject eventObj)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                Debug.Log("完成");
                food.RemoveEventListener(EventObject.COMPLETE, FinishedAnimation);
                curPhase++;
                if (curPhase >= cutPhaseData.Length)
                {
                    if (isSave)
                    {
                        Singleton<DataManager>.Instance.AddSkyFood(this.tag);
                    }
                    MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postNotifyEvent, gameObject));
                    curPhase = cutPhaseData.Length;
                    cutState = CutState.finished;
                }
                else
                {
                    ReadyToCut();
                }
                break;
        }
    }
}
