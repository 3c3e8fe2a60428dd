/*
 * Singleton that spawns the selected dish's cutting prefabs one at a time. Start picks the entry
 * whose dishName matches the selected dish and instantiates its first prefab. Each
 * CUT_FOOD_FINISHED notification advances curCutPhase. It then posts CUT_FOOD_DISAPPEAR and spawns
 * the next prefab one second later, or posts GAME_FINISHED after the last prefab.
 */
using UnityEngine;

[System.Serializable]
public class CutFoodPhaseData
{
    public string dishName;
    public GameObject[] prefObject;
}

public class CutFoodData : Singleton<CutFoodData>
{
    public CutFoodPhaseData[] cutFoodPhaseData;
    private CutFoodPhaseData curFoodData;
    private int curCutPhase = 0;

    private GameObject objCurCutFood;

    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("CUT_FOOD_FINISHED", NextCutPhase);
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("CUT_FOOD_FINISHED", NextCutPhase);
    }

    // Use this for initialization
    void Start()
    {
        GameData gameData = Singleton<DataManager>.Instance.GetGameData();
        foreach (var iter in cutFoodPhaseData)
        {
            if (iter.dishName == gameData.selectDishName)
            {
                curFoodData = iter;
                objCurCutFood = Instantiate(curFoodData.prefObject[curCutPhase]);
                break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// True once curCutPhase reaches the final prefab index. Example: with three prefabs it returns
    /// true from index 2.
    /// </summary>
    public bool IsTheLast()
    {
        if (curCutPhase >= curFoodData.prefObject.Length - 1)
        {
            return true;
        }
        return false;
    }

    void NextCutPhase(NotifyEvent evt)
    {
        curCutPhase++;
        if (curCutPhase >= curFoodData.prefObject.Length)
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED", gameObject));
        }
        else
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("CUT_FOOD_DISAPPEAR", gameObject));
            // The delay gives the previous piece time to play its disappear animation.
            Singleton<WaitToDoSomething>.Instance.DoThis(1.0f, () =>
            {
                objCurCutFood = Instantiate(curFoodData.prefObject[curCutPhase]);
            });
        }
    }
}
