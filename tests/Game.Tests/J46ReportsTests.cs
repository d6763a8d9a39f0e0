/*
 * Drives the report list end to end. OpenReports starts a GameRun, sets the logged-in player and
 * fixes the server clock. It then loads a one-entry message config and a canned user/read/msg/
 * reply, and opens the list from the Menu scene. Report builds one server row as a JSON array of
 * date, type and a payload whose uid list holds the player first and the other party second. Each
 * test reads the spawned rows, then sends GoGet to a row to check where it leads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J46ReportsTests
{
	/// <summary>The menu with its report button; the config's "msg" table has the given types, and the server's date is 2 May 2014.</summary>
	static ReportUIManager OpenReports(GameRun run, string messages, string scene)
	{
		run.Start();
		PlayerData.singleTon.playerId = "u1"; PlayerData.singleTon.playerToken = "t1";
		PlayerData.singleTon.playerBackPackExtend = new[] { 60, 80, 20 };
		// Server time is noon on 2 May 2014, and every expected day label is counted from this
		// moment.
		Timer.singleTon.GetServerTime("2014-05-02-12-00-00");
		// Only frd_add is configured, so any other report type has no config entry; scene is where
		// that row's button leads.
		ReportUIManager.msgDic = JSON.ParseJSON("{\"frd_add\":{\"title\":\"T\",\"text\":\"Msg_Frd\",\"button\":\"B\",\"scene\":\"" + scene + "\"}}");
		var manager = ReportUIManager.singleTon;
		// The camera is hidden first so the later assert proves that opening the list turns it on.
		manager.myCam.gameObject.SetActive(false);
		manager.reportPrefabs = new[] { Engine.Prefab<ReportUIItem>(), Engine.Prefab<ReportUIItem>() };
		run.server.Reply("user/read/msg/", messages);
		Application.LoadLevel("Menu");
		Engine.Frame();
		GameRun.Tap(Engine.Spawn<ReportButton>());
		// Waits at most 50 frames for the first row to appear under reportRoot.
		Engine.RunUntil(() => manager.reportRoot.childCount > 0, 50);
		return manager;
	}

	static string Report(string date, string type, string name)
	{
		// For example, Report(d, "frd_add", "Tom") yields
		// [d,"frd_add",{"uname":["Tom"],"uid":["u1","u9"]}]; the revenge test expects u9, the
		// second uid, to be the opponent.
		return "[\"" + date + "\",\"" + type + "\",{\"uname\":[\"" + name + "\"],\"uid\":[\"u1\",\"u9\"]}]";
	}

	[Fact]
	public void Job46_Reports()
	{
		using (var run = new GameRun())
		{
			var manager = OpenReports(run, "{\"sys\":[" + Report("2014-05-02-09-00-00", "frd_add", "Tom") + "],\"war\":[]}", "FriendsManager");
			var row = manager.reportRoot.GetChild(0).GetComponent<ReportUIItem>();
			Assert.Equal(1, manager.reportRoot.childCount);
			Assert.Equal("99999", row.name);
			Assert.Equal("Tom添加你为好友", row.contentLabel.text);
			// A report at 09:00 on the same day as the server time gets the same-day label.
			Assert.Equal("今天", row.timeLabel.text);
			Assert.True(manager.myCam.gameObject.activeSelf);
			// The list request carries the uid and token set in OpenReports, plus version 1.0.0.
			var form = run.server.Last("user/read/msg/").form;
			Assert.Equal("u1", form["uid"]);
			Assert.Equal("t1", form["token"]);
			Assert.Equal("1.0.0", form["v"]);

			row.SendMessage("GoGet");
			Engine.RunUntil(() => Application.loadedLevelName == "FriendsManager", 100);
			Assert.Equal("FriendsManager", Application.loadedLevelName);
			// Leaving for the target scene turns the list camera off again.
			Assert.False(manager.myCam.gameObject.activeSelf);
		}
	}

	[Fact]
	public void UnknownTypesAreDroppedAndOlderReportsTellTheirDay()
	{
		using (var run = new GameRun())
		{
			// Three rows: 23:00 the previous day, an unconfigured type nope, and 29 April.
			var manager = OpenReports(run, "{\"sys\":[" + Report("2014-05-01-23-00-00", "frd_add", "Ann") + "," + Report("2014-05-01-22-00-00", "nope", "X") + ","
				+ Report("2014-04-29-08-00-00", "frd_add", "Bo") + "]}", "Level-Key");
			var rows = manager.reportRoot.GetComponentsInChildren<ReportUIItem>();
			// The nope row is dropped, yet the names 99999 and 99997 show that rows are numbered
			// by their place in the server list, counting down.
			Assert.Equal(new[] { "99999", "99997" }, rows.Select(r => r.name));
			// 23:00 on 1 May falls on the previous day from the noon 2 May server time; 29 April
			// is 3 days back.
			Assert.Equal(new[] { "昨天", "3天前" }, rows.Select(r => r.timeLabel.text));

			rows[1].SendMessage("GoGet");
			// The target Level-Key is split at the dash: Level is the scene loaded and Key is
			// stored in sceneKeyCode.
			Engine.RunUntil(() => Application.loadedLevelName == "Level", 100);
			Assert.Equal("Key", NGUITapAndGoToAnotherScene.sceneKeyCode);
			Assert.Equal("Level", Application.loadedLevelName);
		}
	}

	[Fact]
	public void RevengeNeedsBattleEnergyThenFightsTheReportedPlayer()
	{
		using (var run = new GameRun())
		{
			var manager = OpenReports(run, "{\"sys\":[" + Report("2014-05-02-09-00-00", "frd_add", "Tom") + "]}", "FuckSlaveholder");
			var row = manager.reportRoot.GetChild(0).GetComponent<ReportUIItem>();
			// With battle energy 1 the fight is refused: a popup lists BP1 and BP2 after the
			// localized text, and no equipment request is sent.
			PlayerData.singleTon.playerBattleEnergy = 1;
			row.SendMessage("GoGet");
			Engine.RunUntil(() => false, 5);
			Assert.Equal(LocLang.GetLocString("Item_UseAmmoItems") + "<meow>BP1<meow>BP2", PopupManager.singleTon.displayingInfoList.Last());
			Assert.Null(run.server.Last("friend/equip/"));

			PlayerData.singleTon.playerBattleEnergy = 10;
			// With 10 energy the row fetches u9's equipment, then starts MainGame in mode 22 with
			// the player as setup1, u9 as setup2 and the returned formation.
			run.server.Reply("friend/equip/", "{\"tanks\":{},\"formation\":\"0{n}1\"}");
			row.SendMessage("GoGet");
			Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 100);
			Assert.Equal("u9", run.server.Last("friend/equip/").form["fid"]);
			Assert.Equal(22, GlobalOption.gameMode);
			Assert.Equal("u1", GlobalOption.setup1);
			Assert.Equal("u9", GlobalOption.setup2);
			Assert.Equal("0{n}1", GlobalOption.selectedFriend.battleFormation);
		}
	}
}
