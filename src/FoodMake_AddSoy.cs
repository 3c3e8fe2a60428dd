/*
 * Runs the sauce steps in order. For each phase it spawns that phase's soy prefab and shows a tip
 * above it. An ADD_SOY notification (posted by FoodMake_SoyBottle) plays the phase animation once.
 * When DragonBones reports COMPLETE, NextSoy removes the prefab and moves on. After the last
 * phase, it plays Idle, posts ADD_SOY_COMPLETED and deactivates itself.
 */
using DragonBones;
using UnityEngine;

[System.Serializable]
public class AddSoyPhaseData
{
    public GameObject prefSoy;
    public string animationName;
}
public class FoodMake_AddSoy : Singleton<FoodMake_AddSoy>
{
    public UnityArmatureComponent bone;
    public AddSoyPhaseData[] phaseData;
    private GameObject objSoy;
    /// <summary>
    /// Starts at -1 so that the NextSoy call in Awake moves it to phase 0.
    /// </summary>
    private int index = -1;

    private void Awake()
    {
        NextSoy();
        MyNotificationCenter.GetInstance().RegisterObserver("ADD_SOY", AddSoy);
        
    }
    // Start is called before the first frame update
    void Start()
    {
        Singleton<SushiMakeTimer>.Instance.StartTimer();
        Singleton<SceneLoader>.Instance.ShowScene();
    }
    private void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("ADD_SOY", AddSoy);
    }
    public void AddSoy(NotifyEvent evt)
    {
        AddSoyPhaseData curPhase = phaseData[index];
        bone.animation.Play(curPhase.animationName, 1);
        // The listener is added for each phase and removed in FinishedAnimation, so one completion
        // advances exactly one phase.
        bone.AddEventListener(EventObject.COMPLETE, FinishedAnimation);
        Singleton<Tips_Touch>.Instance.Close();
    }
    void NextSoy()
    {
        index++;
        if (objSoy != null)
        {
            DestroyObject(objSoy);
        }
        // Reached once all phases are done; the prefab of the last phase has just been destroyed
        // above.
        if (index >= phaseData.Length)
        {
            Debug.Log("酱料全部加完");
            bone.animation.Play("Idle", 0);
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("ADD_SOY_COMPLETED", gameObject));

            gameObject.SetActive(false);
        }
        else
        {
            AddSoyPhaseData curPhase = phaseData[index];
            objSoy = Instantiate(curPhase.prefSoy);
            // The tip is drawn 2 units above the spawned sauce object.
            Singleton<Tips_Touch>.Instance.ShowClick(objSoy.transform.position + new Vector3(0, 2f, 0));
        }
    }
    void FinishedAnimation(string type, EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                bone.RemoveEventListener(EventObject.COMPLETE, FinishedAnimation);
                NextSoy();
                break;
        }
    }
}
