/*
 * Brushes glaze onto the pie in stepNames.Length strokes. After MAKE_PIE_PRESSED, each TouchDown
 * plays the next brush animation once. The wait state then raises the alpha of mr's material to
 * (index + 1) / N at a speed matched to that animation's length. After the last step it posts
 * LIGHT_ICON a second later and destroys its parent object.
 */
using UnityEngine;
using DragonBones;

public class MakePie_Sweep : Common_Item
{
    public UnityArmatureComponent boneBrush;
    public UnityArmatureComponent bonePie;
    public MeshRenderer mr;

    public string[] stepNames;
    private float curAlpha;
    private float destAlpha;
    private float alphaSpeed;
    private bool showSoy;
    private int index;

    private void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("MAKE_PIE_PRESSED", Sweep);
    }
    // Use this for initialization
    void Start()
    {
        // The pie slot named after mr is taken out of animation control and pinned to display 0,
        // and the glaze starts fully transparent.
        bonePie.armature.GetSlot(mr.name).displayController = "不受控制";
        bonePie.armature.GetSlot(mr.name).displayIndex = 0;

        mr.material.color = new Color(1, 1, 1, 0);
        boneBrush.gameObject.SetActive(false);
        originPos = transform.position;
    }
    private void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("MAKE_PIE_PRESSED", Sweep);
    }
    void Sweep(NotifyEvent evt)
    {
        boneBrush.gameObject.SetActive(true);
        Singleton<Tips_Touch>.Instance.ShowFinger(bonePie.transform.position);
        state = State.idle;
    }
    public override void UpdateWait()
    {
        Color color = mr.material.color;
        color.a += alphaSpeed * Time.deltaTime;
        // Alpha is clamped at destAlpha so that the step ends exactly on the target value.
        color.a = color.a >= destAlpha ? destAlpha : color.a;
        mr.material.color = color;
        if (color.a >= destAlpha)
        {
            index++;
            state = State.idle;
            // After the last stroke the item is disabled; the delayed callback then posts
            // LIGHT_ICON and removes the whole parent.
            if (index >= stepNames.Length)
            {
                Singleton<AudioManager>.Instance.PlayEffect("闪亮1");
                Singleton<WaitToDoSomething>.Instance.DoThis(1.0f, () =>
                {
                    MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("LIGHT_ICON", gameObject));
                    DestroyObject(transform.parent.gameObject);
                });
                state = State.disable;
            }
            else
            {
                Singleton<Tips_Touch>.Instance.ShowFinger(bonePie.transform.position);
            }
        }
    }
    public override void TouchDown()
    {
        base.TouchDown();
        // The local state holds the DragonBones animation state and shadows the field; this.state
        // below is the item's own state.
        DragonBones.AnimationState state = boneBrush.animation.Play(stepNames[index], 1);
        destAlpha = 1 / (float)stepNames.Length * (index + 1);
        // The alpha for one step rises over the animation's totalTime. Example: with 4 steps,
        // index 0 and a totalTime of 0.5, destAlpha = 0.25 and alphaSpeed = 0.25 / 0.5 = 0.5 per
        // second, so the step takes 0.5 seconds.
        alphaSpeed = 1 / (float)stepNames.Length / state.totalTime;
        this.state = State.wait;
        Singleton<Tips_Touch>.Instance.Close();
    }
}
