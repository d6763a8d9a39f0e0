// The start's first scene, "Start": the objects the Unity player loads at launch, set in their plainest form.
// The start and the tests create the game through this one list.
using UnityEngine;

public static class Boot
{
	/// <summary>Points the addresses the code fixes at the game-server stand-in's base address.</summary>
	public static void PointAddressesAt(string baseUrl)
	{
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
		Engine.Spawn<Timer>();
		Engine.Spawn<ApplicationLoader>();
		CreatePopupManager();
		Engine.Spawn<AudioManager>();
		Engine.Spawn<TurtManager>().myLessons.Add(new TurtLesson());
		Engine.Spawn<LevelManager>();
		Engine.Spawn<RandomEquipManager>();
		Engine.Spawn<FriendManager>();
		Engine.Spawn<ItemManager>();
		Engine.Spawn<ShopManager>();
		Engine.Spawn<SupportManager>();
		Engine.Spawn<MissionManager>();
		Engine.Spawn<GiftManager>();
		Engine.Spawn<WarningManager>();
		Engine.Spawn<IconManager>();
		Engine.Spawn<GachaManager>();
		Engine.Spawn<IapManager>().myRoot.SetActive(false);
		Engine.Spawn<ChatManager>();
		Engine.Spawn<PlayerUnionData>();
		Engine.Spawn<QianDaoJiangLiMessage>();
		Engine.Spawn<ChongJiJiangLiMessage>();
		Engine.Spawn<DirtyChecker>();
		Engine.Spawn<AwardDisplayer>();
		Engine.Spawn<ReportUIManager>();
		Engine.Spawn<StaticUIManager>();
		Engine.Spawn<UCGameEventListener>();
		Engine.Spawn<SFSLobbyEventListener>();
		Engine.Spawn<GameStart>();
		var select = Engine.Spawn<ServerSelectManager>();
		select.serverSelectButtonPrefab = Engine.Prefab<ServerSelectButton>();
	}

	static void CreatePopupManager()
	{
		var manager = Engine.Spawn<PopupManager>();
		manager.prefabOneButton = Template<PopupOneButton>(manager).gameObject;
		manager.prefabTwoButtons = Template<PopupTwoButtons>(manager).gameObject;
		manager.prefabAssHole = Template<PopupAssHole>(manager).gameObject;
	}

	/// <summary>A popup template: an inactive copy under the manager's prefab root, answering to it.</summary>
	static T Template<T>(PopupManager manager) where T : Component
	{
		var template = Engine.Prefab<T>();
		template.GetType().GetField("manager").SetValue(template, manager);
		template.transform.parent = manager.prefabRoot;
		return template;
	}
}
