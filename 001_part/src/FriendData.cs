/*
 * Holds one other player's profile, parsed from server hashtables whose values arrive as strings,
 * plus battle and support unit data set afterwards. The import methods fill fields from keys, and
 * GetLastLoginTime turns the away time into the localized label used by the friend list rows.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class FriendData
{
	public string userID;
	public int faction;
	public int avatar;
	public string nickName;
	public int level;
	public int pvpLevel;
	public Hashtable unitData;
	public int bp;
	public int supportBp;
	public Hashtable supportUnitData;
	public bool isAllie;
	public string battleFormation;
	public bool isTurtFriend;
	public int lastLogin;
	public int rank;
	public int elo;
	public float additionAttack;
	public float additionHp;
	public int botScore;
	public int role;
	public string unionOffice;
	public int unionDkp;
	public string unionDailyTribute;

	public virtual bool ImportFriendData( Hashtable tabel  )
	{
		return false;
	}

	/// <summary>
	/// Numeric keys go through int.TryParse, so a missing or unparsable value leaves the field at
	/// 0. A value that is not a string makes the cast throw, and the method then returns false and
	/// keeps the fields already set.
	/// </summary>
	public virtual bool ImportFriendDataNew( string id , Hashtable tabel  )
	{
		try
		{
			userID = id;
			int.TryParse((string)tabel["job"], out faction);
			int.TryParse((string)tabel["element"], out avatar);
			nickName = (string)tabel["nickname"];
			int.TryParse((string)tabel["level"], out level);
			int.TryParse((string)tabel["pvp_level"], out pvpLevel);
         
			int.TryParse((string)tabel["all_power"], out bp);
         
			int.TryParse((string)tabel["power"], out supportBp);
         
			// These keys are optional and are read only when present, so absent ones keep their
			// earlier values.
			if (tabel.Contains("away_time"))
			{
   
				int.TryParse((string)tabel["away_time"], out lastLogin);
			}

			if (tabel.Contains("rank"))
			{
   
				int.TryParse((string)tabel["rank"], out rank);
			}

			if (tabel.Contains("elo"))
			{
   
				int.TryParse((string)tabel["elo"], out elo);
			}
   
			if (tabel.Contains("win_score"))
			{
   
				int.TryParse((string)tabel["win_score"], out botScore);
			}

			if (tabel.Contains("role"))
			{
				int.TryParse((string)tabel["role"], out role);
			}

			if (tabel.Contains("office"))
			{
				unionOffice = tabel["office"] as string;
			}

			if (tabel.Contains("maxdkp"))
			{
				int.TryParse((string)tabel["maxdkp"], out unionDkp);
			}

			if (tabel.Contains("daily"))
			{
				unionDailyTribute = tabel["daily"] as string;
			}
         
			// isAllie is only ever set to true here, never reset to false.
			if (tabel.Contains("isfriend") && (tabel["isfriend"] as string).Contains("true"))
			{
				isAllie = true;
			}
   
			return true;
		}
		catch( Exception )
		{
			return false;
		}
	}

	public virtual void ImportFriendDataLite( Hashtable tabel  )
	{
		try
		{
			// Unlike the full import, this one reads the user ID from the "uid" key of the table.
			userID = tabel["uid"] as string;
			int.TryParse((string)tabel["job"], out faction);
			int.TryParse((string)tabel["element"], out avatar);
			nickName = tabel["nickname"] as string;
      
		}
		catch( Exception )
		{
			isAllie = true;
		}
	}

	/// <summary>
	/// Expects the array ordered as name, avatar, faction: index 1 goes to avatar and index 2 to
	/// faction.
	/// </summary>
	public virtual void ImportFriendNameAndAvatar( UnityScript.Lang.Array data  )
	{
		nickName = data[0] as string;
		int.TryParse(data[2] as string, out faction);     
		int.TryParse(data[1] as string, out avatar);
	}

	public virtual void SetSupportData( Hashtable hash , Hashtable rawHash  )
	{
		supportUnitData = hash;
		if (rawHash.ContainsKey("attack")) float.TryParse(rawHash["attack"] as string, out additionAttack);
		if (rawHash.ContainsKey("defend")) float.TryParse(rawHash["defend"] as string, out additionHp);
	}

	public virtual void SetBattleData( Hashtable hash , string formation , Hashtable rawHash  )
	{
		unitData = hash;
		battleFormation = formation;
		// An empty or null formation is replaced with a fixed default layout string.
		if (string.IsNullOrEmpty(battleFormation)) battleFormation = "0{n}1{n}2{n}3{n}5{n}6{n}7{n}8{n}9{n}4";
		
		if (rawHash.ContainsKey("attack")) float.TryParse(rawHash["attack"] as string, out additionAttack);
		if (rawHash.ContainsKey("defend")) float.TryParse(rawHash["defend"] as string, out additionHp);

		if (rawHash.ContainsKey("isfriend") && (rawHash["isfriend"] as string).Contains("true")) isAllie = true;
      
	}

	/// <summary>
	/// lastLogin counts seconds away and is shown in whole units, rounded down. Up to 3600 gives
	/// the within-one-hour text, up to 86400 gives whole hours (7200 gives 2), up to 2592000 gives
	/// whole days (90000 gives 1), and anything above that gives 30-day months.
	/// </summary>
	public virtual string GetLastLoginTime()
	{
		string returnString = null;
		returnString = LocLang.GetLocString("LastLogin") + "\n";
		if (lastLogin <= 3600)
		{
			returnString = returnString + LocLang.GetLocString("LastLogin_InOneHour");
		}
		else
		{
			if (lastLogin <= 86400)
			{
				returnString = returnString + lastLogin / 3600 + LocLang.GetLocString("LastLogin_Hours");
			}
			else
			{
				if (lastLogin <= 2592000)
				{
					returnString = returnString + lastLogin / 86400 + LocLang.GetLocString("LastLogin_Days");
				}
				else
				{
					returnString = returnString + lastLogin / 2592000 + LocLang.GetLocString("LastLogin_Months");
				}
			}
		}
		return returnString;
	}
}
