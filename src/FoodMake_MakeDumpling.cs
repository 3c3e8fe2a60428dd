/*
 * A press-and-hold dumpling pinch in several steps. The listenEventType notification calls Ready,
 * which shows objMakePos and points objTouch and the tip at the first phase. Holding fills
 * curCharge at 1 per second up to maxCharge, and the phase animation is scrubbed to the charge
 * fraction. A full charge finishes the phase and moves objTouch on. After the last phase the
 * component posts postEventType and destroys itself. Releasing early drops the charge to 0.
 */
using System;
using UnityEngine;
using DragonBones;

[Serializable]
public class MakeDumplingPhaseData
{
    public GameObject objTouch;
    public string animationName;
}

public class FoodMake_MakeDumpling : Common_Item
{
    /// <summary>
    /// Read in Awake and OnDestroy, so it has to be set before the object wakes and must not change
    /// while it lives.
    /// </summary>
    public string listenEventType;
    public string postEventType;
    public GameObject objMakePos;
    public UnityArmatureComponent boneFood;
    public int makeTimes;
    public float maxCharge;
    public MakeDumplingPhaseData[] phaseData;
    public float curCharge = 0.0f;

    private void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver(listenEventType, Ready);
    }
    private void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver(listenEventType, Ready);
    }

    public void Ready(NotifyEvent evt)
    {
        objMakePos.SetActive(true);
        makeTimes = 0;
        curCharge = 0;
        state = State.idle;
        // Touch input is routed to the current phase's objTouch, so each step is pressed on its
        // own target.
        objTouch = phaseData[makeTimes].objTouch;
        Singleton<Tips_Touch>.Instance.ShowClick(phaseData[makeTimes].objTouch.transform.position + Vector3.up);
    }
    public override void UpdateIdle()
    {
        base.UpdateIdle();
        // While idle, any leftover charge drains at 1 per second and never drops below 0.
        curCharge -= Time.deltaTime;
        curCharge = curCharge < 0 ? 0 : curCharge;
        if (Input.GetMouseButtonUp(0))
        {
            Singleton<CameraScale>.Instance.RecoverScale();
        }
    }
    public override void TouchDown()
    {
        // The camera zooms toward 0.9 while the pinch is held; maxCharge is passed along with that
        // scale.
        Singleton<CameraScale>.Instance.SetDestScale(0.9f, maxCharge);
        state = State.touch;
        Singleton<AudioManager>.Instance.PlayEffect("按钮");
    }
    public override void UpdateTouch()
    {
        curCharge += Time.deltaTime;
        curCharge = curCharge > maxCharge ? maxCharge : curCharge;
        // The animation shows progress as curCharge / maxCharge; for example, with maxCharge 2,
        // holding for 1 second shows the phase at 0.5.
        boneFood.animation.GotoAndStopByProgress(phaseData[makeTimes].animationName, curCharge / maxCharge);
        if (maxCharge <= curCharge)
        {
            curCharge = 0.0f;
            // Playing once from progress 1.0 lands the phase on its final frame before makeTimes
            // moves on.
            boneFood.animation.GotoAndPlayByProgress(phaseData[makeTimes].animationName, 1.0f, 1);
            makeTimes++;
            state = State.wait;
            Singleton<AudioManager>.Instance.PlayEffect("摆1");
            if (makeTimes >= phaseData.Length)
            {
                Debug.Log("制作完毕");
                objMakePos.SetActive(false);
                Singleton<CameraScale>.Instance.RecoverScale();
                Singleton<Tips_Touch>.Instance.Close();
                Singleton<WaitToDoSomething>.Instance.DoThis(1f, () =>
                {
                    MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postEventType, gameObject));
                    DestroyObject(gameObject);
                });
                // Returning here keeps the mouse-up block below from reading phaseData[makeTimes]
                // after the last phase, when makeTimes equals the array length.
                return;
            }
            else
            {
                Debug.Log("等待继续捏饺子");
                state = State.idle;
                objTouch = phaseData[makeTimes].objTouch;
                Singleton<Tips_Touch>.Instance.ShowClick(phaseData[makeTimes].objTouch.transform.position + Vector3.up);
            }
        }
        // A release resets the charge and scrubs the current phase (already the next one, if a
        // phase just finished this frame) back to its start.
        if (Input.GetMouseButtonUp(0))
        {
            Singleton<CameraScale>.Instance.RecoverScale();
            state = State.idle;
            curCharge = 0;
            boneFood.animation.GotoAndStopByProgress(phaseData[makeTimes].animationName, curCharge / maxCharge);
        }
    }
    void MakeOnceDumpling(string type, EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                boneFood.RemoveEventListener(EventObject.COMPLETE, MakeOnceDumpling);

                if (makeTimes >= phaseData.Length)
                {
                    Debug.Log("饺子制作完毕");
                    objMakePos.SetActive(false);
                    boneFood.animation.Play("Complete", 1);
                    Singleton<Tips_Touch>.Instance.Close();
                    Singleton<WaitToDoSomething>.Instance.DoThis(1f, () =>
                    {
                        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postEventType, gameObject));
                        DestroyObject(gameObject);
                    });
                }
                else
                {
                    Debug.Log("等待继续捏饺子");
                    state = State.idle;
                    objTouch = phaseData[makeTimes].objTouch;
                    Singleton<Tips_Touch>.Instance.ShowClick(phaseData[makeTimes].objTouch.transform.position+Vector3.up);
                }
                break;
        }
    }
}
