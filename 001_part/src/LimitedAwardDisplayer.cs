/*
 * Fills one row of the limited-offer list from a LimitedAward and handles its purchase. Init shows
 * the names, the cost and a currency icon, then works out how many have been bought and enables or
 * disables the buy button against the limit. ReceiveLimitAward deducts the cost and posts the gift
 * id to the server. On a reply with no rc, it raises the count and refreshes the button. It then
 * stores the count in LimitedAwardManager.TempAwardDatas, which later Init calls read back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LimitedAwardDisplayer : MonoBehaviour
{

	public Transform[] iconShowTF;
	public Texture[] iconPics;
	public UILabel buttonLabel;
	public UISprite buttonBG;
	public UILabel nameBigLabel;
	public UILabel nameSmallLabel;
	public UITexture smallIco;
	public UILabel smallIcoLabel;
	public UILabel downLabel;
	/// <summary>
	/// Gift id of the shown offer; it is the key into both TempAwardDatas and Limited_lmt_gift, and
	/// it is sent as gift_id when buying.
	/// </summary>
	private string ReceiveLimitStr;
	private string ConsType;
	private int ConsNum;
	public int startNoReceive;
	private int limitNum;
	public int ReceiveNum;

	public virtual void Init(LimitedAward LA)
	{
		ReceiveLimitStr = LA.gift_id;
		// Names the row from the id's eighth character, padded to three digits, so '3' becomes
		// "003". The id must be at least eight characters long, with a digit at index 7, or this
		// line throws.
		this.gameObject.name = int.Parse(ReceiveLimitStr.Substring(7, 1)).ToString("000");
		buttonLabel.text = LocLang.GetLocString("LimitedAward_Buy");
		nameBigLabel.text = LA.name1;
		nameSmallLabel.text = LA.name2;
		smallIcoLabel.text = Convert.ToString(LA.costNum) + "x";
		ConsNum = LA.costNum;
		// Only "gem", "money" and "badge" pick iconPics[0], [1] and [2]; any other coin value
		// leaves the icon texture unchanged.
		if (LA.coin == "gem")
		{
			smallIco.material.mainTexture = iconPics[0];
		}
		else if (LA.coin == "money")
		{
			smallIco.material.mainTexture = iconPics[1];
		}
		else if (LA.coin == "badge")
		{
			smallIco.material.mainTexture = iconPics[2];
		}
		// TempAwardDatas keeps the count after this session's purchases, so a rebuilt row still counts them.
		if (LimitedAwardManager.TempAwardDatas.ContainsKey(ReceiveLimitStr))
		{
			ReceiveNum = LimitedAwardManager.TempAwardDatas[ReceiveLimitStr];
		}
		else
		{
			ReceiveNum = 0;
		}
		// With a two-entry limit and server purchase data present, the server's count is added
		// unless this session's count, which already holds it, is kept.
		if (LimitedAwardManager.Limited_lmt_gift != null && LA.limitArray.Count == 2)
		{
			// The first limit entry is the purchase cap in both branches. For example, 1 bought
			// with server count 2 and limit 3 shows "3/3" and disables the button.
			limitNum = int.Parse(LA.limitArray[0] as string);
			if (LimitedAwardManager.Limited_lmt_gift.ContainsKey(ReceiveLimitStr) && !LimitedAwardManager.TempAwardDatas.ContainsKey(ReceiveLimitStr))
			{
				ReceiveNum += int.Parse((LimitedAwardManager.Limited_lmt_gift[ReceiveLimitStr] as string));
			}
			downLabel.text = Convert.ToString(ReceiveNum) + "/" + Convert.ToString(limitNum);
			// Reaching the cap turns the button blue with a grey label and disables its collider,
			// so it can no longer be clicked.
			if (ReceiveNum >= limitNum)
			{
				buttonBG.spriteName = "smallbutton_blue";
				this.buttonBG.gameObject.collider.enabled = false;
				buttonLabel.text = LocLang.GetLocString("LimitedAward_Buy");
				buttonLabel.color = Color.gray;
			}
			else
			{
				buttonBG.spriteName = "smallbutton_red";
				this.buttonBG.gameObject.collider.enabled = true;
				buttonLabel.text = LocLang.GetLocString("LimitedAward_Buy");
				buttonLabel.color = Color.white;
			}
		}
		else
		{
			// With no server purchase data, or a limit array of another length, only the session
			// count is shown against the cap.
			limitNum = int.Parse(LA.limitArray[0] as string);
			downLabel.text = Convert.ToString(ReceiveNum) + "/" + Convert.ToString(limitNum);
			if (ReceiveNum >= limitNum)
			{
				buttonBG.spriteName = "smallbutton_blue";
				this.buttonBG.gameObject.collider.enabled = false;
				buttonLabel.text = LocLang.GetLocString("LimitedAward_Buy");
				buttonLabel.color = Color.gray;
			}
			else
			{
				buttonBG.spriteName = "smallbutton_red";
				this.buttonBG.gameObject.collider.enabled = true;
				buttonLabel.text = LocLang.GetLocString("LimitedAward_Buy");
				buttonLabel.color = Color.white;
			}
		}
		global::GenricIcon genricIcon = null;
		// Slots 1 to 4 map to iconShowTF[0] to [3]; each icon is built from its slot's type and
		// value strings and scaled to 18×18.
		if (LA.tp1 != string.Empty)
		{
			genricIcon = global::GenricIcon.IntiAnIcon(iconShowTF[0]);
			genricIcon.IntiFromWebFormat(LA.tp1, LA.v1, true);
			genricIcon.info.gameObject.transform.localScale = new Vector3(18, 18, 1);
		}
		if (LA.tp2 != string.Empty)
		{
			genricIcon = global::GenricIcon.IntiAnIcon(iconShowTF[1]);
			genricIcon.IntiFromWebFormat(LA.tp2, LA.v2, true);
			genricIcon.info.gameObject.transform.localScale = new Vector3(18, 18, 1);
		}
		if (LA.tp3 != string.Empty)
		{
			genricIcon = global::GenricIcon.IntiAnIcon(iconShowTF[2]);
			genricIcon.IntiFromWebFormat(LA.tp3, LA.v3, true);
			genricIcon.info.gameObject.transform.localScale = new Vector3(18, 18, 1);
		}
		if (LA.tp4 != string.Empty)
		{
			genricIcon = global::GenricIcon.IntiAnIcon(iconShowTF[3]);
			genricIcon.IntiFromWebFormat(LA.tp4, LA.v4, true);
			genricIcon.info.gameObject.transform.localScale = new Vector3(18, 18, 1);
		}
	}

	/// <summary>
	/// Coroutine started by the row's buy action; the count changes only after the server replies
	/// with a valid response that holds no rc key.
	/// </summary>
	public virtual IEnumerator ReceiveLimitAward()
	{
		// Each check deducts ConsNum in its currency through PlayerData and stops the purchase if
		// that call reports failure.
		if (this.ConsType == "money" && !PlayerData.singleTon.AddOrConsumeMoney(-ConsNum))
			yield break;
		if (this.ConsType == "gem" && !PlayerData.singleTon.AddOrConsumeGem(-ConsNum))
			yield break;
		if (this.ConsType == "badge" && !PlayerData.singleTon.AddOrConsumeBadge(-ConsNum))
			yield break;
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		form.AddField("gift_id", ReceiveLimitStr);
		// Waits for the request to finish before reading resultHash.
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("activity/lmtgift/buy/", form, resultHash, true));
		if (resultHash.isValid)
		{
			// An rc key marks a refusal. ActvExpired and CanNotBuy show a one-button popup and end
			// without updating TempAwardDatas. Any other rc value leaves the count unchanged but
			// still stores it below.
			if (resultHash.hash.ContainsKey("rc"))
			{
				if ((resultHash.hash["rc"] as string).Contains("ActvExpired"))
				{
					PopupManager.SetCallBack(null, string.Empty);
					PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ConsumeAward_ActvExpired"), "OK");
					yield break;
				}
				if ((resultHash.hash["rc"] as string).Contains("CanNotBuy"))
				{
					PopupManager.SetCallBack(null, string.Empty);
					PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("ConsumeAward_CannotReceived"), "OK");
					yield break;
				}
			}
			else
			{
				// Raises the count and redraws the button and the "bought/limit" label with the
				// same rules Init uses.
				ReceiveNum++;
				if (ReceiveNum >= limitNum)
				{
					buttonBG.spriteName = "smallbutton_blue";
					this.buttonBG.gameObject.collider.enabled = false;
					buttonLabel.text = LocLang.GetLocString("LimitedAward_Buy");
					buttonLabel.color = Color.gray;
				}
				else
				{
					buttonBG.spriteName = "smallbutton_red";
					this.buttonBG.gameObject.collider.enabled = true;
					buttonLabel.text = LocLang.GetLocString("LimitedAward_Buy");
					buttonLabel.color = Color.white;
				}
				downLabel.text = Convert.ToString(ReceiveNum) + "/" + Convert.ToString(limitNum);
			}
			// Saves the count for the session, so a rebuilt row shows it and Init skips adding the
			// server's count again.
			if (LimitedAwardManager.TempAwardDatas.ContainsKey(ReceiveLimitStr))
				LimitedAwardManager.TempAwardDatas[ReceiveLimitStr] = ReceiveNum;
			else
				LimitedAwardManager.TempAwardDatas.Add(ReceiveLimitStr, ReceiveNum);
		}
	}
}
