/*
 * Fills a progress image while shaking is held. Between AddProgress and Stop, Update adds scaled
 * frame time, so with maxProgress 5 at 60 fps the bar fills after 300 frames. At the top it
 * clamps, stops and posts GAME_FINISHED once. Explode empties the bar but leaves isFinished set,
 * so a finished bar does not fill again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 搅拌进度：摇动时按秒增加，满了发送 GAME_FINISHED（只发一次），爆炸时清空
/// </summary>
public class Blender_Progress : Singleton<Blender_Progress>
{
    public Image imgProgress;
    //装满需要摇动的秒数
    public float maxProgress = 5;

    private float curProgress;
    private bool isAdding;
    private bool isFinished;

    void Start()
    {
        imgProgress.fillAmount = curProgress / maxProgress;
    }

    void Update()
    {
        if (!isAdding || isFinished)
            return;
        curProgress += Time.deltaTime;
        if (curProgress >= maxProgress)
        {
            curProgress = maxProgress;
            // isFinished is set before posting, so a handler that calls AddProgress cannot add
            // more.
            isFinished = true;
            isAdding = false;
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED", gameObject));
        }
        imgProgress.fillAmount = curProgress / maxProgress;
    }

    //正在摇动
    public void AddProgress()
    {
        isAdding = true;
    }

    //停止摇动
    public void Stop()
    {
        isAdding = false;
    }

    //爆炸，进度清空
    public void Explode()
    {
        isAdding = false;
        curProgress = 0;
        imgProgress.fillAmount = 0;
    }
}
