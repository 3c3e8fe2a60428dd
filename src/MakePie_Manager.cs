/*
 * Counts pieces of filling as they land and steps the pie along. The MAKE_PIE_COMPLETED
 * notification it posts to itself in Start shows objCheek. Every odd arrival posts
 * MAKE_PIE_ADD_MINCE. Every even arrival hides objCheek, spawns prefApplePie and posts
 * MAKE_PIE_START, which also destroys the landed MakePie_Item pieces.
 */
using UnityEngine;

public class MakePie_Manager : MonoBehaviour
{
    public GameObject objCheek;
    public GameObject prefApplePie;

    private int foodCount;
    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("MAKE_PIE_ADD_FOOD", AddFood);
        MyNotificationCenter.GetInstance().RegisterObserver("MAKE_PIE_COMPLETED", ShowCheek);
    }
    private void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("MAKE_PIE_ADD_FOOD", AddFood);
        MyNotificationCenter.GetInstance().RemoveObserver("MAKE_PIE_COMPLETED", ShowCheek);
    }
    // Use this for initialization
    void Start()
    {
        // The observer registered in Awake receives this, so objCheek is shown at start.
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("MAKE_PIE_COMPLETED", gameObject));
    }


    void ShowCheek(NotifyEvent evt)
    {
        objCheek.SetActive(true);
    }
    void AddFood(NotifyEvent evt)
    {
        foodCount++;
        // Example: the first arrival (count 1) asks for mince, and the second (count 2) finishes a
        // pie; the count is never reset, so 3 and 4 repeat the pattern.
        if (foodCount % 2 == 0)
        {
            objCheek.SetActive(false);
            GameObject obj = GameObject.Instantiate(prefApplePie);
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("MAKE_PIE_START", gameObject));
        }
        else
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("MAKE_PIE_ADD_MINCE", gameObject));
        }
    }
}
