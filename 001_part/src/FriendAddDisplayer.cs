/*
 * Shows one candidate friend from a FriendData as a row of labels and an avatar sprite, and on a
 * tap asks FriendUIManager to add that player once.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class FriendAddDisplayer : MonoBehaviour
{
	public FriendData myFd;
	public UISprite avatarSprite;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public UILabel infoLabel3;
	public UILabel lastLogicLabel;
	public UILabel InviteButtonLabel;
	public bool invited;
   
	public virtual void Start()
	{}
   
	public virtual void Inti( FriendData fd  )
	{
		myFd = fd;
		nameLabel.text = fd.nickName;
		infoLabel1.text = LocLang.GetLocString("_Level") + "\n" + fd.level;
		infoLabel2.text = LocLang.GetLocString("_PvpLevel") + "\n" + fd.pvpLevel;
		infoLabel3.text = LocLang.GetLocString("_SupportPower") + "\n" + fd.supportBp;
		lastLogicLabel.text = fd.GetLastLoginTime();
		// Sprite names are "0" followed by avatar plus one, so avatar 2 gives "03".
		avatarSprite.spriteName = "0" + (fd.avatar + 1);
	}

	public virtual void OnClickBut1()
	{
		// The invited flag blocks repeat requests from this row, and nothing here ever clears it.
		if (invited) return;
		FriendUIManager.singleTon.TapFriendAdd(myFd);
		invited = true;
		InviteButtonLabel.text = "[888888]" + LocLang.GetLocString("Friend_Invited");
	}

	public virtual void Main() {}
}
