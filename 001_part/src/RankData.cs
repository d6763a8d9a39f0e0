/*
 * Builds a leaderboard entry from a server table, with rank set to the zero-based index plus one,
 * so index 0 becomes rank 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RankData : FriendData
{
	public virtual void Inti ( Hashtable tabel , int index)
	{
		ImportFriendDataNew(tabel["uid"] as string , tabel);
		
		rank = index + 1;
	}
}
