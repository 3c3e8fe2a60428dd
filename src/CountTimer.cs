/*
 * Keeps named countdowns in game time and calls each one's action once when it runs out. Adding a
 * name that is already counting replaces that timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 命名倒计时（游戏时间），到时调用回调
/// </summary>
public class CountTimer : Singleton<CountTimer>
{
    class Timer
    {
        public string name;
        public float time;
        public Action action;
    }

    [NonSerialized] private List<Timer> timers;

    //同名的计时重新开始
    public void AddTimer(string name, float seconds, Action action)
    {
        if (timers == null)
            timers = new List<Timer>();
        timers.RemoveAll(t => t.name == name);
        timers.Add(new Timer { name = name, time = seconds, action = action });
    }

    void Update()
    {
        if (timers == null)
            return;
        // The loop runs over a copy. Remove succeeds only if the timer is still listed, so a timer
        // that an earlier callback replaced in the same frame does not fire.
        foreach (var timer in timers.ToArray())
        {
            timer.time -= Time.deltaTime;
            // Time left over past zero is dropped. A timer of 0 seconds fires on the next Update.
            if (timer.time <= 0 && timers.Remove(timer))
            {
                timer.action();
            }
        }
    }
}
