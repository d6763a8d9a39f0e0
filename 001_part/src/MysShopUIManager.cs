/*
 * Runs the mystery shop screen. It fetches the goods from the server, rebuilds a scrolling list of
 * MysItemDisplayer rows, and counts down to the next automatic refresh. It also handles buying an
 * item, which is paid for locally before the request is sent. Reflesh is called at Awake, when the
 * countdown expires, and by a paid gem refresh, and each call resets the countdown first.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MysShopUIManager : MonoBehaviour {

	[System.NonSerialized]
	public static MysShopUIManager singleTon;
	public Transform missionRoot;
	public Transform missionRootTemp;
	public UITable missionRootTable;
	public UIPanel missionPanel;
	public Vector3 missionPanelPosition;
	public MysItemDisplayer missionPrefab;
	/// <summary>
	/// Reflesh restores this same value, then replaces it with the server's remain_time when the
	/// response is valid.
	/// </summary>
	public double remainTime = 215999;
	public UILabel remainTimeLabel;
	public UILabel costLabel;
	[System.NonSerialized]
	public static int refleshCost = 20;

	public virtual void Awake() {
		singleTon = this;
		// The panel's starting position is saved so that each rebuild can scroll the list back to
		// the top.
		missionPanelPosition = missionPanel.transform.localPosition;
		StartCoroutine(Reflesh(false));
		costLabel.text = refleshCost + LocLang.GetLocString("_Gem");
	}

	public virtual void Update () {
		remainTime -= Time.deltaTime;
		if(remainTime <= 0)
		{
			// Reflesh resets remainTime before its first yield, so this fires once rather than
			// every frame.
			StartCoroutine(Reflesh(false));
		}
		int remainSecound = 0;
		if(remainTime > 0)
		{
			// The value is rounded up, so 2.3 seconds left shows as 3.
			remainSecound = (int)Mathf.Ceil((float)remainTime);
		}
		remainTimeLabel.text = "刷新" + GlobalFormulaForEquipSystem.floatToTime(remainSecound);
	}

	public virtual void RefleshWithGem() {
		StartCoroutine(Reflesh(true));
	}

	public IEnumerator Reflesh(bool withGem) {
		// The gems are taken before the request is sent, and if the player can't afford it nothing
		// changes.
		if(withGem && !PlayerData.singleTon.AddOrConsumeGem(-refleshCost)) yield break;
		remainTime = 215999;
		WWWForm wWWForm = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		if(withGem)
		{
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("storage/mshop/refresh/", wWWForm, resultHash, true));
		}
		else
		{
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("storage/mshop/", wWWForm, resultHash, true));
		}
		// If the response is not valid, the list is cleared and left empty.
		Hashtable goodHash = new Hashtable();
		if(resultHash.isValid)
		{
			goodHash = resultHash.hash["goods"] as Hashtable;
			remainTime = float.Parse(resultHash.hash["remain_time"] as string);
		}
		MysItemDisplayer newMissionDisplayer = null;
		MysItem tempMissionData = null;
		Hashtable tempHash = null;
		foreach(Transform child in missionRoot)
		{
			Destroy(child.gameObject);
		}
		// Destroy only takes effect at the end of the frame, so waiting one frame keeps the old
		// rows out of the table layout.
		yield return null;
		foreach(DictionaryEntry entry in goodHash)
		{
			tempHash = entry.Value as Hashtable;
			tempMissionData = new MysItem();
			tempMissionData.Inti(tempHash);
			// The hashtable key becomes the goods_id that ExChange sends.
			tempMissionData.key = (string)entry.Key;
			newMissionDisplayer = (MysItemDisplayer)Instantiate(missionPrefab);
			newMissionDisplayer.myTF.parent = missionRoot;
			newMissionDisplayer.Inti(tempMissionData);
			newMissionDisplayer.gameObject.SetActive(true);
		}
		missionPanel.transform.localPosition = missionPanelPosition;
		// Zeroing clipRange x and y, together with the restored position, resets the list's scroll
		// offset.
		Vector4 clipRange = missionPanel.clipRange;
		clipRange.y = 0;
		missionPanel.clipRange = clipRange;
		clipRange = missionPanel.clipRange;
		clipRange.x = 0;
		missionPanel.clipRange = clipRange;
		missionRootTable.Reposition();
		WarningManager.AddWarning("MysShop", string.Empty, 10, remainTime, "MysShop");
	}

	public IEnumerator ExChange(MysItem item) {
		// The price is charged in the currency named by costType. Any other value skips the local
		// charge, and a failed charge ends the exchange.
		if(item.costType == "gem"){
		if(!PlayerData.singleTon.AddOrConsumeGem(-item.price)) yield break;}
		if(item.costType == "money"){
		if(!PlayerData.singleTon.AddOrConsumeMoney(-item.price)) yield break;}
		if(item.costType == "badge"){
		if(!PlayerData.singleTon.AddOrConsumeBadge(-item.price)) yield break;}
		WWWForm wWWForm = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		wWWForm.AddField("goods_id", item.key);
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("storage/mshop/exchange/", wWWForm, resultHash, true));
		if(resultHash.isValid)
		{
			if(resultHash.hash.ContainsKey("parts"))
			{
				List<EquipInstance> newEqArray = RandomEquipManager.ImportEquips(resultHash.hash["parts"] as Hashtable);
			}
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton("", LocLang.GetLocString("Shop_ExchangeComp"), "OK");
			// The item is marked only when the response is valid. The currency was taken earlier
			// whatever the result.
			item.brought = true;
		}
	}

	public virtual void Main () {
	}

}
