/*
 * Each TouchDown plays the next cut animation in cutNames once. After the last cut, the item
 * leaves idle and waits that animation's totalTime, then posts Cut_Apple_Finished. Half a second
 * later it plays the legacy CenterToDown clip.
 */
using DragonBones;
using UnityEngine;

public class CutApple_Food : Common_Item
{
    public UnityArmatureComponent bone;
    public UnityEngine.Animation animationFood;

    public string[] cutNames;
    private int index = 0;


    private void Start()
    {
        originPos = transform.position;
        state = State.idle;
    }

    public override void TouchDown()
    {
        // The local state is the DragonBones animation state, which shadows the field; this.state
        // below is the item's own state.
        var state = bone.animation.Play(cutNames[index], 1);
        Singleton<AudioManager>.Instance.PlayEffect("切");
        index++;
        if (index >= cutNames.Length)
        {
            Debug.Log("切完了");
            this.state = State.wait;
            Singleton<WaitToDoSomething>.Instance.DoThis(state.totalTime, () =>
            {
                MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Cut_Apple_Finished", gameObject));
                Singleton<WaitToDoSomething>.Instance.DoThis(0.5f, () =>
                {
                    animationFood.Play("CenterToDown");
                });
            });
        }
    }
}
