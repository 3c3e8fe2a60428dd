/*
 * Moves this object to a given spot and shows or hides its highlight child.
 */
using UnityEngine;

/// <summary>
/// 华容道终点的高亮
/// </summary>
public class LightPos : Singleton<LightPos>
{
    //高亮的图片物体（子物体）
    public GameObject objLight;

    public void Show(Vector3 pos)
    {
        transform.position = pos;
        objLight.SetActive(true);
    }

    public void Close()
    {
        objLight.SetActive(false);
    }
}
