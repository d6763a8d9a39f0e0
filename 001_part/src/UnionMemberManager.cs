/*
 * Builds the union member list. On start, and whenever RefreshInterface is called, it clears the
 * old rows, fetches "guild/members/", and creates one UnionMemberDisplayer per returned member. It
 * then resets the scroll panel and lays out the table. The static singleTon, set in Awake, lets
 * member rows trigger a refresh after an action succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class UnionMemberManager : MonoBehaviour
{
	[System.NonSerialized]
	public static UnionMemberManager singleTon;
	public List<FriendData> unionMemberList;
	public UnionMemberDisplayer unionMemberPrefab;
	public UILabel unionMemberNumber;
	public Transform unionMemberListRoot;
	public UITable unionMemberListRootTable;
	public UIPanel unionMemberListPanel;
	private Vector3 unionMemberListPanelPosition;
	private int i;
	private int j;
	
	public virtual void Awake ()
	{
		// Set in Awake so rows created later can reach the manager through singleTon.
		singleTon = this;
	}
	
	public virtual void Start ()
	{
		// Caches the panel's starting position so every rebuild can scroll back to it.
		unionMemberListPanelPosition = unionMemberListPanel.transform.localPosition;
		StartCoroutine_Auto (DealUnionList ());
	}
	
	public virtual IEnumerator DealUnionList ()
	{
		// Waits one frame before touching the list.
		yield return null;
		UnionMemberDisplayer newMemberDisplay = null;
		foreach (Transform child in unionMemberListRoot)
		{
			// Rows are destroyed before the request, so if the reply is invalid the list stays
			// empty.
			Object.Destroy (child.gameObject);
		}
		WWWForm form = new WWWForm ();
		NetDataHash resultHash = new NetDataHash ();
		yield return StartCoroutine_Auto (NetDatatransformer.singleTon.SendData ("guild/members/", form, resultHash, true));
		if (resultHash.isValid)
		{
			unionMemberList = FriendManager.singleTon.HashToFriendsNew (resultHash.hash["infos"] as Hashtable);
			// The count comes from PlayerUnionData, not from the list length. The cap is looked up
			// in unionMemberMax by union level.
			unionMemberNumber.text = LocLang.GetLocString ("Union_NumberCount") + " " + PlayerUnionData.singleTon.playerUnionMembersCount + "/" + PlayerUnionData.singleTon.unionMemberMax[PlayerUnionData.singleTon.playerUnionLevel];
			foreach (FriendData memberData in unionMemberList)
			{
				newMemberDisplay = (UnionMemberDisplayer)Object.Instantiate (unionMemberPrefab);
				newMemberDisplay.transform.parent = unionMemberListRoot;
				newMemberDisplay.Inti (memberData);
				newMemberDisplay.gameObject.SetActive (true);
			}
			// Restoring the position and zeroing the clip offset together return the scroll view
			// to its start.
			unionMemberListPanel.transform.localPosition = unionMemberListPanelPosition;
			Vector4 clipRange = unionMemberListPanel.clipRange;
			clipRange.y = 0;
			unionMemberListPanel.clipRange = clipRange;
			clipRange = unionMemberListPanel.clipRange;
			clipRange.x = 0;
			unionMemberListPanel.clipRange = clipRange;
			unionMemberListRootTable.Reposition ();
		}
	}
	
	public virtual void RefreshInterface ()
	{
		StartCoroutine_Auto (DealUnionList ());
	}
}
