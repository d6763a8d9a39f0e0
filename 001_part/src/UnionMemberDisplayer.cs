/*
 * Fills one member row of the union list from a FriendData, then offers the viewer an action menu
 * for that member. The menu depends on both the viewer's office and the member's. Inti fills the
 * labels and sets the row's object name as a sort key. OnClickBut1 builds the menu and registers
 * MilitaryAffairs as the popup callback. MilitaryAffairs posts the chosen action to a guild
 * endpoint and, on success, refreshes the list through UnionMemberManager.singleTon.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UnionMemberDisplayer : MonoBehaviour
{
	public FriendData myFd;
	public UISprite avatarSprite;
	public UILabel nameLabel;
	public UILabel postNameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public UILabel infoLabel3;
	public UILabel infoLabel4;
	public UILabel attackLabel;
	public GameObject btnGo;
	
	public virtual void Inti (FriendData fd)
	{
		myFd = fd;
		// Sprite names are "0" followed by avatar + 1, so avatar 0 gives "01" and avatar 9 gives
		// "010".
		avatarSprite.spriteName = "0" + (fd.avatar + 1);
		nameLabel.text = fd.nickName;
		postNameLabel.text = ((!(fd.unionOffice == "MBER")) ? "[" + ((!(fd.unionOffice == "C")) ? LocLang.GetLocString ("Dou_VC") : LocLang.GetLocString ("Dou_C")) + "]" : string.Empty);
		infoLabel1.text = LocLang.GetLocString ("Dou_Level") + "\n" + fd.level;
		infoLabel2.text = LocLang.GetLocString ("Dou_Power") + "\n" + fd.bp;
		infoLabel3.text = LocLang.GetLocString ("Dou_Contribution") + "\n" + fd.unionDkp;
		infoLabel4.text = LocLang.GetLocString ("Dou_Build") + "\n";
		// The tribute string's first character picks the currency and the rest is the amount. For
		// example, "m500" shows "500" with the money text, and any other first letter shows the
		// gem text.
		if (fd.unionDailyTribute == null || fd.unionDailyTribute == string.Empty)
			infoLabel4.text = infoLabel4.text + LocLang.GetLocString ("Dou_NoBuild");
		else
			infoLabel4.text = infoLabel4.text + (fd.unionDailyTribute.Substring (1) + ((!(fd.unionDailyTribute.Substring (0, 1) == "m")) ? LocLang.GetLocString ("Dou_Gem") : LocLang.GetLocString ("Dou_Money")));
		// The action text is blank only when both the viewer and this member hold "C", the same
		// case that hides the button below.
		attackLabel.text = ((!(PlayerUnionData.singleTon.playerUnionOffice == "C" && fd.unionOffice == "C")) ? LocLang.GetLocString ("Dou_MilitaryAffairs") : string.Empty);
		GameObject button = btnGo;
		// The button stays visible unless the viewer and the member both hold "C".
		bool active = PlayerUnionData.singleTon.playerUnionOffice != "C";
		if (!active)
			active = fd.unionOffice != "C";
		button.SetActive (active);
		// The name is an eight-digit sort key. "C" becomes 00000000 and "VC" becomes 00000001.
		// Everyone else gets 99999999 minus contribution, so more contribution gives a smaller
		// name. A unionDkp of 150 gives 99999849, so by-name ordering lists "C", then "VC", then
		// members by falling contribution.
		if (fd.unionOffice == "C") {
			postNameLabel.text = "[ffff00][" + LocLang.GetLocString ("Dou_C") + "][-]";
			gameObject.name = 0.ToString ("00000000");
		} else if (fd.unionOffice == "VC") {
			postNameLabel.text = "[ffff00][" + LocLang.GetLocString ("Dou_VC") + "][-]";
			gameObject.name = 1.ToString ("00000000");
		} else {
			postNameLabel.text = string.Empty;
			gameObject.name = (99999999 - fd.unionDkp).ToString ("00000000");
		}
		// Places the office tag 10 units right of the name's scaled rendered width, so the tag
		// follows names of any length.
		float num = nameLabel.transform.localPosition.x + nameLabel.relativeSize.x * nameLabel.transform.localScale.x + 10;
		Vector3 localPosition = postNameLabel.transform.localPosition;
		localPosition.x = num;
		postNameLabel.transform.localPosition = localPosition;
	}
	
	/// <summary>
	/// The menu is one string of localized option labels joined by "&lt;meow&gt;". Each label must
	/// match a comparison in MilitaryAffairs exactly, or the choice does nothing.
	/// </summary>
	public virtual void OnClickBut1 ()
	{
		string text = null;
		// A "C" viewer may transfer or remove any member and may commission anyone not already
		// "VC". AddFriend appears only when isAllie is false.
		if (PlayerUnionData.singleTon.playerUnionOffice == "C") {
			if (myFd.unionOffice == "VC") {
				text = LocLang.GetLocString ("Dou_MA_View") + ((!myFd.isAllie) ? "<meow>" + LocLang.GetLocString ("Dou_MA_AddFriend") : string.Empty) + "<meow>" + LocLang.GetLocString ("Dou_MA_Transfer") + "<meow>" + LocLang.GetLocString ("Dou_MA_Remove");
			} else {
				text = LocLang.GetLocString ("Dou_MA_View") + ((!myFd.isAllie) ? "<meow>" + LocLang.GetLocString ("Dou_MA_AddFriend") : string.Empty) + "<meow>" + LocLang.GetLocString ("Dou_MA_Transfer") + "<meow>" + LocLang.GetLocString ("Dou_MA_Commission") + "<meow>" + LocLang.GetLocString ("Dou_MA_Remove");
			}
		} else if (PlayerUnionData.singleTon.playerUnionOffice == "VC") {
			// A "VC" viewer can impeach a "C" member, remove ordinary members, and only leave when
			// the row is another "VC" or their own.
			if (myFd.unionOffice == "C")
				text = LocLang.GetLocString ("Dou_MA_View") + ((!myFd.isAllie) ? "<meow>" + LocLang.GetLocString ("Dou_MA_AddFriend") : string.Empty) + "<meow>" + LocLang.GetLocString ("Dou_MA_Impeach");
			else if (myFd.unionOffice == "VC")
				text = LocLang.GetLocString ("Dou_MA_LeaveUnion");
			else
				text = LocLang.GetLocString ("Dou_MA_View") + ((!myFd.isAllie) ? "<meow>" + LocLang.GetLocString ("Dou_MA_AddFriend") : string.Empty) + "<meow>" + LocLang.GetLocString ("Dou_MA_Remove");
		} else if (PlayerData.singleTon.playerId == myFd.userID) {
			text = LocLang.GetLocString ("Dou_MA_LeaveUnion");
		} else if (myFd.unionOffice == "C") {
			text = LocLang.GetLocString ("Dou_MA_View") + ((!myFd.isAllie) ? "<meow>" + LocLang.GetLocString ("Dou_MA_AddFriend") : string.Empty) + "<meow>" + LocLang.GetLocString ("Dou_MA_Impeach");
		} else if (myFd.unionOffice == "VC") {
			text = LocLang.GetLocString ("Dou_MA_View") + ((!myFd.isAllie) ? "<meow>" + LocLang.GetLocString ("Dou_MA_AddFriend") : string.Empty) + "<meow>" + LocLang.GetLocString ("Dou_MA_Impeach");
		} else {
			text = LocLang.GetLocString ("Dou_MA_View") + ((!myFd.isAllie) ? "<meow>" + LocLang.GetLocString ("Dou_MA_AddFriend") : string.Empty);
		}
		// The text is built even when both are "C", but the popup is skipped, so in that case a
		// click does nothing.
		if (PlayerUnionData.singleTon.playerUnionOffice != "C" || myFd.unionOffice != "C")
		{
			// The popup reports the chosen label back by calling the named coroutine on this
			// object.
			PopupManager.SetCallBack (gameObject, "MilitaryAffairs");
			PopupManager.CallPopupMultiButtons (text);
		}
	}
	
	/// <summary>
	/// Matches the returned label against the localized option labels, so it relies on the same
	/// language table as OnClickBut1. Unmatched strings fall through without any request.
	/// </summary>
	public virtual IEnumerator MilitaryAffairs (string str)
	{
		WWWForm form = null;
		NetDataHash resultHash = null;
		if (str == LocLang.GetLocString ("Dou_MA_LeaveUnion"))
		{
			form = new WWWForm ();
			resultHash = new NetDataHash ();
			// Waits for the request to finish, because resultHash is only filled once SendData
			// completes.
			yield return StartCoroutine_Auto (NetDatatransformer.singleTon.SendData ("guild/quit/", form, resultHash, true));
			if (resultHash.isValid)
			{
				// Detaches the callback set in OnClickBut1 before the one-button notice is shown.
				PopupManager.SetCallBack (null, string.Empty);
				PopupManager.CallPopupOneButton (string.Empty, LocLang.GetLocString ("Dou_MA_LeaveUnionOK"), "OK");
				// Clears local union state before loading the "Menu" level, since the player is no
				// longer in the union.
				PlayerUnionData.singleTon.ResetUnionData ();
				StartCoroutine_Auto (ApplicationLoader.singleTon.LoadLevel ("Menu"));
			}
		}
		else if (str == LocLang.GetLocString ("Dou_MA_View"))
		{
			// View and AddFriend start their coroutines without waiting, so MilitaryAffairs ends
			// at once.
			StartCoroutine_Auto (FriendUnitsDisplayer.singleTon.SetDisplay (true, myFd));
		}
		else if (str == LocLang.GetLocString ("Dou_MA_AddFriend"))
		{
			StartCoroutine_Auto (FriendManager.singleTon.SendInvite (myFd.userID));
		}
		else if (str == LocLang.GetLocString ("Dou_MA_Impeach"))
		{
			form = new WWWForm ();
			resultHash = new NetDataHash ();
			// Impeach and Transfer both send the member's userID as "new_cid" but to different
			// endpoints. Commission sends it as "vc_id" and Remove as "kick_id".
			form.AddField ("new_cid", myFd.userID);
			yield return StartCoroutine_Auto (NetDatatransformer.singleTon.SendData ("guild/impeach/", form, resultHash, true));
			if (resultHash.isValid)
			{
				PopupManager.SetCallBack (null, string.Empty);
				PopupManager.CallPopupOneButton (string.Empty, LocLang.GetLocString ("Dou_MA_ImpeachOK"), "OK");
				UnionMemberManager.singleTon.RefreshInterface ();
			}
		}
		else if (str == LocLang.GetLocString ("Dou_MA_Transfer"))
		{
			form = new WWWForm ();
			resultHash = new NetDataHash ();
			form.AddField ("new_cid", myFd.userID);
			yield return StartCoroutine_Auto (NetDatatransformer.singleTon.SendData ("guild/demise_chief/", form, resultHash, true));
			if (resultHash.isValid)
			{
				PopupManager.SetCallBack (null, string.Empty);
				PopupManager.CallPopupOneButton (string.Empty, LocLang.GetLocString ("Dou_MA_TransferOK"), "OK");
				UnionMemberManager.singleTon.RefreshInterface ();
			}
		}
		else if (str == LocLang.GetLocString ("Dou_MA_Commission"))
		{
			form = new WWWForm ();
			resultHash = new NetDataHash ();
			form.AddField ("vc_id", myFd.userID);
			yield return StartCoroutine_Auto (NetDatatransformer.singleTon.SendData ("guild/set_vchief/", form, resultHash, true));
			if (resultHash.isValid)
			{
				PopupManager.SetCallBack (null, string.Empty);
				PopupManager.CallPopupOneButton (string.Empty, LocLang.GetLocString ("Dou_MA_CommissionOK"), "OK");
				UnionMemberManager.singleTon.RefreshInterface ();
			}
		}
		else if (str == LocLang.GetLocString ("Dou_MA_Remove"))
		{
			form = new WWWForm ();
			resultHash = new NetDataHash ();
			form.AddField ("kick_id", myFd.userID);
			yield return StartCoroutine_Auto (NetDatatransformer.singleTon.SendData ("guild/kick/", form, resultHash, true));
			if (resultHash.isValid)
			{
				PopupManager.SetCallBack (null, string.Empty);
				PopupManager.CallPopupOneButton (string.Empty, "[ffff00]" + myFd.nickName + "[-]" + LocLang.GetLocString ("Dou_MA_RemoveOK"), "OK");
				UnionMemberManager.singleTon.RefreshInterface ();
			}
		}
	}
}
