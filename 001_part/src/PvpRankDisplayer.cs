/*
 * Shows one ranking row: Inti copies a RankData's name, Elo score and rank into labels and picks
 * the avatar sprite, and OnClickBut1 opens FriendUnitsDisplayer for the stored entry.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PvpRankDisplayer : MonoBehaviour 
{
	public static string CSRank = "Rank{l}排名";
	public static string CSElo = "Elo Score{l}天梯积分";

	// Use this for initialization
	void Start () {
	
	}
	
		public virtual void Inti(RankData rd)
	{
		this.myRankData = rd;
		
		this.nameLabel.text = rd.nickName;
		this.eloLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSElo) + "\n" + rd.elo;
		this.rankLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSRank) + "\n" + rd.rank;
		// Avatar 0 maps to sprite "01", avatar 9 to "010".
		this.avatarSprite.spriteName = "0" + (rd.avatar + 1);
	}

		public virtual void OnClickBut1()
	{
		this.StartCoroutine(FriendUnitsDisplayer.singleTon.SetDisplay(true, this.myRankData));
	}
			public RankData myRankData;
			public UISprite avatarSprite;
			public TextMesh nameLabel;
			public UILabel eloLabel;
			public UILabel rankLabel;
}
