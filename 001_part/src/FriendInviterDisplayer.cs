/*
 * Shows one incoming friend invite from a FriendData and lets the player accept or refuse it
 * through FriendUIManager coroutines. The captions are bilingual constants, and each is passed
 * with the "{l}" marker and GlobalOption.langIndex to GetACutFormString.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class FriendInviterDisplayer : MonoBehaviour
{
	public FriendData myFd;
	public UISprite avatarSprite;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public UILabel infoLabel3;
	public UILabel lastLogicLabel;
	[NonSerialized]
	public static string CSLevel;
	[NonSerialized]
	public static string CSPvpLevel;
	[NonSerialized]
	public static string CSBattleRank;
   
	static FriendInviterDisplayer() { CSLevel = "Lv{l}等级";CSPvpLevel = "PvP Lv{l}军阶";CSBattleRank = "Support{l}支援力";}
   
   
	public virtual void Start()
	{}
   
	public virtual void Inti( FriendData fd  )
	{
		myFd = fd;
		nameLabel.text = fd.nickName;
		infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel, "{l}", GlobalOption.langIndex) + "\n" + fd.level;
		infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSPvpLevel, "{l}", GlobalOption.langIndex) + "\n" + fd.pvpLevel;
		infoLabel3.text = GlobalFormulaForEquipSystem.GetACutFormString(CSBattleRank, "{l}", GlobalOption.langIndex) + "\n" + fd.supportBp;
		lastLogicLabel.text = fd.GetLastLoginTime();
		// Uses the same sprite naming as the add list, so avatar 0 maps to "01".
		avatarSprite.spriteName = "0" + (fd.avatar + 1);
	}

	/// <summary>
	/// Both buttons run their coroutine on this component, so it stops if this object is destroyed
	/// or deactivated before the coroutine ends.
	/// </summary>
	public virtual void OnClickBut1()
	{
		base.StartCoroutine(FriendUIManager.singleTon.InstaApplayInviter(myFd));
	}

	public virtual void OnClickBut2()
	{
		base.StartCoroutine(FriendUIManager.singleTon.InstarefuseInviter(myFd));
	}

	public virtual void Main() {}
}
