/*
 * Holds the player's profile, inventory, server-driven game configuration and session flow in one
 * persistent singleton component. Startup calls ContinueLoading, which runs RefleshNetConfig to
 * pull versioned configuration and then either logs in to the server and fills the fields through
 * LoadDateFromWeb, or reads them from PlayerPrefSec when offline. Later scene loads, app resumes
 * and SaveAll re-check the config version and re-login. Version changes and errors route through
 * the NetSuck, DataSuck and ServerMsg popups back to the Start scene. Many methods share the
 * scratch fields i, tempStr and tempStrs, and partCheckIndex carries the chosen backpack kind
 * across popup callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[System.Serializable]
public class PlayerData : MonoBehaviour 
{	
	/// <summary>
	/// Set by the first Awake and used by other code and by this class itself, for example in the
	/// ERR handling of the login coroutines.
	/// </summary>
	public static PlayerData		singleTon;
	
	public bool newUser;
	
	
	//游戏配置
	public int[] 				playerStandardIpArray;
	/// <summary>
	/// The per-level lookup tables on this and the next lines are allocated and filled by
	/// GetNetDataFromWeb: PvE tables have maxLv+1 slots and PvP tables maxPvpLv+1 slots, indexed
	/// directly by level.
	/// </summary>
	public int[] 				playerBonusIpArray;
	/// <summary>
	/// Leadership cap reported by the server login ("leading"); GetCurIp() returns it as is, and
	/// CheckIpAvailible compares the team cost against it.
	/// </summary>
	public int					playerIpFromNet;
	public int[] 				playerPvpXpArray;	
	public int[] 				playerPartsMax;
	public int[] 				playerFriendsCountMax;
	public float[] 				playerUnitAttackBonusArry;
	public float[] 				playerUnitHpBonusArry;
	public float[] 				playerMoneyBonus;
	public float[] 				playerExpBonus;
	public float[]  			playerBonusFuelArray;
	/// <summary>
	/// Filled by key from the config "vip" table in GetNetConfig, so it must already be long enough
	/// for the largest key it receives.
	/// </summary>
	public int[]				playerVipExpArray;
	public VipGift[]			playerVipGiftArray;
	/////////////资源与其他数据
	
	public string 				playerUnitStr;
	/// <summary>
	/// Fallback unit and part strings used by the offline branch of ContinueLoading when
	/// PlayerPrefSec has no saved value.
	/// </summary>
	public string 				newPlayerUnitStr;	
	public string 				playerPartStr;
	public string 				newPlayerPartStr;
	public string 				levelProgressStr;
	public string				playerTimerStr;
	public string				playerSkillStr;
	public string				playerMissionProgressStr;	
	/// <summary>
	/// Battle order as indices joined by "{n}"; both load paths fall back to the same ten-index
	/// default, and commas from the server are converted to "{n}".
	/// </summary>
	public string 				playerUnitsBattleArrangeStr;	
	
	public string				playerId;
	public string				playerToken;
	/// <summary>
	/// Parsed into playerEnergy in the offline branch; LoadDateFromWeb never touches it.
	/// </summary>
	public bool					saving;
	public string				inviterId;
	
	public double				lastSaveTime;
	
	/// <summary>
	/// Last config version whose data was pulled; RefleshNetConfig skips GetNetConfig when the
	/// server version equals it, and CheckConfigAndEvent treats any difference as stale data.
	/// </summary>
	public string				webConfigVersion;
	
	/// <summary>
	/// Name of the running server activity from CheckEvent; empty means none. Update counts
	/// curEventContinue down in real seconds and clears the type at zero.
	/// </summary>
	public string				curEventType;
	public float 				curEventContinue;
	
	/// <summary>
	/// Timestamp of the last throttled version check; CheckConfigAndEvent skips checks within 1800
	/// seconds of it unless forced.
	/// </summary>
	public DateTime				lastCheckVersionTime;
	
	
	//本地玩家 无存档 数据
	public  List<UnitData> 		playerUnits = new List<UnitData> ();
	/// <summary>
	/// playerUnits and playerParts are replaced wholesale on each load, so a reference taken before
	/// a reload can point to a discarded list.
	/// </summary>
	public  List<UnitData> 		playerUnitsBackup = new List<UnitData> ();
	/// <summary>
	/// Storage-only parts; equipped parts live in each unit's myParts, and GetAllParts merges both
	/// views.
	/// </summary>
	public  List<EquipInstance>	playerParts = new List<EquipInstance>();
	
	
	//本地玩家 存档 数据
	public string				playerName;	
	/// <summary>
	/// The server fills this and the following profile values with TryParse, so a missing or
	/// non-numeric field leaves 0 instead of throwing.
	/// </summary>
	public int					playerAvatar;
	public int					playerSide;
	public int					playerLevel;
	public int					playerExp;
	public int 					playerExpToNext;
	public int 					playerPvpLevel;
	public int					playerPvpExp;
	public int 					playerVipLevel;
	public int 					playerVipExp;
	public double				playerEnergy;
	/// <summary>
	/// Starts at 100 for the offline path; LoadDateFromWeb overwrites it from "maxsp".
	/// </summary>
	public float				playerEnergyMax =100;
	public double				playerBattleEnergy;
	public float				playerBattleEnergyMax;
	public int					playerMoney;
	public int					playerGem;
	public int					guildPerk;
	public int					playerBR;
	public int					playerBRLast;	
	public int					playerSupportBR;
	public string				playerSupportUnitString;
	public string				playerTurtProgress;
	/// <summary>
	/// Three capacities indexed 0, 1 and 2, matching the part groups counted by GetPartsCurCount
	/// and the p_type values sent by ExtendBackPackAnswer.
	/// </summary>
	public int[]				playerBackPackExtend;
	/// <summary>
	/// Which backpack kind (0 to 2) the current capacity popup is about; set by
	/// ChekPartCountAvailible and read later by the listener, TryExtendBackPack and
	/// ExtendBackPackAnswer.
	/// </summary>
	public int					partCheckIndex;
	
	//本地玩家其他数据
	public int					playerPvpLader;
	public int					playerPvpScore;
	public int					playerPvpWin;
	public int					playerPvpLose;
	public int					playerXpChange;
	public int					playerBadge;
	public List<ShardSlot>		partShards = new List<ShardSlot>();
	/// <summary>
	/// Both shard collections are rebuilt from advance-equip data in GetNetConfig; LoadDateFromWeb
	/// only resets and sets counts on the slots that already exist.
	/// </summary>
	public Dictionary<string,ShardSlot>		partShardsDic=new Dictionary<string, ShardSlot>();		//可清零数据
	
	//以下用于作弊检测
	public int					moneyCheckForCheat;
	/// <summary>
	/// Only energyCheckForCheat is written in this class, by RefillFuel; the level strings below
	/// are what CheckCheat compares.
	/// </summary>
	public int					gemCheckForCheat;
	public double				energyCheckForCheat;
	
	public string				moneyStrCheckForCheat;
	public string				gemStrCheckForCheat;
	public string				energyStrCheckForCheat;
	/// <summary>
	/// Captured by CheckCheat when it starts and compared against the live levels every 1.5 real
	/// seconds.
	/// </summary>
	public string				playerLevelString;
	public string				playerPvpLevelString;
	public string				playerExpString;
	
	//本地玩家作为好友数据
	public FriendData			selfAsFriend= new FriendData();
	
	public static bool			nothingChange = true;
	
	/// <summary>
	/// Stack of objects that handle the Escape key; Update sends OnClick to the newest entry.
	/// </summary>
	public List<GameObject>		backList = new List<GameObject>();
	
	public string				dropThisItemToParts;
	
	
	//运行时需要 
	public static int[]			extendPrice;
	/// <summary>
	/// Three prices and three slot counts per backpack kind, parsed from comma-separated config
	/// strings in GetNetConfig; LoadDateFromWeb can replace the prices with the player's own
	/// "next_pkg_cost".
	/// </summary>
	public static int[]			extendSize;
	
	public List<ColorMask>		ColorList = new List<ColorMask>();	
	/// <summary>
	/// Colour masks keyed by server id, rebuilt by IntiColors; LoadDateFromWeb assigns "c1" to
	/// units that have no mask.
	/// </summary>
	public Dictionary<string, ColorMask>		ColorDic = new Dictionary<string, ColorMask>();
	
	public static int			halfFuelAmount;
	public static int			fuelAmount;
	public static int			halfFuelPrice;
	public static int			fuelPrice;
	
	public static int			levelEnergyBonus;
	
	public static bool			newsEnable;
	
	public static bool			needCheckPurchase;
	
	/// <summary>
	/// Shared scratch counters and buffers. Most loops here use field i, so a method that loops on
	/// i must not call another method that also loops on i inside that loop.
	/// </summary>
	int i;
	int j;
	string tempStr;
	string[] tempStrs;
	string[] tempStrs2;
	
	int addFuelGemCount;
	
	/// <summary>
	/// Stops a second ContinueLoading from starting while the first is inside RefleshNetConfig; it
	/// is released before the login request.
	/// </summary>
	bool	yieldLock= false;
	
	/// <summary>
	/// True when no config pull is running. RefleshNetConfig clears it on entry, GetNetConfig loops
	/// until it becomes true again, and a second RefleshNetConfig exits at once while it is false.
	/// </summary>
	public static bool		webConfigReady=true;
	
	
	/// <summary>
	/// Keeps the first instance alive across scene loads and destroys any later copy, so
	/// scene-placed duplicates do not replace the loaded data.
	/// </summary>
	public void Awake()
	{
		if(!singleTon)
		{
			singleTon = this;

			DontDestroyOnLoad(gameObject);
		}
		else if(singleTon != this)
		 	Destroy(gameObject);
	}
	
	// Use this for initialization
	public void Start () 
	{
	
	}
	
	// Update is called once per frame
	public void Update () 
	{
		
		// Escape acts as a back button; the checks below suppress it during a popup whose object
		// name contains "Ass", the tutorial, scene loading, or on the main game scene with nothing
		// to go back to.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			bool doBack = true;
			
			if(PopupManager.IsDisplaying() && PopupManager.singleTon.curDisPlayObj && PopupManager.singleTon.curDisPlayObj.name.Contains("Ass"))
			{
				doBack = false;
			}
			else if(TurtManager.displaying)
			{
				doBack = false;
			}
			else if(ApplicationLoader.loading)
			{
				doBack = false;
			}
			else if(Application.loadedLevelName.Contains("MainGame") && backList.Count==0)
			{
				doBack = false;
			}
			
			
			if(doBack)
			{
				// The newest back entry wins. If it has been destroyed Unity compares it to null,
				// and the app exits only when no popup is showing.
				if(backList.Count>0 && backList[backList.Count-1])
				{
					backList[backList.Count-1].SendMessage("OnClick");
				}
				else if(!PopupManager.IsDisplaying())
				{
					UCGameBinding.Exit();
				}
			}
		}
		
		if(curEventType!=string.Empty)
		{
			// Uses real time so the event countdown keeps running when game time is scaled or
			// paused.
			curEventContinue -= Timer.deltaRealTime;
			if(curEventContinue<=0)
			{
				curEventType=string.Empty;
			}
		}
	}
	
	
	/// <summary>
	/// Popup callback: quits only when the clicked label equals the localized "_Yes" text.
	/// </summary>
	public void QuitAnswer(string str)
	{
		if(str==LocLang.GetLocString("_Yes"))
		{
			Application.Quit();
		}
		
	}
	
	
	public void AddToBackList(GameObject obj)
	{
		backList.Add(obj);
	}
	
	
	
	/// <summary>
	/// Removes the first matching entry; unknown objects are ignored.
	/// </summary>
	public void RemoveFromBackList(GameObject obj)
	{
		if(backList.Contains(obj))
			backList.Remove(obj);
	}
	
	/// <summary>
	/// Startup coroutine. It refreshes web config under a busy popup, requires a device id, then
	/// loads the profile from the server login when forceOL is set, or from local PlayerPrefSec
	/// otherwise. Both branches end by calling GameStart.singleTon.ContinueLoading.
	/// </summary>
	public IEnumerator ContinueLoading()
	{
		if(yieldLock)
			yield break;
		yieldLock = true;
		
		
		
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallAsshole(string.Empty);
		yield return StartCoroutine(RefleshNetConfig());	
		PopupManager.CancelAsshole();
		
		
		yieldLock = false;
		// Without a device id there is no login key, so loading stops at an error popup.
		if(GlobalOption.playerUdid==string.Empty || string.IsNullOrEmpty(GlobalOption.playerUdid))
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Net_LoginError"),"OK");
			yield break;
		}
		
		if(GlobalOption.forceOL)
		{				
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallAsshole(string.Empty);
			WWWForm form = new WWWForm();
			// The login key is the selected server key and the device id joined by an underscore.
			form.AddField("udid", GlobalOption.selectServer.key+"_"+GlobalOption.playerUdid);
			form.AddField("device", SystemInfo.deviceModel);
			form.AddField("os", SystemInfo.operatingSystem);
			form.AddField("v", GlobalOption.playerVersion);
			Hashtable hashtable = form.headers;
			byte[] rawData = form.data;
			hashtable["enctype"] = "multipart/form-data";
			
					WWW w = new WWW(GlobalOption.serviceSecAd+"user/login/",rawData,hashtable);
					yield return w;
					PopupManager.CancelAsshole();
					if(!string.IsNullOrEmpty(w.error))
					{
						print( w.error );
						
						// ConnectFail is the popup callback, and it restarts this whole coroutine,
						// so the Retry button repeats the config refresh and the login.
						PopupManager.SetCallBack(gameObject,"ConnectFail");
					PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Net_ConnectFail"),LocLang.GetLocString("_Retry"));
				
						yield break;
					}
					Hashtable hash = JSON.ParseJSON(w.text);
					
					//处理服务器返回错误码
					if(hash.Contains("ERR"))
					{
						string errStr = hash["ERR"] as string;
						if(!string.IsNullOrEmpty(errStr))
						{
							singleTon.ServerMsg(errStr);
							yield break;
						}
					}
					//处理服务器返回公告
					if(hash.Contains("MSG"))
					{
						string msgStr = hash["MSG"] as string;
						if(!string.IsNullOrEmpty(msgStr))
						{
							singleTon.ServerGentleMsg(msgStr);
						}
					}
					//检查版本
					if(hash.ContainsKey("v"))
					{
						VersionSuck();
						yield break;
					}
					//查看是否新玩家
					if(hash.ContainsKey("new_user"))
					{
						// new_user counts as true when its string contains "true"; a missing key
						// means an existing player.
						if((hash["new_user"] as string).Contains("true"))
							newUser=true;
						else
							newUser=false;
					}
					else
						newUser=false;
					
					//对于新玩家
					if(newUser)
					{
					}
					//老玩家则载入
					else
					{
						// New players skip the profile load and go straight to the rest of
						// loading; returning players stop here if LoadDateFromWeb rejects the
						// data.
						if(!LoadDateFromWeb(hash))
						{
							yield break;
						}
					}	
			GameStart.singleTon.ContinueLoading();   
		}
		else
		{
			// Offline path: each value has a default for a first run, and an empty saved name also
			// becomes "NoName".
			playerName = PlayerPrefSec.GetString("playerName", "NoName");
			if(playerName=="")
				playerName = "NoName";
			
			playerSide = PlayerPrefSec.GetInt("playerSide", 1);
			playerAvatar = PlayerPrefSec.GetInt("playerAvatar", 0);
			
			GlobalOption.playerFaction = playerSide;
			
			playerLevel = PlayerPrefSec.GetInt("playerLevel", 1);
			playerExp = PlayerPrefSec.GetInt ("playerExp");
			
			playerPvpLevel = PlayerPrefSec.GetInt("playerPvpLevel", 1);
			playerPvpExp = PlayerPrefSec.GetInt ("playerPvpExp");
		
			playerEnergy =PlayerPrefSec.GetFloat("playerEnergy", 100);
			playerMoney = PlayerPrefSec.GetInt ("playerMoney");
			playerGem = PlayerPrefSec.GetInt ("playerGem");
			playerUnitStr = PlayerPrefSec.GetString ("playerUnits", newPlayerUnitStr);
			playerPartStr = PlayerPrefSec.GetString ("playerParts", newPlayerPartStr);
			levelProgressStr = PlayerPrefSec.GetString ("levelProgressStr","0");
			playerTimerStr = PlayerPrefSec.GetString ("playerTimerStr");
			playerSkillStr = PlayerPrefSec.GetString ("playerSkillStr");
			playerMissionProgressStr = PlayerPrefSec.GetString ("playerMissionProgressStr");
			playerUnitsBattleArrangeStr =PlayerPrefSec.GetString("playerUnitsBattleArrangeStr","0{n}1{n}2{n}3{n}5{n}6{n}7{n}8{n}9{n}4");
			playerTurtProgress = PlayerPrefSec.GetString("playerTurtProgress",string.Empty);
			
			
			// Import order follows the string formats: parts, then units, then level, timer,
			// skill, mission and tutorial state from their saved strings.
			playerParts = RandomEquipManager.ImportEquips(playerPartStr);
			playerUnits = ImportUnits (playerUnitStr);
			LevelManager.singleTon.ImportLevelProgress(levelProgressStr);
			Timer.singleTon.ImportTimeData(playerTimerStr);
			SupportManager.singleTon.ImportData(playerSkillStr);
			MissionManager.singleTon.ImportMissionsProg(playerMissionProgressStr);
			TurtManager.singleTon.SetProgress(playerTurtProgress);
			
			// Started from the IEnumerator, not by name; LoadDateFromWeb later stops and restarts
			// it by name.
			StartCoroutine(CheckCheat());
		
			GameStart.singleTon.ContinueLoading();
		}
	}
	
	/// <summary>
	/// Copies a login response into the profile and into many managers, and returns false when the
	/// version is rejected or the player is banned. Most numeric fields use TryParse and fall back
	/// to 0, but several use Parse and throw on missing or malformed values.
	/// </summary>
	public bool LoadDateFromWeb(Hashtable hash)
	{
		//删除所有WARNING
		WarningManager.ClearAll();
		
		StopCoroutine("CheckCheat");
		
		//检查服务器版本和本地是否一致
		if(hash.ContainsKey("v"))
		{
			VersionSuck();
			return false;
		}
		else
		{
			// Server time is synced first because later timers and cooldowns are read relative to
			// it.
			Timer.singleTon.GetServerTime(hash["time"] as string);
			
			playerId = hash["uid"] as string;
			playerToken = hash["token"] as string;
			
			//按服务器封停登录的玩家
			string playable = hash["playable"] as string; 
			// playable "2" means a ban: a popup whose callback PlayerBanned quits the app.
			if(playable=="2")
			{
				PopupManager.SetCallBack(gameObject,"PlayerBanned");
				PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Net_Banned"),"OK");
				return false;
			}
			
			playerName = hash["nickname"] as string;
			int.TryParse(hash["element"] as string,out playerAvatar);
			int.TryParse(hash["job"] as string,out playerSide);
			
			GlobalOption.playerFaction = playerSide;
			
			int.TryParse(hash["level"] as string,out playerLevel);
			int.TryParse(hash["exp"] as string,out playerExp);
			int.TryParse(hash["upexp"] as string,out playerExpToNext);
			
			
			int.TryParse(hash["pvp_level"] as string,out playerPvpLevel);
			int.TryParse(hash["pvp_exp"] as string,out playerPvpExp);
			
			double.TryParse(hash["sp"] as string, out playerEnergy);
			float.TryParse(hash["maxsp"] as string, out playerEnergyMax);
			double.TryParse(hash["bp"] as string, out playerBattleEnergy);
			float.TryParse(hash["maxbp"] as string, out playerBattleEnergyMax);
			
			int.TryParse(hash["money"] as string, out playerMoney);
			
			int.TryParse(hash["gem"] as string, out playerGem);
			
			int.TryParse(hash["badge"] as string, out playerBadge);
			
			playerBackPackExtend = new int[3];
			// pkg_size is a three-element array matching backpack kinds 0 to 2; a shorter array
			// throws here.
			int.TryParse(( hash["pkg_size"] as UnityScript.Lang.Array )[0] as string,out playerBackPackExtend[0]);
			int.TryParse(( hash["pkg_size"] as UnityScript.Lang.Array )[1] as string,out playerBackPackExtend[1]);
			int.TryParse(( hash["pkg_size"] as UnityScript.Lang.Array )[2] as string,out playerBackPackExtend[2]);
			
			int.TryParse(hash["leading"] as string, out playerIpFromNet);
			int.TryParse(hash["vip"] as string, out playerVipLevel);
			int.TryParse(hash["vipexp"] as string, out playerVipExp);
			int.TryParse(hash["pow"] as string, out playerBR);
			
			
			inviterId = hash["invite_id"] as string;
	
			
			//获得pvp信息
			int.TryParse( (hash["elo"] as UnityScript.Lang.Array) [0] as string, out playerPvpLader);
			int.TryParse( (hash["elo"] as UnityScript.Lang.Array) [1] as string, out playerPvpScore);
			int.TryParse( hash["total_win"] as string, out playerPvpWin);
			int.TryParse( hash["total_lose"] as string, out playerPvpLose);
			
			float.TryParse( hash["pvp_cd"] as string, out Timer.singleTon.pvpCd);
			// A running PvP cooldown is lengthened by 3 seconds locally; 0 stays 0.
			if(Timer.singleTon.pvpCd>0)
				Timer.singleTon.pvpCd+=3;
			
			//获得免费戏情况
			double.TryParse(hash["free_war"] as string,out Timer.freewar);

			//初始化按钮红点显示
			if(hash.Contains("gift"))
				if((hash["gift"] as string).Contains("true"))
				GiftManager.haveGift=true;
			if(hash.Contains("newboss") && (hash["newboss"] as string).Contains("true"))
				PveEventManager.haveNewBoss=true;
			
		
			if(hash.Contains("drawn_num"))
				if(int.Parse(hash["drawn_num"] as string)==0 ||int.Parse(hash["drawn_num"] as string)==1)
				BlackMarketManager.equipHaveFirstDraw[2]=1-int.Parse(hash["drawn_num"] as string);
					
			if(hash.Contains("has_drawn9") && (hash["has_drawn9"] as string).Contains("false") )
				BlackMarketManager.equipHaveFirstDraw[3]=1;

			// Inventory and units are rebuilt only on the Start, Menu and PlayerCreat scenes;
			// resuming elsewhere keeps the lists already in memory.
			if(Application.loadedLevelName=="Start" ||Application.loadedLevelName=="Menu" ||Application.loadedLevelName=="PlayerCreat" )
			{
				playerParts=RandomEquipManager.ImportEquips(hash["package"] as Hashtable);
				
				playerParts.AddRange(RandomEquipManager.ImportEquips(hash["tpkg"] as Hashtable));
				
				// Reads 12 unit slots keyed "0" to "11" and links them to the parts just imported,
				// so parts must be loaded first.
				playerUnits=ImportUnits(hash["tanks"] as Hashtable,playerParts, 12);
				for(i=0;i<playerUnits.Count;i++)
					if(playerUnits[i] != null && playerUnits[i].GetColorMask()==null && ColorDic.ContainsKey("c1"))
					{
						playerUnits[i].SetColorMask(ColorDic["c1"]);
					}
			}
			
			
			
			// Counts are reset before the two shard tables are applied, so shards absent from both
			// end at zero.
			ClearShardCount();
			SetShardsCount(hash["chips"] as Hashtable);
			SetShardsCount(hash["tchips"] as Hashtable);
			
			
			
			
			LevelManager.singleTon.ImportLevelProgressWithWebData(hash["tollgate"] as Hashtable);
			// Parse rather than TryParse: a missing or non-numeric mopup_cd throws out of this
			// method.
			LevelManager.swipeTimeLeft=double.Parse(hash["mopup_cd"] as string);
			
			SupportManager.singleTon.ImportDataFromWeb(hash["skills"] as Hashtable);
			playerMissionProgressStr=hash["sub_task_progress"] as string;
			playerUnitsBattleArrangeStr=hash["formation"] as string;
			
			// A formation such as "0,1,2" becomes "0{n}1{n}2"; an empty one falls back to the
			// default order.
			if(string.IsNullOrEmpty(playerUnitsBattleArrangeStr))
				playerUnitsBattleArrangeStr = "0{n}1{n}2{n}3{n}5{n}6{n}7{n}8{n}9{n}4";
			else 
				playerUnitsBattleArrangeStr = playerUnitsBattleArrangeStr.Replace(",", "{n}");			
			
			
			playerTurtProgress=hash["tutorial"] as string;
			TurtManager.singleTon.SetProgress(playerTurtProgress);
			
			
			// The literal text "null" in these saved strings is treated as empty.
			if(playerUnitStr=="null") 
				playerUnitStr=string.Empty;
			if(playerPartStr=="null") 
				playerPartStr=string.Empty;
			if(levelProgressStr=="null") 
				levelProgressStr=string.Empty;
			if(playerSkillStr=="null") 
				playerSkillStr=string.Empty;
			
			
			
			
			StaticUIManager.singleTon.IntiGiftDataFromWeb(hash["dailyaward"] as Hashtable);
			
			double.TryParse(hash["freelucky"] as string,out Timer.singleTon.freegacha);
			// The presence of the "rechg" key alone triggers the thank-you popup; its value is not
			// read.
			if(hash.Contains("rechg"))
			{
				PopupManager.SetCallBack(null,string.Empty);
				PopupManager.CallPopupOneButton(LocLang.GetLocString(""),LocLang.GetLocString("Iap_ThankYouInfo"),"OK");
			}
			
			
			if(hash.Contains("props"))
			{
				ItemManager.singleTon.SetItemsCount(hash["props"] as Hashtable,true);
			}
			
			if(hash.Contains("buff"))
			{
				Timer.singleTon.SetBuffs(hash["buff"] as Hashtable,true);
			}
			
			if(hash.Contains("munitions"))
			{
				ShopManager.singleTon.SetAmmItemBrought(hash["munitions"] as Hashtable,true);
			}
			
			
			
			if(hash.Contains("continuum"))
			{
				QianDaoJiangLiMessage.continuum = hash["continuum"] as UnityScript.Lang.Array;
			}
			QianDaoJiangLiMessage.singleTon.RedPoidShow();
			
			
			if(hash.Contains("lvup_recv"))
			{
				ChongJiJiangLiMessage.received=hash["lvup_recv"] as UnityScript.Lang.Array;
				ChongJiJiangLiMessage.ClearTemp();
			}
			ChongJiJiangLiMessage.singleTon.RedPoidShow();
			
			
			
			
			
			if(hash.Contains("marshal_status"))
			{
				GrowthPlanMessager.marshal_status=hash["marshal_status"] as string;
				GrowthPlanMessager.marshal_recv=hash["marshal"] as UnityScript.Lang.Array;
			}
			
			
			
			// A guild id joins the union chat only when it is non-empty; with no "gid" key the
			// player leaves chat and the union data is reset.
			if(hash.Contains("gid"))
			{
				PlayerUnionData.singleTon.playerUnionId = hash["gid"] as string;
				if(!string.IsNullOrEmpty(PlayerUnionData.singleTon.playerUnionId))
					ChatManager.JoinUnion();	
				
				if(hash.Contains("dkp"))
					PlayerUnionData.singleTon.playerUnionDkp = int.Parse(hash["dkp"] as string);
				
				if(hash.Contains("maxdkp"))
					PlayerUnionData.singleTon.playerUnionTotalDkp = int.Parse(hash["maxdkp"] as string);
				
				if(hash.Contains("office"))
					PlayerUnionData.singleTon.playerUnionOffice = hash["office"] as string;
				
				if(hash.Contains("alms"))
					PlayerUnionData.singleTon.playerUnionAlmsCD = double.Parse(hash["alms"] as string);
				
				if(hash.Contains("alms_id"))
					PlayerUnionData.singleTon.playerUnionAlmsID = int.Parse(hash["alms_id"] as string);
				
				if(hash.Contains("supply"))
					PlayerUnionData.singleTon.playerUnionSupplyCD = double.Parse(hash["supply"] as string);
				
				if(hash.Contains("gname"))
					PlayerUnionData.singleTon.playerUnionName = hash["gname"] as string;
			}
			else
			{
				ChatManager.LeaveUnion();
				PlayerUnionData.singleTon.ResetUnionData();
			}
				
			
			if(hash.Contains("joincd"))
				double.TryParse(hash["joincd"] as string, out PlayerUnionData.singleTon.playerUnionJoinCD);
				
			if(hash.Contains("daily_sp"))
			{
				// The daily_sp warning takes its float from the first element of the array.
				WarningManager.AddWarning("daily_sp","",0,float.Parse((hash["daily_sp"] as UnityScript.Lang.Array)[0] as string),"");
			}
			
			if(hash.Contains("escort"))
			{
				// The escort warning is added when either of the first two counters is above zero.
				if(int.Parse((hash["escort"] as UnityScript.Lang.Array)[0] as string)>0
				||int.Parse((hash["escort"] as UnityScript.Lang.Array)[1] as string)>0)
				WarningManager.AddWarning("escort","",25,0,"");
			}

			if(hash.Contains("tax"))
			{
				WarningManager.AddWarning("tax","",12,float.Parse(hash["tax"] as string),"");
			}

			if(hash.Contains("task") && (hash["task"] as string).Contains("true"))
			{
			WarningManager.AddWarning("MissionManager","",0,0,"MissionManager");
			}
			
			if(hash.Contains("has_frd_apply") && (hash["has_frd_apply"] as string).Contains("true"))
			{
				WarningManager.AddWarning("friend","",0,0,"");
			}
			if(hash.Contains("gapply") && (hash["gapply"] as string).Contains("true"))
			{
				WarningManager.AddWarning("gapply","",0,0,"");
			}
			if(hash.Contains("new_msg") && (hash["new_msg"] as string).Contains("true"))
			{
				WarningManager.AddWarning("new_msg","",0,0,"");
			}
			
			// The player-specific prices replace the config prices from GetNetConfig; without the
			// key the config prices stay in effect.
			if(hash.ContainsKey("next_pkg_cost"))
			{
				extendPrice = new int[3];
				extendPrice[0] = int.Parse((hash["next_pkg_cost"] as UnityScript.Lang.Array)[0] as string);
				extendPrice[1] = int.Parse((hash["next_pkg_cost"] as UnityScript.Lang.Array)[1] as string);
				extendPrice[2] = int.Parse((hash["next_pkg_cost"] as UnityScript.Lang.Array)[2] as string);
			}
			else
				Debug.Log("mia");
			
			
			
			
			
			
			// Called after all warnings above are added, following ClearAll at the start of the
			// method.
			WarningManager.singleTon.dayPass();
			
			/////////////环形活动检查
			
			if(hash.Contains("consume_actv") && hash["consume_actv"].GetType() == typeof(Hashtable) )
			{
				HappeningsManager.consume_actv=hash["consume_actv"] as Hashtable;
				ConsumeActivityManager.ClearTemp();
			}
			else
				HappeningsManager.consume_actv = null;
			
			if(hash.Contains("lmt_gift") && hash["lmt_gift"].GetType() == typeof(Hashtable) )
			{
				LimitedAwardManager.Limited_lmt_gift=hash["lmt_gift"] as Hashtable;
				LimitedAwardManager.ClearTemp();
			}
			else
				LimitedAwardManager.Limited_lmt_gift = null;
			
			
				
			if (hash.Contains("month_card"))
				MonthCardsManager.month_card = hash["month_card"] as UnityScript.Lang.Array;

			// Restarted by name so that the name-based StopCoroutine at the top of this method can
			// stop it on the next reload.
			StartCoroutine("CheckCheat");
			return true;
		}
	}
	
	/// <summary>
	/// Shows the connection-failure popup without leaving the scene.
	/// </summary>
	public void NetSuck()
	{	
		NetSuck(false);
	}
	
	/// <summary>
	/// With needToStart, coroutines stop first so that the Start-scene load started next is not
	/// cancelled with them.
	/// </summary>
	public void NetSuck(bool needToStart)
	{
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Net_ConnectFail"),LocLang.GetLocString("_Retry"));
		if(needToStart)
		{
			StopAllCoroutines();
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Start"));
		}
	}
	
	/// <summary>
	/// Unlike NetSuck, the default here returns to the Start scene.
	/// </summary>
	public void DataSuck()
	{
		DataSuck(true);
		
	}
	
	public void DataSuck(bool needToStart)
	{
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Net_DataError"),LocLang.GetLocString("_Retry"));
		if(needToStart)
		{
		StopAllCoroutines();
		StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Start"));
		}
	}
	
	
	/// <summary>
	/// The popup callback VersionSuckCb quits whatever button is pressed.
	/// </summary>
	public void VersionSuck()
	{	
			PopupManager.SetCallBack(gameObject,"VersionSuckCb");
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Net_VersionLow"),"OK");
	}
	
	public void VersionSuckCb(string str)
	{
			Application.Quit();
	}
	
	
	
	/// <summary>
	/// A server error ends every coroutine on this object and, unless already there, returns to the
	/// Start scene.
	/// </summary>
	public void ServerMsg(string info)
	{
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,info,"OK");
		StopAllCoroutines();
		if(Application.loadedLevelName!="Start")
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Start"));
	}
	
	/// <summary>
	/// Shows the notice without interrupting the current flow.
	/// </summary>
	public void ServerGentleMsg(string info)
	{
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,info,"OK");
	}
	
	
	
	
	public void Logout()
	{
		StopAllCoroutines();
		StartCoroutine(ApplicationLoader.singleTon.LoadLevel("Start"));
	}
	
	
	
	public void ConnectFail(string result)
	{
		StartCoroutine(ContinueLoading());
	}
	
	public void PlayerBanned(string result)
	{
		Application.Quit();
	}
	
	
	/// <summary>
	/// Every scene load except Start runs a throttled config and event check.
	/// </summary>
	public void OnLevelWasLoaded(int loadedLevel)
	{
		if(Application.loadedLevelName=="Start")
		{
			return;
		}
		StartCoroutine(CheckConfigAndEvent(false));
	}
	
	
	
	/// <summary>
	/// On resume (bol false), outside the Start, PlayerCreat and donghua scenes and not during the
	/// tutorial or a load, this logs in again and reloads the profile, then forces a config check.
	/// Network or load failures return to Start via NetSuck(true).
	/// </summary>
	public IEnumerator OnApplicationPause(bool bol)
	{
		if(Application.loadedLevelName=="donghua" ||Application.loadedLevelName=="Start")
			yield break;
		
		if(bol)
		{
		}
		else
		{
		
		if( !( Application.loadedLevelName=="Start"
		      ||Application.loadedLevelName=="PlayerCreat"
		      || Application.loadedLevelName == "donghua"
		        || TurtManager.displaying || ApplicationLoader.loading) )
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallAsshole(LocLang.GetLocString("Net_Connecting"));
			
			WWWForm form = new WWWForm();
			form.AddField("udid", GlobalOption.selectServer.key+"_"+GlobalOption.playerUdid);
			form.AddField("device", SystemInfo.deviceModel);
			form.AddField("os", SystemInfo.operatingSystem);
			form.AddField("v", GlobalOption.playerVersion);
			Hashtable hashtable = form.headers;
			byte[] rawData = form.data;
			hashtable["enctype"] = "multipart/form-data";
			
					WWW w = new WWW(GlobalOption.serviceSecAd+"user/login/",rawData,hashtable);
					
					yield return w;
					PopupManager.CancelAsshole();
					if(!string.IsNullOrEmpty(w.error))
					{
						print( w.error );
						
						// Unlike ContinueLoading, a failed resume login offers no retry in place;
						// it sends the player back to the Start scene.
						NetSuck(true);
						
					
					
						yield break;
					}
					Hashtable hash = JSON.ParseJSON(w.text);
					
					//处理服务器返回错误码
					if(hash.Contains("ERR"))
					{
						string errStr = hash["ERR"] as string;
						if(!string.IsNullOrEmpty(errStr))
						{
							singleTon.ServerMsg(errStr);
							yield break;
						}
					}
					//处理服务器返回公告
					if(hash.Contains("MSG"))
					{
						string msgStr = hash["MSG"] as string;
						if(!string.IsNullOrEmpty(msgStr))
						{
							singleTon.ServerGentleMsg(msgStr);
						}
					}
					//检查版本
					if(hash.ContainsKey("v"))
					{
						VersionSuck();
						yield break;
					}
					//载入数据
					if(!LoadDateFromWeb(hash))
					{
						NetSuck(true);
						
						yield break;
					}
					StartCoroutine(CheckConfigAndEvent(true));
				
				}
		}	
		
	}
	
	
	/// <summary>
	/// Fetches the config version until it succeeds, retrying once per real second. It pulls the
	/// full config only when the version differs from webConfigVersion, then initialises gacha and
	/// checks events. The system time request runs alongside and is not awaited.
	/// </summary>
	public IEnumerator RefleshNetConfig()
	{
		
		if(! webConfigReady)
			yield break;
		

		StartCoroutine(GetSysTime());
		// Must be false before GetNetConfig runs, because that coroutine loops only while the flag
		// is false.
		webConfigReady = false;
		
		//检查version
		string curVersion = null;
		bool gotVersion=false;
		
		while(!gotVersion)
		{
			// A random query value makes each request URL differ.
			WWW w = new WWW(GlobalOption.serviceAd + "sys/config/version/?meow="+UnityEngine.Random.Range(0,999999));
			yield return w;
			if(string.IsNullOrEmpty(w.error))
			{
				Hashtable hash = JSON.ParseJSON(w.text);
				curVersion  = hash["version"] as string;
				gotVersion = true;
				break;
			}
			else
			{
				Debug.Log("Get config version error: "+w.error);
				yield return StartCoroutine(Timer.singleTon.WaitForRealSeconds(1.0f));
			}
		}
		yield return null;
		
		if(curVersion==webConfigVersion)
		{
		}
		else
		{
			webConfigVersion = curVersion;
			yield return StartCoroutine(GetNetConfig());
		}
		yield return StartCoroutine(GachaManager.singleTon.Inti());
		yield return StartCoroutine(CheckEvent());
		webConfigReady = true;
	}
	
	/// <summary>
	/// Skipped if the last check was under 1800 seconds ago, unless forced. A version change or a
	/// network error sends the player back to Start through DataSuck; otherwise the event state is
	/// refreshed.
	/// </summary>
	public IEnumerator CheckConfigAndEvent(bool force)
	{
		if((System.DateTime.Now - lastCheckVersionTime).TotalSeconds < 1800 && ! force)
		yield break;

		lastCheckVersionTime = System.DateTime.Now;
		WWW w = new WWW(GlobalOption.serviceAd + "sys/config/version/");
		yield return w;
		if(string.IsNullOrEmpty(w.error))
		{			
			Hashtable hash = JSON.ParseJSON(w.text);
			string curVersion  = hash["version"] as string;
						
			if(webConfigVersion!= curVersion)
			{
				Debug.Log("Version Renew "+webConfigVersion+" vs "+curVersion);
				DataSuck();
				yield break;
			}
		}
		else
		{
			Debug.Log("Net Error Relogin");
			DataSuck();
			yield break;
		}
		
		StartCoroutine(CheckEvent());
	}
	
	/// <summary>
	/// Reads the current activity; its duration comes from element 1 of the "time" array and is
	/// counted down in Update. A failed request clears the activity.
	/// </summary>
	public IEnumerator CheckEvent()
	{
		WWW w = new WWW(GlobalOption.serviceAd + "sys/activity/stat/");
		yield return w;
		if(string.IsNullOrEmpty(w.error))
		{
			Hashtable hash = JSON.ParseJSON(w.text);
			if(hash.ContainsKey("actv"))
			{	
				curEventType=hash["actv"] as string;
			}
			else
				curEventType= string.Empty;
			
			if(curEventType != string.Empty && hash.ContainsKey("time"))
			{
				float.TryParse((hash["time"] as UnityScript.Lang.Array)[1] as string,out curEventContinue);
			}
		}
		else
		{	curEventType= string.Empty;
		}
	
	}
	
	public IEnumerator GetNotice()
	{
		if(Application.platform == RuntimePlatform.WP8Player)
		{
			yield break;
		}
		
		// The counter starts at 5 and is decremented and saved before the webview opens, then
		// deleted 10 seconds later. If the app dies in between, the next launch reads 4, returns
		// early and never reaches the deletion, so the notice stays off from then on.
		int WebviewCrush =   PlayerPrefs.GetInt("WebviewCrush",5);
		
		PlayerPrefs.SetInt("WebviewCrush", WebviewCrush-1);
		PlayerPrefs.Save();
		
		if(WebviewCrush!=5)
			yield break;
			
		 if(newsEnable)
		{
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				{
					PopupManager.SetCallBack(null,string.Empty);
					PopupManager.CallWebview(GlobalOption.noticeAd,"OK");
				}
				else
				{
					Application.OpenURL(GlobalOption.noticeAd);
				}
		}
		yield return new WaitForSeconds(10);
		if(PlayerPrefs.HasKey("WebviewCrush"))
			PlayerPrefs.DeleteKey("WebviewCrush");
		
	}
	
	/// <summary>
	/// Retries until the config parses, waiting 1 second after a parse failure and 4 seconds after
	/// a network error. Any missing key or bad number inside the try block throws, clears
	/// webConfigReady and causes a retry; a server ERR ends the coroutine with the flag still
	/// false.
	/// </summary>
	public IEnumerator GetNetConfig()
	{
		while(!webConfigReady)
		{
			float retryTime = 0;
			
			WWWForm form = new WWWForm();
			// The form is built but the request below is a plain GET without it.
			form.AddField("v", GlobalOption.playerVersion);	
			
			WWW w = new WWW(GlobalOption.serviceAd + "sys/config/pull/");
			yield return w;
		
			
			if(string.IsNullOrEmpty(w.error))
			{
		
				try
				{
				Hashtable hash = JSON.ParseJSON(w.text);

				//处理服务器返回错误码
				if(hash.Contains("ERR"))
				{
					string errStr = hash["ERR"] as string;
					if(!string.IsNullOrEmpty(errStr))
					{
						singleTon.ServerMsg(errStr);
						yield break;
					}
				}
				//处理服务器返回公告
				if(hash.Contains("MSG"))
				{
					string msgStr = hash["MSG"] as string;
					if(!string.IsNullOrEmpty(msgStr))
					{
						singleTon.ServerGentleMsg(msgStr);
					}
				}
				
				// Level tables are sized from base maxlv and max_pvp_lv before they are filled.
				GetNetDataFromWeb(hash["level"] as Hashtable, int.Parse((hash["base"] as Hashtable)["maxlv"] as string), int.Parse((hash["base"] as Hashtable)["max_pvp_lv"] as string));
				
				LevelManager.mopup_gem =  int.Parse((hash["base"] as Hashtable)["mopup_gem"] as string);
				LevelManager.tg_sp_cost = int.Parse((hash["base"] as Hashtable)["tg_sp_cost"] as string);
				LevelManager.tg_pve_gem = int.Parse((hash["base"] as Hashtable)["tg_pve_gem"] as string);
				LevelManager.tg_mopup_cd = int.Parse((hash["base"] as Hashtable)["tg_mopup_cd"] as string);
				
				LevelManager.singleTon.IntiCampainDataFromWeb(hash["stage"] as Hashtable);
				
				LevelManager.singleTon.IntiLevelDataFromWeb(hash["tollgate"] as Hashtable );
				
				LevelManager.singleTon.IntiRaidCampainDataFromWeb(hash["instance"] as Hashtable); 
				
				
				
				
				LevelManager.eventCost = int.Parse((hash["base"] as Hashtable)["boss_sp_cost"] as string);
				LevelManager.singleTon.IntiEventData(hash["boss"] as Hashtable);
				
				LevelManager.singleTon.IntiPvpEventData(hash["pvp_actv"] as Hashtable);

				LevelManager.singleTon.IntiPvRobotEventData(hash["robot_actv"] as Hashtable);
				
				BlackMarketManager.equipPrice[0] = int.Parse((hash["base"] as Hashtable)["draw_mny1"] as string);
				BlackMarketManager.equipPrice[1] = int.Parse((hash["base"] as Hashtable)["draw_mny9"] as string);
				BlackMarketManager.equipPrice[2] = int.Parse((hash["base"] as Hashtable)["draw_gem1"] as string);
				BlackMarketManager.equipPrice[3] = int.Parse((hash["base"] as Hashtable)["draw_gem9"] as string);

				SupportManager.singleTon.IntiFromWeb(hash["skill"] as Hashtable );
				SupportManager.cantUpgradeCd = float.Parse((hash["base"] as Hashtable)["sk_lvup_allow"] as string);
				SupportManager.cleanCdPrice = int.Parse((hash["base"] as Hashtable)["clear_upcd"] as string);

				MysShopUIManager.refleshCost = int.Parse((hash["base"] as Hashtable)["mshop_gem"] as string);
				
				
				// Defaults to 5 when the server omits sk_clear_cd_gem.
				if((hash["base"] as Hashtable).ContainsKey("sk_clear_cd_gem"))
				SupportManager.cleanSkillCdPrice = int.Parse((hash["base"] as Hashtable)["sk_clear_cd_gem"] as string);
				else
				SupportManager.cleanSkillCdPrice = 5;
				
				
				//客服更改
				if((hash["base"] as Hashtable).ContainsKey("service_info"))
				KefuNumber.info = (hash["base"] as Hashtable)["service_info"] as string;
				
				extendPrice = new int[3];
				// ext_pkg_gem and ext_pkg_size are "a,b,c" strings giving one value per backpack
				// kind; fewer than three entries throw and cause a retry.
				tempStrs=Regex.Split((hash["base"] as Hashtable)["ext_pkg_gem"] as string, ",", RegexOptions.IgnoreCase);
				extendPrice[0]=int.Parse(tempStrs[0]);extendPrice[1]=int.Parse(tempStrs[1]);extendPrice[2]=int.Parse(tempStrs[2]);
				extendSize = new int[3];
				tempStrs=Regex.Split((hash["base"] as Hashtable)["ext_pkg_size"] as string, ",", RegexOptions.IgnoreCase);
				extendSize[0]=int.Parse(tempStrs[0]);extendSize[1]=int.Parse(tempStrs[1]);extendSize[2]=int.Parse(tempStrs[2]);
				
				TaxManager.forceTaxPrice=int.Parse((hash["base"] as Hashtable)["force_tax_gem"] as string);
				
				
				PvpDisplayer.staticFuelCost = int.Parse((hash["base"] as Hashtable)["pvp_bp_cost"] as string);
				
				PvpManager.clearCdCost = int.Parse((hash["base"] as Hashtable)["pvp_clear_cd_gem"] as string);

				// PvP fuel cost mirrors the displayer value set just above, so the two must be
				// assigned in this order.
				PvpManager.pvpFuelCost = PvpDisplayer.staticFuelCost;
				
				PvpEventManager.pvpFuelCost = int.Parse((hash["base"] as Hashtable)["apvp_sp_cost"] as string);
				// Both the PvP event and the robot event costs are read from apvp_sp_cost.
				PvpEventManager.pvrobotFuelCost = int.Parse((hash["base"] as Hashtable)["apvp_sp_cost"] as string);
				
				// Recovery settings are seconds per point, turned into points per second:
				// sp_recover "300" gives 1/300 per second. A value of "0" yields infinity, not an
				// exception.
				Timer.energyPreSecond = 1.0f / (float.Parse((hash["base"] as Hashtable)["sp_recover"] as string ));
				Timer.battleEnergyPreSecond = 1.0f / (float.Parse((hash["base"] as Hashtable)["bp_recover"] as string ));
				
				UnitData.bpValueHP =  float.Parse((hash["base"] as Hashtable)["hp_power"] as string );
				UnitData.bpValueDPS = float.Parse((hash["base"] as Hashtable)["damage_power"] as string );
				
				Bullet.blockHpRate = float.Parse((hash["base"] as Hashtable)["missile_hp"] as string );
				
				Timer.singleTon.freegachaCd = float.Parse((hash["base"] as Hashtable)["freelucky"] as string );
				
				
				UnitSelectManager.IntiPosUnlockLevel((hash["base"] as Hashtable)["unit_unlock"] as string);
				
				
				//other config
				SearchManager.buyTimeCost = float.Parse((hash["base"] as Hashtable)["mopup_gem"] as string);
				
				
				PveEventManager.eventFinderBonus = float.Parse((hash["base"] as Hashtable)["boss_finder"] as string);
				PveEventManager.eventMvpBonus = float.Parse((hash["base"] as Hashtable)["boss_mvp"] as string);
				PveEventManager.eventKillerBonus = float.Parse((hash["base"] as Hashtable)["boss_killer"] as string);
				
				
				tempStr = (hash["base"] as Hashtable)["first_rchg"] as string;
				tempStrs=Regex.Split(tempStr, ",", RegexOptions.IgnoreCase);
				
				// first_rchg is "rate,max"; the first value is parsed as a float and the second as
				// an int.
				IapButton.firstPurchaseRate=float.Parse(tempStrs[0]);
				IapButton.firstPurchaseMax=int.Parse(tempStrs[1]);
				
				if((hash["base"] as Hashtable).ContainsKey("news"))
				{				
					// News is enabled when the value contains the character "1".
					if(((hash["base"] as Hashtable)["news"] as string).Contains("1"))
						newsEnable = true;
					else
						newsEnable = false;	
				}
				else 
					newsEnable = false;
				
				//rts
				if((hash["base"] as Hashtable).ContainsKey("rts_allieBuildCost"))
				{
					GameManager.allieBuildCost = (hash["base"] as Hashtable)["rts_allieBuildCost"] as string;
					GameManager.sovietBuildCost = (hash["base"] as Hashtable)["rts_sovietBuildCost"] as string;
					
					GameManager.allieBuildTime = (hash["base"] as Hashtable)["rts_allieBuildTime"] as string;
					GameManager.sovietBuildTime = (hash["base"] as Hashtable)["rts_sovietBuildTime"] as string;
					
					GameManager.allieUnit = (hash["base"] as Hashtable)["rts_allieUnit"] as string;
					GameManager.sovietUnit = (hash["base"] as Hashtable)["rts_sovietUnit"] as string;
					
					GameManager.playerIncome = (hash["base"] as Hashtable)["rts_playerIncome"] as string;
					GameManager.enemyIncome = (hash["base"] as Hashtable)["rts_enemyIncome"] as string;
					
					GameManager.playerStrenge = (hash["base"] as Hashtable)["rts_playerStrenge"] as string;
					GameManager.enemyStrenge = (hash["base"] as Hashtable)["rts_enemyStrenge"] as string;
				}
				
				//boss
				if((hash["base"] as Hashtable).ContainsKey("wboss_open"))
				{
					BossFightManager.bossTime = (hash["base"] as Hashtable)["wboss_open"] as string;
					
					tempStrs = Regex.Split((hash["base"] as Hashtable)["wboss_repair_gem"] as string, ",", RegexOptions.IgnoreCase);
					
					BossFightManager.repairCost = int.Parse(tempStrs[0]);
					BossFightManager.enhanceRepairCost = int.Parse(tempStrs[1]);
					
					
					BossFightManager.enhanceAmount = float.Parse((hash["base"] as Hashtable)["wboss_repair_buff"] as string);
					
					GameManager.totalBossTime = float.Parse((hash["base"] as Hashtable)["wboss_fight_duration"] as string);
				}
				
				
				if((hash["base"] as Hashtable).ContainsKey("acc_consume_time"))
				{
					HappeningsManager.acc_consume_time = (hash["base"] as Hashtable)["acc_consume_time"] as string;
					HappeningsManager.consume_award=hash["consume_award"] as Hashtable;
					HappeningsManager.actv_list = (hash["base"] as Hashtable)["actv_list"] as string;
				}
				
				if((hash["base"] as Hashtable).ContainsKey("lmtgift_time"))
				{
					LimitedAwardManager.Limited_time = (hash["base"] as Hashtable)["lmtgift_time"] as string;
					LimitedAwardManager.Limited_limitgift=hash["limitgift"] as Hashtable;
				}
				
				if((hash["base"] as Hashtable).ContainsKey("month_card"))
					MonthCardsManager.base_month_card = (hash["base"] as Hashtable)["month_card"] as string;
				
				
				RandomEquipManager.singleTon.IntiBuffData(hash["pskill"] as Hashtable);
				RandomEquipManager.singleTon.ImportNewAdvancedData(hash["part"] as Hashtable, hash["teqp"] as Hashtable);
			    LevelManager.singleTon.IntiUnitDataFromWeb(hash["part"] as Hashtable);
				
				//construct shard list
				
				
				partShards.Clear();
				partShardsDic.Clear();
				
				foreach(KeyValuePair<string,AdvanceEquipData> advData in RandomEquipManager.singleTon.advanceDatasDic)
				{
					if(advData.Value.shardNeed>0)
					{
						ShardSlot newSlot = new ShardSlot();
						newSlot.Inti(advData.Value);
						partShards.Add(newSlot);
						partShardsDic[advData.Key]=newSlot;
					}
				}
				
				
				
				if(hash.ContainsKey("suit"))
					RandomEquipManager.singleTon.IntiSetData(hash["suit"] as Hashtable);
				
			
				if(hash.ContainsKey("props"))
				ItemManager.singleTon.ItemAdjust(hash["props"] as Hashtable);
				
				StaticUIManager.singleTon.IntiGift( hash["dailyaward"] as Hashtable);
				
				QianDaoJiangLiMessage.ward = hash["dailyaward"] as Hashtable;
				ChongJiJiangLiMessage.award = hash["lvup_award"] as Hashtable;
				
				GrowthPlanMessager.marshal_award=hash["marshal_award"] as Hashtable;

				if(hash.ContainsKey("coat"))
				{
					IntiColors(hash["coat"] as Hashtable);
				}
			
				
				foreach(DictionaryEntry de in hash["vip"] as Hashtable)
				{
					// Each key is an integer index into playerVipExpArray; a key beyond its length
					// throws, which the catch turns into a retry.
					int.TryParse(de.Value as string, out playerVipExpArray[int.Parse(de.Key as string)]);
				}
				
				for(i = 0; i < playerVipGiftArray.Length ; i++ )
				{
					// Gifts whose serverKey is missing from vipgift keep their previous data.
					if((hash["vipgift"] as Hashtable).ContainsKey(playerVipGiftArray[i].serverKey))
					{
						playerVipGiftArray[i].Import(((hash["vipgift"] as Hashtable)[playerVipGiftArray[i].serverKey] as Hashtable));
			
					}
				
				}
				
				ShopManager.singleTon.IntiAmmItem(hash["munitions"]as Hashtable);		
				if(hash.ContainsKey("guild"))
				{
					PlayerUnionData.unionConfigGuild = hash["guild"] as Hashtable;
					PlayerUnionData.unionConfigSupply = hash["level"] as Hashtable;
					PlayerUnionData.unionConfigAlms = hash["alms"] as Hashtable;
					PlayerUnionData.unionConfigCity = hash["city"] as Hashtable;
					PlayerUnionData.singleTon.DealUnionConfig();
					
					SupportManager.singleTon.IntiUnionSupportData(hash["tech"] as Hashtable);
				}
				
				
				GiftUIManager.enableCode = (hash["base"] as Hashtable)["inviter_code"] as string;
				
				if(hash.ContainsKey("msg"))
				ReportUIManager.msgDic = hash["msg"] as Hashtable;
				
					// Set only after every step above has succeeded, which ends the retry loop.
					webConfigReady = true;
				}
				catch(System.Exception e)
				{
					webConfigReady = false;
					Debug.Log(e);
					retryTime = 1;
				}
				
				if(webConfigReady)
					break;
			}
			else
			{
				webConfigReady = false;
					Debug.Log(w.error);
				retryTime = 4;
			}
			
			yield return new WaitForSeconds(retryTime);
		}				
	}
	
	/// <summary>
	/// Expects "yyyy-MM-dd-HH-mm-ss" after removing quotes; on a parse failure Timer.serverTime
	/// keeps its old value.
	/// </summary>
	public IEnumerator GetSysTime()
	{
		WWW w = new WWW(GlobalOption.serviceAd + "sys/time/");
		yield return w;
		if(string.IsNullOrEmpty(w.error))
		{
			Hashtable hash = JSON.ParseJSON(w.text);
			string netTime = hash["result"] as string;
			
			try	{netTime = netTime.Replace("\"", string.Empty);		Timer.serverTime = System.DateTime.ParseExact(netTime, "yyyy-MM-dd-HH-mm-ss",null);}
			catch(System.Exception)           {	print("parse error"+ netTime);	}	
		}
	}
	
	
	//give all value
	public void GetNetDataFromWeb(Hashtable hash, int maxLv , int maxPvpLv)
	{
		// Example: maxLv 60 gives PvE arrays of 61 slots (0 to 60). The PvP XP table has maxPvpLv
		// slots while the PvP bonus tables have maxPvpLv+1.
		playerPvpXpArray = new int[maxPvpLv];
		playerStandardIpArray = new int[maxLv+1];
		playerPartsMax = new int[maxLv+1];	
		playerFriendsCountMax = new int[maxLv+1];
		playerBonusFuelArray = new float[maxLv+1];
		
		playerUnitAttackBonusArry = new float[maxPvpLv+1];
		playerUnitHpBonusArry = new float[maxPvpLv+1];
		playerMoneyBonus = new float[maxPvpLv+1];
		playerExpBonus = new float[maxPvpLv+1];
		playerBonusIpArray = new int[maxPvpLv+1];
			
		foreach(DictionaryEntry node in hash)
		{
				// A non-numeric key makes TryParse set i to 0, so that row lands in slot 0; rows
				// with i at or beyond a table's length are skipped for that table.
				int.TryParse(node.Key as string, out i);
				
				if(playerPvpXpArray.Length>i)
					int.TryParse((node.Value as Hashtable)["pvp"] as string, out playerPvpXpArray[i]);
				
				if(playerStandardIpArray.Length>i)
					int.TryParse((node.Value as Hashtable)["leading"] as string, out playerStandardIpArray[i]);
				
					
				if(playerPartsMax.Length>i)
					int.TryParse((node.Value as Hashtable)["package"] as string, out playerPartsMax[i]);
				
				if(playerFriendsCountMax.Length>i)
					int.TryParse((node.Value as Hashtable)["max_friend"] as string, out playerFriendsCountMax[i]);
				
				if(playerBonusFuelArray.Length>i)
					float.TryParse((node.Value as Hashtable)["sp_add"] as string, out playerBonusFuelArray[i]);
				
				//pvp奖励
				if(playerUnitAttackBonusArry.Length>i)
					float.TryParse((node.Value as Hashtable)["attack"] as string, out playerUnitAttackBonusArry[i]);
				
				if(playerUnitHpBonusArry.Length>i)
					float.TryParse((node.Value as Hashtable)["hp"] as string, out playerUnitHpBonusArry[i]);
				
				if(playerMoneyBonus.Length>i)
					float.TryParse((node.Value as Hashtable)["money"] as string, out playerMoneyBonus[i]);
				
				if(playerExpBonus.Length>i)
					float.TryParse((node.Value as Hashtable)["exp"] as string, out playerExpBonus[i]);
				
				if(playerBonusIpArray.Length>i)
					int.TryParse((node.Value as Hashtable)["pvp_leading"] as string, out playerBonusIpArray[i]);
		}
		
		
		
		
		
	}
	
	
	
	
	
	//////此处代码用于存档读档
	public void SaveAll()
	{
		// Saving is done by the same throttled version and event check run after a scene load; the
		// 999 argument is not read.
		OnLevelWasLoaded(999);
	}
	 
	public void SaveFail(string result)
	{
		NetSuck(true);
	}
	
	//////此处代码用于装备管理
	
	//添加OR移除装备
	
	public void AddAEquip(EquipInstance equip)
	{
		// Invalid entries and shards are not stored as parts; shards are counted in partShards
		// instead.
		if(equip.isValid && !equip.isShard)
		{
			playerParts.Add(equip);
		}
		
	}
	
	/// <summary>
	/// Null, invalid and shard entries are skipped.
	/// </summary>
	public void AddEquipList(List<EquipInstance> equipList)
	{
		for(i=0;i<equipList.Count;i++)
		{
			if(equipList[i] != null && equipList[i].isValid && !equipList[i].isShard)
			{
				playerParts.Add(equipList[i]);
			}
		}
	}
	
	/// <summary>
	/// The four labour rooms of a base/user_info content: occupy_data's "jian1" to "jian4", each the
	/// captive's player hash with its occupy fields, null for an empty room.
	/// </summary>
	public Hashtable[] HashToCaptureTank(Hashtable content)
	{
		Hashtable occupyData = content["occupy_data"] as Hashtable;
		Hashtable[] rooms = new Hashtable[4];
		// This local j hides the shared field j, so the field keeps its value. A missing
		// occupy_data table throws here.
		for(int j=0;j<rooms.Length;j++)
		{
			rooms[j] = occupyData["jian"+(j+1)] as Hashtable;
		}
		return rooms;
	}
	
	public EquipInstance GetAEquip(string id)
	{
		// Searches from the end, so with duplicate webIds the most recently added part is
		// returned.
		for(i=playerParts.Count-1;i>=0;i--)
		{
			if(playerParts[i].webId==id)
			{
				return playerParts[i];
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// Removes only the last part with this webId and reports whether one was found.
	/// </summary>
	public bool RemoveAEquip(string id)
	{
		for(i=playerParts.Count-1;i>=0;i--)
		{
			if(playerParts[i].webId==id)
			{
				playerParts.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
	
	public void RemoveAEquip(EquipInstance equip)
	{
		playerParts.Remove(equip);
	}
	
	public void RemoveEquipList(List<EquipInstance> equipList)
	{
		for(i=0;i<equipList.Count;i++)
		{
			if(equipList[i] != null)
			{
				playerParts.Remove(equipList[i]);	
			}
		}
	}
	
	/// <summary>
	/// A part belongs to the player if it is in storage or on any unit; a null unit in playerUnits
	/// would throw.
	/// </summary>
	public bool CheckPartbelong(EquipInstance part)
	{
		if(playerParts.Contains(part))
			return true;
		else
		{
			for(i=0;i<playerUnits.Count;i++)
			{
				if(playerUnits[i].myParts.Contains(part))
					return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Watches the level strings captured when it starts; if playerLevel or playerPvpLevel changes
	/// before a restart, it shows the connection popup and stops. LoadDateFromWeb restarts it so
	/// server-side level changes are captured again.
	/// </summary>
	public IEnumerator CheckCheat()
	{
		playerLevelString = string.Empty+playerLevel;
		playerPvpLevelString = string.Empty+playerPvpLevel;
		
		while(true)
		{
			yield return StartCoroutine(Timer.singleTon.WaitForRealSeconds(1.5f));
			
			if(playerLevelString!= (string.Empty+playerLevel)
			||playerPvpLevelString!= (string.Empty+playerPvpLevel))
			{
				
				NetSuck();
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Only checks the balance and does not change playerMoney: a spend such as -50 with 30 held
	/// shows the low-money popup and returns false, and gains always pass.
	/// </summary>
	public bool AddOrConsumeMoney(int count)
	{
		if(count<0 && playerMoney+count<0)
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(LocLang.GetLocString("Iap_MoneyLowTitle"),LocLang.GetLocString("Iap_MoneyLowInfo"),"OK");
			
			return false;
		}
		else
		{
			return true;
		} 
		
	}
	
	/// <summary>
	/// Same check for gems; the popup's "_Yes" answer goes to TestAddGem, which opens the purchase
	/// window.
	/// </summary>
	public bool AddOrConsumeGem(int count)
	{
		if(count<0 && playerGem+count<0)
		{
			PopupManager.SetCallBack(gameObject,"TestAddGem");
			PopupManager.CallPopupTwoButtons(LocLang.GetLocString("Iap_GemLowTitle"),LocLang.GetLocString("Iap_GemLowInfo"),LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));
			return false;
		}
		else
		{
			return true;
		} 
	}
	
	
	
	//检查VIP是否付金..
	public bool CheckPaid()
	{
		// Any VIP experience counts as paid; zero prompts for purchase through TestGetVip.
		if(playerVipExp==0)
		{
			PopupManager.SetCallBack(gameObject,"TestGetVip");
			PopupManager.CallPopupTwoButtons(string.Empty,LocLang.GetLocString("Iap_NoPaid"),LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));
			return false;
		}
		
		return true;
	}
	
	
	//检查VIP等级是否达到
	public bool CheckVIP(int level)
	{
		if(playerVipLevel<level)
		{
			PopupManager.SetCallBack(gameObject,"TestGetVip");
			PopupManager.CallPopupTwoButtons(string.Empty,LocLang.GetLocString("Iap_VipLow"),LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));
			return false;
		}
		
		return true;
	}
	
	
	
	/// <summary>
	/// Balance check only; a short balance opens the fuel item picker.
	/// </summary>
	public bool AddOrConsumeEnergy(float amount)
	{
		
		if(amount<0 && playerEnergy+amount<0)
		{
			PopLowEnergy();
			return false;
		}
		else
		{
			return true;	
		} 
		
	}
	
	public bool AddOrConsumeBattleEnergy(float amount)
	{
		if(amount<0 && playerBattleEnergy+amount<0)
		{
			PopLowAmmo();
			return false;
		}
		else
		{
			return true;	
		} 
	}
	
	public bool AddOrConsumeBadge(int amount)
	{
		if(amount<0 && playerBadge+amount<0)
		{
			PopLowBadge();
			return false;
		}
		else
		{
			return true;	
		} 
	}
	
	/// <summary>
	/// Checks the union DKP held in PlayerUnionData, not a field of this class.
	/// </summary>
	public bool AddOrConsumeDkp(int amount)
	{
		if(amount<0 && PlayerUnionData.singleTon.playerUnionDkp+amount<0)
		{
			PopLowDkp();
			return false;
		}
		else
		{
			return true;	
		} 
	}
	
	
	public List<EquipInstance> GetAllParts(bool includeEquiping,string typeFliter)
	{
		return GetAllParts( includeEquiping,true, typeFliter);
		
	}
	
	/// <summary>
	/// With includeEquiping, unit parts are flagged as equipped and storage parts as not; those
	/// flags are not refreshed when it is false. The filter uses substring matching, so
	/// "1Shell2Engine3Armor4Radio" keeps an "Engine" part, and an empty filter keeps every valid
	/// part.
	/// </summary>
	public List<EquipInstance> GetAllParts(bool includeEquiping,bool includeStroage,string typeFliter)
	{
		
		List<EquipInstance> allParts = new List<EquipInstance>();
		if(includeEquiping)
		{	
			for(i=0;i<playerUnits.Count;i++)
			{	if(playerUnits[i] != null)
					allParts.AddRange(playerUnits[i].myParts);
			}
			
			for(i=0;i<allParts.Count;i++)
			{
				if(allParts[i] != null)
					allParts[i].isEquiping=true;
			}
			
			for(i=0;i<playerParts.Count;i++)
			{
				if(playerParts[i] != null)
					playerParts[i].isEquiping=false;
			}
			
		}
		
		if(includeStroage)
			allParts.AddRange(playerParts);
		
		
		// The loop walks backwards so RemoveAt does not skip the element after each removal.
		for(i=allParts.Count-1;i>=0;i--)
		{
			if(allParts[i]==null 
			   || !allParts[i].isValid 
			   || (!string.IsNullOrEmpty(typeFliter) && !typeFliter.Contains(allParts[i].myAdvanceType.myBaseEquipType))
			   )
			{
				allParts.RemoveAt(i);
			}
		}
		
		return allParts;	
	}
	
	
	////////////////指挥官相关
	
	public static List<UnitData> ImportUnits(string name)
	{
		// Splits on "{next}" and pads to 20 units with blank UnitData, so the result has at least
		// 20 entries; an empty string still yields one parsed unit plus padding.
		List <UnitData>	UnitList = new List <UnitData>();
		
		int i =0;
		string[] tempStrs = null;
		UnitData newUnit = null;
		
		tempStrs = Regex.Split(name, "{next}", RegexOptions.IgnoreCase);	
		for(i=0;i<tempStrs.Length;i++)
		{	
			
			newUnit = new UnitData();
			newUnit.ImportUnitData(tempStrs[i]);				
			UnitList.Add (newUnit);
		}
		
		
		while(UnitList.Count<20)
			UnitList.Add(new UnitData());
		
		return UnitList;
	}
	
	/// <summary>
	/// Produces exactly count units from keys "0" to "count-1", marking the missing keys invalid so
	/// slot positions are kept; a null table returns null.
	/// </summary>
	public static List<UnitData> ImportUnits(Hashtable hash, List<EquipInstance> partList, int count)
	{
		
		if(hash==null)
			return null;
		
		
		List <UnitData>	UnitList = new List <UnitData>();
		
		int i =0;
		UnitData newUnit = null;
			
		for(i=0;i<count;i++)
		{
			newUnit = new UnitData();
			
			
			if(hash.Contains(string.Empty+i))
				newUnit.ImportUnitData(hash[string.Empty+i] as Hashtable, partList);
			else
				newUnit.isValid=false;
			
			UnitList.Add (newUnit);
		}
		
		return UnitList;
	}
	
	
	/// <summary>
	/// Joins the units with "{next}", the separator ImportUnits(string) splits on; an empty list
	/// returns null because the string starts as null.
	/// </summary>
	public static string ExportUnits(List<UnitData> Units)
	{
		int i;
		string str = null;
		
		for(i=0;i<Units.Count;i++)
		{
			str += Units[i].ExportUnitData();
			if(i!=Units.Count-1)		
				str+="{next}";
		}
		
		return str;
	}
	
	
	////////////////fleet
	
	public void GetXp(int amount)
	{		
		
	}
	
	
	//获取pvp熟练度
	public void GetPvpXp(int amount)
	{
		
		Vector2 newPvpLevel = new Vector2();
		// Level and XP travel as a Vector2 (x level, y exp) through the shared formula and are
		// truncated back to ints.
		newPvpLevel = GlobalFormulaForEquipSystem.AddExpToLevelUp(new Vector2((float)playerPvpLevel,(float)playerPvpExp),amount,playerPvpXpArray,playerPvpXpArray.Length);
		
		playerPvpLevel= (int)newPvpLevel.x;
		playerPvpExp = (int)newPvpLevel.y;
	}
	
	
	//充值给玩家钱,游戏币等
	public void GetIapMoney(int amount)
	{
		// Runs only the balance check; playerMoney is not changed here.
		AddOrConsumeMoney(amount);
	}
	
	public void GetIapGem(int amount)
	{
		AddOrConsumeGem(amount);
	}
	
	//测试给玩家加钱
	public void TestAddMoney(string str)
	{
		// Compares against a fixed literal, not a localized string, so it responds only to that
		// exact label.
		if(str=="确定")
		{
			GetIapMoney(500000);
		}
		
	}
	
	
	public void TestAddGem(string str)
	{
		if(str==LocLang.GetLocString("_Yes"))
		{
			PopupIapWindow();
		}
	}
	
	public void TestGetVip(string str)
	{
		if(str==LocLang.GetLocString("_Yes"))
		{
			PopupIapWindow();
		}
	}
	
	public void PopLowEnergy()
	{
		PopupManager.SetCallBack(null,string.Empty);
		
		PopupManager.CallUseTwoItem(LocLang.GetLocString("Item_UseFuelItems"),"SP1","SP2");		
	}
	
	public void PopLowAmmo()
	{
		PopupManager.SetCallBack(null,string.Empty);
		
		PopupManager.CallUseTwoItem(LocLang.GetLocString("Item_UseAmmoItems"),"BP1","BP2");
			
		
		
	}
	
	public void PopLowBadge()
	{
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Badge_Low"),"OK");
		
				
	}
	
	public void PopLowDkp()
	{
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Dkp_Low"),"OK");
		
				
	}
	
	public void PlayerWantAmmo()
	{
		if(playerBattleEnergy >= playerBattleEnergyMax)
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Iap_AmmoFull"),"OK");
			return;
		}
		
		PopLowAmmo();		
	}
	
	public void PlayerWantToRefill()
	{
		if(playerEnergy >= playerEnergyMax)
		{
			PopupManager.SetCallBack(null,string.Empty);
			PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("Iap_FuelFull"),"OK");
			return;
		}
		
		PopLowEnergy();		
	}
	
	public IEnumerator ComfirmRefill(string str)
	{
		string tempKey =null;
		
		// The clicked label is matched by rebuilding both localized option strings with the
		// current amounts and prices; with a price of 0 the zero-price wording is swapped for the
		// free-first-time wording so the strings still match. An unknown label or too few gems
		// ends here without a request.
		if( str == LocLang.GetLocString("Iap_FuelLowItemAndPrice").Replace("{fuelnum}",string.Empty+halfFuelAmount).Replace("{gemnum}",string.Empty+halfFuelPrice).Replace("(0金条)","(首次免费)") )
		{
			if(AddOrConsumeGem(-halfFuelPrice))
				tempKey = "half";
			else
				yield break;
		}
		else if(str == LocLang.GetLocString("Iap_FuelLowItemAndPrice").Replace("{fuelnum}",string.Empty+fuelAmount).Replace("{gemnum}",string.Empty+fuelPrice).Replace("(0金条)","(首次免费)"))
		{
			if(AddOrConsumeGem(-fuelPrice))
				tempKey = "full";
			else
				yield break;
		}
		else
			yield break;
		
	
		
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		
		form.AddField("buy_type",tempKey);
		
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/buy_sp/",form,resultHash,true));
	}
	
	
	public void RefillFuel()
	{
		// Fills energy locally, stores the cheat-check value as 707 minus energy, then runs
		// SaveAll.
		playerEnergy = playerEnergyMax;
		energyCheckForCheat = 707-playerEnergy;
		SaveAll();	
	}
	
	
	public void ComfirmIapAsking(string str)
	{
		if(str==LocLang.GetLocString("_Yes"))
		{
			PopupIapWindow();
		}
	}
	
	public void PopupIapWindow()
	{
		StartCoroutine(IapManager.singleTon.OpenIapMenu());
	}
	
	/// <summary>
	/// Sums CalCost over every slot, including the blank padding units created by ImportUnits.
	/// </summary>
	public int CountUnitsCost()
	{
		int total = 0;
		for(i=0;i<playerUnits.Count;i++)
		{
			total+=playerUnits[i].CalCost();
		}
		return total;
	}
	
	public int CountBattleRank()
	{
		return playerBR;
	}
	
	public void TryExtendBackPack()
	{
		PopupManager.SetCallBack(gameObject,"ExtendBackPackAnswer");
		// The localization key and the price and size all come from partCheckIndex, which must be
		// set first, as ChekPartCountAvailible does.
		PopupManager.CallPopupTwoButtons(string.Empty,LocLang.GetLocString("Iap_StroageExtendInfo"+partCheckIndex).Replace("{num}",string.Empty+extendPrice[partCheckIndex]).Replace("{num2}",string.Empty+extendSize[partCheckIndex]),LocLang.GetLocString("_Yes"),LocLang.GetLocString("_No"));

		
		return;
	}
	
	public IEnumerator ExtendBackPackAnswer(string str)
	{
		// The gem check runs only after "_Yes" because of short-circuit evaluation, so "_No" never
		// triggers the low-gem popup.
		if( str==LocLang.GetLocString("_Yes") && AddOrConsumeGem(-extendPrice[partCheckIndex] ) )
		{			
			WWWForm form = new WWWForm();
			
			// Indexes 0, 1 and 2 map to epkg, tpkg and dpkg; any other index sends no p_type.
			if(partCheckIndex==0)
			form.AddField("p_type", "epkg");
			else if(partCheckIndex==1)
			form.AddField("p_type", "tpkg");
			else if(partCheckIndex==2)
			form.AddField("p_type", "dpkg");			
			
			NetDataHash resultHash = new NetDataHash();
			
			
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("equip/extpkg/",form,resultHash,true));
			
			
			if(resultHash.isValid)
			{
				playerBackPackExtend[partCheckIndex]+=extendSize[partCheckIndex];
				// The next price comes back as a number string and is truncated: "150.0" gives
				// 150.
				extendPrice[partCheckIndex] = (int) float.Parse(resultHash.hash["next_ext_cost"] as string);
			}
		}
	}
	
	
	public int GetCurIp()
	{
		return playerIpFromNet;
	}
	
	/// <summary>
	/// The argument is not used; the result is the standard value at playerLevel plus the bonus
	/// value at playerPvpLevel.
	/// </summary>
	public int GetCurIp(int level)
	{
		return GetStandardIp(playerLevel) + GetBonusIp (playerPvpLevel); 
	}
	
	public int GetStandardIp(int level)
	{
		i = playerStandardIpArray[level];
		return i;
	}
	
	public int GetBonusIp(int pvpLevel)
	{
		// Adds support power 9 to the PvP bonus table entry and truncates the sum to int.
		i = (int)(playerBonusIpArray[pvpLevel] + SupportManager.singleTon.GetPower(9)); 
		return i;
	}
	
	public bool CheckIpAvailible()
	{
		i = CountUnitsCost();
		
		// Compares against the server leadership value, not the table sum; too costly a team
		// offers a jump to UnitAssembly.
		if(i > GetCurIp())
		{
			PopupManager.SetCallBack(gameObject,"CheckIpAvailibelListener");
			PopupManager.CallPopupTwoButtons(string.Empty,LocLang.GetLocString("BattleErr_IpLow"),LocLang.GetLocString("BattleErr_GotoUnitEdit"),LocLang.GetLocString("_Cancel"));
			return false;
		}
		
		
		return true;
	}
	
	public void CheckIpAvailibelListener(string str)
	{
		if(str==LocLang.GetLocString("BattleErr_GotoUnitEdit"))
		{
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("UnitAssembly"));
		}
		
	}
	
	
	
	public int GetPlayerPartsMax(int index)
	{
		return playerBackPackExtend[index];
	}
	
	public int GetPartsCurCount(int index)
	{
		// Groups: 0 counts "Chassic" parts, 1 counts Shell, Engine, Armor and Radio parts, 2
		// counts "Driver" parts; equipped parts are not counted.
		if(index==0)	//index 0
		return GetAllParts(false,"Chassic").Count;
		else if(index==1)	//index 1
		return GetAllParts(false,"1Shell2Engine3Armor4Radio").Count;
		else if(index==2)	//index 2
		return GetAllParts(false,"Driver").Count;
		else
		return 0;
	}
	
	public bool ChekPartCountAvailible(int index)
	{
		partCheckIndex =index;
		
		// Only strictly more parts than capacity fails, so a full backpack passes; kind 0 adds an
		// upgrade option to the popup.
		if(GetPartsCurCount(index) > GetPlayerPartsMax(index))
		{
			PopupManager.SetCallBack(gameObject,"ChekPartCountAvailibleListener");
			
			if(index==0)
			{
				PopupManager.CallPopupFourButtons(string.Empty,LocLang.GetLocString("BattleErr_PartTooMuch"+index),LocLang.GetLocString("BattleErr_PartSell"+index),LocLang.GetLocString("BattleErr_PartUpgrade"+index),LocLang.GetLocString("BattleErr_ExtendStroage"+index),LocLang.GetLocString("_Cancel"));
				
			}
			else
			{
				PopupManager.CallPopupThreeButtons(string.Empty,LocLang.GetLocString("BattleErr_PartTooMuch"+index),LocLang.GetLocString("BattleErr_PartSell"+index),LocLang.GetLocString("BattleErr_ExtendStroage"+index),LocLang.GetLocString("_Cancel"));
				
				
			}
			
			return false;
		}
		else
			return true;
	}
	
	public void ChekPartCountAvailibleListener(string str)
	{
		// Button labels are matched against the localized strings for the same partCheckIndex used
		// to build the popup.
		if(str==LocLang.GetLocString("BattleErr_PartSell"+partCheckIndex))
		{
			NGUITapAndGoToAnotherScene.sceneKeyCode="Factory_Sell{st}"+partCheckIndex;
			
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PartManagement"));
			
		}
		else if(str==LocLang.GetLocString("BattleErr_PartUpgrade"+partCheckIndex))
		{
			NGUITapAndGoToAnotherScene.sceneKeyCode="Factory_UpgradeSelect{st}"+partCheckIndex;
			
			StartCoroutine(ApplicationLoader.singleTon.LoadLevel("PartManagement"));
			
		}
		else if(str==LocLang.GetLocString("BattleErr_ExtendStroage"+partCheckIndex))
		{
			TryExtendBackPack();
		}
	}
	
	public bool CheckLevelUnlock(int levelRequir)
	{
		if(playerLevel >= levelRequir)
			return true;
		
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("_LockedByLevel").Replace("{num}",string.Empty+levelRequir),"OK");
		
		return false;
	}
	
	public void NotNow()
	{
		PopupManager.SetCallBack(null,string.Empty);
		PopupManager.CallPopupOneButton(string.Empty,LocLang.GetLocString("_ComingSoon"),"OK");
	}
	
	
	/// <summary>
	/// Builds rich-text rows showing the previous level's value and the current one, so the level
	/// must be at least 1. PvP ratios are shown as percentages: 0.05 shows as 5%.
	/// </summary>
	public string GetLevelUpInfo(bool isPve)
	{
		if(isPve)
		{
		tempStr = LocLang.GetLocString("_Level4")+"  " +"\t"+(playerLevel-1)+"\t"+"<color=#00ff00>→   "+playerLevel+"</color>\n";
		
		tempStr += LocLang.GetLocString("_Ip4")+"  " +"\t"+GetStandardIp(playerLevel-1)+"\t"+"<color=#00ff00>→   "+GetStandardIp(playerLevel)+"</color>\n";
		
		tempStr += LocLang.GetLocString("_FriendMax4")+"  " +"\t"+playerFriendsCountMax[playerLevel-1]+"\t"+"<color=#00ff00>→   "+playerFriendsCountMax[playerLevel]+"</color>\n";
		
		tempStr += "<color=#00ff00>"+LocLang.GetLocString("_SupportsCdClear")+"</color>";
		
		return tempStr;
		}
		else
		{
			i = playerPvpLevel;
		
			tempStr = LocLang.GetLocString("_PvpLevel4")+"  " +"\t"+(i-1)+"\t"+"<color=#00ff00>→   "+i+"</color>\n";
		
			tempStr += LocLang.GetLocString("_ArmyAttack4")+"  " +"\t"+(singleTon.playerUnitAttackBonusArry[i-1]*100)+"\t"+"<color=#00ff00>→   "+(singleTon.playerUnitAttackBonusArry[i]*100)+"%"+"</color>\n";
		
			tempStr += LocLang.GetLocString("_ArmyHp4")+"  " +"\t"+(singleTon.playerUnitHpBonusArry[i-1]*100)+"\t"+"<color=#00ff00>→   "+(singleTon.playerUnitHpBonusArry[i]*100)+"%"+"</color>\n";
			
			tempStr += LocLang.GetLocString("_MoneyBonus4")+"  " +"\t"+(singleTon.playerMoneyBonus[i-1]*100)+"\t"+"<color=#00ff00>→   "+(singleTon.playerMoneyBonus[i]*100)+"%"+"</color>\n";
			
			tempStr += LocLang.GetLocString("_ExpBonus4")+"  " +"\t"+(singleTon.playerExpBonus[i-1]*100)+"\t"+"<color=#00ff00>→   "+(singleTon.playerExpBonus[i]*100)+"%"+"</color>\n";
			
			tempStr += LocLang.GetLocString("_IpBonus4")+"  " +"\t"+playerBonusIpArray[i-1]+"\t"+"<color=#00ff00>→   "+playerBonusIpArray[i]+"</color>";
			
			return tempStr;
		}
	}
	
	
	
	public void ClearShardCount()
	{
		// Resets every slot, including slots that the following SetShardsCount calls do not
		// mention.
		foreach(KeyValuePair<string,ShardSlot> slotData in partShardsDic)
		{
			slotData.Value.myShardCount=0;
			slotData.Value.myShardLastChange=0;
		}
		
	}
	
	/// <summary>
	/// Applies counts to known shard slots, then removes from the caller's table every key whose
	/// slot has myShardLastChange at or below zero. Removal waits until after the loop because a
	/// Hashtable cannot change while it is enumerated, and unknown keys are left in place.
	/// </summary>
	public void SetShardsCount(Hashtable hash)
	{
		List<string> delList = new List<string>();
		
		foreach(DictionaryEntry de in hash)
		{
			if(de.Key!=null && partShardsDic.ContainsKey(de.Key as string))
			{
				// int.Parse throws on a non-numeric count.
				partShardsDic[de.Key as string].SetCount(int.Parse(de.Value as string));
				
				if(partShardsDic[de.Key as string].myShardLastChange<=0)
					delList.Add(de.Key as string);
			}
		}
		
		foreach(string key in delList)
		{
			hash.Remove(key);
		}
	}
	
	public FriendData ExportSelfAsFriend()
	{
		// Refreshes the shared selfAsFriend object in place; last login is 0 and unit data is
		// null.
		selfAsFriend.userID=playerId;
		selfAsFriend.faction = playerSide;
		selfAsFriend.avatar = playerAvatar;
		selfAsFriend.nickName = playerName;
		selfAsFriend.level = playerLevel;
		selfAsFriend.pvpLevel = playerPvpLevel;
		selfAsFriend.bp = playerBR;
		selfAsFriend.supportBp = playerSupportBR;
		selfAsFriend.isAllie = true;
		
		selfAsFriend.battleFormation = playerUnitsBattleArrangeStr;
		
		selfAsFriend.isTurtFriend = false;
		selfAsFriend.lastLogin =0;
		selfAsFriend.rank = playerPvpLader;
		selfAsFriend.elo = playerPvpScore;
		
		
		selfAsFriend.unitData=null;
		return selfAsFriend;
	}
	
	public void IntiColors(Hashtable hash)
	{
		
		// Clears both collections first so that removed colours disappear; each key appears once
		// in the source table, so list and dictionary stay in step.
		ColorList.Clear();	
		ColorDic.Clear();
		
		foreach(DictionaryEntry de in hash)
		{
			ColorMask colorMask = new ColorMask();
			colorMask.Inti(de.Key as string,de.Value as Hashtable);
			ColorList.Add(colorMask);
			ColorDic[de.Key as string]=colorMask;
		}
	}
	
	/// <summary>
	/// Keeps the first unit with the highest battle rank (ties keep the earlier one). It returns
	/// null when no unit rates above 0 and skips null slots.
	/// </summary>
	public UnitData GetTheStrongestUnit()
	{
		int myBr = 0;
		UnitData strongest = null;
		
		for(i=0;i<playerUnits.Count;i++)
		{
			if(playerUnits[i]!=null && playerUnits[i].CalBattleRank()>myBr)
			{
				myBr = playerUnits[i].CalBattleRank();
				strongest = playerUnits[i];
			}
		}
		return strongest;
	}
}
