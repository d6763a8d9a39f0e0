/*
 * Fills one union entry from a UnionData. Inti writes its details into the labels, picks a rank
 * icon and caches the apply and cancel captions in statics shared by every entry. Update then
 * switches the button caption on the union's applied flag, so it relies on Inti having run. GoGet
 * asks UnionSearchManager to apply to this union.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class UnionDisplayer : MonoBehaviour
{
	public UnionData myUnion;
	public UITexture myIcon;
	public Texture[] myIconPic;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public UILabel infoLabel3;
	public UILabel infoLabel4;
	public UILabel infoLabel5;
	public UILabel infoLabel6;
	public UILabel buttonStr;
	[NonSerialized]
	public static string applyStr;
	[NonSerialized]
	public static string cancelStr;
	[NonSerialized]
	public static string[] strs;
	
	public UnionDisplayer () {}
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		if (myUnion.applied)
		{
			buttonStr.text = cancelStr;
		}
		else
		{
			buttonStr.text = applyStr;
		}
	}
	
	public virtual void Inti ( UnionData item  )
	{
		myUnion = item;
		nameLabel.text = myUnion.name;
		infoLabel1.text = myUnion.numberCount + "/" + myUnion.numberCountMax;
		// Ranks 4 and above share icon 4 and show their number, while lower ranks use their own
		// icon and no number, so myIconPic needs at least five textures.
		if (myUnion.rank >= 4)
		{
			infoLabel2.text = string.Empty + myUnion.rank;
			myIcon.material.mainTexture = myIconPic[4];
		}
		else
		{
			infoLabel2.text = string.Empty;
			myIcon.gameObject.SetActive(true);
			myIcon.material.mainTexture = myIconPic[myUnion.rank];
		}
		infoLabel3.text = myUnion.info;
		// The level shows as [Lv N], with white brackets and a green middle, through label color
		// tags.
		infoLabel4.text = "[ffffff][[-][00ff00]" + "Lv" + myUnion.level + "[-][ffffff]][-]";
		infoLabel5.text = LocLang.GetLocString("Union_TotalBattleRank") + "   " + myUnion.totalBattleRank;
		infoLabel6.text = LocLang.GetLocString("Union_Cheif") + "   " + myUnion.cheifName;
		// The localized strings are looked up only once, by whichever entry initializes first.
		if (string.IsNullOrEmpty(applyStr))
		{
			applyStr = LocLang.GetLocString("Union_SendApply");
		}
		if (string.IsNullOrEmpty(cancelStr))
		{
			cancelStr = LocLang.GetLocString("Union_SendCancel");
		}
		// The object is named by rank padded to six digits, so rank 12 gives "000012" and names
		// sort in rank order.
		gameObject.name = myUnion.rank.ToString("000000");
	}
	
	public virtual void GoGet ()
	{
		StartCoroutine(UnionSearchManager.singleTon.ApplyUnion(myUnion));
	}
}
