/*
 * Counts making time in scaled game time and total time in real time while running. RecordTime
 * saves both to DataManager and resets them to zero.
 */
using UnityEngine;

/// <summary>
/// 做菜计时：制作时间按游戏时间，总时间按真实时间，RecordTime 存档后从 0 重新计
/// </summary>
public class SushiMakeTimer : Singleton<SushiMakeTimer>
{
    private float makeTime;
    private float allTime;
    private bool isRunning;

    void Awake()
    {
        // 只保留第一个实例，切换场景不销毁
        if (Singleton<SushiMakeTimer>.Instance.gameObject != gameObject)
            Destroy(gameObject);
        else
            DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (!isRunning)
            return;
        makeTime += Time.deltaTime;
        // With timeScale 0, for example during a pause, makeTime stops growing but allTime keeps
        // counting.
        allTime += Time.unscaledDeltaTime;
    }

    public void StartTimer()
    {
        isRunning = true;
    }

    public void StopTimer()
    {
        isRunning = false;
    }

    public void RecordTime()
    {
        Singleton<DataManager>.Instance.SaveMakeTimeAndAllTime(makeTime, allTime);
        // The reset comes after saving, so the saved values are the amounts since the last record.
        makeTime = 0;
        allTime = 0;
    }
}
