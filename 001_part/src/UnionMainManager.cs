/*
 * Start runs as a coroutine that requests guild/info/ and copies the fields in the reply into
 * PlayerUnionData, then keeps the whole reply hash as unionInfo. SetupAnnc registers this object
 * and the name "SetAnnc" as the popup callback and opens a multi-line input prefilled with the
 * current announcement. SetAnnc posts a non-empty text that CheckDirty does not flag to
 * guild/set_annc/. It updates the local copy only after a valid reply.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class UnionMainManager : MonoBehaviour
{
	public UnionMainManager () {}
	
	public virtual void Awake ()
	{
	}
	
	public virtual IEnumerator Start ()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("guild/info/", form, resultHash, true));
		if (resultHash.isValid)
		{
			// Fields missing from the reply keep their previous values.
			if (resultHash.hash.ContainsKey("name"))
			{
				PlayerUnionData.singleTon.playerUnionName = resultHash.hash["name"] as string;
			}
			if (resultHash.hash.ContainsKey("glv"))
			{
				// int.Parse throws if glv is absent as a string or is not an integer, which ends
				// the coroutine before the later fields and unionInfo are set.
				PlayerUnionData.singleTon.playerUnionLevel = int.Parse(resultHash.hash["glv"] as string);
			}
			if (resultHash.hash.ContainsKey("count"))
			{
				PlayerUnionData.singleTon.playerUnionMembersCount = int.Parse(resultHash.hash["count"] as string);
			}
			if (resultHash.hash.ContainsKey("annc"))
			{
				PlayerUnionData.singleTon.playerUnionAnnc = resultHash.hash["annc"] as string;
			}
			if (resultHash.hash.ContainsKey("gexp"))
			{
				PlayerUnionData.singleTon.playerUnionExp = int.Parse(resultHash.hash["gexp"] as string);
			}
			PlayerUnionData.unionInfo = resultHash.hash;
		}
	}
	
	public virtual void SetupAnnc ()
	{
		PopupManager.SetCallBack(gameObject, "SetAnnc");
		PopupManager.CallMultiLineInput(LocLang.GetLocString("Union_InputAnnc"), PlayerUnionData.singleTon.playerUnionAnnc, LocLang.GetLocString("_Confirm"), 50);
	}
	
	public virtual IEnumerator SetAnnc ( string str  )
	{
		// An empty text or one CheckDirty flags is dropped with no request and no message.
		if (!string.IsNullOrEmpty(str))
		{
			if (!DirtyChecker.CheckDirty(str))
			{
				WWWForm form = new WWWForm();
				NetDataHash resultHash = new NetDataHash();
				form.AddField("annc", str);
				yield return StartCoroutine(NetDatatransformer.singleTon.SendData("guild/set_annc/", form, resultHash, true));
				if (resultHash.isValid)
				{
					PopupManager.SetCallBack(null, string.Empty);
					PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_InputAnncComp"), "OK");
					PlayerUnionData.singleTon.playerUnionAnnc = str;
				}
			}
		}
	}
}
