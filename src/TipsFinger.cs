/*
 * Places a looping DragonBones click-finger animation at a point and hides it again; Close stops
 * the animation only while the finger is visible.
 */
using DragonBones;
using UnityEngine;

/// <summary>
/// 点击的手指动画
/// </summary>
public class TipsFinger : Singleton<TipsFinger>
{
    public UnityArmatureComponent boneFinger;

    void Start()
    {
    }

    void Update()
    {

    }

    public void Show(Vector2 pos)
    {
        transform.position = pos;
        boneFinger.gameObject.SetActive(true);
        // A play count of 0 makes the click animation repeat.
        boneFinger.animation.Play("click", 0);
    }

    public void Close()
    {
        if (boneFinger.gameObject.activeSelf)
        {
            boneFinger.animation.Stop(null);
            boneFinger.gameObject.SetActive(false);
        }
    }

}
