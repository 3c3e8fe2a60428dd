/*
 * Detects when the main puzzle block reaches this goal trigger and hands control to the level
 * flow. A collider tagged mainTarget closes the first-run tutorial if it is showing. It then tells
 * the parent's MoveObj to glide right, and after two seconds asks LevelManager for the next level.
 */
using DragonBones;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 小游戏的目标地
/// </summary>
public class Dest : MonoBehaviour
{

    public LevelManager levelManager;

    IEnumerator WaitToLoadNextLevel(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        levelManager.NextLevel();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        switch (collider.gameObject.tag)
        {
            case "mainTarget":
                if (Singleton<HuarongdaoTips>.Instance != null && Singleton<HuarongdaoTips>.Instance.firstRun)
                {
                    Debug.Log("需要注意移开所有的障碍物哦");
                    Singleton<HuarongdaoTips>.Instance.CloseTips();
                }
                collider.transform.parent.GetComponent<MoveObj>().Finished(FinishedDirection.moveRight);
                StartCoroutine(WaitToLoadNextLevel(2));
                break;
        }
    }
}
