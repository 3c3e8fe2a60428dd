/*
 * Orders the hamburger assembly. Awake deals every food a different start position at random.
 * index points at the food that must be placed next. IsRight, IsSign and NextFood all read index,
 * and foods learn their turn through SIGN_FOOD.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FoldHamburgeData
{
    public GameObject objMain;
    public GameObject objSet;
}

public class FoldHamburge_Manager : Singleton<FoldHamburge_Manager>
{
    public FoldHamburgeData[] objFoods;
    public List<Vector2> listPoses;

    private int index;

    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("TOUCH_HAMBURGE_FOOD", IsSign);

        // Each food gets a random entry, which is then removed, so no two foods share a position;
        // listPoses needs at least as many entries as objFoods.
        for (int i = 0; i < objFoods.Length; i++)
        {
            int rand = Random.Range(0, listPoses.Count);
            objFoods[i].objMain.transform.position = listPoses[rand];
            listPoses.RemoveAt(rand);
        }
    }
    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("TOUCH_HAMBURGE_FOOD", IsSign);
    }

    // Use this for initialization
    void Start()
    {
        // Posted from Start, after the foods' Awake calls have registered their SIGN_FOOD
        // observers, so the first food receives it.
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("SIGN_FOOD", gameObject));
    }
    void Update()
    {

    }
    void IsSign(NotifyEvent evt)
    {
        if ((GameObject)evt.Sender == objFoods[index].objMain)
        {
            Singleton<Tips_Touch>.Instance.ShowClick(objFoods[index].objSet.transform.position);
        }
    }
    public GameObject IsRight(GameObject obj)
    {
        if (obj == objFoods[index].objMain)
        {
            return objFoods[index].objSet;
        }
        return null;
    }
    public void NextFood()
    {
        // When index passes the last food, GAME_FINISHED is posted; otherwise SIGN_FOOD tells the
        // next food it is its turn.
        index++;
        if (index >= objFoods.Length)
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED", gameObject));
        }
        else
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("SIGN_FOOD", gameObject));
        }
    }
}
