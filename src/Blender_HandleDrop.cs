/*
 * Drop target for the blender handle: a release on a hit posts SETUP_BLENDER_HANDLE, which
 * Blender_Handle uses to reset itself, and then this object destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class Blender_HandleDrop : Common_Item
{
    // Use this for initialization
    void Start()
    {
        originPos = transform.position;
        state = State.idle;
    }

    public override void TouchUpOnHit()
    {
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("SETUP_BLENDER_HANDLE", gameObject));
        DestroyObject(gameObject);
    }
}
