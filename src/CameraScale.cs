/*
 * Eases the attached camera's orthographic size linearly toward a multiple of the size recorded in
 * Awake. For example, with a first size of 5, SetDestScale(1.2, 0.5) moves to 6 and reads 5.5
 * after 0.25 s. Each move starts from the current size, so an interrupted move carries on from
 * where it is.
 */
using UnityEngine;

/// <summary>
/// 挂在相机上：在若干秒内把正交大小缓动到初始大小的倍数，Recover 缓动回初始大小
/// </summary>
public class CameraScale : Singleton<CameraScale>
{
    private Camera cam;
    private float firstSize;
    private float fromSize;
    private float destSize;
    private float duration;
    private float passTime;
    private bool isMoving;

    void Awake()
    {
        cam = GetComponent<Camera>();
        firstSize = cam.orthographicSize;
    }

    void Update()
    {
        if (!isMoving)
            return;
        passTime += Time.deltaTime;
        // A duration of zero or less lands on the target in the first Update.
        float t = duration > 0 ? passTime / duration : 1;
        if (t >= 1)
        {
            t = 1;
            isMoving = false;
        }
        cam.orthographicSize = fromSize + (destSize - fromSize) * t;
    }

    public void SetDestScale(float scale, float seconds)
    {
        MoveTo(firstSize * scale, seconds);
    }

    //用上一次缩放的时长恢复
    public void RecoverScale()
    {
        // This reuses the duration of the last move, whether that move was a scale or a recover.
        MoveTo(firstSize, duration);
    }

    void MoveTo(float size, float seconds)
    {
        fromSize = cam.orthographicSize;
        destSize = size;
        duration = seconds;
        passTime = 0;
        isMoving = true;
    }
}
