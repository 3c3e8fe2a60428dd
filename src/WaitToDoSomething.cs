/*
 * Runs an action after a delay in scaled game time, using a coroutine on this object. The kept
 * instance persists across scene loads, so a pending action still fires after a scene change.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 延时执行：等待若干秒（受 timeScale 影响）后调用
/// </summary>
public class WaitToDoSomething : Singleton<WaitToDoSomething>
{
    void Awake()
    {
        // 只保留第一个实例，切换场景不销毁
        if (Singleton<WaitToDoSomething>.Instance.gameObject != gameObject)
            Destroy(gameObject);
        else
            DontDestroyOnLoad(gameObject);
    }

    public void DoThis(float seconds, Action action)
    {
        StartCoroutine(Wait(seconds, action));
    }

    IEnumerator Wait(float seconds, Action action)
    {
        // With timeScale 0, the wait does not finish until time resumes.
        yield return new WaitForSeconds(seconds);
        action();
    }
}
