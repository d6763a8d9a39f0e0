/*
 * Drives the guild tech screen: Reflesh in Awake loads tech data, stores the daily count and rate
 * in statics, pushes levels into SupportManager and redraws each displayer. InverseSkill checks a
 * tech passed in by a displayer, remembers it in inversing and opens a popup. The popup's reply
 * comes back to InverseSkillListener, which sends the unlock or upgrade request or reloads. Each
 * valid reply updates incerseLeft, unionInverseRate and the support levels together, then calls
 * RefleshDisplayers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;


[Serializable]
public class UnionSkillUIManager : MonoBehaviour
{
	[NonSerialized]
	public static UnionSkillUIManager singleTon;

	[NonSerialized]
	public static float unionInverseRate = (float)1;

	/// <summary>
	/// Remaining daily count from the server's daily field; InverseSkill refuses when it is 0 or
	/// less.
	/// </summary>
	[NonSerialized]
	public static int incerseLeft;

	public UnionSkillDisplayer[] displayers;

	/// <summary>
	/// Tech chosen in InverseSkill and read by the listener; it is set only on the path that opens
	/// the callback popup and cleared on the others.
	/// </summary>
	private UnionSupportData inversing;

	public virtual void Awake()
	{
		singleTon = this;
		StartCoroutine_Auto(Reflesh());
	}

	public virtual void Start()
	{
	}

	public virtual IEnumerator Reflesh()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("tech/info/", form, resultHash, true));
		if (resultHash.isValid == true)
		{
			incerseLeft = int.Parse(resultHash.hash["daily"] as string);
			unionInverseRate = (float)1 - float.Parse(resultHash.hash["city_mul"] as string);
			SupportManager.singleTon.IntiUnionSupportLevel(resultHash.hash);
			RefleshDisplayers();
		}
	}

	public virtual void RefleshDisplayers()
	{
		int num = 0;
		while (num < displayers.Length)
		{
			displayers[num].Reflesh();
			num += 1;
		}
	}

	public virtual void InverseSkill(UnionSupportData mySkill)
	{
		inversing = null;
		if (mySkill.curLevel >= mySkill.moneyCost.Length - 1)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("UnionTech_Maxed"), "OK");
		}
		else if (incerseLeft <= 0)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("UnionTech_NoTimes"), "OK");
		}
		else
		{
			inversing = mySkill;
			// The popup reports back by calling InverseSkillListener on this GameObject, so the
			// method name must match this string.
			PopupManager.SetCallBack(((Component)this).gameObject, "InverseSkillListener");
			PopupManager.CallUnionInverse(mySkill.key, incerseLeft);
		}
	}

	/// <summary>
	/// Popup callback. "success" means the action was finished in the popup, so only the events are
	/// queued and the data is reloaded. An empty reply cancels; any other is the currency letter and
	/// the count, and the count is compared with the player's guildPerk.
	/// </summary>
	public virtual IEnumerator InverseSkillListener(string str)
	{
		int eventReturn;
		int maxInverse;
		WWWForm form;
		NetDataHash resultHash;
		if (RuntimeServices.EqualityOperator(str, "success"))
		{
			// The event type is chosen from the tech's state as it was before the reload below.
			if (RuntimeServices.EqualityOperator(inversing.curState, "Locked"))
			{
				ActivityEventManager.singleTon.QueueEvent(new UnlockSkillEvent());
			}
			else
			{
				ActivityEventManager.singleTon.QueueEvent(new UpgradeSkillEvent());
			}
			form = new WWWForm();
			resultHash = new NetDataHash();
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("tech/info/", form, resultHash, true));
			if (resultHash.isValid)
			{
				incerseLeft = int.Parse(resultHash.hash["daily"] as string);
				unionInverseRate = (float)1 - float.Parse(resultHash.hash["city_mul"] as string);
				SupportManager.singleTon.IntiUnionSupportLevel(resultHash.hash);
				RefleshDisplayers();
			}
			yield break;
		}
		if (str == string.Empty)
			yield break;
		object obj;
		// Everything after the first character is the count, so a reply like "g3" gives the count
		// part "3".
		if (!((obj = str.Substring(1)) is int))
			obj = RuntimeServices.Coerce(obj, typeof(int));
		eventReturn = (int)obj;
		maxInverse = PlayerData.singleTon.guildPerk;
		// For a locked tech the count from the popup must not be more than guildPerk; otherwise
		// the unlock request is not sent.
		if (RuntimeServices.EqualityOperator(inversing.curState, "Locked"))
		{
			if (eventReturn > maxInverse)
			{
				PopupManager.SetCallBack(null, string.Empty);
				PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("UnionTech_MaxReached"), "OK");
				yield break;
			}
			form = new WWWForm();
			form.AddField("tech_id", inversing.key);
			resultHash = new NetDataHash();
			yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("tech/1/", form, resultHash, true));
			if (resultHash.isValid)
			{
				ActivityEventManager.singleTon.QueueEvent(new UnlockSkillEvent());
				incerseLeft = int.Parse(resultHash.hash["daily"] as string);
				unionInverseRate = (float)1 - float.Parse(resultHash.hash["city_mul"] as string);
				SupportManager.singleTon.IntiUnionSupportLevel(resultHash.hash);
				RefleshDisplayers();
			}
			yield break;
		}
		// Techs that are already unlocked skip the guildPerk check and go straight to the upgrade
		// request.
		form = new WWWForm();
		form.AddField("tech_id", inversing.key);
		resultHash = new NetDataHash();
		yield return StartCoroutine_Auto(NetDatatransformer.singleTon.SendData("tech/2/", form, resultHash, true));
		if (resultHash.isValid)
		{
			ActivityEventManager.singleTon.QueueEvent(new UpgradeSkillEvent());
			incerseLeft = int.Parse(resultHash.hash["daily"] as string);
			unionInverseRate = (float)1 - float.Parse(resultHash.hash["city_mul"] as string);
			SupportManager.singleTon.IntiUnionSupportLevel(resultHash.hash);
			RefleshDisplayers();
		}
	}

	public virtual void Main()
	{
	}
}
