/*
 * Runs a friends screen with four tab groups: group 0 lists strangers to invite, group 2 lists
 * current friends to examine or remove, group 3 lists pending inviters to accept or refuse, and
 * group 1 starts no list build. SelectGroup wraps each tab switch in the loading animation, leaves
 * only the matching group object active and starts that group's Deal coroutine. Each Deal
 * coroutine destroys the old rows and fetches a list from FriendManager behind a blocking popup.
 * It then creates one displayer per entry, restores the panel position saved in Awake and lays out
 * the table. Tap handlers store the chosen entry in tempFriend and open popups whose callbacks are
 * named by string, so later callbacks act on tempFriend. After a successful remove, accept or
 * refuse, the list is rebuilt once no popup is showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class FriendUIManager: MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest awakened instance; other scripts reach the screen through it.
    /// </summary>
    [System.NonSerialized]
	static public FriendUIManager singleTon;
	/// <summary>
	/// Index of the active group, or -1 until the first switch completes.
	/// </summary>
	public int curGroup;
	//------
	 public GameObject[] friendGroups ;
	/// <summary>
	/// The entry chosen by the last tap; popup callbacks receive only a string, so they read the
	/// friend from here.
	/// </summary>
	public FriendData tempFriend;
	public Transform FriendAddRoot;
	public UITable FriendAddRootTable;
	public UIPanel FriendAddPanel;
	/// <summary>
	/// Saved in Awake and written back after each rebuild so the list starts from its original
	/// scroll position.
	/// </summary>
	public Vector3 FriendAddPanelPosition;
	public FriendAddDisplayer FriendAddPrefab;
	public Transform FriendRemoveRoot;
	public UITable FriendRemoveRootTable;
	public UIPanel FriendRemovePanel;
	public Vector3 FriendRemovePanelPosition;
	public FriendRemoveDisplayer FriendRemovePrefab;
	public Transform FriendInviterRoot;
	public UITable FriendInviterRootTable;
	public UIPanel FriendInviterPanel;
	public Vector3 FriendInviterPanelPosition;
	public FriendInviterDisplayer FriendInviterPrefab;
	/// <summary>
	/// Loop counter field shared by SelectGroup and all three list builders.
	/// </summary>
	private int i;
	private int j;
	public void Awake ()
	{
		singleTon = this;
		// Positions are captured before any rebuild moves the panels.
		FriendAddPanelPosition = FriendAddPanel.transform.localPosition;
		FriendRemovePanelPosition = FriendRemovePanel.transform.localPosition;
		FriendInviterPanelPosition = FriendInviterPanel.transform.localPosition;
		// -1 matches no group, so SelectGroup(0) below passes its change check and opens the
		// invite tab.
		curGroup = -1;
		StartCoroutine_Auto(SelectGroup(0));
	}
	public virtual IEnumerator SelectGroup (int groupIndex)
	{
		// Selecting the group that is already active does nothing, so tapping the current tab does
		// not refetch.
		if (curGroup != groupIndex)
		{
			// Waits for the loading animation to start before swapping groups.
			yield return StartCoroutine_Auto(ApplicationLoader.singleTon.BeginLoadingAnim());
			{
				// Example: with four groups and groupIndex 2, only friendGroups[2] stays active.
				for (i = 0; i < friendGroups.Length; i ++)
					friendGroups[i].SetActive(i == groupIndex);
				
				if (groupIndex == 0)
					StartCoroutine_Auto(DealFriendAdd());
				else if (groupIndex == 1)
				{
				}
				else if (groupIndex == 2)
					StartCoroutine_Auto(DealFriendRemove());
				else if (groupIndex == 3)
				{
					StartCoroutine_Auto(DealFriendInviter());
					// Opening the inviter tab clears the "friend" warning.
					WarningManager.RemoveWarning("friend");
				}
				
				// The finish animation is started without waiting, while the Deal coroutine runs
				// its fetch separately.
				StartCoroutine_Auto(ApplicationLoader.singleTon.FinishLoadingAnim());
			}
			// Updated only after the switch, so a repeated call during the loading wait still
			// passes the check.
			curGroup = groupIndex;
		}
	}
	//-----
	public virtual IEnumerator DealFriendAdd ()
	{
		// Yields one frame, so the rebuild begins on the frame after the caller started it.
		yield return null;
		FriendAddDisplayer newFriendDisplay = null;
		foreach (Transform child in FriendAddRoot)
		{
			// Unity destroys these rows at the end of the frame, and the fetch below yields well
			// past that before new rows are added.
			Destroy(child.gameObject);
		}
		// A blocking popup covers the fetch and is cancelled once GetStrangerList returns.
		PopupManager.CallAsshole("");
		// GetStrangerList fills allieStrangerList, which the loop below reads.
		yield return StartCoroutine_Auto(FriendManager.singleTon.GetStrangerList(15, 30));
		PopupManager.CancelAsshole();
		for (i = 0; i < FriendManager.singleTon.allieStrangerList.Count; i ++)
		{
			// Parenting under FriendAddRoot puts the row in the table's layout; Inti binds the
			// data to it.
			newFriendDisplay = (FriendAddDisplayer)Object.Instantiate(FriendAddPrefab);
			newFriendDisplay.transform.parent = FriendAddRoot;
			newFriendDisplay.Inti(FriendManager.singleTon.allieStrangerList[i]);
			newFriendDisplay.gameObject.SetActive(true);
		}
		FriendAddPanel.transform.localPosition = FriendAddPanelPosition;
        // Zeroes the clip offset y, then x, each step keeping the other components; together with
        // the restored position this returns the view to its start.
        FriendAddPanel.clipRange = new Vector4(FriendAddPanel.clipRange.x, 0, FriendAddPanel.clipRange.z, FriendAddPanel.clipRange.w);
		FriendAddPanel.clipRange = new Vector4(0, FriendAddPanel.clipRange.y , FriendAddPanel.clipRange.z, FriendAddPanel.clipRange.w);
		//-----
		//reposition table
		FriendAddRootTable.Reposition();
	}
	/// <summary>
	/// Sends the invite at once with no popup.
	/// </summary>
	public virtual void TapFriendAdd (FriendData fd)
	{
		tempFriend = fd;
		StartCoroutine_Auto(FriendManager.singleTon.SendInvite(tempFriend.userID));
	}
	public virtual void ConfirmFriendAdd (string str)
	{
		// The Yes label is built the same way as the popup buttons, so the pressed button's text
		// compares equal.
		if (str == GlobalFormulaForEquipSystem.GetACutFormString(CSYes, "{l}", GlobalOption.langIndex))
			StartCoroutine_Auto(FriendManager.singleTon.SendInvite(tempFriend.userID));
	}
	//---------
	public virtual IEnumerator NeedDealFriendRemove ()
	{
		// Polls every frame and rebuilds only once no popup is displayed.
		while(PopupManager.IsDisplaying())
				yield return null;
		StartCoroutine_Auto(DealFriendRemove());
	}
	public virtual IEnumerator DealFriendRemove ()
	{
		yield return null;
		FriendRemoveDisplayer newFriendDisplay = null;
		foreach (Transform child in FriendRemoveRoot)
		{
			Destroy(child.gameObject);
		}
		PopupManager.CallAsshole("");
		yield return StartCoroutine_Auto(FriendManager.singleTon.GetFriends());
		PopupManager.CancelAsshole();
		for (i = 0; i < FriendManager.singleTon.friendList.Count; i ++)
		{
			newFriendDisplay = (FriendRemoveDisplayer)Object.Instantiate(FriendRemovePrefab);
			newFriendDisplay.transform.parent = FriendRemoveRoot;
			newFriendDisplay.Inti(FriendManager.singleTon.friendList[i]);
			newFriendDisplay.gameObject.SetActive(true);
		}
		FriendRemovePanel.transform.localPosition = FriendRemovePanelPosition;
        FriendRemovePanel.clipRange = new Vector4(FriendRemovePanel.clipRange.x, 0, FriendRemovePanel.clipRange.z, FriendRemovePanel.clipRange.w);
		FriendRemovePanel.clipRange = new Vector4(0, FriendRemovePanel.clipRange.y , FriendRemovePanel.clipRange.z, FriendRemovePanel.clipRange.w);
		//-----
		//reposition table
		FriendRemoveRootTable.Reposition();
	}
	public virtual void TapFriendRemove (FriendData fd)
	{
		tempFriend = fd;
		// BeforeConfirmFriendRemove receives a string that it compares with these button labels.
		PopupManager.SetCallBack(gameObject, "BeforeConfirmFriendRemove");
		// Buttons are Examine, Remove and Back; Back matches neither check in
		// BeforeConfirmFriendRemove, so it closes with no action.
		PopupManager.CallPopupThreeButtons("",
			 GlobalFormulaForEquipSystem.GetACutFormString(CSRemoveFriend, "{l}", GlobalOption.langIndex),
			GlobalFormulaForEquipSystem.GetACutFormString(CSSpy, "{l}", GlobalOption.langIndex),
			GlobalFormulaForEquipSystem.GetACutFormString(CSRemove, "{l}", GlobalOption.langIndex),
			GlobalFormulaForEquipSystem.GetACutFormString(CSCancleInvie, "{l}", GlobalOption.langIndex));
	}
	public virtual void BeforeConfirmFriendRemove (string str)
	{
		// Examine opens the friend's units view. Remove opens a second yes/no popup whose callback
		// is ConfirmFriendRemove.
		if (str == GlobalFormulaForEquipSystem.GetACutFormString(CSSpy, "{l}", GlobalOption.langIndex))
			StartCoroutine_Auto(FriendUnitsDisplayer.singleTon.SetDisplay(true, tempFriend));
		else if (str == GlobalFormulaForEquipSystem.GetACutFormString(CSRemove, "{l}", GlobalOption.langIndex))
	 	{
		 	PopupManager.SetCallBack(gameObject, "ConfirmFriendRemove");
		 	PopupManager.CallPopupTwoButtons("", 
			 	GlobalFormulaForEquipSystem.GetACutFormString(CSRemoveRUSure, "{l}", GlobalOption.langIndex),
			 	GlobalFormulaForEquipSystem.GetACutFormString(CSYes, "{l}", GlobalOption.langIndex),
			 	GlobalFormulaForEquipSystem.GetACutFormString(CSNo, "{l}", GlobalOption.langIndex));
		}
	}
	/// <summary>
	/// Opens the units view directly, without the choice popup.
	/// </summary>
	public virtual void InstaSpyFriend (FriendData fd)
	{
		StartCoroutine_Auto(FriendUnitsDisplayer.singleTon.SetDisplay(true, fd));
	}
	/// <summary>
	/// Skips the choice popup but still asks for yes/no before removing.
	/// </summary>
	public virtual void InstaremoveFriend (FriendData fd)
	{
		tempFriend = fd;
	 	PopupManager.SetCallBack(gameObject, "ConfirmFriendRemove");
	 	PopupManager.CallPopupTwoButtons("",
		 	GlobalFormulaForEquipSystem.GetACutFormString(CSRemoveRUSure, "{l}", GlobalOption.langIndex),
		 	GlobalFormulaForEquipSystem.GetACutFormString(CSYes, "{l}", GlobalOption.langIndex),
		 	GlobalFormulaForEquipSystem.GetACutFormString(CSNo, "{l}", GlobalOption.langIndex));
	}
	/// <summary>
	/// Only Yes sends the removal; No does nothing.
	/// </summary>
	public virtual IEnumerator ConfirmFriendRemove (string str)
	{
		if (str == GlobalFormulaForEquipSystem.GetACutFormString(CSYes, "{l}", GlobalOption.langIndex))
		{
			yield return StartCoroutine_Auto(FriendManager.singleTon.SendRemove(tempFriend.userID));
			{
				// The success flag is read right after SendRemove finishes; on success the friend
				// list is rebuilt once popups close.
				if (FriendManager.lastOpSuc)
					StartCoroutine_Auto(NeedDealFriendRemove());
			}
		}
	}
	//--------
	public virtual IEnumerator NeedDealFriendInviter ()
	{
		while(PopupManager.IsDisplaying())
				yield return null;
		StartCoroutine_Auto(DealFriendInviter());
	}
	public virtual IEnumerator DealFriendInviter ()
	{
		yield return null;
		FriendInviterDisplayer newFriendDisplay = null;
		foreach (Transform child in FriendInviterRoot)
		{
			Destroy(child.gameObject);
		}
		PopupManager.CallAsshole("");
		yield return StartCoroutine_Auto(FriendManager.singleTon.GetInvitersList());
		PopupManager.CancelAsshole();
		for (i = 0; i < FriendManager.singleTon.inviterList.Count; i ++)
		{
			newFriendDisplay = (FriendInviterDisplayer)Object.Instantiate(FriendInviterPrefab);
			newFriendDisplay.transform.parent = FriendInviterRoot;
			newFriendDisplay.Inti(FriendManager.singleTon.inviterList[i]);
			newFriendDisplay.gameObject.SetActive(true);
		}
		FriendInviterPanel.transform.localPosition = FriendInviterPanelPosition;
        FriendInviterPanel.clipRange = new Vector4(FriendInviterPanel.clipRange.x, 0, FriendInviterPanel.clipRange.z, FriendInviterPanel.clipRange.w);
		FriendInviterPanel.clipRange = new Vector4(0, FriendInviterPanel.clipRange.y , FriendInviterPanel.clipRange.z, FriendInviterPanel.clipRange.w);
		//-----
		//reposition table
		FriendInviterRootTable.Reposition();
		// Clears the warning after every inviter rebuild, including those that follow an accept or
		// a refuse.
		WarningManager.RemoveWarning("friend");
	}
	public virtual void TapFriendApply (FriendData fd)
	{
		tempFriend = fd;
		// ConfirmFriendApply receives the pressed button's text, and tempFriend stays set for it.
		PopupManager.SetCallBack(gameObject, "ConfirmFriendApply");
		PopupManager.CallPopupThreeButtons("",
			GlobalFormulaForEquipSystem.GetACutFormString(CSAskInvite, "{l}", GlobalOption.langIndex),
			GlobalFormulaForEquipSystem.GetACutFormString(CSApplyInvite, "{l}", GlobalOption.langIndex),
			GlobalFormulaForEquipSystem.GetACutFormString(CSRefuseInvite, "{l}", GlobalOption.langIndex),
			GlobalFormulaForEquipSystem.GetACutFormString(CSCancleInvie, "{l}", GlobalOption.langIndex));
	}
	/// <summary>
	/// Apply accepts and Refuse declines, and on success each path rebuilds the inviter list; Back
	/// matches neither label.
	/// </summary>
	public virtual IEnumerator ConfirmFriendApply (string str)
	{
		if (str == GlobalFormulaForEquipSystem.GetACutFormString(CSApplyInvite, "{l}", GlobalOption.langIndex))
		{
			yield return StartCoroutine_Auto(FriendManager.singleTon.SendApply(tempFriend.userID));
			{
				if (FriendManager.lastOpSuc)
					StartCoroutine_Auto(NeedDealFriendInviter());
			}
		}
		if (str == GlobalFormulaForEquipSystem.GetACutFormString(CSRefuseInvite, "{l}", GlobalOption.langIndex))
		{
			yield return StartCoroutine_Auto(FriendManager.singleTon.SendRefuse(tempFriend.userID));
			{
				if (FriendManager.lastOpSuc)
					StartCoroutine_Auto(NeedDealFriendInviter());
			}
		}
	}
	/// <summary>
	/// Accepts without a popup and refreshes the list on success.
	/// </summary>
	public virtual IEnumerator InstaApplayInviter (FriendData fd)
	{
		yield return StartCoroutine_Auto(FriendManager.singleTon.SendApply(fd.userID));
		{
			if (FriendManager.lastOpSuc)
				StartCoroutine_Auto(NeedDealFriendInviter());
		}
	}
	/// <summary>
	/// Refuses without a popup and refreshes the list on success.
	/// </summary>
	public virtual IEnumerator InstarefuseInviter (FriendData fd)
	{
		yield return StartCoroutine_Auto(FriendManager.singleTon.SendRefuse(fd.userID));
		{
			if (FriendManager.lastOpSuc)
				StartCoroutine_Auto(NeedDealFriendInviter());
		}
	}
	#region IMPLEMENTATION
	/// <summary>
	/// Each text holds an English part and a Chinese part split by {l}; the code passes "{l}" and
	/// GlobalOption.langIndex to GetACutFormString when building labels and comparisons.
	/// </summary>
	public static string CSAddFriend = "Do you want to invite this player as allie?{l}您想申请此玩家为好友吗?";
	public static string CSYes = "Yes{l}是";
	public static string CSNo = "No{l}否";
	public static string CSRemoveFriend = "What do you want?{l}请选择操作:";
	public static string CSSpy = "Examine{l}查看对方军队";
	public static string CSRemove = "Remove{l}移除此好友";
	public static string CSRemoveRUSure = "Are you sure?{l}您确实要移除此好友吗?";
	public static string CSAskInvite = "Do you want to accept this commander as your allie?{l}您是否接受此好友申请?";
	public static string CSApplyInvite = "Apply{l}接受";
	public static string CSRefuseInvite = "Refuse{l}拒绝";
	public static string CSCancleInvie = "Back{l}取消";
	#endregion
}
