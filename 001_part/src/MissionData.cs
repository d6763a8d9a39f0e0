/*
 * Holds one mission's state, filled from a web hashtable, with progress kept no higher than
 * missionTarget. missionStat 1 marks a mission in progress and 2 a finished one. Progress goes in
 * through ImportMissionProgress or ReportMissionProgress and comes out as "index==current" from
 * ExportMissionProgress. Display text comes from GetInfo and GetProg. The static fields are
 * scratch storage shared by every instance.
 */
using UnityEngine;
using System.Collections;

using System;

[Serializable]public class MissionData
{
	public String missionIndex;	
	public String preMissionIndex;
	
	public int missionStat;
	
	public int missionTarget;	
	public int missionCurNum;
	
	public String missionInfo;
	
	public String missionBonusType;
	public String missionBonusContent;	
	
	public bool missionAddable;
	
	public int missionSpType;
	public String missionSpValue;
		
	[NonSerialized] public static int i;
	
	public virtual void ImportMissionData(String str)
	{							
	}
	
	
	/// <summary>
	/// Each list value is read as [first, second]: count is [current, target], award is [type,
	/// content], link is [type, value]. A done mission takes the target as its progress, so count
	/// [3, 10] gives 10/10 when done and 3/10 otherwise.
	/// </summary>
	public virtual void ImportMissionDataFromWeb(String key, Hashtable hash, bool isDone)
	{							
		missionIndex = key;
		if(isDone)
			missionStat = 2;
		else
			missionStat = 1;
			
		missionInfo = hash["info"] as String;			
				
		missionTarget = int.Parse((hash["count"] as UnityScript.Lang.Array)[1] as String);
		
		if(isDone)
			missionCurNum = missionTarget;
		else
			missionCurNum = int.Parse((hash["count"] as UnityScript.Lang.Array)[0] as String);	
		
		missionBonusType = (hash["award"] as UnityScript.Lang.Array)[0] as String;
		missionBonusContent = (hash["award"] as UnityScript.Lang.Array)[1] as String;
		
		missionSpType = int.Parse((hash["link"] as UnityScript.Lang.Array)[0] as String);	
		missionSpValue = (hash["link"] as UnityScript.Lang.Array)[1] as String;	
	}
	
	[NonSerialized] public static String str;
	
	public virtual void ImportMissionProgress(String prog)
	{								
		// A failed parse leaves 0 in missionCurNum, and values above the target are cut back to
		// it.
		int.TryParse( prog , out missionCurNum );
		if(missionCurNum > missionTarget)
			missionCurNum = missionTarget;
	}
	
	public virtual void GetStat()
	{	
			
	}
	
	public virtual String ExportMissionProgress()
	{
		return missionIndex+"=="+missionCurNum;		
	}
	
	[NonSerialized] public static String[] strs;

	public virtual String GetInfo()
	{				
		str = GlobalFormulaForEquipSystem.GetACutFormString(missionInfo, "{l}", GlobalOption.langIndex);		
		return str;		
	}
	
	public virtual String GetProg()
	{
		return GlobalFormulaForEquipSystem.TwoFloatToRate(missionCurNum, missionTarget, 0);
	}
	
	public virtual void ReportMissionProgress(int prog)
	{	
		// A current value of -1 makes every report a no-op.
		if(missionCurNum == -1)
			return;
		
		// Addable missions sum reports, so 4 plus 3 gives 7; others keep the larger value, so 4
		// stays 4 on a report of 3. With a target of 5, the sum of 7 is clamped to 5.
		if(missionAddable)
			missionCurNum += prog;
		else if(missionCurNum < prog)
			missionCurNum = prog;
			
		if(missionCurNum > missionTarget)
			missionCurNum = missionTarget;	
	}
	
	public virtual bool GetMissionReward()
	{
		return false;
	}
	
	public virtual bool GetMissionReward(int randomAwardLevel, MissionRandomAwardProp randomAward)
	{
		return false;
	}
}

[Serializable]public class MissionRandomAwardProp
{
	public Color myColor;
	public Texture myIcon;
	public String myName;
	public int minRarity;
	public int maxRarity;
}
