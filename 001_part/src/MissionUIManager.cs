/*
 * Loads the player's missions from the server and shows them in a scrolling list. On wake it saves
 * itself as the static instance, stores the mission panel's start position, and asks for the task
 * list, passing the doing and finished sets to MissionManager. Reflesh clears the list and adds
 * one displayer for each mission whose status is 1 or 2, then puts the panel back at its start and
 * lays out the table again. FinsihAMission asks for a task award, may show the first piece of
 * equipment awarded, then removes the mission and rebuilds the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MissionUIManager : MonoBehaviour {
	[System.NonSerialized]
	public static MissionUIManager singleTon = null;
	public Transform missionRoot;
	public Transform missionRootTemp;
	public UITable missionRootTable;
	public UIPanel missionPanel;
	public Vector3 missionPanelPosition;
	public MissionDisplayer missionPrefab;
	
	private MissionData tempMissionData;
	
	public void Awake(){
		singleTon = this;
		// Stored once so that each Reflesh can move the panel back to where it started.
		missionPanelPosition = missionPanel.transform.localPosition;
		StartCoroutine(Inti());
	}
	
	public IEnumerator Inti() {
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine( NetDatatransformer.singleTon.SendData( "task/task_list/", form, resultHash , true) );
		if (resultHash.isValid) {
			MissionManager.singleTon.IntiDataFromWeb(resultHash.hash["doing"] as Hashtable , resultHash.hash["finished"] as Hashtable);
		}
		// Runs even when the request fails, so the list shows whatever MissionManager already
		// holds.
		StartCoroutine(Reflesh ());
	}
	
	public IEnumerator Reflesh() {
		MissionManager.singleTon.RefleshMissionStat ();
		MissionDisplayer newMissionDisplayer = null;
		foreach (Transform child in missionRoot ){
			child.name = "999";
			Destroy(child.gameObject,.01f);
		}
		
		// Waits one frame between removing the old rows and adding new ones.
		yield return null;
		
		
		foreach (KeyValuePair<string, MissionData> entry in MissionManager.singleTon.missionDic) {
			tempMissionData = entry.Value ;
			if(tempMissionData.missionStat == 1 || tempMissionData.missionStat == 2 ){
				newMissionDisplayer = Instantiate(missionPrefab) as MissionDisplayer;
				newMissionDisplayer.myTF.parent = missionRoot;
				newMissionDisplayer.Inti(tempMissionData);
				newMissionDisplayer.gameObject.SetActive(true);
			}
		}
		
		missionPanel.transform.localPosition = missionPanelPosition;
		
		// Both clip offsets are set to zero so that, after the panel moves back, the list is shown
		// from its origin.
		Vector4 clipRange = missionPanel.clipRange;
		clipRange.y = 0;
		missionPanel.clipRange = clipRange;
		clipRange = missionPanel.clipRange;
		clipRange.x = 0;
		missionPanel.clipRange = clipRange;
		
		missionRootTable.Reposition();
	}
	
	public IEnumerator FinsihAMission(MissionData data) {
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		
		form.AddField("task_id",data.missionIndex);
		
		yield return StartCoroutine( NetDatatransformer.singleTon.SendData( "task/award/", form, resultHash , true) );
		if (resultHash.isValid) {
			// Equipment is shown only when the reply has "parts" and the player's level is above
			// 2, and only the first item is displayed.
			if( resultHash.hash.ContainsKey("parts") && PlayerData.singleTon.playerLevel > 2)
			{
				List<EquipInstance> newEqArray =  RandomEquipManager.ImportEquips(resultHash.hash["parts"] as Hashtable);
				if(  newEqArray.Count > 0){
					PopupManager.SetCallBack(null, string.Empty );
					PopupManager.CallEquipDisplayer(newEqArray[0], "OK");
				}
			}
			// Only a valid reply removes the mission and rebuilds the list. On failure both are
			// left as they were.
			MissionManager.singleTon.RemoveAMission(data);
			StartCoroutine(Reflesh ());
		}
	}
}
