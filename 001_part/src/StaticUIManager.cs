/*
 * Persistent HUD singleton that mirrors PlayerData in labels and bars, slides the top and bottom
 * bars in or out for each scene, and runs the daily login gift and profile windows. Awake
 * registers the single instance and builds the scene lookup. Start sizes an offset for tall
 * screens. OnLevelWasLoaded uses the lookup to decide whether a scene gets the HUD, then drives
 * StaticUiDisplay. Update polls PlayerData every frame, eases the shown numbers toward their
 * targets, and compares values with the previous frame's to queue popup texts, which it releases
 * one at a time. IntiGift must run before IntiGiftDataFromWeb, because the latter indexes the
 * dailyList that IntiGift fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class StaticUIManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake from the world-space y of upObject and downObject as they stand at that moment.
	/// </summary>
	public static float widgetUpBorder;
	public static float widgetDownBorder;
	/// <summary>
	/// The instance kept across scene loads; any later copy destroys its own GameObject in Awake.
	/// </summary>
	public static StaticUIManager singleTon;

	public GameObject 				myContainer;
	/// <summary>
	/// Filled in the inspector; Awake copies it into sceneTitleDataDic keyed by sceneName, and only
	/// scenes listed here get the HUD shown.
	/// </summary>
	public List<ScenesTitleData> 	sceneTitleData = new List<ScenesTitleData>();
	public Dictionary<string,ScenesTitleData>	sceneTitleDataDic = new Dictionary<string,ScenesTitleData>();
	/// <summary>
	/// Indexed by ScenesTitleData.buttomType; StaticUiDisplay treats a buttomType of -1 as "show no
	/// group".
	/// </summary>
	public GameObject[]				buttomButtonsGroup;

	public GameObject 			staticUIRoot;
	public UICamera				uiRootCamera;
	/// <summary>
	/// StaticUiDisplay compares this with the requested state to choose between a full slide and a
	/// swap of the bottom group only.
	/// </summary>
	public bool					uiDisplaying = false;
	/// <summary>
	/// Set in Start; the top bar moves to local y -uiOffset and the bottom bar to uiOffset*0.5 when
	/// shown.
	/// </summary>
	public float				uiOffset;
	public GameObject 			upObject;
	public GameObject 			headOnlyObj;
	public GameObject 			downObject;
	public iTween.EaseType 		uiFlyType;

	public UILabel				playerName;
	public UISprite 			playerAvatar;
	public UILabel				xpStat;
	public UILabel				playerLevel;
	public UIFilledSprite		playerLevelBar;
	public UILabel				playerPvpLevel;
	public UIFilledSprite		playerPvpLevelBar;
	public UILabel 				fuelStat;
	public UILabel				fuelTimer;
	public UIFilledSprite		fuelBar;
	public UIFilledSprite		spBar;
	public UILabel				moneyLabel;
	public UILabel				gemLabel;
	public UISprite				addFuelButtonSprite;
	
	public UILabel playerBattleRankLabel;
	/// <summary>
	/// Animated values shown in the labels; Update moves them toward the PlayerData values each
	/// frame instead of jumping.
	/// </summary>
	private float displayedMoney = 0;
	private float displayedGem = 0;
	private float displayedBr = 0;
	static public float uiAdjustForLongerScreen = 0;
	
	/// <summary>
	/// Previous-frame snapshot that Update diffs against. It starts at 0, so the first frame with
	/// PlayerData sees the whole balance as a change; the dontPop…Once flags absorb that for money
	/// and gems.
	/// </summary>
	private int lastMoney  		= 0;
	private int lastGem 		= 0;
	private int latFuelCap		= 0;
	private int lastFuel  		= 0;
	private int lastAmmo 		= 0;
	private int lastBadge		= 0;
	
	public virtual void Awake()
	{
		// The first instance claims the singleton and survives scene loads. Unity's Destroy is
		// deferred, so a duplicate still runs the rest of Awake.
		if(!singleTon)
		{
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		}
		if(singleTon != this)
			Destroy(gameObject);

		ScenesTitleData tempStd;
		
		// If two entries share a sceneName, the later one overwrites the earlier.
		foreach(var std in sceneTitleData)
		{
			tempStd	= std as ScenesTitleData;
			sceneTitleDataDic[tempStd.sceneName] = tempStd;
		}

		widgetUpBorder = upObject.transform.position.y;
		widgetDownBorder = downObject.transform.position.y;
	}

	public virtual IEnumerator Start()
	{
		// Waits one frame before reading the screen size.
		yield return null;

		float screenX = Screen.width;
		float screenY = Screen.height;
		// height/width divided by 1.5; only screens taller than 1.5 × width get an offset.
		// Example: 640×1136 gives 1.775/1.5 ≈ 1.183, then 0.183, so uiOffset ≈ 22. A 640×960
		// screen gives exactly 1, so the offset is 0.
		float screenRationToNormol = (float)(screenY/screenX)/1.5f;
		uiAdjustForLongerScreen = Mathf.Max(0,screenRationToNormol-1);
		uiOffset = 120*(uiAdjustForLongerScreen);
	}

	private int i;
	private int j;
	private float foo;
	private float foo2;
	private string tempStr;

	public virtual IEnumerator OnLevelWasLoaded()
	{
		// The loading scene, and any scene reached before PlayerData exists, leave the HUD as it
		// was.
		if(Application.loadedLevelName == "LoadingScene")
			yield break;

		if(!PlayerData.singleTon)
			yield break;


		playerName.text = PlayerData.singleTon.playerName;
		playerAvatar.spriteName = string.Empty + GlobalOption.playerFaction + (PlayerData.singleTon.playerAvatar + 1);
		// Waits for the slide to finish (including the 0.5 s wait when hiding), so the container
		// below is switched off only after the bars have left.
		yield return StartCoroutine(StaticUiDisplay(sceneTitleDataDic.ContainsKey(Application.loadedLevelName)));

		myContainer.SetActive(sceneTitleDataDic.ContainsKey(Application.loadedLevelName));

		// On Menu, for level 7 and up, the gift window opens by itself when a gift is claimable.
		// After 0.75 s it checks again that the scene is still Menu and that TurtManager is not
		// displaying.
		if(myContainer.activeSelf &&
		   Application.loadedLevelName == "Menu" &&
		   Timer.singleTon.canGetGift &&
		   PlayerData.singleTon.playerLevel >= 7)
		{
			yield return new WaitForSeconds(0.75f);
			if(Application.loadedLevelName == "Menu" && !TurtManager.displaying)
				StartCoroutine(OpenGiftWindow());
		}

	}

	public GameObject 			giftGroup;
	public DailyGiftDisplayer[]	giftDisplayer;
	public DailyGiftDisplayer	giftTodayDiaplayer;
	public DailyGiftDisplayer	giftTomorrowDisplayer;
	public UILabel				giftAmountLabel;
	public UILabel				giftTitleLabel;
	public UILabel				giftTitleLabel2;
	public Texture				giftMoneyIcon;
	public Texture				giftGemIcon;
	public string[]				giftTitleStr;
	public GameObject			giftAnim;
	public GameObject 			giftCloseButton;
	public bool					giftReceived = false;
	public int					giftTotalDays = 0;

	public List<DailyGift> 		dailyList = new List<DailyGift>();
	public List<DailyGift> 		totalList = new List<DailyGift>();

	public virtual IEnumerator OpenGiftWindow()
	{
		giftGroup.SetActive(true);
		// When the server year is 1985, entry 0 is used; otherwise the month (1–12) indexes
		// giftTitleStr, so the array needs 13 entries.
		if(Timer.serverTime.Year == 1985)
			giftTitleLabel.text = LocLang.GetLocString(giftTitleStr[0]);
		else
			giftTitleLabel.text = LocLang.GetLocString(giftTitleStr[Timer.serverTime.Month]);


		giftAnim.SendMessage("Reset",SendMessageOptions.DontRequireReceiver);
		giftAnim.SendMessage("Play",true,SendMessageOptions.DontRequireReceiver);

		// When a gift is claimable, the close button is hidden for 0.6 s and GetGift is then
		// started without waiting for it to finish.
		if(Timer.singleTon.canGetGift)
		{
			giftCloseButton.SetActive(false);
			yield return new WaitForSeconds(0.6f);
			giftCloseButton.SetActive(true);
			StartCoroutine(GetGift());
		}
		else
		{
			giftCloseButton.SetActive(true);
		}
	}

	public IEnumerator StaticUiDisplay(bool display)
	{
		// Waits two frames before touching the tweens or the camera.
		yield return (null);
		iTween tempTween = null;
		yield return (null);

		// A change of state slides both bars. In the same state, only the bottom button group may
		// be swapped.
		if(uiDisplaying != display)
		{
			uiDisplaying = display;
			uiRootCamera.enabled = display;
			// Removes any running iTween on each bar so the new MoveTo does not fight an older
			// one.
			tempTween	= upObject.GetComponent(typeof(iTween)) as iTween;
			if(tempTween)	
				GameObject.Destroy(tempTween);
			tempTween	= downObject.GetComponent(typeof(iTween)) as iTween;
			if(tempTween)	
				GameObject.Destroy(tempTween);

			if(display)
			{
				if(sceneTitleDataDic.ContainsKey(Application.loadedLevelName))
				{
					if(sceneTitleDataDic[Application.loadedLevelName].buttomType == -1)
					{
						foreach(var b in buttomButtonsGroup)
							b.SetActive(false);
						// With no button group for this scene, all groups are hidden and the
						// bottom bar slides off to -300.
						iTween.MoveTo(downObject, iTween.Hash ("y", -300, "easeType", uiFlyType, "islocal",true, "time", 0.5f) );
					}
					else
					{
						// Groups are only reset when the wanted group is not already active, so
						// re-showing keeps the current group.
						if(!buttomButtonsGroup[sceneTitleDataDic[Application.loadedLevelName].buttomType].activeSelf)
						{
							foreach(var b in buttomButtonsGroup)
								b.SetActive(false);
							buttomButtonsGroup[sceneTitleDataDic[Application.loadedLevelName].buttomType].SetActive(true);
						}
						iTween.MoveTo(downObject, iTween.Hash ("y", uiOffset*0.5f, "easeType", uiFlyType, "islocal",true, "time", 0.5f) );
					}
				}
				else
					iTween.MoveTo(downObject, iTween.Hash ("y", uiOffset*0.5f, "easeType", uiFlyType, "islocal",true, "time",0.5f) );
				iTween.MoveTo(upObject, iTween.Hash ("y", -uiOffset, "easeType", uiFlyType, "islocal",true, "time", 0.5f) );
			}
			else	
			{
				iTween.MoveTo(upObject, iTween.Hash ("y", 300, "easeType", uiFlyType, "islocal",true, "time", 0.5f) );
				iTween.MoveTo(downObject, iTween.Hash ("y", -300, "easeType",uiFlyType, "islocal",true, "time", 0.5f) );
				// Matches the 0.5 s tween time, so the caller resumes only once the bars are
				// offscreen.
				yield return new WaitForSeconds(0.5f);
			}
		}
		else
		{
			// Already shown: if the scene needs a different group, the bottom bar drops to -150
			// over 0.25 s, the groups swap, and the bar rises back to uiOffset*0.5. If the group
			// is already active, nothing moves.
			if(display)
			{
				if(sceneTitleDataDic.ContainsKey(Application.loadedLevelName))
				{
					if(sceneTitleDataDic[Application.loadedLevelName].buttomType == -1)
					{
						foreach(var b in buttomButtonsGroup)
							b.SetActive(false);
						iTween.MoveTo(downObject, iTween.Hash ("y", -150, "easeType", uiFlyType, "islocal",true, "time", 0.25f) );
					}
					else
					{
						if(!buttomButtonsGroup[sceneTitleDataDic[Application.loadedLevelName].buttomType].activeSelf)
						{
							iTween.MoveTo(downObject, iTween.Hash ("y", -150, "easeType", uiFlyType, "islocal",true, "time", 0.25f) );
							yield return new WaitForSeconds(0.25f);
							foreach(var b in buttomButtonsGroup)
								b.SetActive(false);
							buttomButtonsGroup[sceneTitleDataDic[Application.loadedLevelName].buttomType].SetActive(true);
							iTween.MoveTo(downObject, iTween.Hash ("y", uiOffset*0.5f, "easeType", uiFlyType, "islocal",true, "time", 0.25f) );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Slides only the top bar, in (bol true) or out, cancelling any tween already on it. The early
	/// returns compare the world-space y with uiOffset or 300.
	/// </summary>
	public void SetHeadTemp(bool bol)
	{
		if(!upObject)
			return;
		iTween tempTween	= upObject.GetComponent(typeof(iTween)) as iTween;
		if(tempTween)	
			GameObject.Destroy(tempTween);
		
		if(bol)
		{
			if(upObject.transform.position.y == uiOffset)
				return;
			iTween.MoveTo(upObject, iTween.Hash ("y", -uiOffset, "easeType",uiFlyType, "islocal",true, "time", 0.5f) );
		}
		else
		{
			if(upObject.transform.position.y == 300)
				return;
			iTween.MoveTo(upObject, iTween.Hash ("y", 300, "easeType", uiFlyType, "islocal",true, "time", 0.5f) );
		}
	}

	/// <summary>
	/// Toggles headOnlyObj if one is assigned; unlike SetHeadTemp, there is no animation.
	/// </summary>
	public void SetHeadActive(bool bol)
	{
		if(headOnlyObj)
			headOnlyObj.SetActive(bol);
	}
	
	public virtual void Update()
	{
		if(!PlayerData.singleTon)
			return;

		// Two-digit padding, e.g. level 7 shows "Lv 07".
		playerLevel.text = "Lv " + PlayerData.singleTon.playerLevel.ToString("00");
		playerPvpLevel.text = PlayerData.singleTon.playerPvpLevel.ToString("00");
		// When playerExpToNext is 0 or below, the bar shows full and the text reads "-/-", so no
		// division happens.
		if(PlayerData.singleTon.playerExpToNext > 0)
		{
			foo = PlayerData.singleTon.playerExp;
			foo2 =  PlayerData.singleTon.playerExpToNext;
			playerLevelBar.fillAmount = foo/foo2;
			xpStat.text = string.Empty + foo + "/"+ foo2;
		}
		else
		{
			playerLevelBar.fillAmount = 1;
			xpStat.text = "-/-";
		}
		// Energy is floored before display, and the fill is capped at 1, so energy above the
		// maximum still shows a full bar.
		foo = Mathf.Floor((float)PlayerData.singleTon.playerEnergy);
		foo2 = Mathf.Floor(PlayerData.singleTon.playerEnergyMax);
		fuelStat.text = string.Empty + foo +"/" + foo2;
		fuelBar.fillAmount = Mathf.Min(1,foo/foo2);

		foo = Mathf.Floor((float)PlayerData.singleTon.playerBattleEnergy);
		foo2 = Mathf.Floor(PlayerData.singleTon.playerBattleEnergyMax);
		spBar.fillAmount = Mathf.Min(1,foo/foo2);


		if(displayedMoney > PlayerData.singleTon.playerMoney)
		{
			// Lerps with factor deltaTime*5 but moves at least 1 unit per frame, then clamps so it
			// never passes the target. Example: 0→1000 at dt 0.02 steps to 100. From 999.5, the +1
			// minimum would reach 1000.5, which the clamp sets to 1000.
			displayedMoney = Mathf.Min(Mathf.Lerp(displayedMoney,PlayerData.singleTon.playerMoney,Time.deltaTime*5),displayedMoney-1);
			if(displayedMoney < PlayerData.singleTon.playerMoney)
				displayedMoney = PlayerData.singleTon.playerMoney;
		}
		else if(displayedMoney < PlayerData.singleTon.playerMoney)
		{
			displayedMoney = Mathf.Max(Mathf.Lerp(displayedMoney,PlayerData.singleTon.playerMoney,Time.deltaTime*5),displayedMoney+1);
			if(displayedMoney > PlayerData.singleTon.playerMoney)
				displayedMoney = PlayerData.singleTon.playerMoney;
		}
		moneyLabel.text = string.Empty + displayedMoney.ToString("f0");
		
		if(displayedGem > PlayerData.singleTon.playerGem)
		{
			displayedGem = Mathf.Min(Mathf.Lerp(displayedGem,PlayerData.singleTon.playerGem,Time.deltaTime*5),displayedGem-1);
			if(displayedGem < PlayerData.singleTon.playerGem)
				displayedGem = PlayerData.singleTon.playerGem;
		}
		else if(displayedGem < PlayerData.singleTon.playerGem)
		{
			displayedGem = Mathf.Max(Mathf.Lerp(displayedGem,PlayerData.singleTon.playerGem,Time.deltaTime*5),displayedGem+1);
			if(displayedGem > PlayerData.singleTon.playerGem)
				displayedGem = PlayerData.singleTon.playerGem;
		}
		gemLabel.text = string.Empty + displayedGem.ToString("f0");
		
		// Same easing as money and gems; CountBattleRank is called again for each comparison and
		// assignment.
		if(displayedBr > PlayerData.singleTon.CountBattleRank())
		{
			displayedBr = Mathf.Min(Mathf.Lerp(displayedBr,PlayerData.singleTon.CountBattleRank(),Time.deltaTime*5),displayedBr-1);
			if(displayedBr < PlayerData.singleTon.CountBattleRank())
				displayedBr = PlayerData.singleTon.CountBattleRank();
		}
		else if(displayedBr < PlayerData.singleTon.CountBattleRank())
		{
			displayedBr = Mathf.Max(Mathf.Lerp(displayedBr,PlayerData.singleTon.CountBattleRank(),Time.deltaTime*5),displayedBr+1);
			if(displayedBr > PlayerData.singleTon.CountBattleRank())
				displayedBr = PlayerData.singleTon.CountBattleRank();
		}
		// This prefix is a fixed literal, not a LocLang lookup like the other labels.
		playerBattleRankLabel.text = "战斗力 " + displayedBr.ToString("f0");



		// A popup is queued for each difference from the previous frame's snapshot.
		if(PlayerData.singleTon.playerMoney!=lastMoney)
			MoneyAdd(PlayerData.singleTon.playerMoney-lastMoney);
		if(PlayerData.singleTon.playerGem!=lastGem)
			GemAdd(PlayerData.singleTon.playerGem-lastGem);
		// XP arrives as a pending delta that is cleared here, so each change pops once.
		if(PlayerData.singleTon.playerXpChange!=0)
		{
			XpAdd(PlayerData.singleTon.playerXpChange);
			PlayerData.singleTon.playerXpChange = 0;
		}
		
		// FuelChanged and AmmoChanged are empty virtual hooks in this class.
		if(lastFuel != Mathf.Floor((float)PlayerData.singleTon.playerEnergy))
			FuelChanged();
		if(lastAmmo != Mathf.Floor((float)PlayerData.singleTon.playerBattleEnergy))
			AmmoChanged();
		if(lastBadge != PlayerData.singleTon.playerBadge)
			BadgeChanged();
		
		// The snapshot must be taken after the comparisons above, or every difference would read
		// as zero.
		lastMoney	= PlayerData.singleTon.playerMoney;
		lastGem		= PlayerData.singleTon.playerGem;
		latFuelCap  = (int) PlayerData.singleTon.playerEnergyMax;
		lastFuel	= (int) PlayerData.singleTon.playerEnergy;
		lastAmmo 	= (int) PlayerData.singleTon.playerBattleEnergy;
		lastBadge   = PlayerData.singleTon.playerBadge;

		// Releases at most one queued popup every 0.3 s of real time, in FIFO order.
		if(popUpCoolDown<=0)
		{
			if(stringNeedPopup.Count>0)
			{
				popUpCoolDown = 0.3f;
				IntiAPopup(stringNeedPopup[0]);
				stringNeedPopup.RemoveAt(0);
			}
		}
		else
			popUpCoolDown-= Timer.deltaRealTime;

		if(uiDisplaying)
		{
			// timeToNextEnergyPoint is shown as m:ss, e.g. 125 gives "2:05". Values over 3000 show
			// "00:00".
			if(Timer.singleTon.timeToNextEnergyPoint<=3000)
			{
				i = (int)(Timer.singleTon.timeToNextEnergyPoint/60);
				j = (int)(Timer.singleTon.timeToNextEnergyPoint%60);
				fuelTimer.text = string.Empty + i +":" + j.ToString("00");
			}
			else
				fuelTimer.text = "00:00";
			// Below 10 energy, the add-fuel button ping-pongs between white and red, taking 1/3 s
			// for each direction.
			if(PlayerData.singleTon.playerEnergy < 10)
				addFuelButtonSprite.color = Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.realtimeSinceStartup * 3, 1));
			else
				addFuelButtonSprite.color = Color.white;
		}
	}
	
	#region AddPopUpStrings
	
	/// <summary>
	/// Builds text such as "&lt;Money&gt; +50" or "&lt;Money&gt; -30". The first non-zero change is
	/// skipped once, because dontPopMoneyOnce starts true.
	/// </summary>
	public virtual void MoneyAdd(int amount)
	{
		if(amount == 0) return;
		if(dontPopMoneyOnce)
			dontPopMoneyOnce = false;
		else
		{
			tempStr = LocLang.GetLocString("_Money") + " ";
			if(amount > 0)
				tempStr += "+";
			tempStr += amount;
			AddAPopUpString (tempStr);
		}
	}
	public virtual void GemAdd(int amount)
	{
		if(amount == 0) return;
		if(dontPopGemOnce)
			dontPopGemOnce = false;
		else
		{
			tempStr = LocLang.GetLocString("_Gem") + " ";
			if(amount > 0)
				tempStr += "+";
			tempStr += amount;
			AddAPopUpString (tempStr);
		}
	}
	/// <summary>
	/// XP has no skip-once flag, because Update resets playerXpChange after reading it.
	/// </summary>
	public virtual void XpAdd(int amount)
	{
		if(amount == 0) return;
		tempStr = LocLang.GetLocString("_Exp") + " ";
		if(amount > 0)
			tempStr += "+";
		tempStr += amount;
		AddAPopUpString (tempStr);
	}
	/// <summary>
	/// Same pattern as the other adders, but no space is put between the label and the signed
	/// amount.
	/// </summary>
	public virtual void BRAdd(int amount)
	{
		if(amount == 0) return;
		tempStr = LocLang.GetLocString("_BattlePower");
		if(amount > 0)
			tempStr += "+";
		tempStr += amount;
		AddAPopUpString (tempStr);
	}
	
	/// <summary>
	/// Pops the difference between the current energy maximum and the latFuelCap snapshot.
	/// </summary>
	public virtual void FuelCapChanged()
	{
		if(latFuelCap == PlayerData.singleTon.playerEnergyMax)
			return;
		tempStr = LocLang.GetLocString("_FuelCap") + " ";
		i = (int)(PlayerData.singleTon.playerEnergyMax - latFuelCap);
		if(i > 0)
			tempStr += "+";
		tempStr += i;
		AddAPopUpString (tempStr);
	}
	
	public virtual void FuelChanged()
	{
	}
	public virtual void AmmoChanged()
	{
	}
	/// <summary>
	/// Pops the badge difference since the last snapshot; the sign is added only for gains.
	/// </summary>
	public virtual void BadgeChanged()
	{
		if(lastBadge == PlayerData.singleTon.playerBadge)
			return;
		tempStr = LocLang.GetLocString("_Badge") + " ";
		i = PlayerData.singleTon.playerBadge - lastBadge;
		if(i>0)
			tempStr += "+";
		tempStr += i;
		AddAPopUpString (tempStr);
	}

	/// <summary>
	/// Texts are dropped while the HUD container is inactive, so changes made in non-HUD scenes
	/// never pop later.
	/// </summary>
	public virtual void AddAPopUpString(string str)
	{
		if(!myContainer.activeSelf) return;
		stringNeedPopup.Add(str);
	}
	public PopupMoneyText popupPrefab;
	/// <summary>
	/// Uses popupPrefab as an in-scene template: the clone gets the same parent, local position and
	/// scale, receives the text and is activated.
	/// </summary>
	public virtual void IntiAPopup(string str)
	{
		if(!myContainer.activeSelf) return;
		PopupMoneyText has = (PopupMoneyText) Instantiate(popupPrefab);
		has.myTF.parent = popupPrefab.myTF.parent; 
		has.myTF.localPosition = popupPrefab.myTF.localPosition;has.myTF.localScale = popupPrefab.myTF.localScale;
		has.myLabel.text = str;
		has.gameObject.SetActive(true);
	}
	/// <summary>
	/// FIFO queue filled by AddAPopUpString and drained in Update.
	/// </summary>
	public List<string> stringNeedPopup = new List<string>();
	public float popUpCoolDown = 0; 
	public bool dontPopMoneyOnce = true;
	public bool dontPopGemOnce = true;
	
	#endregion
	//--------------------------------------------------------------------------
	#region GiftWindow
	public virtual void IntiGift(Hashtable hash)
	{
		// Entries with "dtype" become daily rewards (dtype, daily) and entries with "atype" become
		// cumulative rewards (atype, acc); a key must convert to true under ToBool. Both lists are
		// sorted by myIndex. All displayers are hidden first, and only the first min(displayers,
		// totalList) are initialised.
		dailyList.Clear();
		totalList.Clear();
		DailyGift tempGift = null;
		foreach(DictionaryEntry de in hash)
		{
			if(Boo.Lang.Runtime.RuntimeServices.ToBool(de.Key) && de.Value is Hashtable && (de.Value as Hashtable).Contains("dtype"))
			{
				tempGift = new DailyGift();
				tempGift.Inti(de.Key as string,(de.Value as Hashtable)["dtype"] as string,(de.Value as Hashtable)["daily"] as string);
				dailyList.Add(tempGift);
			}
		}
		
		foreach(DictionaryEntry de in hash)
		{
			if(Boo.Lang.Runtime.RuntimeServices.ToBool(de.Key) && de.Value is Hashtable && (de.Value as Hashtable).Contains("atype"))
			{
				tempGift = new DailyGift();
				tempGift.Inti(de.Key as string,(de.Value as Hashtable)["atype"] as string,(de.Value as Hashtable)["acc"] as string);
				totalList.Add(tempGift);
			}
		}
		
		dailyList.Sort(SortGiftByKey);
		totalList.Sort(SortGiftByKey);
		
		for(i = 0; i< giftDisplayer.Length ; i++)
			giftDisplayer[i].gameObject.SetActive(false);
		for(i = 0; i< Mathf.Min(giftDisplayer.Length,totalList.Count) ; i++)
			giftDisplayer[i].Inti(totalList[i]);
		
	}
	
	/// <summary>
	/// Gives ascending order of myIndex.
	/// </summary>
	public virtual int SortGiftByKey(DailyGift a,DailyGift b)
	{
		return a.myIndex - b.myIndex;
	}
	
	public virtual void IntiGiftDataFromWeb(Hashtable hash)
	{
		// A "recv" string containing "false" marks the gift as claimable.
		if((hash["recv"] as string).Contains("false"))
			Timer.singleTon.canGetGift = true;
		else
			Timer.singleTon.canGetGift = false;
		
		// int.Parse throws if "acc" is missing or not numeric.
		giftTotalDays = int.Parse(hash["acc"] as string);
		giftTitleLabel2.text = LocLang.GetLocString("LoginGift_ThisMonthLoginDays").Replace("{num}",string.Empty+giftTotalDays);
		
		giftTodayDiaplayer.gameObject.SetActive(false);
		giftTomorrowDisplayer.gameObject.SetActive(false);
		// "daily"[0] and "daily"[1] are 1-based positions in dailyList for today and tomorrow,
		// e.g. "3" shows dailyList[2]. A position beyond the list leaves that displayer hidden.
		i = int.Parse( (hash["daily"] as UnityScript.Lang.Array)[0] as string);
		if(dailyList.Count >= i)
			giftTodayDiaplayer.Inti(dailyList[i-1]);
		i = int.Parse( (hash["daily"] as UnityScript.Lang.Array)[1] as string);
		if(dailyList.Count >= i)
			giftTomorrowDisplayer.Inti(dailyList[i-1]);
	}
	
	public IEnumerator GetGift()
	{
		WWWForm form = new WWWForm();
		NetDataHash resultHash = new NetDataHash();
		// Posts an empty form to user/dailyaward/ and waits for resultHash to be filled.
		yield return StartCoroutine(NetDatatransformer.singleTon.SendData("user/dailyaward/",form,resultHash,true));
		if(resultHash.isValid)
		{
			// A valid reply marks the gift as claimed. If it carries "parts", those equips are
			// imported and only the first is shown in a popup.
			Timer.singleTon.canGetGift = false;
			
			if(resultHash.hash.Contains("parts"))
			{
				List<EquipInstance> newEqArray = RandomEquipManager.ImportEquips(resultHash.hash["parts"] as Hashtable);
				if(newEqArray.Count>0)
				{
					PopupManager.SetCallBack(null,string.Empty);
					PopupManager.CallEquipDisplayer(newEqArray[0],"OK");
				}
			}
		}
	}
	
	public virtual void CloseGift()
	{
		giftGroup.SetActive(false);
	}
	
	#endregion
	//--------------------------------------------------------------------------
	#region player profile
	public GameObject 	profileGroup;
	public UILabel		profileNameLabel;
	public UILabel		profileInfoLabel;
	public UILabel		profileInfoLabel2;
	public UILabel		profileInfoLabel2_2;
	public UILabel		profileInfoLabel3_1;
	public UILabel		profileInfoLabel3_2;
	public UILabel		profileInfoLabel3_3;
	public UILabel		profileInfoLabel3_4;
	public UILabel		levelRateLabel;
	public UILabel		pvpRateLabel;
	public UISprite		profileAvatar;
	public UIFilledSprite profileLevelBar;
	public UIFilledSprite profilePvpLevelBar;
	public GameObject	profileAnim;
	
	/// <summary>
	/// Copies the avatar and level fill from the HUD widgets, so it reflects the last Update.
	/// Example: a fill of 0.4567 shows "45.7%".
	/// </summary>
	public virtual void OpenProfile()
	{
		profileGroup.SetActive(true);
		profileAvatar.spriteName = playerAvatar.spriteName;
		profileInfoLabel.text = "LV " + PlayerData.singleTon.playerLevel;
		profileLevelBar.fillAmount = playerLevelBar.fillAmount;
		levelRateLabel.text = (playerLevelBar.fillAmount*100).ToString("f1")+"%";
		
		
		// The return value is ignored; the labels below read playerBR and playerSupportBR.
		PlayerData.singleTon.CountBattleRank();
		profileInfoLabel2.text = LocLang.GetLocString("_BattlePower") + " " + PlayerData.singleTon.playerBR;
		profileInfoLabel2_2.text = LocLang.GetLocString("_SupportPower") + " " + PlayerData.singleTon.playerSupportBR;
		
		
		// A ladder value of -1 shows the "no rank" text.
		if(PlayerData.singleTon.playerPvpLader == -1)
			profileInfoLabel3_1.text = LocLang.GetLocString("_EloRankNone");
		else
			profileInfoLabel3_1.text = LocLang.GetLocString("_EloRank")+"\n" + PlayerData.singleTon.playerPvpLader;
		profileInfoLabel3_2.text = LocLang.GetLocString("_EloScore") + "\n" + PlayerData.singleTon.playerPvpScore;
		// The total is wins plus losses.
		profileInfoLabel3_3.text = LocLang.GetLocString("_TotalPvp") + "\n" + (PlayerData.singleTon.playerPvpWin+PlayerData.singleTon.playerPvpLose);
		profileInfoLabel3_4.text = LocLang.GetLocString("_WinPvp") + "\n" + PlayerData.singleTon.playerPvpWin;
	}
	public virtual void CloseProfile()
	{
		profileGroup.SetActive(false);
	}
	#endregion

	public GameObject	helpGo;
	public GameObject 	helpAnim;
	public virtual void OpenHelp()
	{
		helpGo.SetActive(true);
	}
	public virtual void CloseHelp()
	{
		helpGo.SetActive(false);
	}

	public GameObject 	olServiceGo;
	public virtual void OpenOl()
	{
		olServiceGo.SetActive(true);
	}
	public virtual void CloseOl()
	{
		olServiceGo.SetActive(false);
	}
	
	public Font	myFont;

	public virtual void Main (){}
}
