/*
 * Shows whether one buff is active by polling the timer every frame for the remaining time of
 * buffId, switching between the colored and gray icons and between a green countdown and a gray
 * fixed label. Clicking while the buff is inactive opens a yes/no popup describing the buff item,
 * and the popup calls UseBuff back by name on this GameObject, which then starts the item use.
 */
using UnityEngine;
using System;

[Serializable]
public class BuffManager : MonoBehaviour {
	
	
	public string buffId;
	
	public GameObject buffIcon;
	
	public GameObject buffGrayIcon;
	
	public UILabel buffTimeLabel;
	
	/// <summary>
	/// Written by Update each frame and read by OnClick, so a click is judged on the value from the
	/// latest frame.
	/// </summary>
	private float buffSurplusTime;
	
	
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
		buffSurplusTime = Timer.singleTon.GetBuffTime(buffId);
		if (buffSurplusTime > 0)
		{
			buffIcon.SetActive(true);
			buffGrayIcon.SetActive(false);
			buffTimeLabel.text = GlobalFormulaForEquipSystem.floatToTime2(buffSurplusTime);
			buffTimeLabel.color = Color.green;
		}
		else
		{
			buffIcon.SetActive(false);
			buffGrayIcon.SetActive(true);
			buffTimeLabel.text = "未激活";
			buffTimeLabel.color = Color.gray;
		}
	}
	public virtual void OnClick()
	{
		if (buffSurplusTime <= 0)
		{
			// The item name is wrapped in a yellow color tag, and both the name and the info come
			// from the item entry keyed by buffId.
			string content = "[ffff00]【" + ItemManager.singleTon.myItemDic[buffId].GetName() + "】[-] " + ItemManager.singleTon.myItemDic[buffId].GetInfo() + "是否使用？";
		
			// Registered before the popup opens so that the chosen answer is delivered to UseBuff
			// on this object.
			PopupManager.SetCallBack(gameObject, "UseBuff");
		
			PopupManager.CallPopupTwoButtons(string.Empty, content, LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
		}
	}
	
	
	public virtual void UseBuff(string str)
	{
		// The handler receives the pressed button's text, so only the localized yes label starts
		// the item use.
		if (str == LocLang.GetLocString("_Yes"))
			StartCoroutine(ItemManager.singleTon.UseItem(buffId, true));
	}
}
