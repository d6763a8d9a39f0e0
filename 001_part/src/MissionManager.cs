/*
 * Keeps the persistent single instance that owns all missions. Missions are indexed by
 * missionIndex in missionDic and kept in arrival order in missionList. IntiDataFromWeb rebuilds
 * both from two server tables, reading in-progress missions first and finished ones second. Reward
 * display properties are looked up by rarity from an inspector-set array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

[Serializable]public class MissionManager : MonoBehaviour 
{	

	[NonSerialized] public static MissionManager singleTon;
	
	public TextAsset myData;			//mission data table
	
	public Dictionary<String,MissionData> missionDic = new Dictionary<String,MissionData>();	//mission data dic(String is missionIndex)
	public List<MissionData> missionList = new List<MissionData>();
	
	private int i;						//for loop
	private MissionData tempMission;	//temp mission for data transform
	private String str;
	private String[] strs;
	private String[] strs2;
	
	public MissionRandomAwardProp[] missionRandomAwardProps;
	
	public virtual void Awake()
	{	
		// The first instance survives scene loads, and any later copy destroys its own game
		// object.
		if(!singleTon)
		{
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(singleTon != this)
			Destroy(gameObject);
	}
	
	public virtual void IntiData()
	{
		strs = Regex.Split(myData.text,"\n",RegexOptions.IgnoreCase);										
		
		// Starting at 1 skips the first row of the table, and blank rows are skipped too.
		for(i = 1; i < strs.Length;i++)
		{
			if(!String.IsNullOrEmpty(strs[i]))
			{
				tempMission = new MissionData();
				tempMission.ImportMissionData(strs[i]);				
			}	
		}				
	}
	
	public virtual void IntiDataFromWeb(Hashtable doingHash, Hashtable doneHash)
	{					
		// Both collections are cleared so a refresh replaces rather than appends. Finished
		// missions are read second, so a key present in both tables leaves the finished version in
		// missionDic while missionList holds both objects.
		missionDic.Clear();
		missionList.Clear();
		
		if(doingHash.Keys.Count > 0)
		{					
			foreach(DictionaryEntry dd in doingHash)
			{		
				if(dd.Key != null)
				{				
					tempMission = new MissionData();
					tempMission.ImportMissionDataFromWeb(dd.Key as String,dd.Value as Hashtable,false);
					missionDic[dd.Key as String] = tempMission;			
					missionList.Add(tempMission);			
				}
			}
		}
		
		if(doneHash.Keys.Count > 0)
		{	
			foreach(DictionaryEntry ddd in doneHash)
			{		
				if(ddd.Key != null)
				{				
					tempMission = new MissionData();
					tempMission.ImportMissionDataFromWeb(ddd.Key as String,ddd.Value as Hashtable,true);
					missionDic[ddd.Key as String] = tempMission;			
					missionList.Add(tempMission);
				}
			}
		}
	}		
	
	public virtual void ImportMissionsProg(String data)
	{		
			
	}
	
	public virtual String ExportMissionsProg()
	{
		return "";
	}
	
	public virtual void ReportMissionProgress(String missionIndex, int progress)
	{
	}
	
	public virtual void RefleshMissionStat()
	{
		
	}
	
	public virtual MissionRandomAwardProp GetMissionAwardProp(int rarity)
	{
		// rarity is used directly as the index, so it must lie between 0 and the array length
		// minus one.
		return missionRandomAwardProps[rarity];
	}
	
	public virtual void RemoveAMission(MissionData data)
	{
		if(data == null)
			return;
		
		if(missionDic.ContainsKey(data.missionIndex))
			missionDic.Remove(data.missionIndex);
	}
}
