/*
 * Reads one ranking entry: player details plus score; an unparseable score gives 0, "123.9" gives
 * 123.
 */
using System;

[System.Serializable]
public class TotalRankData
{
	public FriendData player;
	public float score;
	
	public TotalRankData() => player = new FriendData();
	
	public virtual  void  Inti( System.Collections.Hashtable  hash  ) 
	{
		float.TryParse(hash["score"] as String , out score);
		score = UnityEngine.Mathf.Floor(score);
		player.ImportFriendDataLite(hash);
	}
}
