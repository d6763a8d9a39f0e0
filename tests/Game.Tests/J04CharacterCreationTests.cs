/*
 * Takes a new player from the start's login to character creation and through registration.
 * EnterCreation answers the login with new_user, waits for "PlayerCreat", fills the scene prefab
 * with name lists, dirty words and three animated faction objects, then instantiates it. The first
 * test drags and taps to pick a faction and a portrait, sends "StartGame", and checks the
 * "user/register/" form and the cut-scene load. The second checks that names the screen rejects
 * never reach the server, and that server refusals keep the player on the screen.
 */
using UnityEngine;
using Xunit;

public class J04CharacterCreationTests
{
	/// <summary>The login profile the server sends a newly registered player.</summary>
	const string Profile = "{\"uid\":\"7\",\"token\":\"tk\",\"nickname\":\"Tank01\",\"level\":\"1\",\"job\":\"2\",\"element\":\"3\","
		+ "\"pkg_size\":[\"0\",\"0\",\"0\"],\"elo\":[\"0\",\"0\"],\"package\":{},\"tpkg\":{},\"tanks\":{},\"chips\":{},\"tchips\":{},"
		+ "\"tollgate\":{},\"mopup_cd\":\"0\",\"skills\":{},\"tutorial\":\"\",\"dailyaward\":{\"recv\":\"false\",\"acc\":\"1\",\"daily\":[\"1\",\"2\"]}}";

	/// <summary>A new player at the character creation screen, as the start's login leads there.</summary>
	static PlayerCreatManager EnterCreation(GameRun run)
	{
		GlobalOption.playerUdid = "dev1";
		run.Start();
		run.server.Reply("user/login/", "{\"new_user\":\"true\"}");
		GameRun.Tap(Engine.Spawn<GameStartButton>());
		Engine.RunUntil(() => Application.loadedLevelName == "PlayerCreat", 200);
		var scene = Engine.Prefab<PlayerCreatManager>();
		// Small name lists and a dirty-word asset replace the prefab's, so the name checks below
		// depend only on these words.
		scene.randomName1 = new TextAsset("Red\r\nBlue");
		scene.randomName2 = new TextAsset("Tiger");
		scene.dirtyWordTextAsset = new TextAsset("badword");
		scene.dirtyWords = new[] { "admin" };
		// Each faction gets an Animation component, since the drag test checks that the chosen one
		// is playing.
		scene.factionInfo = new GameObject[3];
		for (int i = 0; i < 3; i++)
			(scene.factionInfo[i] = new GameObject("faction" + i)).AddComponent<Animation>();
		scene.nameInput.label = scene.nameTextMesh;
		var creation = (PlayerCreatManager)Object.Instantiate(scene);
		Engine.RunUntil(() => false, 20);
		return creation;
	}

	[Fact]
	public void Job04_CharacterCreation()
	{
		using (var run = new GameRun())
		{
			var creation = EnterCreation(run);
			run.server.Reply("user/register/", Profile);
			var dragger = Engine.Spawn<FactionDragger>();
			// A press, a leftward drag of 40 units and a release end on faction 2, which is active
			// and animating, with faction 0 hidden.
			dragger.SendMessage("OnPress", true);
			dragger.SendMessage("OnDrag", new Vector2(-40, 0));
			dragger.SendMessage("OnPress", false);
			Engine.RunUntil(() => false, 40);
			Assert.Equal(2, creation.curDisplayFaction);
			Assert.True(creation.factionInfo[2].activeSelf && creation.factionInfo[2].animation.isPlaying);
			Assert.False(creation.factionInfo[0].activeSelf);

			var faction = new GameObject("faction").AddComponent<FactionSelecter>();
			// The faction's myIndex 2 becomes the form's "job", and the portrait's myIndex 3
			// becomes its "element".
			faction.myIndex = 2;
			GameRun.Tap(faction);
			Engine.RunUntil(() => false, 20);
			var portrait = Engine.Spawn<PortraitButton>();
			portrait.myIndex = 3;
			GameRun.Tap(portrait);
			creation.nameInput.text = "Tank01";
			creation.SendMessage("StartGame");
			Engine.RunUntil(() => Application.loadedLevelName == "CutScene", 100);

			var form = run.server.Last("user/register/").form;
			Assert.Equal("s1_dev1", form["udid"]);
			Assert.Equal(SystemInfo.deviceModel, form["device"]);
			Assert.Equal(SystemInfo.operatingSystem, form["os"]);
			Assert.Equal("Tank01", form["nickname"]);
			Assert.Equal("2", form["job"]);
			Assert.Equal("3", form["element"]);
			Assert.Equal("1.0.0", form["v"]);
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, form["device_id"]);
			// No inviter was typed, so invite_id is left out of the form rather than sent empty.
			Assert.False(form.ContainsKey("invite_id"));
			Assert.Equal("Tank01", PlayerData.singleTon.playerName);
			Assert.Equal("CutScene", Application.loadedLevelName);
		}
	}

	[Fact]
	public void NamesRefusedOnTheScreenOrByTheServerShowWhyAndStay()
	{
		using (var run = new GameRun())
		{
			var creation = EnterCreation(run);
			// Three local refusals: an empty name, seven Chinese characters against the
			// six-character limit, and "BadWord1", which the lowercase "badword" asset still
			// catches.
			foreach (var name in new[] { "", "坦克坦克坦克坦", "BadWord1" })
			{
				creation.nameInput.text = name;
				creation.SendMessage("StartGame");
				Engine.RunUntil(() => false, 5);
			}
			// None of the three sends a request.
			Assert.Null(run.server.Last("user/register/"));
			// The three popups queue and show in the order the names were tried, and each tap
			// closes one.
			foreach (var text in new[] { "请输入昵称。", "昵称过长，请将昵称限制在6个汉字长度以内。", "昵称中包含禁用词汇。" })
			{
				Assert.Equal(text, GameRun.PopupText);
				PopupManager.singleTon.ButtonTap("");
			}

			creation.nameInput.text = "Tank01";
			creation.inviterInput.text = "99";
			// Both server refusals still send the typed inviter id "99", and the scene stays on
			// "PlayerCreat".
			foreach (var rc in new[] { "NameConflict", "InvCodeError" })
			{
				run.server.Reply("user/register/", "{\"rc\":\"" + rc + "\"}");
				creation.SendMessage("StartGame");
				Engine.RunUntil(() => false, 20);
				Assert.Equal("99", run.server.Last("user/register/").form["invite_id"]);
				Assert.Equal(rc == "NameConflict" ? "此昵称已被使用。" : "邀请人ID填写有误。", GameRun.PopupText);
				PopupManager.singleTon.ButtonTap("");
			}
			Assert.Equal("PlayerCreat", Application.loadedLevelName);
		}
	}
}
