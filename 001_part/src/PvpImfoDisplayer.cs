/*
 * Shows the player's ladder rank and badge count. Start recomputes battle rank and writes the
 * badge label once, while Update rewrites the rank label every frame so it follows changes to
 * playerPvpLader.
 */
using UnityEngine;

[System.Serializable]
public class PvpImfoDisplayer : MonoBehaviour
{
	public UILabel myLabel;
	public UILabel myLabel2;
	
	public static string CSYourLaderRank = "Lader Rank  {l}天梯排名  ";
	public static string CSYourBattleScore = "Battle Score  {l}战斗力  ";
	 
	public static string CSNoRank = "N/A{l}未上榜";
	
	public virtual void Start ()
	{
		PlayerData.singleTon.CountBattleRank();
		// Set only here, so badge changes after Start are not shown.
		myLabel2.text = "勋章  " + PlayerData.singleTon.playerBadge;
	}
	
	public virtual void Update ()
	{
		//若没上榜
		if(PlayerData.singleTon.playerPvpLader == -1)
		{
			myLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSYourLaderRank) + GlobalFormulaForEquipSystem.GetACutFormString(CSNoRank);
		}
		else
		{
			myLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSYourLaderRank) + PlayerData.singleTon.playerPvpLader;
		}
		
	}
}
