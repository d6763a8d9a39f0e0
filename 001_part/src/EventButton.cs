/*
 * Shows and hides the event button by the current event type and player level, and loads the
 * matching scene when it is clicked.
 */
using UnityEngine;

[System.Serializable]
public class EventButton:MonoBehaviour
{
	public UISprite myBg;
	public GameObject myNews;
	public UILabel myLabel;
	
	public void Start()
	{
		
	}
	
	public void Update()
	{
		// Shown only for the pvp, boss, elo or robot event types and at player level 10 or above.
		// The collider, label and news marker follow this.
		myBg.enabled = (PlayerData.singleTon.curEventType == "pvp"||PlayerData.singleTon.curEventType == "boss"||PlayerData.singleTon.curEventType == "elo"||
			PlayerData.singleTon.curEventType == "robot") && PlayerData.singleTon.playerLevel>=10;

		collider.enabled = myBg.enabled;
		myLabel.enabled = myBg.enabled;
		myNews.SetActive(myBg.enabled);
	}
	
	public void OnClick()
	{
		// Checks the level unlock again before loading.
		if(!PlayerData.singleTon.CheckLevelUnlock(10))return;
		// The pvp and robot types load the same scene and are told apart by
		// PvpEventManager.battleType, which is 0 or 1.
		if(PlayerData.singleTon.curEventType == "pvp"){
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PvpEventLevelSelect",0f));
			PvpEventManager.battleType = 0;
		}
		else if(PlayerData.singleTon.curEventType == "boss")
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PveEventLevelSelect",0f));
		else if(PlayerData.singleTon.curEventType == "elo")
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Pvp",0f));
		else if(PlayerData.singleTon.curEventType == "robot"){
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PvpEventLevelSelect",0f));
			PvpEventManager.battleType = 1;
		}
	}
	
}
