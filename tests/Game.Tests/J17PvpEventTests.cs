/*
 * Tests the event stage list for both event kinds. OpenEvent queues the activity state for the
 * given type, loads the matching stage data and waits until the player's event type matches. It
 * then spawns the manager and waits for its stage rows. Tapping an open stage fetches that stage's
 * opponent list, and tapping an opponent sends a preprocess request and starts the battle in the
 * event's game mode.
 */
using UnityEngine;
using Xunit;

public class J17PvpEventTests
{
	/// <summary>
	/// name and info are two-entry arrays, and the rows are expected to show the second entry.
	/// access 100 is the score needed to enter.
	/// </summary>
	const string Stages = "{\"e1\":{\"name\":[\"Arena\",\"竞技\"],\"info\":[\"Win!\",\"胜\"],\"access\":\"100\"}}";

	/// <summary>The "PvpEventLevelSelect" scene with its manager, as the scene holds it, for the player's event type.</summary>
	static PvpEventManager OpenEvent(GameRun run, string eventType, string stages)
	{
		// This reply is queued before run.Start, so it is already waiting when Start runs.
		run.server.Reply("sys/activity/stat/", "{\"actv\":\"" + eventType + "\",\"time\":[\"0\",\"3600\"]}");
		run.Start();
		var player = PlayerData.singleTon;
		player.playerId = "u1"; player.playerToken = "t1"; player.playerEnergy = 50; player.playerBackPackExtend = new[] { 60, 80, 20 };
		// Any type other than pvp loads robot stage data instead.
		if (eventType == "pvp") LevelManager.singleTon.IntiPvpEventData(JSON.ParseJSON(stages));
		else LevelManager.singleTon.IntiPvRobotEventData(JSON.ParseJSON(stages));
		PvpEventManager.pvpFuelCost = PvpEventManager.pvrobotFuelCost = 5;
		Application.LoadLevel("PvpEventLevelSelect");
		Engine.RunUntil(() => player.curEventType == eventType, 50);
		var manager = Engine.Spawn<PvpEventManager>();
		manager.levelDisplayPrefab = Engine.Prefab<PvpEventDisplayer>();
		// The prefab's cached transform is assigned by hand here.
		manager.levelDisplayPrefab.myTF = manager.levelDisplayPrefab.transform;
		manager.allieDisplayPrefab = Engine.Prefab<PvpDisplayer>();
		manager.allieDisplayPrefabB = Engine.Prefab<PvpDisplayer>();
		// The second opponent prefab is the typeB variant.
		manager.allieDisplayPrefabB.typeB = true;
		Engine.RunUntil(() => manager.levelDisplayRoot.childCount > 0, 50);
		Engine.Frame();
		return manager;
	}

	[Fact]
	public void J17_PvpEvent()
	{
		using (var run = new GameRun())
		{
			run.server.Reply("pvp/actv/pvp_info/", "{\"cd\":{\"e1\":\"0\"},\"score\":\"150\",\"arank\":\"7\"}");
			run.server.Reply("pvp/actv/defier_list/", "{\"u2\":{\"nickname\":\"Rival\",\"level\":\"12\",\"rank\":\"3\"}}");
			run.server.Reply("pvp/actv/pvp_preprocess1/", "{\"enemy\":{\"tanks\":{\"t1\":{\"c\":\"TK-A\"}},\"formation\":\"0{n}1{n}2\"}}");
			var manager = OpenEvent(run, "pvp", Stages);
			Assert.Equal("积分  150", manager.scoreTextMesh.text);
			Assert.Equal("排名  7", manager.ranktextMesh.text);
			Assert.Equal("战斗力  " + PlayerData.singleTon.playerBR, manager.powerTextMesh.text);
			var stage = manager.levelDisplayRoot.GetChild(0).GetComponent<PvpEventDisplayer>();
			Assert.Equal("e1", stage.name);
			Assert.Equal("竞技", stage.nameLabel.text);
			Assert.Equal("胜", stage.attackCostLabel.text);
			// A score of 150 meets the access of 100, so the stage reads as open.
			Assert.Equal("开启", stage.escapeLabel.text);

			GameRun.Tap(stage);
			Engine.RunUntil(() => manager.allieDisplayRoot.childCount > 0, 50);
			Assert.Equal("e1", GlobalOption.selectPvpEvent.myKey);
			// The defier request names the tapped stage by its key.
			Assert.Equal("e1", run.server.Last("pvp/actv/defier_list/").form["actv_id"]);
			var rival = manager.allieDisplayRoot.GetChild(0).GetComponent<PvpDisplayer>();
			Assert.Equal("Rival", rival.nameLabel.text);
			Assert.Equal("排名\n3", rival.rankLabel.text);
			Assert.Equal("弹药 5", rival.costLabel.text);

			rival.SendMessage("OnClickBut1");
			Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 200);
			var form = run.server.Last("pvp/actv/pvp_preprocess1/").form;
			Assert.Equal("u2", form["eid"]);
			Assert.Equal("e1", form["actv_id"]);
			// PvP event battles run in mode 4.
			Assert.Equal(4, GlobalOption.gameMode);
			Assert.Equal("u2", GlobalOption.selectedFriend.userID);
			Assert.Equal("0{n}1{n}2", GlobalOption.selectedFriend.battleFormation);
			Assert.True(GlobalOption.selectedFriend.unitData.ContainsKey("t1"));
			Assert.Equal("MainGame", Application.loadedLevelName);
		}
	}

	[Fact]
	public void AStageAboveTheScoreOrCoolingDownPopsAndSendsNothing()
	{
		using (var run = new GameRun())
		{
			run.server.Reply("pvp/actv/pvp_info/", "{\"cd\":{\"e1\":\"0\",\"e2\":\"60\"},\"score\":\"150\",\"arank\":\"0\"}");
			var manager = OpenEvent(run, "pvp", "{\"e1\":{\"name\":[\"A\",\"甲\"],\"info\":[\"\",\"\"],\"access\":\"200\"},"
				+ "\"e2\":{\"name\":[\"B\",\"乙\"],\"info\":[\"\",\"\"],\"access\":\"100\"}}");
			// An arank of 0 is expected to read as unranked.
			Assert.Equal("排名  未上榜", manager.ranktextMesh.text);
			var high = manager.levelDisplayRoot.Find("e1").GetComponent<PvpEventDisplayer>();
			Assert.Equal("[808080]积分需求", high.infoTypeLabel.text);
			// e1 needs 200 against a score of 150, so it is greyed and shows its requirement.
			Assert.Equal("[808080]200", high.escapeLabel.text);
			GameRun.Tap(high);
			Engine.RunUntil(() => false, 5);
			Assert.Equal("积分不足", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("OK");
			Engine.RunUntil(() => false, 5);
			var cooling = manager.levelDisplayRoot.Find("e2").GetComponent<PvpEventDisplayer>();
			// e2 has a cooldown of 60 in the info reply, so it is greyed as cooling.
			Assert.Equal("[808080]冷却时间", cooling.infoTypeLabel.text);
			GameRun.Tap(cooling);
			Engine.RunUntil(() => false, 5);
			Assert.Equal("请等待冷却", GameRun.PopupText);
			// Neither blocked tap sends a defier list request.
			Assert.Null(run.server.Last("pvp/actv/defier_list/"));
		}
	}

	[Fact]
	public void ARobotEventListsRobotsAndFightsInMode5()
	{
		using (var run = new GameRun())
		{
			run.server.Reply("pvp/actv/pvp_robot_info/", "{\"cd\":{\"r1\":\"0\"},\"score\":\"50\",\"arank\":\"4\"}");
			run.server.Reply("pvp/actv/pvp_robot_list/", "{\"b7\":{\"nickname\":\"Bot\",\"win_score\":\"1200\",\"all_power\":\"900\"}}");
			run.server.Reply("pvp/actv/pvp_robot_preprocess1/", "{\"enemy\":{\"tanks\":{},\"formation\":\"0{n}1\"}}");
			var manager = OpenEvent(run, "robot", "{\"r1\":{\"name\":[\"Bots\",\"机器\"],\"info\":[\"\",\"\"],\"access\":\"0\"}}");
			Assert.Equal("积分  50", manager.scoreTextMesh.text);
			GameRun.Tap(manager.levelDisplayRoot.GetChild(0));
			Engine.RunUntil(() => manager.allieDisplayRoot.childCount > 0, 50);
			Assert.Equal("r1", run.server.Last("pvp/actv/pvp_robot_list/").form["actv_id"]);
			var bot = manager.allieDisplayRoot.GetChild(0).GetComponent<PvpDisplayer>();
			Assert.Equal("积分\n1200", bot.infoLabel1.text);
			Assert.Equal("战斗力\n900", bot.infoLabel2.text);
			// The expected name is 99999999 minus the win score of 1200.
			Assert.Equal("99998799", bot.name);
			bot.SendMessage("OnClickBut1");
			Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 200);
			var form = run.server.Last("pvp/actv/pvp_robot_preprocess1/").form;
			Assert.Equal("b7", form["eid"]);
			Assert.Equal("r1", form["actv_id"]);
			Assert.Equal(5, GlobalOption.gameMode);
			// Robot events use their own preprocess endpoint and mode 5; the pvp endpoint stays
			// unused here.
			Assert.Null(run.server.Last("pvp/actv/pvp_preprocess1/"));
		}
	}
}
