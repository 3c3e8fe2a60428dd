/*
 * Shows the player's gold from saved game data and adds to it, saving the new total and posting
 * postNotifyEvent after each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gold_Manager : Singleton<Gold_Manager> {

	public Text textGold;
	public string postNotifyEvent;

	int goldCount;

	void Start () 
	{
		RefreshGold ();
	}

	void Update () 
	{

	}

	public void RefreshGold()
	{
		var gameData = Singleton<DataManager>.Instance.GetGameData ();
		goldCount = gameData.gold;
		textGold.text = goldCount.ToString ();
	}

	public void AddGold(int num)
	{
        Singleton<AudioManager>.Instance.PlayEffect ("金币收到工具栏");
		// A negative num subtracts, and no lower bound is applied.
		goldCount += num;
		textGold.text = goldCount.ToString ();
		Singleton<DataManager>.Instance.SaveGold (goldCount);
		MyNotificationCenter.GetInstance ().PostNotification (new NotifyEvent(postNotifyEvent, gameObject));
	}
}
