/*
 * Holds campaign, level, raid and event data built from web hashtables, kept across scenes as a
 * single instance, and saves or restores level progress as a string. IntiCampainDataFromWeb must
 * run before IntiLevelDataFromWeb, because levels attach to campaigns through myCampDic by key
 * prefix, and the latter ends by calling Inti. Many methods share the static counter i and the
 * static tempStr and tempStrs fields.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class LevelManager : MonoBehaviour {

public static LevelManager singleTon;


public List<CampainData> myCampains=new List<CampainData>();

public string[] enemyPrefabString;

public List<RaidCampainData> myRaidCampains=new List<RaidCampainData>();

public Dictionary<string, Hashtable> unitPrefabData=new Dictionary<string , Hashtable>();
public Dictionary<string , LevelData> myLevelDic = new Dictionary<string , LevelData>();

public Dictionary<string , CampainData> myCampDic = new Dictionary<string , CampainData>();
public Dictionary<string , RaidCampainData> myRaidCampDic = new Dictionary<string , RaidCampainData>();


public Dictionary<string , LevelData> myEventLevelDic = new Dictionary<string , LevelData>();
public Dictionary<string , PvpeventCampainData> myPvpEventDic = new Dictionary<string , PvpeventCampainData>();
public List<PvpeventCampainData> myPvpEventList = new List <PvpeventCampainData>();

public Dictionary<string , PvpeventCampainData> myPvRobotEventDic = new Dictionary<string , PvpeventCampainData>();

public List<PvpeventCampainData> myPvRobotEventList = new List<PvpeventCampainData>();

public int totalMoneyProfitRate; 
public float totalEnergyProfitRate; 

public static int eventCost;
public static int totalLevelIndex;
public static LevelData lastCheckedLevel;
public static LevelData lastCheckedEliteLevel;


public static double swipeTimeLeft;

public static int mopup_gem;
public static int tg_sp_cost;
public static int tg_pve_gem;
public static int tg_mopup_cd;

/// <summary>
/// Shared loop counter: a loop body that calls back into another method using i would overwrite the
/// caller's position.
/// </summary>
public static int i;
public static string tempStr;

public void Awake()
{
	
			// Destroy takes effect at the end of the frame, so the rest of Awake, including
			// IntiBullShit, still runs on a duplicate.
			if(singleTon) Destroy(gameObject);
			else 
			{
				DontDestroyOnLoad(gameObject);
				singleTon = this;
			}
			
			IntiBullShit();
			
}

public void Update()
{
// Raid open and close countdowns tick only while the "Event" scene is loaded and skip
// alwaysCanPlay raids, while swipeTimeLeft ticks in every scene and keeps going below zero.
if(Application.loadedLevelName == "Event")
	{
		foreach(RaidCampainData a in myRaidCampains)
		{	if(a.alwaysCanPlay ==false)
			{
				a.openTime -= Timer.deltaRealTime;
				a.closeTime -= Timer.deltaRealTime;
			}
		}
	}
	swipeTimeLeft -= Timer.deltaRealTime;
}

/// <summary>
/// Matches data by reference and returns the following campaign, or null when data is last or not
/// in the list.
/// </summary>
public CampainData GetNextCampain(CampainData data)
{

			for(i=0 ; i<myCampains.Count ; i++)
			{
				if(myCampains[i] == data && myCampains.Count>i+1)
				{
					return myCampains[i+1];
				}
			}
			
			return null;
}
public Dictionary<string , List<LevelBSData>> bullShitDic = new Dictionary<string , List<LevelBSData>>();
public TextAsset bullShitAsset;

/// <summary>
/// Splits the asset into lines, parses each into LevelBSData and groups them by levelId; lines that
/// yield an empty levelId are skipped.
/// </summary>
public void IntiBullShit()
{
		bullShitDic.Clear();
		string[] parts = Regex.Split(bullShitAsset.text, "\n", RegexOptions.Multiline);
		
			for(int i=0 ; i<parts.Length ; i++)
			{
				LevelBSData newData = new LevelBSData();
				newData.Inti(parts[i]);
				
				if(string.IsNullOrEmpty(newData.levelId))
				{
				continue;
				}
				
				if(bullShitDic.ContainsKey(	newData.levelId	))
				bullShitDic[	newData.levelId	].Add(newData);
				else
				{
					List<LevelBSData> list = new List<LevelBSData>();
					list.Add(newData);
					bullShitDic[	newData.levelId	] = list;
				}
			
			}

}


/// <summary>
/// Numbers campaigns by list position, then selects the first level of the first campaign at
/// difficulty 0; with no campaigns or no levels in the first, the list indexer throws.
/// </summary>
public void Inti()
{
	totalLevelIndex = 0;
	lastCheckedLevel = null;
	lastCheckedEliteLevel = null;
	for(i =0 ; i < myCampains.Count ; i++)
	{
		myCampains[i].thisCampIndex = i;
		myCampains[i].Inti();
	}
				GlobalOption.selectedLevel = myCampains[0].myLevels[0];
					GlobalOption.selectedLevelDiffcult = 0;

}

/// <summary>
/// Joins each campaign's export with "{camp}"; exports "a", "b", "c" give "a{camp}b{camp}c".
/// </summary>
public string ExportLevelProgress()
{
	tempStr = string.Empty;
	for(i =0 ; i < myCampains.Count ; i++)
	{
		if(i!=0)
		tempStr += "{camp}";
		tempStr  += myCampains[i].ExportLevelProgress();
	}	
	return tempStr;
}
public void ImportLevelProgress(string progress)
{
	if(string.IsNullOrEmpty(progress))return;
	tempStrs = Regex.Split(progress , "{camp}" , RegexOptions.Multiline);
	
	// Applies only as many pieces as there are campaigns; extra pieces are ignored and campaigns
	// without a piece keep their current progress.
	for(i =0 ; i < Mathf.Min(myCampains.Count , tempStrs.Length) ; i++)
	{
		myCampains[i].ImportLevelProgress(tempStrs[i]);
	}
	
	CheckPlayable();
}

public static string[] tempStrs;
public void ImportLevelProgressWithWebData(Hashtable hash)
{
		// Every campaign is reset first, so levels absent from the hash end up reset; hash keys
		// not in myLevelDic are ignored.
		foreach(KeyValuePair<string, CampainData> pair in myCampDic)
		{
			pair.Value.ResetLevelProgress();
		}
		
		foreach(DictionaryEntry data in hash)
		{
			if(myLevelDic.ContainsKey(data.Key as string))
			{
				myLevelDic[data.Key as string].SetLevelProgressWithWenData(data.Value as Hashtable);
			}
		}

	
	CheckPlayable();
}


public void CheckPlayable()
{
	totalMoneyProfitRate = 0;
	totalEnergyProfitRate = 0;
	
	for(i =0 ; i < myCampains.Count ; i++)
	{
		myCampains[i].CheckPlayable();
	}
}

public void IntiCampainDataFromWeb(Hashtable hash)
{
		myCampains.Clear();
		myCampDic.Clear();
		
		foreach(DictionaryEntry a in hash)
		{
			if(a.Key != null)
			{
				CampainData newData = new CampainData();
				newData.myKey = a.Key as string;
				newData.campainName = (a.Value as Hashtable)["name"] as string;
				myCampDic[a.Key as string] = newData;
				myCampains.Add(newData);
			}
		}
		
		// Sorting by numeric key puts "2" before "10" instead of hashtable order; a non-numeric
		// key makes int.Parse throw.
		myCampains.Sort(SortCampainDataByKey);
}
public void IntiRaidCampainDataFromWeb(Hashtable hash)
{
		myRaidCampains.Clear();
		myRaidCampDic.Clear();
		
		foreach(DictionaryEntry a in hash)
		{
			if(a.Key != null)
			{
				RaidCampainData newData = new RaidCampainData();
				newData.myKey = a.Key as string;
				newData.campainName = (a.Value as Hashtable)["name"] as string;
				newData.raidInfo = (a.Value as Hashtable)["info"] as string;
				newData.IntiDataFromWeb(a.Value as Hashtable);
				
				
				myRaidCampDic[a.Key as string] = newData;
				myRaidCampains.Add(newData);
			}
		}
		
		myRaidCampains.Sort(SortCampainDataByKey);
}

public int SortCampainDataByKey(CampainData a , CampainData b)
{
	// Subtraction comparer: keys "3" and "12" give -9, so "3" comes first.
	return 	int.Parse(a.myKey)	- 	int.Parse(b.myKey);
}

public void IntiLevelDataFromWeb(Hashtable hash)
{
		myLevelDic.Clear();
		
		foreach(DictionaryEntry a in hash)
		{
			if(a.Key != null)
			{
				LevelData newData = new LevelData();
				newData.IntiFormHash(a.Value as Hashtable);
				newData.levelIndex = a.Key as string;
				tempStr = a.Key as string;
				// Level keys take the form campaign key, underscore, number; "2_5" joins campaign
				// "2" as LevelNum 5. A key with no underscore throws, and a level whose campaign
				// key is unknown is dropped.
				tempStrs = tempStr.Split('_');
				newData.LevelNum = int.Parse(tempStrs[1]);
				
				
				if(myCampDic.ContainsKey(tempStrs[0]))
					myCampDic[tempStrs[0]].myLevels.Add(newData);
			}
		}
		
		// Levels are sorted before Inti so that myLevels[0] is the first level it selects.
		for(i=0 ; i<myCampains.Count ; i++)
		{
			myCampains[i].SortLevel();
		}
		
			Inti();
}
public void ReSetDailyReBattleTim()
{
	foreach(KeyValuePair<string, LevelData> a in myLevelDic)
	{
		// Restores each level's remaining daily battles to its full count.
		a.Value.theLevelBattleCountsRemain = a.Value.theLevelBattleCounts;
	}
}


public void IntiUnitDataFromWeb(Hashtable hash)
{
	unitPrefabData.Clear();
		
		foreach(DictionaryEntry a in hash)
		{
			if(a.Key != null)
			{	
				// Each unit entry holds only its own key under "c".
				Hashtable data= new Hashtable();;
				data["c"]=a.Key;
				unitPrefabData[a.Key as string] = data;
			}
		}
	
}

public void SetRaidProgressFromWeb(Hashtable hash)
{
		 foreach(RaidCampainData data in myRaidCampains)
		 {
		 	// All raids are set to -1 first, so raids missing from the hash keep -1; a key not in
		 	// myRaidCampDic throws KeyNotFoundException.
		 	data.openTime = -1;
		 	data.closeTime = -1;
		 }
		
			foreach(DictionaryEntry a in hash)
			{
				if(a.Key != null)
				{
				myRaidCampDic[a.Key as string].SetTime(	(a.Value as Hashtable)["time"] as UnityScript.Lang.Array);
				myRaidCampDic[a.Key as string].SetProgress(	(a.Value as Hashtable)["remain"] as UnityScript.Lang.Array);
				}
			}
	
}

public void IntiEventData(Hashtable hash)
{
		myEventLevelDic.Clear();
		
		foreach(DictionaryEntry a in hash)
		{
			// Entries whose value is not a Hashtable are skipped.
			if(a.Key != null && a.Value is Hashtable)
			{
				LevelData newData = new LevelData();
				newData.IntiAsEvent(a.Value as Hashtable);
				newData.levelIndex = a.Key as string;
				
				myEventLevelDic[a.Key as string] = newData;
			}
			
		}
}

public void IntiPvpEventData(Hashtable hash)
{
		myPvpEventDic.Clear();
		myPvpEventList.Clear();
		
		foreach(DictionaryEntry a in hash)
		{
			if(a.Key != null && a.Value is Hashtable)
			{
				PvpeventCampainData newData = new PvpeventCampainData();
				newData.IntiDataFromWeb(a.Value as Hashtable);
				newData.myKey = a.Key as string;
				
				myPvpEventDic[a.Key as string] = newData;
				// The list keeps hashtable enumeration order and is not sorted.
				myPvpEventList.Add(newData);
			}
			
		}
}
public void SetPvpEventDataCd(Hashtable time)
{
		foreach(DictionaryEntry a in (time))
		{
			if(!string.IsNullOrEmpty(a.Key as string))
			{
			// Parsed with the current culture; a key missing from myPvpEventDic throws
			// KeyNotFoundException.
			myPvpEventDic[a.Key as string].cd = float.Parse(a.Value as string);
			}
			
		}
	
}

public void IntiPvRobotEventData(Hashtable hash)
{
		myPvRobotEventDic.Clear();
		myPvRobotEventList.Clear();
		
		foreach(DictionaryEntry a in hash)
		{
			if(a.Key != null && a.Value is Hashtable)
			{
				PvpeventCampainData newData = new PvpeventCampainData();
				newData.IntiDataFromWeb(a.Value as Hashtable);
				newData.myKey = a.Key as string;
				
				myPvRobotEventDic[a.Key as string] = newData;
				myPvRobotEventList.Add(newData);
			}
			
		}
}
public void SetPvRobotEventDataCd(Hashtable time)
{
		foreach(DictionaryEntry a in (time))
		{
			if(!string.IsNullOrEmpty(a.Key as string))
			{
			// Same as the PvP cooldowns, but for the robot event table.
			myPvRobotEventDic[a.Key as string].cd = float.Parse(a.Value as string);
			}
			
		}
	
}

/// <summary>
/// Each campaign appends its matching levels to one shared list, so the result follows campaign
/// order.
/// </summary>
public List<LevelData> CheckDropContain(string str)
{
	List<LevelData> result = new List<LevelData>();
	for(i=0; i<myCampains.Count ; i++)
	{
		myCampains[i].CheckDropContain(str , result);
	}
	
	return result;
}

}
