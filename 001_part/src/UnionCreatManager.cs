/*
 * Creates a union from the name typed into myInput, paid for with money or gems. Start fills the
 * cost tip by substituting the current prices for {gemnum} and {moneynum} in a localized template.
 * MoneyCreat and GemCreat deduct the price and then start CreatUnion. CreatUnion posts the name
 * and the chosen currency to guild/create/. On a valid reply it shows a popup, stores the new
 * union locally and loads the UnionMain scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[Serializable]
public class UnionCreatManager : MonoBehaviour
{
	public UIInput myInput;
	public UILabel costTipLabel;
	
	public UnionCreatManager () {}
	
	public virtual void Awake ()
	{
	}
	
	public virtual void Start ()
	{
		costTipLabel.text = LocLang.GetLocString("Union_CreatCost").Replace("{gemnum}", string.Empty + PlayerUnionData.singleTon.creatUnionGem).Replace("{moneynum}", string.Empty + PlayerUnionData.singleTon.creatUnionMoney);
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void MoneyCreat ()
	{
		// The cost is checked before the name is checked or the request is sent; the server's reply
		// sets the balance.
		if (PlayerData.singleTon.AddOrConsumeMoney(- PlayerUnionData.singleTon.creatUnionMoney))
		{
			StartCoroutine(CreatUnion(false));
		}
	}
	
	public virtual void GemCreat ()
	{
		if (PlayerData.singleTon.AddOrConsumeGem(- PlayerUnionData.singleTon.creatUnionGem))
		{
			StartCoroutine(CreatUnion(true));
		}
	}
	
	public virtual IEnumerator CreatUnion ( bool useGem  )
	{
		// An empty name ends the coroutine with no message.
		if (!string.IsNullOrEmpty(myInput.text))
		{
			// The name's rendered width, read from the label's relativeSize, must stay under 6.2;
			// a wider name gets the too-long popup instead of a request.
			if (myInput.label.relativeSize.x < 6.2f)
			{
				// If CheckDirty returns true, nothing is sent and no message is shown.
				if (!DirtyChecker.CheckDirty(myInput.text))
				{
					WWWForm form = new WWWForm();
					NetDataHash resultHash = new NetDataHash();
					if (useGem)
					{
						form.AddField("coin", "gem");
					}
					else
					{
						form.AddField("coin", "money");
					}
					form.AddField("name", myInput.text);
					// The coroutine waits here until SendData has filled resultHash; only isValid
					// decides whether local union data changes.
					yield return StartCoroutine(NetDatatransformer.singleTon.SendData("guild/create/", form, resultHash, true));
					if (resultHash.isValid)
					{
						PopupManager.SetCallBack(null, string.Empty);
						PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_Created"), "OK");
						// The local record is set by hand to the typed name, level 1, office "C"
						// and a join cooldown of 0, without reading them from the reply.
						PlayerUnionData.singleTon.playerUnionName = myInput.text;
						PlayerUnionData.singleTon.playerUnionLevel = 1;
						PlayerUnionData.singleTon.playerUnionOffice = "C";
						PlayerUnionData.singleTon.playerUnionJoinCD = 0;
						StartCoroutine(ApplicationLoader.singleTon.LoadLevel("UnionMain"));
					}
				}
			}
			else
			{
				Debug.Log(myInput.label.relativeSize.x);
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_NameTooLong"), "OK");
			}
		}
	}
}
