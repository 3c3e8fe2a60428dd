using UnityEngine;

/// <summary>
/// 更多游戏：打开应用商店页面
/// </summary>
public class UI_More : MonoBehaviour
{
    public void GoToApp(string package)
    {
        Application.OpenURL("market://details?id=" + package);
    }
}
