/*
 * Routes on-screen touch hints to two singletons, TipsDirection for swipe arrows and TipsFinger
 * for a pointing finger. Each show call closes the other kind first, so at most one kind of hint
 * is visible. The MoveType values are mapped onto TipsDirectionType here.
 */
using UnityEngine;

/// <summary>
/// 操作提示：方向提示交给 TipsDirection，点击手指交给 TipsFinger
/// </summary>
public class Tips_Touch : Singleton<Tips_Touch>
{
    //方向提示，press 显示点击手指
    public void Show(Vector2 pos, MoveType type)
    {
        // A press is shown as an unrotated finger, not as an arrow.
        if (type == MoveType.press)
        {
            ShowClick(pos);
            return;
        }
        Singleton<TipsFinger>.Instance.Close();
        Singleton<TipsDirection>.Instance.Show(pos, ToDirectionType(type));
    }

    //点击提示
    public void ShowClick(Vector2 pos)
    {
        ShowFinger(pos, 0);
    }

    //手指提示，angle 为绕 z 轴的角度
    public void ShowFinger(Vector2 pos, float angle = 0)
    {
        Singleton<TipsDirection>.Instance.Close();
        var finger = Singleton<TipsFinger>.Instance;
        // The finger keeps this rotation afterward, so ShowClick resets it to 0.
        finger.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        finger.Show(pos);
    }

    public void Close()
    {
        Singleton<TipsDirection>.Instance.Close();
        Singleton<TipsFinger>.Instance.Close();
    }

    static TipsDirectionType ToDirectionType(MoveType type)
    {
        switch (type)
        {
            case MoveType.left: return TipsDirectionType.left;
            case MoveType.right: return TipsDirectionType.right;
            case MoveType.up: return TipsDirectionType.up;
            case MoveType.down: return TipsDirectionType.down;
            case MoveType.leftRight: return TipsDirectionType.leftRight;
            // Any MoveType not listed above, such as rotateLeft or rotateRight, falls back to the
            // rotate hint.
            default: return TipsDirectionType.rotate;   //rotateLeft, rotateRight
        }
    }
}
