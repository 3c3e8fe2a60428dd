/*
 * Runs the first-time tutorial for the sliding-block puzzle, keyed on the PlayerPrefs entry
 * runHuarongdao. If the key is absent, Start lights the first destination and sweeps a direction
 * hint across it; otherwise it hides all hints at once. CloseTips hides the light, finger,
 * direction hint and text, then writes the key so later runs skip the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 华容道的教学
/// </summary>
public class HuarongdaoTips : Singleton<HuarongdaoTips>
{
    public Text textTips;
    public bool firstRun = false;
    public GameObject[] objDests;
    private int curIndex = 0;

    private void Start()
    {
        Debug.Log("检测是否第一次运行华容道");

        if (PlayerPrefs.HasKey("runHuarongdao"))
        {
            Debug.Log("并不是第一次运行，关闭提示脚本");
            firstRun = PlayerPrefs.GetString("runHuarongdao") == "true" ? false : true;
            CloseTips();

        }
        else
        {
            Debug.Log("是第一次运行，启动教学");

            Debug.Log("拖动寿司上下左右移动");
            firstRun = true;
            Singleton<LightPos>.Instance.Show(objDests[curIndex].transform.position);

            // The hint sweeps from 5.4 units left to 5.4 units right of the first destination.
            Vector3 dt1 = new Vector2(-5.4f, 0);
            Vector3 dt2 = new Vector2(5.4f, 0);
            Singleton<TipsDirection>.Instance.Show(objDests[curIndex].transform.position + dt1, objDests[curIndex].transform.position + dt2);
        }
    }

    private void Update()
    {
    }

    public void CloseTips()
    {
        Singleton<LightPos>.Instance.Close();
        Singleton<TipsFinger>.Instance.Close();
        Singleton<TipsDirection>.Instance.Close();
        textTips.enabled = false;
        firstRun = true;
        PlayerPrefs.SetString("runHuarongdao", "true");
    }

}
