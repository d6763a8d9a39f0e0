/*
 * Holds the current player's guild membership and the guild rules taken from configuration tables,
 * kept as one persistent object reached through singleTon. Awake keeps the first instance across
 * scene loads and destroys any later copy. Update counts the three cooldown fields down by
 * Timer.deltaRealTime every frame. DealUnionConfig fills the level, cost and member-limit fields
 * from the static Hashtables, which must be assigned before it runs. ResetUnionData clears the
 * membership fields and leaves the chat channel.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class PlayerUnionData : MonoBehaviour
{
	[System.NonSerialized]
	public static PlayerUnionData singleTon;

	public string playerUnionId;

	public string playerUnionName;

	public int playerUnionLevel;

	public int playerUnionExp;

	public string playerUnionOffice;

	public int playerUnionMembersCount;

	public int[] unionMemberMax;

	public int playerUnionDkp;

	public int playerUnionTotalDkp;

	public double playerUnionAlmsCD;

	public int playerUnionAlmsID;

	public double playerUnionSupplyCD;

	public double playerUnionJoinCD;

	public string playerUnionAnnc;

	public int unionRequireLevel;

	public int unionLevelMax;

	public int creatUnionGem;

	public int creatUnionMoney;

	public int inverseUnionMoney;

	public int inverseUnionMoneyDkp;

	public int inverseUnionGem;

	public int inverseUnionGemDkp;

	[System.NonSerialized]
	public static Hashtable unionConfigGuild;

	[System.NonSerialized]
	public static Hashtable unionConfigSupply;

	[System.NonSerialized]
	public static Hashtable unionConfigAlms;

	[System.NonSerialized]
	public static Hashtable unionConfigCity;

	[System.NonSerialized]
	public static Hashtable unionInfo;

	public PlayerUnionData()
	{
		// Level and exp of -1 are the values ResetUnionData also restores when membership is
		// cleared.
		playerUnionLevel = -1;
		playerUnionExp = -1;	
	}	

	public virtual void Awake()
	{
		// The bool cast uses Unity's object test, which is false for both null and a destroyed
		// instance.
		if (!(bool)singleTon)
		{
			singleTon = this;	
			DontDestroyOnLoad(base.gameObject);
		}
		else if (singleTon != this)
		{
			Destroy(base.gameObject);
		}
	}

	public virtual void Start()
	{

	}

	public virtual void Update()
	{
		// Nothing here clamps these values, so they keep falling below zero once they run out.
		playerUnionAlmsCD -= Timer.deltaRealTime;	
		playerUnionSupplyCD -= Timer.deltaRealTime;	
		playerUnionJoinCD -= Timer.deltaRealTime;	
	}

	public virtual void FuckedOffFromUnion()
	{
		// The menu is only reloaded when a guild-related scene is open; the reset below runs in
		// every case.
		if (Application.loadedLevelName.Contains("Union") || Application.loadedLevelName == "DaTing" || Application.loadedLevelName == "DongTai")	
		{
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Menu"));	
			// Clearing the callback means the popup's OK button notifies no object.
			PopupManager.SetCallBack(null, string.Empty);	
			PopupManager.CallPopupOneButton(string.Empty, LocLang.GetLocString("Union_Fuckedoff"), "OK");	
		}
		ResetUnionData();	
	}

	public virtual void ResetUnionData()
	{
		playerUnionId = string.Empty;	
		playerUnionName = string.Empty;	
		playerUnionLevel = -1;	
		playerUnionExp = -1;	
		playerUnionOffice = string.Empty;	
		playerUnionDkp = 0;	
		playerUnionTotalDkp = 0;	
		playerUnionAlmsCD = 0;
		playerUnionSupplyCD = 0;
		// playerUnionJoinCD, playerUnionAlmsID and playerUnionAnnc are left as they are.
		playerUnionMembersCount = 0;
		ChatManager.LeaveUnion();	
	}

	public virtual void DealUnionConfig()
	{
		if (!((object)unionConfigGuild == null))
		{
			// Config values are stored as strings; a missing key gives null, and int.Parse throws,
			// which is not caught here.
			unionRequireLevel = int.Parse(unionConfigGuild["unlock_lv"] as string);	
			unionLevelMax = int.Parse(unionConfigGuild["maxlv"] as string);
			string text = unionConfigGuild["create_cost"] as string;	
			// create_cost holds two comma-separated parts with their labels stripped, so
			// "gem50,money1000" gives creatUnionGem 50 and creatUnionMoney 1000.
			string[] array = Regex.Split(text, ",", RegexOptions.IgnoreCase);	
			creatUnionGem = int.Parse(array[0].Replace("gem", string.Empty));	
			creatUnionMoney = int.Parse(array[1].Replace("money", string.Empty));
			string text2 = unionConfigGuild["invest_money"] as string;	
			string[] array2 = Regex.Split(text2, ",", RegexOptions.IgnoreCase);	
			// invest_money is an amount and its DKP reward, so "1000,10" gives 1000 and 10;
			// invest_gem is read the same way.
			inverseUnionMoney = int.Parse(array2[0]);	
			inverseUnionMoneyDkp = int.Parse(array2[1]);
			string text3 = unionConfigGuild["invest_gem"] as string;	
			string[] array3 = Regex.Split(text3, ",", RegexOptions.IgnoreCase);	
			inverseUnionGem = int.Parse(array3[0]);	
			inverseUnionGemDkp = int.Parse(array3[1]);	
		}	
		if ((object)unionConfigSupply != null)
		{
			// Sized maxlv + 1 so the index equals the guild level; this needs the guild table
			// handled first, since unionLevelMax would otherwise be 0 and only one slot would
			// exist.
			unionMemberMax = new int[unionLevelMax + 1];	
			for (int i = 0; i < unionMemberMax.Length; i++)	
			{
				// Supply entries are keyed by the level as text ("0", "1", ...), each holding a
				// Hashtable; levels without max_mber keep a limit of 0.
				if (unionConfigSupply.Contains(RuntimeServices.op_Addition(string.Empty, i)) && (unionConfigSupply[RuntimeServices.op_Addition(string.Empty, i)] as Hashtable).Contains("max_mber"))	
				{
					unionMemberMax[i] = int.Parse((unionConfigSupply[RuntimeServices.op_Addition(string.Empty, i)] as Hashtable)["max_mber"] as string);		
				}	
			}	
		}
	}
}
