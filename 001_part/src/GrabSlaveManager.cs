/*
 * Runs a four-slot capture screen: it fetches the player's occupy data from the server, fills each
 * opened slot with the held player's level, name, building pictures and a countdown, and switches
 * between the captured panel, a player list and a history tab. Most actions post to an occupy/
 * endpoint and, on a valid reply, call Matte(-1) and then GetUserInfo so the slots are rebuilt
 * over a neutral highlight. Actions that need confirmation first open a two-button popup and store
 * the slot or price in a field, which the named callback coroutine reads, so the opener must run
 * before its callback. Update counts down the per-slot timers that GetUserInfo seeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GrabSlaveManager : MonoBehaviour 
{
	
	
	[System.NonSerialized]
	public static GrabSlaveManager singleTon;
	/// <summary>
	/// SelectGroup does nothing when asked for the index already stored here.
	/// </summary>
	public int curGroup;
	/// <summary>
	/// Index 0 holds the slot view and index 1 the history list; GetUserInfo rebuilds the slots
	/// unforced only while groups[0] is active.
	/// </summary>
	public GameObject[] groups;
	
	public GameObject pnlCaptured;
	public GameObject pnlGrabSlave;
	public GameObject pnlZhuaLaoGong;
	public GameObject pnlSlaveList;
	
	/// <summary>
	/// Overwritten by both DealSlaveList and QiuJiu, so it holds whichever list was loaded last.
	/// </summary>
	public List<FriendData> slaveList;
	public SlaveDisplayer slavePrefab;
	public HistoryDisplayer historyPrefab;
	
	//抓俘虏界面
	public GameObject[] factoryPic;//工厂图片
	/// <summary>
	/// These per-slot arrays are indexed 0 to 3; Matte loops to slaveProperties.Length, so every
	/// array it touches must be at least that long.
	/// </summary>
	public UILabel[] slaveProperties;//俘虏的属性
	public GameObject[] slaveFactoryPics;//彩色buildings
	public GameObject[] slaveFactoryPicsGray;//灰色buildings
	public UILabel[] slaveStatus;//俘虏工作状态展示区
	public GameObject[] slaveButtons;//俘虏操作按钮
	public GameObject[] exploitSlaveBtns;//压榨俘虏按钮
	public UISprite[] exploitSlaveBgs;//压榨按钮背景
	public UILabel[] exploitSlaveText;//压榨文字
	public UILabel capturePrompt;//被俘虏提示文字
	/// <summary>
	/// Matte enables this collider only while one slot is selected.
	/// </summary>
	public Collider hideOperateBtns;//用于屏蔽点击按钮事件，使得俘虏列表无法被点击
	public UILabel[] laoGongShengYu;//工龄剩余wenzi
	public UITexture[] jianTou;
	public UISprite[] userNameBg;
	public GameObject[] zhuaLaoGongBtn;//抓俘虏按钮按钮
	public Transform SlaveListRoot;//俘虏列表
	public UITable SlaveListRootTable; 
	public UIPanel  SlaveListPanel;
	/// <summary>
	/// Captured in Start so each list refill can scroll the panel back to its first position.
	/// </summary>
	Vector3 SlaveListPanelPosition;
	
	//历史界面
	public Transform historyListRoot;
	public UITable historyListRootTable; 
	public UIPanel  historyListPanel;
	Vector3 historyListPanelPosition;
	
	
	
	Hashtable userInfo;
	/// <summary>
	/// One entry per slot; a null entry means the slot holds nobody.
	/// </summary>
	Hashtable[] slaveInfo = new Hashtable[4];
	int clickedSlaveFactoryIndex;
	/// <summary>
	/// Carries the slot chosen in BleedWhiteSlave or ReleaseSlave to the popup callback that runs
	/// later.
	/// </summary>
	int clickedOperateFactoryIndex;
	/// <summary>
	/// Fetched by ShuShen and charged by ShuShenOK.
	/// </summary>
	int ransomNeedMoney;
	
	/// <summary>
	/// Written only for opened slots, so unopened slots keep whatever an earlier refresh left.
	/// </summary>
	bool[] isHaveSlave = new bool[4];
	/// <summary>
	/// Gates BlackmailSlave; true only for slots where the entry's id_is_slave is 0.
	/// </summary>
	bool[] blackmailBtnCanClick = new bool[4];
	/// <summary>
	/// FanKang uses this uid as the opponent to fight.
	/// </summary>
	string slaveOwnerUid;
	bool isSlave;
	/// <summary>
	/// Seconds left per slot; stays null until GetUserInfo takes its non-captured branch, which is
	/// why Update checks for null.
	/// </summary>
	double[] surplusTime;
	string[] timePrefix;
	
	[System.NonSerialized]
	public static int fightBP = 2;
	[System.NonSerialized]
	public static int needGem = 10;
	
	[System.NonSerialized]
	public static Hashtable returnedHash;
	[System.NonSerialized]
	public static int clickedGrabFactoryIndex;
	
	/// <summary>
	/// Loop counter shared by Update, GetUserInfo and Matte; none of those loops yields, so they
	/// never interleave.
	/// </summary>
	int i,j;
	
	
	
	
/************************ lifeCycle ************************/	
	public virtual void Awake() 
	{
		singleTon = this;
	}
	
	public virtual void Start()
	{
		// Positions are saved before the panels are hidden so later refills restore them.
		SlaveListPanelPosition = SlaveListPanel.transform.localPosition;
		historyListPanelPosition = historyListPanel.transform.localPosition;
		
		pnlCaptured.SetActive(false);
		pnlGrabSlave.SetActive(false);
		pnlZhuaLaoGong.SetActive(false);
		pnlSlaveList.SetActive(false);
		
		// -1 matches no slot, so every slot is lit, all operate buttons are hidden and the
		// blocking collider is off.
		Matte(-1);//初始状态是暗的
		// Forced so the slots are built even before the slot view is confirmed active.
		StartCoroutine(GetUserInfo(true));//获取货舱信息
	}
	
	public virtual void Update() 
	{
		for(i=0; surplusTime != null && i<surplusTime.Length; i++)
		{
			if(surplusTime[i] > 0)
			{
				// Clamped to 0 so the label stops at 00:00:00; zero entries are skipped from the
				// next frame on.
				surplusTime[i] -= Time.deltaTime;
				if(surplusTime[i] <= 0)
					surplusTime[i] = 0;
				
				int count = (int)surplusTime[i];
				// Hours are not wrapped: 3725 s gives 01:02:05, and 100000 s gives 27:46:40.
				string timeString = (count/60/60).ToString("00")+":"+(count/60%60).ToString("00")+":"+(count%60).ToString("00");
				
				// While captured, only slot 0's timer feeds capturePrompt.
				if(isSlave)//如果我是奴隶，那
				{
					if(i==0)
						capturePrompt.text = timePrefix[0]+timeString;
				}
				else//我自己非奴隶
				{
					// Unopened and empty slots never receive a prefix, so their labels are left
					// alone.
					if(timePrefix[i] == null || timePrefix[i] == "")
						continue;
					
					slaveStatus[i].text = timePrefix[i]+timeString;
				}
			}
		}
	}
/************************ lifeCycle ************************/
	
	
	
//抓工作
	public virtual void GrabSlave(int factoryIndex)
	{
		// An occupied slot is selected through Matte instead of opening the player list.
		if(isHaveSlave[factoryIndex])//抽屉里已有奴隶
		{
			Matte(factoryIndex);
			return;
		}
		
		clickedGrabFactoryIndex = factoryIndex;
		pnlCaptured.SetActive(false);
		pnlGrabSlave.SetActive(false);
		pnlZhuaLaoGong.SetActive(false);
		pnlSlaveList.SetActive(true);
		// DealSlaveList waits one frame so the list panel it fills has initialized.
		StartCoroutine(DealSlaveList());
	}
	
	
//压榨
	public virtual IEnumerator BlackmailSlave(int factoryIndex)
	{
		if(blackmailBtnCanClick[factoryIndex])
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			
			form.AddField("where",factoryIndex.ToString());
			// The slot index is sent as the where field.
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/exploit/",form, resultHash, true));
			
			if(resultHash.isValid)
			{
				// int.Parse throws if the field is missing or not numeric.
				int curEarning = int.Parse(resultHash.hash["eanring"] as string);
				// A zero earning shows no popup and skips the refresh.
				if(curEarning !=0)
				{
					// Odd slot indexes are reported as money and even ones as oil: slot 1 gives
					// money, slot 2 gives oil.
					PopupManager.CallPopupOneButton("","获取"+((factoryIndex%2 !=0)?"金钱":"油料")+curEarning,"OK");
					
					Matte(-1);
					StartCoroutine(GetUserInfo(false));
				}
			}
		}
	}
	
	public virtual void BleedWhiteSlave(int factoryIndex)
	{
		clickedOperateFactoryIndex = factoryIndex;
		// The popup later calls BleedWhiteSlaveOK by name with the label of the pressed button.
		PopupManager.SetCallBack(this.gameObject, "BleedWhiteSlaveOK");
		PopupManager.CallPopupTwoButtons("", "消耗"+needGem+"金条，一次性获得全部收入。是否榨干？", LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
	}
	public virtual IEnumerator BleedWhiteSlaveOK(string str)
	{
		// The answer is matched against the localized Yes text, so any other button does nothing.
		if(str == LocLang.GetLocString("_Yes"))
		{
			// Gems are spent through PlayerData before the request; when it returns false no
			// request is sent.
			if(PlayerData.singleTon.AddOrConsumeGem(-needGem))
			{
				WWWForm form = new WWWForm();
				NetDataHash resultHash = new NetDataHash();
				
				form.AddField("where",clickedOperateFactoryIndex.ToString());
				yield return StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/press/",form, resultHash, true));
				
				if(resultHash.isValid)
				{
					int maxEarning = int.Parse(resultHash.hash["eanring"] as string);
					PopupManager.CallPopupOneButton("","榨取"+((clickedOperateFactoryIndex%2 !=0)?"金钱":"油料")+maxEarning,"OK");
					
					Matte(-1);
					StartCoroutine(GetUserInfo(false));
				}
			}
		}
	}
/************************ 抓工作 ************************/
	
	
	
	
	
	
	
/************************ 操作界面 ************************/
	public virtual void ReleaseSlave(int factoryIndex)
	{
		clickedOperateFactoryIndex = factoryIndex;
		PopupManager.SetCallBack(this.gameObject, "ReleaseSlaveOK");
		PopupManager.CallPopupTwoButtons("", "是否释放该玩家？", LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
	}
	public virtual IEnumerator ReleaseSlaveOK(string str)//释放
	{
		if(str == LocLang.GetLocString("_Yes"))
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();

			form.AddField("where",clickedOperateFactoryIndex.ToString());
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/release/",form, resultHash, true));
			
			if(resultHash.isValid)
			{
				Matte(-1);
				StartCoroutine(GetUserInfo(false));
			}
		}
	}
	
	/// <summary>
	/// Every refresh path ends here; forceChangeInterface rebuilds the slots even when the slot
	/// view is hidden.
	/// </summary>
	public virtual IEnumerator GetUserInfo(bool forceChangeInterface)
	{
			WWWForm form2 = new WWWForm();
			NetDataHash resultHash2 = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("base/user_info", form2, resultHash2, true));
			if(resultHash2.isValid)
			{
				Hashtable userContent = resultHash2.hash["content"] as Hashtable;
				userInfo = userContent["occupy_data"] as Hashtable;
				slaveInfo = PlayerData.singleTon.HashToCaptureTank(userContent);
				// A missing flag counts as "0", meaning not captured.
				isSlave = (userInfo[ProtocolStr.GRAB_IS_SLAVE] ?? "0").ToString() != "0";
				
				if(forceChangeInterface || groups[0].activeSelf)//前俩参数保证非第一次加载且应该显示货仓时才允许操作界面
				{
					if(isSlave)
					{
						slaveOwnerUid = userInfo["owner_uid"] as string;
						
						pnlCaptured.SetActive(true);
						// Turns off the player canvas camera while the captured panel is shown.
						GlobalOption.playerCanvasCamera.enabled = false;
					}
					else
					{
						// Only the first N slots are opened: a value of 2 shows slots 0 and 1 and
						// hides 2 and 3.
						int openedFactoryCount = System.Convert.ToInt32(userInfo["id_opened_jian"]);
						// New arrays each refresh reset every timer to 0 and every prefix to null,
						// so slots not filled below stay idle in Update.
						surplusTime = new double[4];
						timePrefix = new string[4];
						
						for(i=0; i<4; i++)
						{
							factoryPic[i].renderer.enabled = (i<openedFactoryCount);
							
							if(!(i<openedFactoryCount))//本厂房未开，application去改背景成黑色
								continue;
							
							isHaveSlave[i] = slaveInfo[i] != null;
							
							if(isHaveSlave[i])
							{
								FriendData slaveData = FriendManager.singleTon.HashToFriend(slaveInfo[i]);
								slaveProperties[i].text = "Lv."+slaveData.level+" "+slaveData.nickName;
								zhuaLaoGongBtn[i].SetActive(false);
								slaveStatus[i].gameObject.SetActive(true);
								slaveFactoryPics[i].SetActive(true);
								slaveFactoryPicsGray[i].SetActive(false);
								
								// When the held entry's id_is_slave is 0, the slot counts down
								// surplus_time, enables exploiting and records the owner uid.
								if(System.Convert.ToInt32(slaveInfo[i]["id_is_slave"]) == 0)//是奴隶方
								{
									// TryParse leaves 0 on failure, so that slot shows no
									// countdown.
									double.TryParse(slaveInfo[i]["surplus_time"] as string, out surplusTime[i]);
									timePrefix[i] = LocLang.GetLocString("_SlaveTime")+" ";
									slaveOwnerUid = slaveInfo[i]["owner_uid"] as string;
									exploitSlaveBgs[i].IsDarken(false);
									blackmailBtnCanClick[i] = true;
								}
								else//主人方
								{
									// In this branch the slot counts down release_time and
									// exploiting stays disabled.
									double.TryParse(slaveInfo[i]["release_time"] as string, out surplusTime[i]);
									timePrefix[i] = LocLang.GetLocString("_CanAutoFree")+" ";
									exploitSlaveBgs[i].IsDarken(true);
									blackmailBtnCanClick[i] = false;
								}
								
							}
							else//抽屉无奴隶
							{
								slaveProperties[i].text = LocLang.GetLocString("_NoSlaveRight");
								zhuaLaoGongBtn[i].SetActive(true);
								slaveStatus[i].gameObject.SetActive(false);
								slaveFactoryPics[i].SetActive(false);
								slaveFactoryPicsGray[i].SetActive(true);
								
								// An empty slot gets no operate buttons.
								slaveButtons[i].SetActive(false);
							}
						}
					}
				}
				
			}
	}
	
	public virtual IEnumerator SelectGroup(int groupIndex)
	{
		if(curGroup != groupIndex)
		{
			if(groupIndex == 0)//显示“货仓”
			{
				groups[0].SetActive(true);
				groups[1].SetActive(false);

				StartCoroutine(GetUserInfo(false));
			}
			else if(groupIndex == 1)//显示“历史”
			{
				groups[0].SetActive(false);
				groups[1].SetActive(true);
				// Waits one frame because a newly activated panel does not initialize at once.
				yield return null;//等一帧 激活面板不会立刻做初始化

				HistoryDisplayer grabSlaveHistorys = null;
				//先删除以前的
				foreach(Transform child in historyListRoot)
				{
					Destroy(child.gameObject);
				}

				WWWForm form = new WWWForm();
				NetDataHash resultHash = new NetDataHash();
				yield return StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/history/",form, resultHash, true));
				if(resultHash.isValid)
				{
					UnityScript.Lang.Array historys = resultHash.hash["result"] as UnityScript.Lang.Array;
					int historyListName = 0;
					foreach(Hashtable hHash in historys)
					{
						grabSlaveHistorys = Instantiate(historyPrefab) as HistoryDisplayer;
						grabSlaveHistorys.transform.parent = historyListRoot;
						grabSlaveHistorys.Inti(hHash);
						grabSlaveHistorys.gameObject.SetActive(true);

						// Seven-digit zero padding keeps name order equal to arrival order, e.g.
						// 0000009 before 0000010.
						grabSlaveHistorys.gameObject.name = historyListName.ToString("0000000");
						historyListName++;
					}

					// Scroll position and clip offset are reset so the refilled list starts at its
					// top.
					historyListPanel.transform.localPosition = historyListPanelPosition;
					historyListPanel.clipRange = new Vector4(historyListPanel.clipRange.x,0,historyListPanel.clipRange.z,historyListPanel.clipRange.w);
					historyListPanel.clipRange = new Vector4(0,historyListPanel.clipRange.y,historyListPanel.clipRange.z,historyListPanel.clipRange.w);
					historyListRootTable.Reposition(); 
				}
			}
			
			// Recorded only after the tab's loading has finished.
			curGroup = groupIndex;
		}	
	}
	
/************************ 操作界面 ************************/
	
	
	//返回
	public virtual void BackToCapture()
	{
		// Same reset as Start: all panels hidden, no slot selected, forced refresh.
		pnlCaptured.SetActive(false);
		pnlGrabSlave.SetActive(false);
		pnlZhuaLaoGong.SetActive(false);
		pnlSlaveList.SetActive(false);
		
		Matte(-1);//初始状态是暗的
		StartCoroutine(GetUserInfo(true));//获取货舱信息
	}
	
	
	/// <summary>
	/// Fills the list with grab targets; GrabSlave activates pnlSlaveList first.
	/// </summary>
	public virtual IEnumerator DealSlaveList()
	{
		yield return null;//等一帧 激活面板不会立刻做初始化

		SlaveDisplayer newSlaveDisplay = null;
		//先删除以前的
		foreach(Transform child in SlaveListRoot)
		{
			Destroy(child.gameObject);
		}
		
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/get_slave_list/",form, resultHash, true));
		if(resultHash.isValid)
		{
			slaveList = FriendManager.singleTon.HashToFriendsNew(resultHash.hash);
			foreach(FriendData slaveData in slaveList)
			{
				newSlaveDisplay = Instantiate(slavePrefab) as SlaveDisplayer;
				newSlaveDisplay.transform.parent = SlaveListRoot;
				// listType 0 here and 1 in QiuJiu lets SlaveDisplayer tell the two lists apart.
				newSlaveDisplay.listType = 0;
				newSlaveDisplay.Inti(slaveData);
				newSlaveDisplay.gameObject.SetActive(true);
			}
			
			SlaveListPanel.transform.localPosition = SlaveListPanelPosition;
			SlaveListPanel.clipRange = new Vector4(SlaveListPanel.clipRange.x,0,SlaveListPanel.clipRange.z,SlaveListPanel.clipRange.w);
			SlaveListPanel.clipRange = new Vector4(0,SlaveListPanel.clipRange.y,SlaveListPanel.clipRange.z,SlaveListPanel.clipRange.w);
			SlaveListRootTable.Reposition(); 
		}
	}
	
/************************ 赎身 ************************/	
	public virtual IEnumerator ShuShen()
	{
		// Asks the server for the ransom price first; the payment happens only in ShuShenOK.
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/ransom_need_money/",form, resultHash, true));
		
		if(resultHash.isValid)
		{
			ransomNeedMoney = int.Parse(resultHash.hash["need_money"] as string);
			
			PopupManager.SetCallBack(this.gameObject, "ShuShenOK");
			PopupManager.CallPopupTwoButtons("", "支付金钱"+ransomNeedMoney+"获得自由，是否赎身？", LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No"));
		}
	}
	public virtual IEnumerator ShuShenOK(string str)
	{
		if(str == LocLang.GetLocString("_Yes"))
		{
			// Money is deducted through PlayerData before the ransom request; when it returns
			// false nothing is sent.
			if(PlayerData.singleTon.AddOrConsumeMoney(-ransomNeedMoney))
			{
				WWWForm form = new WWWForm();
				NetDataHash resultHash = new NetDataHash();
				
				yield return StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/ransom/",form, resultHash, true));
				
				if(resultHash.isValid)
				{
					// After a paid ransom the screen is reset as in Start and rebuilt with a
					// forced refresh.
					pnlCaptured.SetActive(false);
					pnlGrabSlave.SetActive(false);
					pnlZhuaLaoGong.SetActive(false);
					pnlSlaveList.SetActive(false);
					
					Matte(-1);//初始状态是暗的
					StartCoroutine(GetUserInfo(true));//获取货舱信息
				}
			}
		}
	}
/************************ 赎身 ************************/	
	
	
	
	
	
	
	
	
/************************ 求救 ************************/	
	public virtual IEnumerator QiuJiu()
	{
		// Reuses the player list panel to show friends instead of grab targets.
		pnlCaptured.SetActive(false);
		pnlGrabSlave.SetActive(false);
		pnlZhuaLaoGong.SetActive(false);
		pnlSlaveList.SetActive(true);
		yield return null;//等一帧 激活面板不会立刻做初始化

		SlaveDisplayer goodFriendsDisplay = null;
		//先删除以前的
		foreach(Transform child in SlaveListRoot)
		{
			Destroy(child.gameObject);
		}
		
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("occupy/get_friend_list/",form, resultHash, true));
		if(resultHash.isValid)
		{
			slaveList = FriendManager.singleTon.HashToFriendsNew(resultHash.hash);
			foreach(FriendData slaveData in slaveList)
			{
				goodFriendsDisplay = Instantiate(slavePrefab) as SlaveDisplayer;
				goodFriendsDisplay.transform.parent = SlaveListRoot;
				goodFriendsDisplay.listType = 1;
				goodFriendsDisplay.Inti(slaveData);
				goodFriendsDisplay.gameObject.SetActive(true);
			}
			
			SlaveListPanel.transform.localPosition = SlaveListPanelPosition;
			SlaveListPanel.clipRange = new Vector4(SlaveListPanel.clipRange.x,0,SlaveListPanel.clipRange.z,SlaveListPanel.clipRange.w);
			SlaveListPanel.clipRange = new Vector4(0,SlaveListPanel.clipRange.y,SlaveListPanel.clipRange.z,SlaveListPanel.clipRange.w);
			SlaveListRootTable.Reposition(); 
		}
	}
/************************ 求救 ************************/	
	
	
	
	
	
	
	
	
/************************ 反抗 ************************/	
	public virtual IEnumerator FanKang()
	{
		// Nothing happens unless fightBP battle energy can be spent.
		if(PlayerData.singleTon.AddOrConsumeBattleEnergy(-GrabSlaveManager.fightBP))
		{
			GlobalOption.gameMode = 21;
			
			FriendData myFd = new FriendData();
			// The selected friend is a new FriendData whose id is the owner's uid, filled with
			// that player's equipment before the level loads.
			GlobalOption.selectedFriend = myFd;
			myFd.userID = slaveOwnerUid;
			
			WWWForm form = new WWWForm();
			form.AddField("fid", myFd.userID);
			NetDataHash resultHash = new NetDataHash();
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("friend/equip/",form, resultHash,true));
			if(resultHash.isValid)
			{
				// Battle data must be set before MainGame loads, since the reply is read only
				// here.
				myFd.SetBattleData(resultHash.hash["tanks"] as Hashtable,resultHash.hash["formation"] as string,resultHash.hash);

				StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
			}
		}
	}
/************************ 反抗 ************************/	
	
	
	
	
	
	
	
	
	
	
	public virtual IEnumerator RequestService2(string servicePath)
	{
		// Delegates to the two-argument overload with an empty parameter array.
		yield return StartCoroutine(RequestService2(servicePath, new string[0] { }));
	}
	
	public virtual IEnumerator RequestService2(string servicePath, string[] parameter)
	{
		// Posts an empty form to servicePath and waits for the reply.
		WWWForm form = new WWWForm();

		NetDataHash resultHash = new NetDataHash();
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData(servicePath,form, resultHash, true));
		
	}
	
	/// <summary>
	/// Highlights the selected slot by darkening it, showing its operate buttons and enabling the
	/// blocking collider; -1 selects none.
	/// </summary>
	public virtual void Matte(int factoryIndex)
	{
		hideOperateBtns.enabled = false;
		clickedSlaveFactoryIndex = factoryIndex;
		for(i=0; i<slaveProperties.Length; i++)
		{
			// Matte(2) gives slot 2 the 0.3 grey tints, its grey picture and its buttons, while
			// slots 0, 1 and 3 stay white or green with coloured pictures and no buttons.
			slaveProperties[i].color = (i!=factoryIndex)?(Color.white):(new Color(0.3f,0.3f,0.3f,1));
			laoGongShengYu[i].color = (i!=factoryIndex)?(Color.green):(new Color(0,0.3f,0,1));
			jianTou[i].color = (i!=factoryIndex)?(Color.white):(new Color(0.3f,0.3f,0.3f,1));
			userNameBg[i].color = (i!=factoryIndex)?(Color.white):(new Color(0.3f,0.3f,0.3f,1));
			// These overwrite the pictures GetUserInfo sets, which is why refresh paths call
			// Matte(-1) before GetUserInfo.
			slaveFactoryPics[i].SetActive(i!=factoryIndex);
			slaveFactoryPicsGray[i].SetActive(i==factoryIndex);
			slaveStatus[i].color = (i!=factoryIndex)?(Color.green):(new Color(0,0.3f,0,1));
			slaveButtons[i].SetActive(i==factoryIndex);
			
			if(i==factoryIndex)
				hideOperateBtns.enabled = true;
		}
	}
}
