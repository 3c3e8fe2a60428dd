/*
 * Turns a circular drag around objTouch's pivot into a blender speed. Each UpdateTouch compares
 * the touch angle with lastAngle, and the difference in degrees picks a band in forceData. That
 * band's looping DragonBones animation plays while Blender_Progress and UI_Charge are fed. A speed
 * that matches no band and is at most 100 plays explodeAnimationName once, hides the handle and
 * spawns prefCover. SETUP_BLENDER_HANDLE resets and shows the handle again, and GAME_FINISHED
 * disables it.
 */
using UnityEngine;
using DragonBones;
using System;

[Serializable]
public class BlenderForceData
{
    /// <summary>
    /// Bands are checked in array order, and a band matches when minSpeed &lt;= speed &lt;
    /// maxSpeed; the last element's maxSpeed is also the full scale of the charge bar.
    /// </summary>
    public float minSpeed; //最小速度
    public float maxSpeed; //最大速度
    public string animationName; //对应的动画名称
}
public class Blender_Handle : Common_Item
{
    public UnityArmatureComponent bone;
    public GameObject prefCover;
    //手柄的初始角度
    public float startAngle;
    public string explodeAnimationName;
    public BlenderForceData[] forceData;
    private float lastAngle;
    private string curAnimationName;

    private void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("SETUP_BLENDER_HANDLE", SetupHandle);
        MyNotificationCenter.GetInstance().RegisterObserver("GAME_FINISHED", Disable);
    }
    private void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("SETUP_BLENDER_HANDLE", SetupHandle);
        MyNotificationCenter.GetInstance().RemoveObserver("GAME_FINISHED", Disable);
    }
    // Use this for initialization
    void Start()
    {
        originPos = transform.position;
        state = State.idle;
    }
    //刚点击时
    public override void TouchDown()
    {
        base.TouchDown();
        //判断鼠标当前触摸点位置，确立点击时的角度和上一个角度
        Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 fromVector = touchPos - (Vector2)objTouch.transform.position;
        // Acos of x over the length gives 0..180 degrees, and the sign taken from y widens that to
        // -180..180; for example, a touch straight below the pivot, (0,-1), gives acos(0) = 90 and
        // then -90.
        lastAngle = Mathf.Acos(fromVector.x / fromVector.magnitude) * 180 / Mathf.PI;
        //鼠标在Y轴负方向（即屏幕下方），角度为负数
        lastAngle = fromVector.y < 0 ? -lastAngle : lastAngle;
        Debug.Log("播放搅拌机音效");
        Singleton<AudioManager>.Instance.PlayEffect("搅拌器工作2");
    }
    //当前旋转的角度
    public override void UpdateTouch()
    {
        Vector2 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 toVector = touchPos - (Vector2)objTouch.transform.position;

        float toAngle = Mathf.Acos(toVector.x / toVector.magnitude) * 180 / Mathf.PI;
        toAngle = toVector.y < 0 ? -toAngle : toAngle;
        //如果当前角度与上一个角度在同方向
        if (toAngle > 0 && lastAngle > 0 || toAngle < 0 && lastAngle < 0)
        {
            // The speed is degrees moved since the previous call, so it is per frame, not per
            // second.
            float speed = Mathf.Abs(lastAngle - toAngle);
            if (speed == 0)
            {
                Singleton<Blender_Progress>.Instance.Stop();
            }
            else
            {
                Singleton<Blender_Progress>.Instance.AddProgress();
            }
            Singleton<UI_Charge>.Instance.SetValue(speed, forceData[forceData.Length - 1].maxSpeed);
            string animationName = GetAnimationName(speed);
            //判断是否是爆炸状态
            if (animationName == explodeAnimationName)
            {
                // The explosion animation plays once; returning here skips the lastAngle update
                // and the mouse-up handling, and prefCover appears only after the animation's
                // totalTime.
                var state = bone.animation.Play(animationName, 1);
                this.state = State.wait;
                Singleton<Blender_Progress>.Instance.Explode();
                objTouch.SetActive(false);
                Singleton<WaitToDoSomething>.Instance.DoThis(state.totalTime, () =>
                {
                    GameObject obj = Instantiate(prefCover);
                });
                return;
            }
            else
            {
                //判断是否是下一个动画
                if (curAnimationName != animationName)
                {
                    bone.animation.Play(animationName, 0);
                    curAnimationName = animationName;
                }
                // The handle follows the finger, offset by startAngle, and it only turns on frames
                // that pass the same-side check.
                objTouch.transform.rotation = Quaternion.Euler(new Vector3(0, 0, toAngle - startAngle));
            }
        }
        lastAngle = toAngle;

        // Releasing the mouse ends the drag here: progress stops, the animation stops, the state
        // returns to idle and the sound stops.
        if (Input.GetMouseButtonUp(0))
        {
            Singleton<Blender_Progress>.Instance.Stop();
            bone.animation.Stop(null);
            state = State.idle;
            Singleton<AudioManager>.Instance.StopEffect("搅拌器工作2");
        }
    }
    public override void TouchUp()
    {
        base.TouchUp();
    }
    void Disable(NotifyEvent evt)
    {
        bone.animation.Stop(null);
        state = State.disable;
    }
    /// <summary>
    /// Returns the first band that contains speed. When element i does not match and speed is over
    /// 100, the last band is returned at once, so very large jumps never explode. Example: with
    /// bands [0,5) and [5,10), a speed of 7 gives the second band, 12 gives explodeAnimationName,
    /// and 150 gives the second band.
    /// </summary>
    public string GetAnimationName(float speed)
    {
        for (int i = 0; i < forceData.Length; i++)
        {
            if (speed >= forceData[i].minSpeed && speed < forceData[i].maxSpeed)
            {
                return forceData[i].animationName;
            }
            else if (speed > 100)
            {
                return forceData[forceData.Length - 1].animationName;
            }
        }
        return explodeAnimationName;
    }
    void SetupHandle(NotifyEvent evt)
    {
        // Sets the rotation back to a fixed 100 degrees and shows objTouch again, which the
        // explosion had hidden.
        objTouch.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 100));
        objTouch.SetActive(true);
        state = State.idle;
        bone.animation.Stop(null);
    }
}
