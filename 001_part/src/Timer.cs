using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;


[System.Serializable]
public class Timer:MonoBehaviour
{
/// <summary>
/// The single kept instance, assigned in Awake; other scripts reach the timer through it.
/// </summary>
public static Timer singleTon;
/// <summary>
/// Set to true at the end of ImportTimeData, even when some of its fields failed to parse.
/// </summary>
public static bool timeDataReady;
public static DateTime serverTime;
public string serverTimeStr;
/// <summary>
/// Real seconds since the previous Update, taken from Time.realtimeSinceStartup, so it is not
/// scaled by Time.timeScale. Every countdown here and WaitForRealSeconds depend on it.
/// </summary>
public static float deltaRealTime;
public double lastRealTime;


public static bool timeNotRefleshing=true;
/// <summary>
/// The year 1985 marks "no server time yet"; GetServerTime checks
/// lastFrameServerTimeToLocalTime.Year==1985 to detect the first sync.
/// </summary>
public static DateTime lastServerTime=DateTime.ParseExact("1985-07-07-07-07-07", "yyyy-MM-dd-HH-mm-ss", null);
public static DateTime lastFrameServerTimeToLocalTime=DateTime.ParseExact("1985-07-07-07-07-07", "yyyy-MM-dd-HH-mm-ss", null);
public static DateTime serverTimeToLocalTime=DateTime.ParseExact("1985-07-07-07-07-07", "yyyy-MM-dd-HH-mm-ss", null);

public DateTime lastAddEnergyTime;
public static float energyPreSecond=1.0f/360.0f;
public double timeToNextEnergyPoint;
public static float battleEnergyPreSecond=1.0f/360.0f;
public double timeToNextBattleEnergyPoint;
public DateTime lastGiftTime;
public int giftContinues;
public bool canGetGift;
public GiftData todayGift=new GiftData();
public DateTime lastPvpTime;
public int pvpRemainTime;
public string pvpRemainTimeToSting;
int pvpTimeEveryDay=5;
public int buyPvpGemCount;
public DateTime lastTaxTime;
public float timeFormLastTax;
public DateTime lastForceTaxTime;
public bool couldForceTax;
public Buff[] playerBuffs;

/// <summary>
/// Each text holds its language variants separated by "{l}" and is passed to GetACutFormString with
/// GlobalOption.langIndex.
/// </summary>
public static string CSYes="Yes{l}是";
public static string CSNo="No{l}否";
public static string CSConnecting="Connecting{l}连接中";
public static string CSNoPvpTimeInfo="You can't battle with another commander today.{l}指挥官,您今天的对战次数用完了。";
public static string CSBuyPvpTimeInfo="You have 5 free PvP battle chances each day, do you want to purchase an extra chance with {num} gems?{l}您每天有5次免费的对战次数，请问您是否要花{num}金条增加1次额外的对战次数?";

public double  freegacha;
public float freegachaCd;
public float pvpCd;
public static double freewar;
/// <summary>
/// Scratch loop index and parsed buff time reused by Update.
/// </summary>
int i;
double doo;
public virtual void Awake ()
{
	// The first instance survives scene loads, and any later copy destroys its own GameObject, so
	// only one timer runs the countdowns.
	if(!singleTon)
	{
		singleTon=this;
		DontDestroyOnLoad(gameObject);
	}
	else if(singleTon!=this) Destroy(gameObject);
}

public virtual void  Start ()
{
	StartCoroutine(LocalTimePlus());
}


public virtual void  Update ()
{
	// This runs before the scene check below, so deltaRealTime stays current in every scene, even
	// where nothing else is advanced.
	deltaRealTime=(float)(Time.realtimeSinceStartup-lastRealTime);
	lastRealTime=Time.realtimeSinceStartup;
	if(Application.loadedLevelName=="Start"||Application.loadedLevelName=="donghua") return;
	
	if(PlayerData.singleTon)
	{

		if(PlayerData.singleTon.playerEnergy<PlayerData.singleTon.playerEnergyMax)
		{
			// Seconds until energy reaches the next whole number. For example, energy 3.25 gives
			// (4-3.25)*360 = 270 seconds. A whole value gives 0, and 99999 means the pool is full.
			timeToNextEnergyPoint=(Mathf.Ceil((float)PlayerData.singleTon.playerEnergy)-PlayerData.singleTon.playerEnergy)/energyPreSecond;
		}
		else
		{
			timeToNextEnergyPoint=99999;
		}
		
		if(PlayerData.singleTon.playerBattleEnergy<PlayerData.singleTon.playerBattleEnergyMax)
		{
			timeToNextBattleEnergyPoint=(Mathf.Ceil((float)PlayerData.singleTon.playerBattleEnergy)-PlayerData.singleTon.playerBattleEnergy)/battleEnergyPreSecond;
		}
		else
		{
			timeToNextBattleEnergyPoint=99999;
		}



		
		if(PlayerData.singleTon.playerEnergy<PlayerData.singleTon.playerEnergyMax)
		{
			// Energy regenerates continuously by real time and is clamped so it never exceeds the
			// maximum.
			PlayerData.singleTon.playerEnergy+=deltaRealTime*energyPreSecond;
			if(PlayerData.singleTon.playerEnergy>PlayerData.singleTon.playerEnergyMax) PlayerData.singleTon.playerEnergy=PlayerData.singleTon.playerEnergyMax;
		}
		
		if(PlayerData.singleTon.playerBattleEnergy<PlayerData.singleTon.playerBattleEnergyMax)
		{
			PlayerData.singleTon.playerBattleEnergy+=deltaRealTime*battleEnergyPreSecond;
			if(PlayerData.singleTon.playerBattleEnergy>PlayerData.singleTon.playerBattleEnergyMax) PlayerData.singleTon.playerBattleEnergy=PlayerData.singleTon.playerBattleEnergyMax;
		}
		
	}


	
	if(pvpCd>0)
	{
		pvpCd-=deltaRealTime;
		if(pvpCd<0)pvpCd=0;
	}

	// Buff times are stored as strings, so each one is parsed, reduced and written back every
	// frame. Buffs already at 0 are left untouched.
	for(i=0;i<playerBuffs.Length;i++)
	{
		doo=double.Parse(playerBuffs[i].leftTime);
		if(doo>0)
		{
			doo-=deltaRealTime;		
			if(doo<0) playerBuffs[i].leftTime="0";
			else playerBuffs[i].leftTime=string.Empty+doo;
		}
	}

	if(freegacha>0)
	{
		freegacha-=deltaRealTime;
		if(freegacha<0)freegacha=0;
	}

	// freewar is reduced through a float cast and floored at 0.
	freewar=Mathf.Max(0f,(float)(freewar-deltaRealTime));
}

public virtual void  SetBuffs (Hashtable hash,bool needReset)
{
	
	// With needReset set, every buff is zeroed first, so buffs missing from the hash end up
	// expired. Otherwise they keep their current time.
	if(needReset)
	{
		foreach(Buff bff in playerBuffs)
		{
			bff.leftTime="0";
		}
	}
	foreach (DictionaryEntry de in hash) 
	{
		// Keys must be strings and values numeric strings; a value that cannot be parsed throws
		// out of the loop.
		this.SetBuffTime(de.Key as string,float.Parse(de.Value as string));
	}
}

public virtual void  SetBuffTime (string type,float time)
{
	
	// Only the first buff with a matching key is set; an unknown key changes nothing.
	foreach(Buff bff in playerBuffs)
	{
		if(bff.key==type)
		{
			bff.leftTime=string.Empty+time;
			break;
		}
	}
}

public virtual float  GetBuffTime (string type)
{
	foreach(Buff bff in playerBuffs)
	{
		if(bff.key==type)
		{
			return (float)double.Parse(bff.leftTime);
		}
	}
	// An unknown key reads as 0, the same as an expired buff.
	return 0;
}

public virtual void  OnApplicationFocus ()
{
	// Focus changes in the scene at index 0 do not trigger a refresh.
	if(Application.loadedLevel==0) return;
	StartCoroutine(RefleshTime());
	
}

public virtual IEnumerator  RefleshTimeWithAsshole ()
{
	yield return null;
}

public virtual IEnumerator  GetServerTime ()
{
	PopupManager.SetCallBack(null,string.Empty);
	PopupManager.CallAsshole(string.Empty);
	var w= new WWW(GlobalOption.serviceAd+"sys/time/");
	yield return w;
	
	// On a failed request the clock keeps its old value. The waiting popup is closed either way.
	if(string.IsNullOrEmpty(w.error))
	{
		Hashtable hash= JSON.ParseJSON(w.text) as Hashtable;
		
		string netTime=hash["result"] as string;
		GetServerTime(netTime);
	}
	
	PopupManager.CancelAsshole();
	
}

public virtual void  GetServerTime (string str)
{
	try
	{
		serverTime=DateTime.ParseExact(str, "yyyy-MM-dd-HH-mm-ss", null);
		// The local clock is overwritten by the server value. lastFrameServerTimeToLocalTime is
		// only seeded on the first sync, so that sync does not count as a day change. A later sync
		// that crosses midnight is caught on the next LocalTimePlus tick.
		serverTimeToLocalTime=serverTime;
		if(lastFrameServerTimeToLocalTime.Year==1985) lastFrameServerTimeToLocalTime=serverTimeToLocalTime;
		serverTimeStr=serverTimeToLocalTime.ToString("yyyy-MM-dd");
	}
	catch(Exception e)
	{
		Debug.Log ("时间转换失败 "+str);
	}
}

public virtual IEnumerator  RefleshTime ()
{
	yield return null;
}

public virtual void  GetGift ()
{
	if(canGetGift)
	{
		canGetGift=false;
		Debug.Log ("TODO");
	}
}

public virtual void  Taxed ()
{
	lastTaxTime=serverTime;
	timeFormLastTax=0;
}

public virtual void  WarTaxed ()
{
	lastForceTaxTime=serverTime;
	couldForceTax=false;
}

public virtual IEnumerator  TryBuyingPvpCount ()
{
	// The popup's answer is routed by method name to ConfirmBuyingPvpCount on this GameObject.
	PopupManager.SetCallBack(this.gameObject,"ConfirmBuyingPvpCount");
	PopupManager.CallAsshole(string.Empty);

	var form = new WWWForm ();
	//表单定义
	form.AddField("uid",PlayerData.singleTon.playerId);
	form.AddField("token",PlayerData.singleTon.playerToken);
	form.AddField("v",GlobalOption.playerVersion);


	var w= new WWW(GlobalOption.serviceAd+"user/buy_pvp_gems/",form);
	yield return w;

	PopupManager.CancelAsshole();
	
	try
	{
		Hashtable hash=JSON.ParseJSON(w.text) as Hashtable;
		// The gem price for the extra chance comes from the "data" field as a string.
		buyPvpGemCount=int.Parse(hash["data"] as string);
	}
	catch(Exception e)
	{
		Timer.timeNotRefleshing=true;
		
		PlayerData.singleTon.NetSuck(true);
	}

	PopupManager.CallPopupTwoButtons("",
	    GlobalFormulaForEquipSystem.GetACutFormString(CSBuyPvpTimeInfo,"{l}",GlobalOption.langIndex)
	    			.Replace("{num}",string.Empty+buyPvpGemCount),
		    			GlobalFormulaForEquipSystem.GetACutFormString(CSYes,"{l}",GlobalOption.langIndex)
                    , GlobalFormulaForEquipSystem.GetACutFormString(CSNo,"{l}",GlobalOption.langIndex));

}

public virtual void  ConfirmBuyingPvpCount (string str)
{
	// The answer is matched against the Yes label in the current language.
	if(str==GlobalFormulaForEquipSystem.GetACutFormString(CSYes,"{l}",GlobalOption.langIndex))
	{
		
		// Gems are taken by passing a negative amount. The count is added and the server told only
		// if that call returns true.
		if(PlayerData.singleTon.AddOrConsumeGem(-buyPvpGemCount))
		{
			AddPvpCount(1);
			PopupManager.SetCallBack(null,string.Empty);
			
			var form = new WWWForm ();
			//表单定义
			form.AddField("uid",PlayerData.singleTon.playerId);
			form.AddField("token",PlayerData.singleTon.playerToken);
			form.AddField("v",GlobalOption.playerVersion);

			var w= new WWW(GlobalOption.serviceAd+"user/buy_pvp/",form);
		}
	}
	
}

public virtual bool  ConsumePvpCount ()
{
	// Callers must check the result: false means no chance was used and a notice popup was shown.
	if(pvpRemainTime>0)
	{
		pvpRemainTime-=1;
		lastPvpTime=serverTime;
		pvpRemainTimeToSting=string.Empty+pvpRemainTime;
		return true;
	}
	else
	{
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,
		    GlobalFormulaForEquipSystem.GetACutFormString(CSNoPvpTimeInfo,"{l}",GlobalOption.langIndex),
		    		"OK");
	return false;
	}
	
}

public virtual void  AddPvpCount (int count)
{
	// Non-positive counts are ignored, but the display string is refreshed either way.
	if(count>0)pvpRemainTime+=count;
	pvpRemainTimeToSting=string.Empty+pvpRemainTime;
}

public virtual void  ImportTimeData (string data)
{
	string[] phase=null;
	// Seven fields in a fixed order, split on the "{next}" marker: energy time, gift time, gift
	// streak, PvP time, PvP count, tax time and forced tax time. Each group is read only when
	// enough parts exist. A group that fails to parse keeps its previous values.
	phase=Regex.Split(data,"{next}", RegexOptions.IgnoreCase);
	if(phase.Length>=1)
	{
		try
		{
			lastAddEnergyTime=DateTime.ParseExact(phase[0], "yy-MM-dd-HH-mm-ss", null);
			
		}
		catch(Exception e)
		{
			
		}
	}
	if(phase.Length>=3)
	{
		try
		{
			lastGiftTime=DateTime.ParseExact(phase[1], "yy-MM-dd-HH-mm-ss", null);
			giftContinues=int.Parse(phase[2]);
		}
		catch(Exception e)
		{
		}
		
	}
	if(phase.Length>=5)
	{
		try
		{
			lastPvpTime=DateTime.ParseExact(phase[3], "yy-MM-dd-HH-mm-ss", null);
			pvpRemainTime=int.Parse(phase[4]);
			pvpRemainTimeToSting=string.Empty+pvpRemainTime;
		}
		catch
		{
		}
	}
	if(phase.Length>=7)
	{
		try
		{
			lastTaxTime=DateTime.ParseExact(phase[5], "yy-MM-dd-HH-mm-ss", null);
			lastForceTaxTime=DateTime.ParseExact(phase[6], "yy-MM-dd-HH-mm-ss", null);
		}
		catch(Exception e)
		{
		}
	}
	timeDataReady=true;

}

public virtual string  ExportTimeData ()
{
	// Writes the same seven fields in the order ImportTimeData reads them. The dates use the
	// two-digit year format both methods share.
	string dda=null;
	
	dda+=lastAddEnergyTime.ToString("yy-MM-dd-HH-mm-ss");
	
	dda+=
		"{next}"
		+lastGiftTime.ToString("yy-MM-dd-HH-mm-ss")
		+"{next}"
		+giftContinues;
	
	dda+=
		"{next}"
		+lastPvpTime.ToString("yy-MM-dd-HH-mm-ss")
		+"{next}"
		+pvpRemainTime;
	
	dda+=
		"{next}"
		+lastTaxTime.ToString("yy-MM-dd-HH-mm-ss")
		+"{next}"
		+lastForceTaxTime.ToString("yy-MM-dd-HH-mm-ss");

	return dda;
}

public virtual IEnumerator  LocalTimePlus ()
{
	while(true)
	{
		
		yield return StartCoroutine(WaitForRealSeconds(10));
		// The server clock is advanced locally by 10 seconds per 10 real seconds between syncs. A
		// change in Day from the previous tick runs the daily resets and reopens the gift.
		serverTimeToLocalTime=serverTimeToLocalTime.AddSeconds(10);
		if(serverTimeToLocalTime.Day!=lastFrameServerTimeToLocalTime.Day)
		{
			Debug.Log ("bobojigegege");
			LevelManager.singleTon.ReSetDailyReBattleTim();
			ShopManager.singleTon.ResetAmmItemBuyCount();
			WarningManager.singleTon.dayPass();
			QianDaoJiangLiMessage.singleTon.updataDayValue();
			canGetGift=true;
		}
		lastFrameServerTimeToLocalTime=serverTimeToLocalTime;
		serverTimeStr=serverTimeToLocalTime.ToString("yyyy-MM-dd");
	}

}

public virtual IEnumerator  WaitForRealSeconds (float length)
{
	double totalTime=0;
	while(true)
	{
		yield return null;
		// Sums deltaRealTime frame by frame, so the wait ends on the first frame at or past the
		// length. It relies on Update refreshing deltaRealTime.
		totalTime+=deltaRealTime;
		if(totalTime>=length) break;
	}
}

}
