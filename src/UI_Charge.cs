/*
 * Sets an image's fill to value/max clamped to 0..1; for example, 150 of 100 fills fully, and max
 * 0 gives an empty bar.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 速度表：填充量 = value / max，限制在 0..1
/// </summary>
public class UI_Charge : Singleton<UI_Charge>
{
    public Image imgCharge;

    public void SetValue(float value, float max)
    {
        float fill = max > 0 ? value / max : 0;
        imgCharge.fillAmount = fill < 0 ? 0 : (fill > 1 ? 1 : fill);
    }
}
