/*
 * Builds the badge-exchange shop list and carries out purchases. Awake registers the single
 * instance that item rows call, saves the panel's start position and starts Reflesh. Reflesh
 * replaces the rows with one AmmItemDisplayer per entry of ShopManager.singleTon.ammItemDic.
 * ExChange checks badges and the daily limit, posts the item key to the server, then applies any
 * returned parts and bought counts.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class AmmShopUIManager : MonoBehaviour {
	
	public static AmmShopUIManager singleTon ;
	
	
	//Missions
	public Transform missionRoot;
	public Transform missionRootTemp;
	public UITable missionRootTable ;
	public UIPanel missionPanel;
	public Vector3 missionPanelPosition;
	public AmmItemDisplayer missionPrefab;
	
	private MissionData tempMissionData ;
	
	
	// Use this for initialization
	void Awake () {
		singleTon = this;
		missionPanelPosition = missionPanel.transform.localPosition;
		StartCoroutine(this.Reflesh());
	}
	public virtual System.Collections.IEnumerator Reflesh(){
		AmmItemDisplayer newMissionDisplayer = null;
		AmmItem tempMissionData = null;

		foreach(Transform  child  in missionRoot)
		{
			GameObject.Destroy(child.gameObject);
		}
		
		// Unity defers Destroy to the end of the frame, so waiting one frame keeps the old rows
		// out of the table's Reposition below.
		yield return null;
		
		foreach(System.Collections.Generic.KeyValuePair<string, AmmItem> entry in ShopManager.singleTon.ammItemDic)
		{
			tempMissionData = entry.Value;
			
			newMissionDisplayer = (AmmItemDisplayer)GameObject.Instantiate(missionPrefab);
			newMissionDisplayer.myTF.parent = missionRoot;
			newMissionDisplayer.Inti(tempMissionData);
			newMissionDisplayer.gameObject.SetActive(true);
			
		}
		missionPanel.transform.localPosition = missionPanelPosition;
		Vector4 clip = missionPanel.clipRange;
		// Resets the scroll by moving the panel back to its saved position and the clip centre to
		// zero, keeping the clip size held in z and w.
		clip.y = clip.x = 0;
		missionPanel.clipRange = clip;
		missionRootTable.Reposition();
		
		
		yield break;
	}
	public IEnumerator ExChange(AmmItem item)
	{

		if(!PlayerData.singleTon.AddOrConsumeBadge(-item.price) ){yield break;}
		
		// The limit is checked against the local todayBrought, which only changes when a server
		// reply's bought counts are applied below.
		if(item.todayBrought>=item.maxCanBuy)
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Shop_AmmLimit") , "OK");
			yield break;
		}
		
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		
		form.AddField("m_id",item.key);
		
		yield return StartCoroutine( NetDatatransformer.singleTon.SendData("pvp/munitions/exchange/",form,resultHash,true) );
		
		if(resultHash.isValid)
		{
			if( resultHash.hash.ContainsKey("parts") ){ var newEqArray = RandomEquipManager.ImportEquips( resultHash.hash["parts"] as Hashtable );}
			
			// Updates the bought counts, which each row's Update then shows.
			if( resultHash.hash.ContainsKey("bought") ){ ShopManager.singleTon.SetAmmItemBrought(resultHash.hash["bought"] as Hashtable, false);}
			
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Shop_ExchangeComp") , "OK");
		}
	}
	
	
	
	// Use this for initialization
	virtual public void Main () {
		
	}
}
