/*
 * Keeps one persistent instance that asks the current Android activity to show an ad, unless ads
 * are switched off or a delayed request comes before the time in strDateTime.
 */
using UnityEngine;
using System;

public class UI_ShowAd : Singleton<UI_ShowAd>
{
    AndroidJavaObject ajc;
    public bool isShowAd = true;
    private string strDateTime = "2018-08-21 20:00:00";
    void Awake()
    {
        // A second copy is destroyed, so only the first instance survives scene loads.
        if (Singleton<UI_ShowAd>.Instance.gameObject != gameObject)
        {
            DestroyObject(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show(bool isDelay)
    {
        if (!isShowAd)
        {
            Debug.Log("已禁止广告");
            return;
        }
        Debug.Log("这里弹出广告");
        if (isDelay)
        {//考虑时间延迟
            DateTime dt1 = Convert.ToDateTime(strDateTime);
            int compareNum = DateTime.Compare(dt1, DateTime.Now);

            // Compare is positive when strDateTime is later than now, so a delayed request returns
            // without showing.
            if (compareNum > 0)
            {//小于
                return;
            }
        }
        Debug.Log("弹插屏");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");
        ajc.Call("ShowOppoAD");
    }
}
