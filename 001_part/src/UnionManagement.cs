/*
 * Runs the union leader menu. OnClick offers buttons based on office: "C" gets set-ad and disband,
 * "VC" gets set-ad only, and any other office returns without a popup. Each popup's answer comes
 * back through a PopupManager callback named by method string. ClickRespond routes the answer to a
 * text input handled by SetAd or to a yes/no confirmation handled by DisbandRespond.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UnionManagement: MonoBehaviour
{
	public void OnClick()
	{
		string popStr = null;
		
		if(PlayerUnionData.singleTon.playerUnionOffice == "C")
			popStr = LocLang.GetLocString("Union_SetAd")+"<meow>"+LocLang.GetLocString("Union_Disband");
		else if(PlayerUnionData.singleTon.playerUnionOffice == "VC")
			popStr = LocLang.GetLocString("Union_SetAd");
		else
			return;
		// The callback has to be registered before the popup opens so that the chosen button text
		// reaches ClickRespond.
		PopupManager.SetCallBack(this.gameObject,"ClickRespond");
		
		PopupManager.CallPopupMultiButtons(popStr);
		
	}
	
	public void ClickRespond(string str)
	{
		// Matching is done on localized button text, so these strings must equal the ones offered
		// in OnClick.
		if(str==LocLang.GetLocString("Union_SetAd"))
		{
			PopupManager.SetCallBack(this.gameObject,"SetAd");
			PopupManager.CallMultiLineInput(LocLang.GetLocString("Union_InputAd"), string.Empty, LocLang.GetLocString("_Confirm"),30);
		}
		else if(str==LocLang.GetLocString("Union_Disband"))
		{
			PopupManager.SetCallBack(this.gameObject,"DisbandRespond");
			PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("Union_DisbandAsk"), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
		}
	}

	public IEnumerator DisbandRespond(string str)
	{
		if(str==LocLang.GetLocString("_Yes"))
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("guild/disband/", form, resultHash, true));
 			
			if(resultHash.isValid)
			{
				// Clearing the callback keeps the info popup's OK from re-entering any handler
				// here.
				PopupManager.SetCallBack(null,string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_Disbanded"),"OK");
				// Local union data is reset before the Menu scene loads, so the new scene sees the
				// player without a union.
				PlayerUnionData.singleTon.ResetUnionData();
				StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Menu"));
			}
		}
	}

	public IEnumerator SetAd(string str)
	{
		// Empty text, or text flagged by DirtyChecker, ends the coroutine with no request and no
		// message.
		if(string.IsNullOrEmpty(str))
			yield break;
		if(DirtyChecker.CheckDirty(str))
			yield break;

		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("ad", str);
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("guild/set_ad/", form, resultHash, true));
		if(resultHash.isValid)
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_InputAdComp") ,"OK");
		}

	}
}
