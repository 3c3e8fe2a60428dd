using UnityEngine;

/// <summary>
/// 场景单例：缓存找到的实例，被销毁后重新查找；场景里没有时为 null
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Unity's == null is also true for a destroyed object, so a stale cache is looked up again.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
            }
            return instance;
        }
    }
}
