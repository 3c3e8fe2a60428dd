/*
 * A drag-and-drop seasoning bottle. A drop on its target snaps the bottle to pullPos, plays its
 * pour animation, particles and sound, and puts it in wait. After 0.8 seconds it posts
 * postNotifyEvent; by default that is ADD_SOY, which FoodMake_AddSoy answers.
 */
using UnityEngine;

public class FoodMake_SoyBottle : Common_Item
{
    public Animation animationSoyBottle;
    public ParticleSystem psEffect;
    public Vector2 pullPos;
    

    public string audioName = "加粉末";
    public string postNotifyEvent = "ADD_SOY";
    // Use this for initialization
    void Start ()
    {
        originPos = transform.position;
        state = State.idle;
    }
    public override void TouchDown()
    {
        base.TouchDown();
        Singleton<AudioManager>.Instance.PlayEffect("按钮");
    }
    public override void TouchUpOnHit()
    {
        transform.position = pullPos;
        animationSoyBottle.Play();
        psEffect.Play();
        Singleton<AudioManager>.Instance.PlayEffect(audioName);
        // The delay leaves time for the pour to show before the receiver starts its sauce
        // animation.
        Singleton<WaitToDoSomething>.Instance.DoThis(0.8f, () =>
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postNotifyEvent, gameObject));
        });
        state = State.wait;
    }
}
