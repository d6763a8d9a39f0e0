// The start's first scene, "Start": the objects the Unity player loads at launch, set in their plainest form.
// The start and the tests create the game through this one list.
using System.Linq;
using UnityEngine;

public static class Boot
{
	/// <summary>Points the addresses the code fixes at the game-server stand-in's base address; the chat-server stand-in gets the lobby the game joins.</summary>
	public static void PointAddressesAt(string baseUrl)
	{
		Sfs2X.ChatServer.CreateRoom("BasicExamples", "TheLobby");
		GlobalOption.masterServerAd = baseUrl;
		GlobalOption.noticeAd = baseUrl + "sys/notice/";
		GlobalOption.loclangExt = baseUrl + "static/cli/ZCExtLang.txt";
		GlobalOption.serviceAd = baseUrl;
		GlobalOption.serviceSecAd = baseUrl;
	}

	/// <summary>Loads the empty "Start" scene and creates its objects: the persistent managers, then the start screen's.</summary>
	public static void CreateFirstScene()
	{
		Application.LoadLevel("Start");
		Engine.Frame();
		Engine.Spawn<GlobalOption>();
		Engine.Spawn<LocLang>();
		Engine.Spawn<PlayerData>();
		Engine.Spawn<NetDatatransformer>();
		Engine.Spawn<Timer>().playerBuffs = new[] { new Buff { key = "BUFF3", leftTime = "0" }, new Buff { key = "BUFF4", leftTime = "0" } };
		Engine.Spawn<ApplicationLoader>();
		CreatePopupManager();
		CreateAudioManager();
		Engine.Spawn<TurtManager>().myLessons.Add(new TurtLesson());
		Engine.Spawn<LevelManager>();
		CreateRandomEquipManager();
		Engine.Spawn<FriendManager>();
		CreateItemManager();
		Engine.Spawn<ShopManager>();
		Engine.Spawn<SupportManager>();
		Engine.Spawn<MissionManager>();
		Engine.Spawn<GiftManager>();
		Engine.Spawn<WarningManager>().sensiveScene = "NewSearch";
		var icons = Engine.Spawn<IconManager>(false);
		icons.itemIcons = Enumerable.Range(0, 7).Select(i => (Texture)new Texture2D(1, 1)).ToArray();
		icons.gameObject.SetActive(true);
		Part<GenricIcon>(icons, true);
		Engine.Spawn<GachaManager>();
		Engine.Spawn<IapManager>().myRoot.SetActive(false);
		var chat = Engine.Prefab<ChatManager>();
		chat.dirtyWordTextAsset = new TextAsset("badword");
		Object.Instantiate(chat);
		Engine.Spawn<ActivityEventManager>();
		Engine.Spawn<PlayerUnionData>().playerUnionId = "";
		CreateSignIn();
		CreateLevelUpRewards();
		var dirtyChecker = Engine.Prefab<DirtyChecker>();
		dirtyChecker.dirtyWordTextAsset = new TextAsset("badword");
		Object.Instantiate(dirtyChecker);
		CreateAwardDisplayer();
		Engine.Spawn<ReportUIManager>();
		var staticUI = Engine.Spawn<StaticUIManager>(false);
		staticUI.giftTodayDiaplayer = Part<DailyGiftDisplayer>(staticUI, false);
		staticUI.giftTomorrowDisplayer = Part<DailyGiftDisplayer>(staticUI, false);
		staticUI.sceneTitleData.Add(new ScenesTitleData { sceneName = "Menu", buttomType = 0 });
		staticUI.buttomButtonsGroup = new[] { new GameObject("buttomButtons0") };
		staticUI.buttomButtonsGroup[0].transform.parent = staticUI.downObject.transform;
		staticUI.popupPrefab = Part<PopupMoneyText>(staticUI, false);
		staticUI.popupPrefab.myTF = staticUI.popupPrefab.transform;
		staticUI.giftTitleStr = Enumerable.Repeat("", 13).ToArray();
		staticUI.gameObject.SetActive(true);
		Engine.Spawn<UCGameEventListener>();
		Engine.Spawn<SFSLobbyEventListener>();
		Engine.Spawn<GameStart>();
		var select = Engine.Spawn<ServerSelectManager>();
		select.serverSelectButtonPrefab = Engine.Prefab<ServerSelectButton>();
	}

	/// <summary>
	/// The equipment catalog with its inspector values: the base types and the stats they show, a colour, icon frame and
	/// shard frame per rarity (0 to 4), and the exp each level needs. Instantiated, so Awake reads them as in the scene.
	/// </summary>
	static void CreateRandomEquipManager()
	{
		var equip = Engine.Prefab<RandomEquipManager>();
		string[] tiny = { "damage1_mul", "HP_mul", "Armor_add", "prc1_add", "Speed_add", "firerate1_mul", "range1_add" };
		equip.baseDatas = new[] { BaseType("Chassic", "BuildCost", "damage1", "HP", "Armor", "prc1", "Speed", "firerate1", "range1", "Dps"),
			BaseType("1Shell", tiny), BaseType("2Engine", tiny), BaseType("3Armor", tiny), BaseType("4Radio", tiny), BaseType("Driver", tiny) };
		equip.rarityColor = new[] { Color.white, Color.green, new Color(0.25f, 0.5f, 1), new Color(0.75f, 0.25f, 1), new Color(1, 0.5f, 0) };
		equip.rarityIconBg = equip.rarityIconShardBg = Enumerable.Repeat<Texture>(new Texture2D(1, 1), 5).ToArray();
		equip.levelNeedExp = Enumerable.Range(0, 21).Select(level => level * 100).ToArray();
		Object.Instantiate(equip);
	}

	/// <summary>
	/// The items the code names by key, each used on the server (no scene) and offered for sale; the config pull sets
	/// their effects and prices, the login their counts.
	/// </summary>
	static void CreateItemManager()
	{
		var items = Engine.Spawn<ItemManager>(false);
		items.myItems.AddRange(new[] { "SP1", "SP2", "BP1", "BP2", "BUFF3", "BUFF4", "SUPERCHIP", "UPART_1", "UDRV_1", "FREEWAR" }
			.Select(key => new ConsumeItem { key = key, useScene = "", canPurchase = true }));
		items.gameObject.SetActive(true);
	}

	/// <summary>The award displayer with its templates: an inactive award window with two text lines, and the item icon.</summary>
	static void CreateAwardDisplayer()
	{
		var awards = Engine.Spawn<AwardDisplayer>();
		var window = Engine.Prefab<AwardWindow>();
		window.textLabel = new[] { Engine.Prefab<UILabel>(), Engine.Prefab<UILabel>() };
		foreach (var line in window.textLabel) line.transform.parent = window.transform;
		window.gameObject.SetActive(false);
		awards.windowPrefab = window;
		awards.itemPrefab = Engine.Prefab<GenricIcon>();
	}

	static BaseEquipData BaseType(string key, params string[] props)
	{
		return new BaseEquipData { key = key, basicProps = props.Select(prop => new BaseProp { key = prop, displayAsRate = prop.EndsWith("_mul") }).ToArray() };
	}

	/// <summary>
	/// The seven-day sign-in window, closed: per day a button (sprite with a collider and its buttonSelect), the button's
	/// label and the day's label. Its reward icon slots (IconList) are set by whoever gives the day rewards (config).
	/// </summary>
	static void CreateSignIn()
	{
		var signIn = Engine.Spawn<QianDaoJiangLiMessage>();
		signIn.myCamera.SetActive(false);
		signIn.buttonBG = new UISprite[7];
		signIn.buttonLabel = new UILabel[7];
		signIn.dayLabel = new UILabel[7];
		for (int day = 0; day < 7; day++)
		{
			signIn.buttonBG[day] = Part<UISprite>(signIn.myCamera.transform, true);
			signIn.buttonBG[day].gameObject.AddComponent<BoxCollider>();
			signIn.buttonBG[day].gameObject.AddComponent<buttonSelect>().dayValue = day + 1;
			signIn.buttonLabel[day] = Part<UILabel>(signIn.buttonBG[day], true);
			signIn.dayLabel[day] = Part<UILabel>(signIn.myCamera.transform, true);
		}
	}

	/// <summary>
	/// The level-up gift list, closed, with its row template: an inactive LevelAwardDisplayer whose claim button has a
	/// collider, and four icon slots.
	/// </summary>
	static void CreateLevelUpRewards()
	{
		var levelUp = Engine.Spawn<ChongJiJiangLiMessage>();
		levelUp.myCamera.SetActive(false);
		var row = Engine.Prefab<LevelAwardDisplayer>();
		row.buttonBG.gameObject.AddComponent<BoxCollider>();
		row.iconShowTF = Enumerable.Range(0, 4).Select(slot => new GameObject("iconSlot" + slot).transform).ToArray();
		foreach (var slot in row.iconShowTF) slot.parent = row.transform;
		row.gameObject.SetActive(false);
		levelUp.levelAwardPrefab = row;
	}

	/// <summary>A part of a manager that its inspector names: a child object of the manager with T.</summary>
	static T Part<T>(Component owner, bool active) where T : Component
	{
		var part = Engine.Spawn<T>(active);
		part.transform.parent = owner.transform;
		return part;
	}

	/// <summary>
	/// The sounds and music: five effect sources (ButtonSound plays 4 by default), each with a clip and a 0.2 s cooldown,
	/// six tracks (a battle picks 2 to 5), and track 0 for the start scene.
	/// </summary>
	static void CreateAudioManager()
	{
		var audio = Engine.Spawn<AudioManager>();
		audio.myAudio = Enumerable.Range(0, 5).Select(i => Part<AudioSource>(audio, true)).ToArray();
		foreach (var source in audio.myAudio) source.clip = new AudioClip();
		audio.myAudioMinBlank = Enumerable.Repeat(0.2f, 5).ToArray();
		audio.myAudioCurBlank = new float[5];
		audio.musicList = Enumerable.Range(0, 6).Select(i => new AudioClip()).ToArray();
		audio.levelMusicAutoPlayList = new[] { 0 };
	}

	static void CreatePopupManager()
	{
		var manager = Engine.Spawn<PopupManager>();
		manager.prefabOneButton = Template<PopupOneButton>(manager).gameObject;
		manager.prefabTwoButtons = Template<PopupTwoButtons>(manager).gameObject;
		manager.prefabAssHole = Template<PopupAssHole>(manager).gameObject;
		manager.prefabEquipDisplayer = Template<PopupEquipDisplayer>(manager).gameObject;
		manager.prefabEquipDisplayer.AddComponent<BoxCollider>();
		manager.prefabUseTwoItem = Template<PopupUseTwoItems>(manager).gameObject;
		manager.prefabBuyItem = Template<PopupBuyItem>(manager).gameObject;
		manager.prefabMultiButtons = Template<PopupMultiButtons>(manager).gameObject;
		manager.prefabMultiLineInput = Template<PopupMulitLine>(manager).gameObject;
		manager.prefabUnionInverse = Template<PopupUnionInverse>(manager).gameObject;
		manager.prefabWebview = Template<PopupWebview>(manager).gameObject;
		manager.prefabWebViewDeluxe = Template<PopupWebviewDeluxe>(manager).gameObject;
		manager.backGround.AddComponent<UIPlayTween>();
	}

	/// <summary>
	/// A popup template: an inactive copy under the manager's prefab root, answering to it. Each button label (but1Label,
	/// but2Label...) sits on its button, which sends the label's text to the popup.
	/// </summary>
	static T Template<T>(PopupManager manager) where T : Component
	{
		var template = Engine.Prefab<T>();
		template.GetType().GetField("manager").SetValue(template, manager);
		foreach (var field in typeof(T).GetFields().Where(f => f.Name.StartsWith("but") && f.FieldType == typeof(UILabel)))
		{
			var button = new GameObject(field.Name.Replace("Label", "")).AddComponent<ButtonMessageSender>();
			button.transform.parent = template.transform;
			button.myMidget = template.gameObject;
			button.myLabel = (UILabel)field.GetValue(template);
			button.myLabel.transform.parent = button.transform;
		}
		template.transform.parent = manager.prefabRoot;
		return template;
	}
}
