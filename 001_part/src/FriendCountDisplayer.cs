/*
 * Each frame rewrites a label as the caption, the friend count, a slash and the friend cap indexed
 * by the player's level in playerFriendsCountMax.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class FriendCountDisplayer : MonoBehaviour
{
	public UILabel myTextMesh;
	[NonSerialized]
	public static string CSFCount;
   
	static FriendCountDisplayer() { CSFCount = "Allies Count  {l}当前好友数  ";}
   
	public virtual void Update()
	{
		myTextMesh.text = GlobalFormulaForEquipSystem.GetACutFormString(CSFCount) + FriendManager.singleTon.friendList.Count + "/" + PlayerData.singleTon.playerFriendsCountMax[PlayerData.singleTon.playerLevel];
	}

	public virtual void Main() {}
}
