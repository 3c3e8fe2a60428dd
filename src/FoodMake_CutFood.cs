/*
 * A chopping board: each TouchDown plays the current phase's food and knife animations once, fires
 * its particle effect and counts one cut. After cutTimes cuts it moves to the next phase. After
 * the last phase it goes to wait and posts postNotifyEvent. The knife also rocks between 0 and 40
 * degrees on every tap.
 */
using System;
using UnityEngine;
using DragonBones;

[Serializable]
public class CutFoodPhase
{
    public string foodAnimationName;
    public string knifeAnimationName;
    public int cutTimes;
    public ParticleSystem effect;
}

public class FoodMake_CutFood : Common_Item
{
    public UnityArmatureComponent boneFood;
    public UnityArmatureComponent boneKnife;
    public CutFoodPhase[] cutFoodPhases;

    public string postNotifyEvent = "GAME_FINISHED";

    /// <summary>
    /// Sign of the knife's 5-degree step per tap, flipped at the ends of the 0..40 range.
    /// </summary>
    private int cutDirection = -1;

    private int curPhaseIndex = 0;
    private int curPhaseCutTimes = 0;

    // Use this for initialization
    void Start()
    {
        state = State.idle;
    }

    public override void TouchDown()
    {
        if (cutFoodPhases.Length <= 0)
        {
            Debug.Log("切食物数据为空!");
            return;
        }
        Debug.Log("播放剁碎东西声音");
        Singleton<AudioManager>.Instance.PlayEffect("剁碎东西声音");
        //播放当前切的动画
        CutFoodPhase cutData = cutFoodPhases[curPhaseIndex];
        boneFood.animation.Play(cutData.foodAnimationName, 1);
        boneKnife.animation.Play(cutData.knifeAnimationName, 1);
        cutData.effect.Play();
        curPhaseCutTimes++;
        // Example: with cutTimes 3, the third tap of a phase moves curPhaseIndex on and resets the
        // count.
        if (curPhaseCutTimes >= cutData.cutTimes)
        {
            curPhaseIndex++;
            curPhaseCutTimes = 0;
        }

        //切菜刀左右摇摆
        Vector3 euler = boneKnife.transform.eulerAngles;
        // eulerAngles gives 0..360, so z stays inside 0..40: starting at z=0 with -1, the
        // direction flips to +1 and z goes 5, 10 … 40, then flips back and goes 35 … 0.
        cutDirection *= euler.z <= 0 || euler.z >= 40 ? -1 : 1;
        euler.z += cutDirection * 5;
        boneKnife.transform.eulerAngles = euler;
        if (curPhaseIndex >= cutFoodPhases.Length)
        {
            Debug.Log("完成" + gameObject.name);
            state = State.wait;
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postNotifyEvent, gameObject));
        }
    }
    public override void UpdateTouch()
    {
        // Releasing the mouse returns the board to idle.
        if (Input.GetMouseButtonUp(0))
        {
            Idle();
        }
    }
}
