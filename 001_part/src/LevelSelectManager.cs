/*
 * Runs a three-stage selection screen: a campaign list, a level map for the chosen campaign, and a
 * helper list. Each stage lives under its own root object, and only one root is switched on at a
 * time. Start reads static flags and the game mode to decide whether to open the campaign list or
 * go straight back to the level map. A level pick goes through SelectLevel to the detail manager,
 * then BattleLevel, StartAllieSelect and ToBattle, which sends a request and loads the game scene.
 * Popup replies come back by method name through PopupManager.SetCallBack, and static fields carry
 * state across scene loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelSelectManager : MonoBehaviour
{
	/// <summary>
	/// Assigned to this instance in Start.
	/// </summary>
	static public LevelSelectManager singleTon;
	/// <summary>
	/// Caps the battle counts one sweep uses: with 10 and 4 remaining, a sweep costs 4 times the
	/// level's energy cost and leaves 0.
	/// </summary>
	static public int maxSwipeTime = 10;
	static public string lastBullShitLevel;
	/// <summary>
	/// Set by BattleLevel when a cleared level is replayed, so the rebuilt map centres on it;
	/// StartLevelSelect clears it after use.
	/// </summary>
	static public string rePlayerLevel;
	public Camera maskCamera;
	/// <summary>
	/// Level index whose bsManager display last ran, so the same level does not trigger it again
	/// until another index replaces it.
	/// </summary>
	static public string bsProgress;
	public BullShitManager bsManager;
	public GameObject campSelectRoot;
	public Transform campDisplayRoot;
	public UITable campDisplayRootTable;
	public UIPanel campDisplayPanel;
	/// <summary>
	/// Captured in Start and restored before each rebuild, so a list dragged on an earlier visit
	/// starts at its home position.
	/// </summary>
	public Vector3 campDisplayPanelPosition;
	public CampDisplayer campDisplayPrefab;
	public CampDisplayer campNullDisplayPrefab;
	/// <summary>
	/// Static, so it survives the battle scene load and the map of the same campaign can be
	/// reopened on return.
	/// </summary>
	static public CampainData selectCamp;
	/// <summary>
	/// Set by ToBattle and consumed by Start to choose the level map over the campaign list.
	/// </summary>
	static public bool backFromBattle;
	public TextMesh campNameText;

	public GameObject levelSelectRoot;
	public Transform levelDisplayRoot;
	public UIPanel levelDisplayPanel;
	public Vector3 levelDisplayPanelPosition;
	public LevelDisplayerLite levelDisplayPrefab;
	public UIDraggablePanel levelDisplayDargPanel;
	/// <summary>
	/// Half of the level panel's clip width and height, used to keep the centred map inside the
	/// visible area.
	/// </summary>
	public Vector2 levelPanelMaxClip;
	/// <summary>
	/// Each text holds two languages joined by {l}; it is cut by GlobalOption.langIndex both for
	/// display and for comparing a popup reply.
	/// </summary>
	static public string CSNoAllie = "No allie available, do you want to fight alone?{l}暂无可提供支援的好友,是否孤军出战?"; 
	static public string CSYes = "Yes{l}是";
	static public string CSNo = "No{l}否";
	static public string CSCantReBattle = "There is no enemies left, please select another place.{l}此区域敌军已肃清，请指挥官改日再战。";
	
	
	public LevelDetailManager levelDetailManager;
	public LevelData selectedLevel;
	/// <summary>
	/// Set by ToBattle when an uncleared last level of a campaign is launched; checked after the
	/// return to offer the next campaign.
	/// </summary>
	static public bool isCampLastLevel;
	
	public GameObject allieSelectRoot;
	public Transform allieDisplayRoot;
	public UITable allieDisplayRootTable;
	public UIPanel allieDisplayPanel;
	public Vector3 allieDisplayPanelPosition;
	public BattleAllieDisplayer allieDisplayPrefab;
	/// <summary>
	/// Shared loop counter for StartLevelSelect and StartAllieSelect; none of those loops yields,
	/// so the two coroutines never interleave on it.
	/// </summary>
	private int i;
	
	/// <summary>
	/// Runs as a coroutine so the mission path can wait until the map is built before opening the
	/// level detail.
	/// </summary>
	IEnumerator Start ()
	{
		singleTon = this;
		
		levelDisplayPanelPosition = levelDisplayPanel.transform.localPosition;
		campDisplayPanelPosition = campDisplayPanel.transform.localPosition;
		allieDisplayPanelPosition = allieDisplayPanel.transform.localPosition;
		
		// clipRange z and w are the clip size, so a 960x640 clip gives (480, 320).
		levelPanelMaxClip = new Vector2(levelDisplayPanel.clipRange.z * 0.5f, levelDisplayPanel.clipRange.w * 0.5f);
		
		// Clears the helper and elite choices left from an earlier visit.
		GlobalOption.selectedFriend = null;
		GlobalOption.selectedLevelElite = false;
		
		// Called before either list is built, since both lists filter on playable flags.
		LevelManager.singleTon.CheckPlayable();
		
		// Entering without a battle return clears the flag, so the next-campaign prompt follows
		// only a battle.
		if (!backFromBattle & selectCamp != null)
			isCampLastLevel = false;
		
		// Only PVE mode returns to a level map; any other mode opens the campaign list.
		if (GlobalOption.gameMode == (int)GameModes.PVE)
		{
			if (GlobalOption.levelSelectByMission)
			{
				yield return StartCoroutine(StartLevelSelect(false));
				
				// The level detail opens only if the level chosen by the mission is playable; the
				// flag is then reset so this path runs once.
				if (GlobalOption.selectedLevel != null && GlobalOption.selectedLevel.theLevelPlayable)
					SelectLevel(GlobalOption.selectedLevel);
				
				GlobalOption.levelSelectByMission = false;
			}
			else
			{
				if (backFromBattle && selectCamp != null)
				{
					backFromBattle = false;
					StartCoroutine(StartLevelSelect(false));
				}
				else
					StartCoroutine(StartCampSelect());
			}
			
		}
		else
			StartCoroutine(StartCampSelect());
		
		
		// Whatever path ran, the mode is left at PVE.
		GlobalOption.gameMode = (int)GameModes.PVE;
	}
	
	
	
	
	#region level handling
	/// <summary>
	/// needAnim wraps the rebuild in the loading animation. An empty campaign name falls back to
	/// the campaign list.
	/// </summary>
	public IEnumerator StartLevelSelect(bool needAnim)
	{
		// The drag panel is force-stopped during the rebuild and released by the call at the end.
		SwitchLevelPanelActive(true);
		if (!string.IsNullOrEmpty(selectCamp.campainName))
		{
			if (needAnim)
				yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
			
			campSelectRoot.SetActive(false);
			levelSelectRoot.SetActive(true);
			allieSelectRoot.SetActive(false);
			campNameText.text = selectCamp.GetCampName();
			
			// Destroy takes effect at the end of the frame, so the yield below lets the old map go
			// before the new one is added.
			foreach (Transform child in levelDisplayRoot)
			{
				Destroy(child.gameObject);
			}
			
			yield return null;
			
			
			// The map prefab is found by the campaign key; if it is missing, map0 is loaded
			// instead.
			GameObject mapObj = Resources.Load("BattleMap/map" + selectCamp.myKey) as GameObject;
			
			if (!mapObj)
			{
				Debug.Log("没找到战役地图！加载测试地图！");
				mapObj = Resources.Load("BattleMap/map" + "0") as GameObject;
			}
			
			mapObj = Instantiate(mapObj) as GameObject;
			mapObj.transform.parent = levelDisplayRoot;
			mapObj.transform.localPosition = Vector3.zero;
			mapObj.SetActive(true);
			
			BattleMap thisMap = mapObj.GetComponent(typeof(BattleMap)) as BattleMap;
			LevelDisplayerLite newLevelDisplay = null;
			
			Transform progressTF = null;
			LevelData progressLevel = null;
			
			// Every icon anchor is hidden first, so unused slots and elite or unplayable levels
			// stay hidden.
			for (i = 0; i < thisMap.levelIconTF.Length; i++)
			{
				thisMap.levelIconTF[i].gameObject.SetActive(false);
				
			}
			
			// Min keeps both lists in range: 12 levels on a map with 10 anchors show only the
			// first 10.
			for (i = 0; i < Mathf.Min(selectCamp.myLevels.Count, thisMap.levelIconTF.Length); i++)
			{
				if (!selectCamp.myLevels[i].isEliteLevel && selectCamp.myLevels[i].theLevelPlayable)
				{
					thisMap.levelIconTF[i].gameObject.SetActive(true);
					newLevelDisplay = Instantiate(levelDisplayPrefab) as LevelDisplayerLite;
					newLevelDisplay.myTF.parent = thisMap.levelIconTF[i];
					newLevelDisplay.Inti(selectCamp.myLevels[i]);
					newLevelDisplay.myTF.localPosition = Vector3.zero;
					newLevelDisplay.gameObject.SetActive(true);
					// Picks the icon to centre on. With no replay level, every shown level
					// matches, so the last one wins. With a replay level set, that level wins; if
					// it is absent, the first level with progress 0 is used.
					if (string.IsNullOrEmpty(rePlayerLevel) || rePlayerLevel == selectCamp.myLevels[i].levelIndex || (progressTF == null && selectCamp.myLevels[i].thisLevelProgress == 0))
					{
						progressTF	= thisMap.levelIconTF[i];
						progressLevel = selectCamp.myLevels[i];
					}
				}
			}
			// Cleared so the replay target applies to one rebuild only.
			rePlayerLevel = string.Empty;
			
			if (progressTF)
			{
				// The map shifts by the icon's position, clamped to half the background minus half
				// the clip. A 2000x1200 background and a (480, 320) clip give limits (520, 280),
				// so an icon at (700, -100) shifts the map by (-520, 100).
				Vector2 panelMovePosition = progressTF.localPosition;
				Vector2 maxMovePosition = thisMap.bgTF.localScale * 0.5f - (Vector3)levelPanelMaxClip;
				
				panelMovePosition = new Vector2(Mathf.Clamp(panelMovePosition.x, - maxMovePosition.x, maxMovePosition.x), Mathf.Clamp(panelMovePosition.y, -maxMovePosition.y, maxMovePosition.y));
				
				mapObj.transform.localPosition = mapObj.transform.localPosition - (Vector3)panelMovePosition;
			}
			
			// Resets the panel position and the clip offset, so scrolling left from the last visit
			// does not shift the new map.
			levelDisplayPanel.transform.localPosition = levelDisplayPanelPosition;
			Vector4 levelClip = levelDisplayPanel.clipRange;
			levelClip.y = 0;
			levelDisplayPanel.clipRange = levelClip;
			
			levelClip = levelDisplayPanel.clipRange;
			levelClip.x = 0;
			levelDisplayPanel.clipRange = levelClip;
			
			yield return null;
			
			// Runs after the old map's objects are destroyed.
			System.GC.Collect();
			
			if (needAnim)
				StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
			
			// Waits until UICamera.noFuckingControl is false, then three more frames, before any
			// dialog can pop.
			while (UICamera.noFuckingControl) {
				yield return null;
			}
				
			yield return null;
			yield return null;
			yield return null;
			
			// bsManager starts only for an unplayed target level that has an entry in
			// LevelManager's dictionary, while TurtManager is not displaying, and not twice in a
			// row for the same level.
			if (progressLevel != null && progressLevel.thisLevelProgress == 0 && !TurtManager.displaying && LevelManager.singleTon.bullShitDic.ContainsKey(progressLevel.levelIndex) && bsProgress !=progressLevel.levelIndex)
			{	
				bsProgress = progressLevel.levelIndex;
				bsManager.Inti(LevelManager.singleTon.bullShitDic[bsProgress]);
			}
			
			if (isCampLastLevel)
			{					
				isCampLastLevel = false;
				// The prompt appears only if the target level now shows progress; the reply goes
				// to ToNextCamp.
				if (progressLevel.thisLevelProgress > 0)
				{
					PopupManager.SetCallBack(this.gameObject, "ToNextCamp");
					PopupManager.CallPopupTwoButtons(string.Empty, "恭喜您通过了当前战役，是否前往下一战役?", LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No") );
				}
			}
			
		}
		else
		{
			StartCoroutine(StartCampSelect());
		}
		
		SwitchLevelPanelActive(false);
	}
	
	/// <summary>
	/// The reply is compared with the localized Yes label, so only that button advances to the next
	/// campaign and rebuilds with animation.
	/// </summary>
	public void ToNextCamp(string str)
	{
		if (str == LocLang.GetLocString("_Yes"))
		{
			selectCamp = LevelManager.singleTon.GetNextCampain(selectCamp);
			StartCoroutine(StartLevelSelect(true));
		}
	}
	
	public void SelectLevel(LevelData level)
	{
		selectedLevel = level;
		levelDetailManager.IntiLevel(level);
	}
	
	/// <summary>
	/// Any of the three PlayerData part checks failing stops the battle. A level with no battles
	/// left opens the buy popup instead.
	/// </summary>
	public void BattleLevel(int diff)
	{
		LevelData tempLevel = selectedLevel;
		for (int i = 0; i < 3; ++i)
			if (!PlayerData.singleTon.ChekPartCountAvailible(i))
				return;
		
		if (tempLevel.theLevelBattleCountsRemain <= 0)
		{
			BuyTimes();
		}
		else
		{
			// A level with progress is remembered as the replay target for the map rebuild after
			// the battle.
			if (tempLevel.thisLevelProgress > 0)
				rePlayerLevel = tempLevel.levelIndex;
			else
				rePlayerLevel = string.Empty;
			
			// The detail view closes before the energy check, so low energy leaves it closed and
			// shows the energy popup.
			levelDetailManager.gameObject.SetActive(false);
			if (tempLevel.theLevelPlayable)
			{
				if (PlayerData.singleTon.playerEnergy < tempLevel.levelEnergyCost)
					PlayerData.singleTon.PopLowEnergy();
				else
				{
					GlobalOption.selectedLevel = tempLevel;
					GlobalOption.selectedLevelDiffcult = diff;
					
					StartCoroutine(StartAllieSelect());
					
				} 
			}
		}
	}
	/// <summary>
	/// Lists every playable campaign in order. Only the first locked campaign gets a placeholder,
	/// labelled with the name of the last playable campaign listed before it.
	/// </summary>
	public IEnumerator StartCampSelect()

	{
		yield return StartCoroutine(ApplicationLoader.singleTon.BeginLoadingAnim());
		
		campSelectRoot.SetActive(true);
		levelSelectRoot.SetActive(false);
		allieSelectRoot.SetActive(false);
		
		
		CampDisplayer newCampDisplay = null;
		foreach (Transform child in campDisplayRoot)
		{
			Destroy(child.gameObject);
		}
		
		yield  return null;
		
		// Cleared after the first locked campaign, so later locked ones get no placeholder.
		bool displayOneNextCamp = true;
		CampainData lastCampain = null;
		for (int i = 0; i < LevelManager.singleTon.myCampains.Count; i++)
		{
			if (LevelManager.singleTon.myCampains[i].thisCampCanPlay)
			{
				newCampDisplay = Instantiate(campDisplayPrefab) as CampDisplayer;
				
				newCampDisplay.myTF.parent = campDisplayRoot;
				
				newCampDisplay.Inti(LevelManager.singleTon.myCampains[i]);
				
				newCampDisplay.gameObject.SetActive(true);
				lastCampain = LevelManager.singleTon.myCampains[i];
			}
			else
			{
				if (displayOneNextCamp)
				{
					displayOneNextCamp = false;
					newCampDisplay = Instantiate(campNullDisplayPrefab) as CampDisplayer;
					
					newCampDisplay.myTF.parent = campDisplayRoot;
					
					newCampDisplay.Inti(LevelManager.singleTon.myCampains[i]);
					
					newCampDisplay.gameObject.SetActive(true);
					newCampDisplay.attackCostLabel.text = "通过{meow}后解锁该战役".Replace("{meow}", lastCampain.GetCampName());
				}
			}
		}
		campDisplayPanel.transform.localPosition = campDisplayPanelPosition;
		Vector4 campClip = campDisplayPanel.clipRange;
		campClip.y = 0;
		campDisplayPanel.clipRange = campClip;
		
		campClip = campDisplayPanel.clipRange;
		campClip.x = 0;
		campDisplayPanel.clipRange = campClip;
		
		// Lays out the new children once they have been added and the clip has been reset.
		campDisplayRootTable.Reposition();
		
		StartCoroutine(ApplicationLoader.singleTon.FinishLoadingAnim());
	}
	
	public void SelectCamp(CampainData camp)
	{
		selectCamp = camp;
		StartCoroutine(StartLevelSelect(true));
	}
	#endregion
	
	
	
	#region allie handling
	/// <summary>
	/// Waits for the helper fetch before clearing and rebuilding the list. An empty result asks
	/// whether to fight alone, with the reply going to NoAllieConfirm.
	/// </summary>
	public IEnumerator StartAllieSelect()
	{
		allieSelectRoot.SetActive(true);
		BattleAllieDisplayer newAllieDisplay = null;
		
		yield return StartCoroutine(FriendManager.singleTon.GetHelpersNew());
		
		foreach (Transform child in allieDisplayRoot)
		{
			Destroy(child.gameObject);
		}
		
		yield return null;
		
		if (FriendManager.singleTon.newResultFriendList.Count > 0)
		{
			
			for (i = 0; i< FriendManager.singleTon.newResultFriendList.Count; i++)
			{
				newAllieDisplay = Instantiate(allieDisplayPrefab) as BattleAllieDisplayer;
				newAllieDisplay.myTF.parent = allieDisplayRoot;
				newAllieDisplay.myTF.localPosition = Vector3.zero;
				newAllieDisplay.Inti(FriendManager.singleTon.newResultFriendList[i]);
				newAllieDisplay.gameObject.SetActive(true);
			}
			allieDisplayPanel.transform.localPosition = allieDisplayPanelPosition;
			Vector4 allieClip = allieDisplayPanel.clipRange;
			allieClip.y = 0;
			allieDisplayPanel.clipRange = allieClip;
			
			allieClip = allieDisplayPanel.clipRange;
			allieClip.x = 0;
			allieDisplayPanel.clipRange = allieClip;
			
			allieDisplayRootTable.Reposition();
		}
		else
		{
			
			PopupManager.SetCallBack(this.gameObject, "NoAllieConfirm");
			PopupManager.CallPopupTwoButtons(string.Empty, 
			                                 GlobalFormulaForEquipSystem.GetACutFormString(CSNoAllie, "{l}", GlobalOption.langIndex), 
			                                 GlobalFormulaForEquipSystem.GetACutFormString(CSYes, "{l}", GlobalOption.langIndex), 
			                                 GlobalFormulaForEquipSystem.GetACutFormString(CSNo, "{l}", GlobalOption.langIndex) );
		}
	}
	
	public void CloseAllie()
	{
		allieSelectRoot.SetActive(false);
	}
	
	public void NoAllieConfirm(string str)
	{
		// Compares with the same cut Yes label shown on the button; any other reply leaves the
		// screen as is.
		if (str == GlobalFormulaForEquipSystem.GetACutFormString(CSYes, "{l}", GlobalOption.langIndex))
			StartCoroutine(ToBattle(null));
	}
	
	public void SelectAllie(FriendData allie)
	{
		StartCoroutine(ToBattle(allie));
	}
	/// <summary>
	/// Energy is taken locally first; if AddOrConsumeEnergy returns false, nothing is sent. The
	/// helper id is sent only when a helper was chosen, and that helper is removed from the friend
	/// cache.
	/// </summary>
	public IEnumerator ToBattle(FriendData allie)
	{
		
		CloseAllie();
		if (PlayerData.singleTon.AddOrConsumeEnergy(-GlobalOption.selectedLevel.levelEnergyCost))
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			if (allie != null)
			{
				form.AddField("fid", allie.userID);
				FriendManager.singleTon.RemoveFriendFromCache(allie);
			}
			
			form.AddField("tollgate_id", GlobalOption.selectedLevel.levelIndex);
			
			
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/pve/preprocess/", form, resultHash, true));
			
			if (resultHash.isValid)
			{
				GlobalOption.gameMode = (int)GameModes.PVE;
				if (allie != null)
				{
					// Helper tank data comes from the helper table; isAllie is false when its
					// is_friend text contains "false".
					allie.SetSupportData(((Hashtable)resultHash.hash["helper"])["tank"] as Hashtable, resultHash.hash["helper"] as Hashtable);
					
					GlobalOption.selectedFriend = allie;
					if (((string)((Hashtable)resultHash.hash["helper"])["is_friend"]).Contains("false"))
						GlobalOption.selectedFriend.isAllie = false;
					else
						GlobalOption.selectedFriend.isAllie = true;
				}
				
				GlobalOption.gameMode = (int)GameModes.PVE;
				GlobalOption.selectedFriend = allie;
				
				StartCoroutine(ApplicationLoader.singleTon.LoadLevel("MainGame"));
				
				// Uses the level's progress from before the battle, so only a first clear of a
				// campaign's last level triggers the prompt.
				isCampLastLevel = GlobalOption.selectedLevel.isLastLevelOfCamp && GlobalOption.selectedLevel.thisLevelProgress == 0;
			}
			
			
			// Set whenever the energy was spent, so Start reopens this campaign's map.
			backFromBattle = true;
		}
		
		
	}
	#endregion
	
	
	
	/// <summary>
	/// Locked below player level 30. The energy cost is the level cost times the capped count: a
	/// cost of 6 with 3 battles left takes 18.
	/// </summary>
	public IEnumerator SwipeLevel(int diff)
	{
		if (PlayerData.singleTon.playerLevel < 30)
		{
			PopupManager.SetCallBack(null, string.Empty);
			PopupManager.CallPopupOneButton(string.Empty, "扫荡功能将在30级开放", "OK" );
			yield break;
		}
		
		if (PlayerData.singleTon.AddOrConsumeEnergy(-selectedLevel.levelEnergyCost * Mathf.Min(maxSwipeTime, selectedLevel.theLevelBattleCountsRemain)))
		{
			WWWForm form = new WWWForm();
			NetDataHash resultHash = new NetDataHash();
			
			form.AddField("tollgate_id", selectedLevel.levelIndex);
			// The server's difficulty field is one more than diff.
			form.AddField("hard", diff + 1);
			
			yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/mopup/", form, resultHash, true));
			
			if (resultHash.isValid)
			{
				// The cooldown from the cd field is stored, and the battle count drops by the same
				// capped number used for the energy cost.
				LevelManager.swipeTimeLeft = double.Parse(resultHash.hash["cd"] as string);
				selectedLevel.theLevelBattleCountsRemain -= Mathf.Min(maxSwipeTime, selectedLevel.theLevelBattleCountsRemain);
				AwardDisplayer.SetCallBack(null, string.Empty);
				AwardDisplayer.singleTon.PopWindow(LocLang.GetLocString("Award_SwipeSuc"));
			}
		}
	}
	
	public void BuyTimes()
	{
		PopupManager.SetCallBack(this.gameObject, "ConfirmBuyTimes");
		// {num} in the localized text is replaced by the gem price, and the reply goes to
		// ConfirmBuyTimes.
		PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("LevelSelect_BuyTimes").Replace("{num}", string.Empty + LevelManager.tg_pve_gem), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No") );
		
	}
	
	public IEnumerator ConfirmBuyTimes(string str)
	{
		if (str == LocLang.GetLocString("_Yes"))
		{
			// Gems are deducted before the request. A valid reset restores the remaining battles
			// to the level's full count.
			if (PlayerData.singleTon.AddOrConsumeGem(-LevelManager.tg_pve_gem))
			{
				WWWForm form = new WWWForm();
				NetDataHash resultHash = new NetDataHash();
				
				form.AddField("tollgate_id", selectedLevel.levelIndex);
				
				yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/pve/reset/", form, resultHash, true));
				
				if (resultHash.isValid)
					selectedLevel.theLevelBattleCountsRemain = selectedLevel.theLevelBattleCounts;
			}
		}
	}
	
	public void CleanSwipeCd()
	{
		PopupManager.SetCallBack(this.gameObject, "ConfirmCleanSwipeCd");
		PopupManager.CallPopupTwoButtons(string.Empty, LocLang.GetLocString("LevelSelect_CleanSwipeCd").Replace("{num}", string.Empty + LevelManager.mopup_gem), LocLang.GetLocString("_Yes"), LocLang.GetLocString("_No") );
	}
	
	public IEnumerator ConfirmCleanSwipeCd(string str)
	{
		if (str == LocLang.GetLocString("_Yes"))
		{
			
			// Gems are deducted before the request, and the local sweep cooldown is zeroed only on
			// a valid response.
			if (PlayerData.singleTon.AddOrConsumeGem(-LevelManager.mopup_gem))
			{
				WWWForm form = new WWWForm();
				NetDataHash resultHash = new NetDataHash();
				
				yield return StartCoroutine(NetDatatransformer.singleTon.SendData("tollgate/mopup/reset/", form, resultHash, true));
				
				if (resultHash.isValid)
					LevelManager.swipeTimeLeft = 0;
			}
		}
	}
	
	
	/// <summary>
	/// True stops the level map drag panel; StartLevelSelect sets it on entry and clears it on
	/// exit.
	/// </summary>
	public void SwitchLevelPanelActive(bool enable)
	{
		levelDisplayDargPanel.forceStop = enable;
	}
	
	public void Main()
	{
	}
}
