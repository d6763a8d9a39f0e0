/*
 * Fills one PvP opponent card from a FriendData or from the local player's data, and starts the
 * matching apply coroutine when its button is tapped. Inti has two layouts, chosen by typeB. The
 * score layout shows bot score and power. The ranked layout shows level, the daily reward for the
 * rank bracket, power, rank, fuel cost and avatar. Both Inti and IntiSelf rename the GameObject to
 * an eight-digit string, zero-padded by rank or inverted by score. Inti must run before
 * OnClickBut1, which passes the stored myFd.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PvpDisplayer : MonoBehaviour
{
	/// <summary>
	/// When true, Inti builds the score layout instead of the ranked layout.
	/// </summary>
	public bool typeB;
	/// <summary>
	/// Fuel cost shown on ranked cards outside the PvpEventLevelSelect scene.
	/// </summary>
	public static int staticFuelCost = 10;
	
	public UISprite avatarSprite;
	public UILabel nameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	public UILabel infoLabel3;
	public UILabel costLabel;
	public UILabel rankLabel;
	
	public FriendData myFd;
	public static string CSLevel = "Lv{l}等级";
	public static string CSPvpLevel = "PvP Lv{l}军阶";
	public static string CSBattleRank = "Power{l}战斗力";
	public static string CSPvpXp = "Honor Points: {l}击败可得荣誉: ";
	public static string CSOccupyCost = "Fuel Cost: {num}{l}弹药 {num}";
	public static string CSRank = "Rank{l}排名";
	public static string CSScore = "Score{l}积分";
	
	public virtual void Start ()
	{
		
	}
	
	public virtual void Inti (FriendData fd)
	{
		myFd = fd;
		
		nameLabel.text = fd.nickName;
		
		
		
		if(typeB)
		{
			infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSScore,"{l}",GlobalOption.langIndex) + "\n" + fd.botScore;
			
			infoLabel2.text = GlobalFormulaForEquipSystem.GetACutFormString(CSBattleRank,"{l}",GlobalOption.langIndex) + "\n" + fd.bp;
			
			// {num} in the localized cost text is replaced by the robot fuel cost from
			// PvpEventManager.
			costLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSOccupyCost).Replace("{num}",string.Empty + PvpEventManager.pvrobotFuelCost);
			// Subtracting from 99999999 reverses the order, so a score of 1200 gives "99998799"
			// and higher scores give names that sort earlier.
			gameObject.name = (99999999 - fd.botScore).ToString("00000000");
		}
		else
		{
			infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel,"{l}",GlobalOption.langIndex) + "\n" + fd.level;
			
			infoLabel2.text = string.Empty;
			
			// Each reward key is a "min-max" rank range such as "11-50". The first range that
			// holds fd.rank sets the reward text, and a null table leaves the label empty.
			foreach(DictionaryEntry enteray in FriendManager.singleTon.newResultReward ?? new Hashtable())
			{	
				// Splits the key at its first hyphen, so "11-50" gives min 11 and max 50.
				int min = int.Parse(enteray.Key.ToString().Substring(0 , enteray.Key.ToString().IndexOf("-")));
				int max = int.Parse(enteray.Key.ToString().Substring(enteray.Key.ToString().IndexOf("-") + 1));
			
				if(fd.rank >= min && fd.rank <= max)
				{
					// The reward shown is the second element of the first inner array in the
					// entry's value.
					infoLabel2.text = "每日勋章奖励" + "\n" + (((enteray.Value) as UnityScript.Lang.Array)[0] as UnityScript.Lang.Array)[1];
					break;
				}
			}
			
			
			infoLabel3.text = GlobalFormulaForEquipSystem.GetACutFormString(CSBattleRank,"{l}",GlobalOption.langIndex) + "\n" + fd.bp;
			
			rankLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSRank,"{l}",GlobalOption.langIndex) + "\n" + fd.rank;
			
			// The event scene uses the event's own fuel cost, and other scenes use staticFuelCost.
			if (Application.loadedLevelName == "PvpEventLevelSelect")
				costLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSOccupyCost).Replace("{num}",string.Empty + PvpEventManager.pvpFuelCost);
			else
				costLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSOccupyCost).Replace("{num}",string.Empty + staticFuelCost);
			
			// The avatar index is shifted by one and prefixed with "0", so index 0 gives sprite
			// "01" and index 9 gives "010".
			avatarSprite.spriteName = "0" + (fd.avatar + 1);
			
			// Rank 7 names the card "00000007".
			gameObject.name = fd.rank.ToString("00000000" );
		}
		
	}
	
	/// <summary>
	/// Builds the ranked layout from PlayerData for the local player and leaves myFd unchanged.
	/// </summary>
	public virtual void IntiSelf ()
	{
		nameLabel.text = PlayerData.singleTon.playerName;
		
		infoLabel1.text = GlobalFormulaForEquipSystem.GetACutFormString(CSLevel,"{l}",GlobalOption.langIndex) + "\n" + PlayerData.singleTon.playerLevel;
		
		infoLabel2.text = string.Empty;
		
		foreach(DictionaryEntry enteray in FriendManager.singleTon.newResultReward ?? new Hashtable())
		{	
			int min = int.Parse(enteray.Key.ToString().Substring(0 , enteray.Key.ToString().IndexOf("-")));
			int max = int.Parse(enteray.Key.ToString().Substring(enteray.Key.ToString().IndexOf("-") + 1));
		
			if(PlayerData.singleTon.playerPvpLader >= min && PlayerData.singleTon.playerPvpLader <= max)
			{
				infoLabel2.text = "每日勋章奖励" + "\n" + (((enteray.Value) as UnityScript.Lang.Array)[0] as UnityScript.Lang.Array)[1];
				break;
			}
		}
		

		// A ladder value of -1 marks an unranked player, shown with fixed unranked text instead of
		// a number.
		if(PlayerData.singleTon.playerPvpLader != -1)
			rankLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSRank,"{l}",GlobalOption.langIndex) + "\n" + PlayerData.singleTon.playerPvpLader;
		else
			rankLabel.text = GlobalFormulaForEquipSystem.GetACutFormString(CSRank,"{l}",GlobalOption.langIndex) + "\n"  + "未上榜";
		
		avatarSprite.spriteName = "0" + (PlayerData.singleTon.playerAvatar + 1);
		
		// Unranked players get a name from the "99999999" format instead of a zero-padded rank.
		if(PlayerData.singleTon.playerPvpLader != -1)
			gameObject.name = PlayerData.singleTon.playerPvpLader.ToString("00000000" );
		else
			gameObject.name =PlayerData.singleTon.playerPvpLader.ToString("99999999" );
	}
	
	/// <summary>
	/// Starts the apply coroutine of the manager for the current scene, "Pvp" or
	/// "PvpEventLevelSelect", with the myFd stored by Inti; in any other scene nothing happens.
	/// </summary>
	public virtual void OnClickBut1 ()
	{
		if(Application.loadedLevelName == "Pvp")
		StartCoroutine(PvpManager.singleTon.TapPvpApply(myFd));
		
		else if(Application.loadedLevelName == "PvpEventLevelSelect")
		StartCoroutine(PvpEventManager.singleTon.TapPvpApply(myFd));
	}
}
