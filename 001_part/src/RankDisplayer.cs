/*
 * Fills one ranking row for either a player or a union, switching which label group is shown and
 * highlighting the viewer's own row in yellow. For player rows it keeps the friend, so a click can
 * open that player's details.
 */
using System;

[System.Serializable]
public class RankDisplayer : UnityEngine.MonoBehaviour
{
	public FriendData myFriend;
	public UILabel rankLabel;
	public UILabel scoreLabel;
	
	public UnityEngine.GameObject playerGroup;
	public UISprite avatarSprite;
	public UILabel nameMesh;
	
	
	public UnityEngine.GameObject unionGroup;
	public UILabel unionNameMesh;
	
	public virtual  void  Inti( int  rank , object  data  ) 
	{
		// Matches the exact runtime type, so a subclass of either data type leaves the row
		// unchanged.
		if( data.GetType() == typeof(TotalRankData) )
		{
			playerGroup.SetActive(true);
			unionGroup.SetActive(false);
			
			TotalRankData temp = null;
			temp = data as TotalRankData;
			gameObject.SetActive(true);
			myFriend = temp.player;
			rankLabel.text = String.Empty + rank;
			nameMesh.text = myFriend.nickName;
			scoreLabel.text = String.Empty + temp.score;
			// String.Empty at the front makes this string concatenation, while the parentheses add
			// numerically: faction 1 and avatar 0 give "11".
			avatarSprite.spriteName = String.Empty + myFriend.faction + (myFriend.avatar + 1);
			if( myFriend.userID == PlayerData.singleTon.playerId )
			{
				rankLabel.color = UnityEngine.Color.yellow;
				nameMesh.color = UnityEngine.Color.yellow;
				scoreLabel.color = UnityEngine.Color.yellow;
			}
			else
			{
				rankLabel.color = UnityEngine.Color.white;
				nameMesh.color = UnityEngine.Color.white;
				scoreLabel.color = UnityEngine.Color.white;
			}
		}
		else if (data.GetType() == typeof( UnionDataLite ))
		{
			
			
			playerGroup.SetActive(false);
			unionGroup.SetActive(true);
			
			UnionDataLite temp = null;
			temp = data as UnionDataLite;
			gameObject.SetActive(true);
			rankLabel.text = String.Empty + rank;
			unionNameMesh.text = temp.name;
			scoreLabel.text = String.Empty + temp.score;
			// Union rows are highlighted by rank position rather than by identity, comparing
			// against the rank stored in RankList.
			if( RankList.singleTon.myRank == rank )
			{
				rankLabel.color = UnityEngine.Color.yellow;
				unionNameMesh.color = UnityEngine.Color.yellow;
				scoreLabel.color = UnityEngine.Color.yellow;
			}
			else
			{
				rankLabel.color = UnityEngine.Color.white;
				unionNameMesh.color = UnityEngine.Color.white;
				scoreLabel.color = UnityEngine.Color.white;
			}
		}
	}
	
	public virtual  void  LookDetail() 
	{
		StartCoroutine(FriendUnitsDisplayer.singleTon.SetDisplay(true , myFriend));
	}
}
