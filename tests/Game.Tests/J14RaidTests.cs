/*
 * Covers the raid flow. Scene loads raid 7 with three difficulties, queues an activities reply
 * carrying the open window and the tries left per difficulty, opens the Event scene and waits for
 * the raid row. The tests check the row for an open or a closed window, tap into the difficulty
 * list, and follow a start either to MainGame or to a popup.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J14RaidTests
{
	/// <summary>Raid "7" of the config with its three difficulties, and the "Event" scene with its row prefabs, open for the given times.</summary>
	static RaidManager Scene(GameRun run, string time)
	{
		run.Start();
		Campaign.Load();
		Campaign.Army(1);
		PlayerData.singleTon.playerLevel = 5;
		PlayerData.singleTon.playerEnergy = 50;
		// The C# literal holds two backslashes before n, which JSON parsing reduces to one. The
		// config therefore carries a literal backslash-n, which the info label is expected to show
		// as a real line break.
		string raid = "\"name\":\"Night Raid\",\"info\":\"Strike\\\\nfast\",\"land\":\"0\",\"length\":\"1\"";
		// Each difficulty N gets its own keyed fields with sp_cost N*10, so difficulty 1 costs 10,
		// difficulty 2 costs 20 and difficulty 3 costs 30.
		for (int diff = 1; diff <= 3; diff++)
			raid += ",\"enemy" + diff + "\":\"TK-A\",\"sp_cost" + diff + "\":\"" + diff * 10 + "\",\"attack" + diff + "\":\"1\",\"range" + diff + "\":\"1\",\"hp" + diff + "\":\"1\",\"speed" + diff + "\":\"1\"";
		LevelManager.singleTon.IntiRaidCampainDataFromWeb(JSON.ParseJSON("{\"7\":{" + raid + "}}"));
		// remain lists the tries per difficulty as 3, 2 and 0, so the third difficulty is the one
		// that pops the no-tries message.
		run.server.Reply("instance/activities/", "{\"7\":{\"time\":" + time + ",\"remain\":[\"3\",\"2\",\"0\"]}}");
		Application.LoadLevel("Event");
		Engine.Frame();

		var raids = Engine.Spawn<RaidManager>();
		raids.campDisplayPrefab = Campaign.Asset<RaidCampDisplayer>();
		raids.levelDisplayPrefab = Campaign.Asset<RaidLevelDisplayer>();
		raids.allieDisplayPrefab = Campaign.HelperRow();
		Engine.RunUntil(() => raids.campDisplayRoot.GetComponentInChildren<RaidCampDisplayer>(), 20);
		Engine.Frame();
		return raids;
	}

	[Fact]
	public void J14_Raid()
	{
		using (var run = new GameRun())
		{
			run.server.Reply("friend/helper_list/", "{\"u2\":{\"nickname\":\"Ally\"}}");
			run.server.Reply("instance/preprocess/", "{\"helper\":{\"tank\":{\"c\":\"TK-A\"},\"is_friend\":\"true\"}}");
			var raids = Scene(run, "[\"0\",\"0\"]");
			Assert.Equal(2, GlobalOption.gameMode);
			var row = raids.campDisplayRoot.GetComponentInChildren<RaidCampDisplayer>();
			Assert.Equal("07", row.name);
			Assert.Equal("Night Raid", row.nameLabel.text);
			Assert.Equal("Strike\nfast", row.infoLabel.text);
			Assert.Equal("开启中", row.statLabel.text);
			Assert.Equal("剩余时间 无限制", row.timeLabel.text);

			GameRun.Tap(row);
			Engine.RunUntil(() => raids.levelDisplayRoot.childCount == 3, 20);
			var levels = raids.levelDisplayRoot.GetComponentsInChildren<RaidLevelDisplayer>();
			// Rows come back named 98, 97, 96; the first is difficulty 1, as the myDiff check
			// confirms.
			Assert.Equal(new[] { "98", "97", "96" }, levels.Select(level => level.name));
			Assert.Equal("消耗油料\n10", levels[0].costLabel.text);
			Assert.Equal("剩余次数\n3", levels[0].leftLabel.text);
			Assert.Equal("初级", levels[0].diffLabel.text);

			GameRun.Tap(levels[0]);
			Engine.RunUntil(() => raids.allieDisplayRoot.GetComponentInChildren<BattleAllieDisplayer>(), 40);
			Assert.Equal(1, ((RaidLevelData)GlobalOption.selectedLevel).myDiff);
			// The difficulty travels on the raid level data itself, while selectedLevelDiffcult
			// stays at 0.
			Assert.Equal(0, GlobalOption.selectedLevelDiffcult);
			raids.allieDisplayRoot.GetComponentInChildren<BattleAllieDisplayer>().SendMessage("OnClickBut1");
			Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 40);

			var sent = run.server.Last("instance/preprocess/").form;
			Assert.Equal("u2", sent["fid"]);
			Assert.Equal("7", sent["tollgate_id"]);
			Assert.Equal(2, GlobalOption.gameMode);
			Assert.Equal("MainGame", Application.loadedLevelName);
		}
	}

	[Fact]
	public void ALockedRaidOrAnEmptyDifficultyPopsAndARefusedStartStays()
	{
		using (var run = new GameRun())
		{
			// A window of 100 to 200 is expected to grey the row as closed, with an opening time
			// starting 00:01:.
			var raids = Scene(run, "[\"100\",\"200\"]");
			var row = raids.campDisplayRoot.GetComponentInChildren<RaidCampDisplayer>();
			Assert.Equal("[808080]关闭中", row.statLabel.text);
			Assert.StartsWith("[808080]开启时间 00:01:", row.timeLabel.text);
			GameRun.Tap(row);
			Assert.Equal("此活动未开启。", GameRun.PopupText);
			Assert.Null(run.server.Last("instance/preprocess/"));
			PopupManager.singleTon.ButtonTap("OK");

			// Setting alwaysCanPlay on the stored raid data lets the closed raid be entered on the
			// next tap.
			LevelManager.singleTon.myRaidCampDic["7"].alwaysCanPlay = true;
			Engine.Frame();
			GameRun.Tap(row);
			Engine.RunUntil(() => raids.levelDisplayRoot.childCount == 3, 20);
			// Index 2 is the difficulty with 0 tries left.
			GameRun.Tap(raids.levelDisplayRoot.GetComponentsInChildren<RaidLevelDisplayer>()[2]);
			Assert.Equal("此处敌军已肃清，请指挥官改日再战。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("OK");
			Engine.RunUntil(() => GameRun.PopupText == null, 20);

			run.server.Reply("instance/preprocess/", "{\"rc\":\"SpNotEnough\"}");
			GameRun.Tap(raids.levelDisplayRoot.GetComponentsInChildren<RaidLevelDisplayer>()[0]);
			Engine.RunUntil(() => GameRun.PopupText == "暂无可提供支援的好友,是否孤军出战?", 40);
			PopupManager.singleTon.ButtonTap("是");
			Engine.RunUntil(() => false, 40);
			Assert.NotNull(run.server.Last("instance/preprocess/"));
			Assert.Equal("Event", Application.loadedLevelName);
		}
	}
}
