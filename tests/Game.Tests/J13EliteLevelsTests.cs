/*
 * Drives the elite stage list against a scripted server. Scene builds a small campaign, opens the
 * Elite scene and waits for one row per elite stage; the tests then read those rows and tap
 * through to a battle start. Replies are queued before the action that requests them, and each
 * check reads the last form sent to an endpoint.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J13EliteLevelsTests
{
	/// <summary>
	/// Campaign 1 with level 1_1 won once and the elite stages 1_9 "Fort" and 1_10, then the "Elite" scene with the
	/// stage list's row prefabs and the helper row.
	/// </summary>
	static EliteLevelManager Scene(GameRun run)
	{
		run.Start();
		string elite = ",\"elite\":\"1\"";
		// Both stages get the elite flag, but only 1_9 is retuned: its daily limit drops from 5 to
		// 3, and money and exp become a flat 500 and 50. That is why the Fort row reads 3/3 and
		// $500 Exp50.
		Campaign.Load(tollgate: "{" + Campaign.Level("1_1", "Beach") + "," + Campaign.Level("1_9", "Fort", elite).Replace("\"limit\":\"5\"", "\"limit\":\"3\"").Replace("\"100\",\"200\",\"300\"", "\"500\",\"500\",\"500\"").Replace("\"10\",\"20\",\"30\"", "\"50\",\"50\",\"50\"")
			+ "," + Campaign.Level("1_10", "Keep", elite) + "}");
		LevelManager.singleTon.ImportLevelProgressWithWebData(JSON.ParseJSON("{\"1_1\":{\"step\":[\"1\",\"0\"],\"daily\":[\"0\",\"\"]}}"));
		Campaign.Army(1);
		PlayerData.singleTon.playerLevel = 5;
		PlayerData.singleTon.playerEnergy = 50;
		Application.LoadLevel("Elite");
		Engine.Frame();

		var elites = Engine.Spawn<EliteLevelManager>();
		elites.levelDisplayPrefab = Campaign.Asset<LevelDisplayer>();
		elites.levelNullDisplayPrefab = Campaign.Asset<LevelDisplayer>();
		// Both prefabs come from the same asset call, so isNull alone marks the locked-row prefab,
		// and the tests tell rows apart by it.
		elites.levelNullDisplayPrefab.isNull = true;
		elites.allieDisplayPrefab = Campaign.HelperRow();
		// Two rows are expected, one per elite stage.
		Engine.RunUntil(() => elites.campDisplayRoot.childCount == 2, 20);
		return elites;
	}

	[Fact]
	public void J13_EliteLevels()
	{
		using (var run = new GameRun())
		{
			run.server.Reply("friend/helper_list/", "{\"u2\":{\"nickname\":\"Ally\",\"level\":\"9\"}}");
			// is_friend false here is what makes the selected helper come out with isAllie false
			// once the battle starts.
			run.server.Reply("instance/preprocess/", "{\"helper\":{\"tank\":{\"c\":\"TK-A\"},\"is_friend\":\"false\"}}");
			var elites = Scene(run);
			Assert.Equal(6, GlobalOption.gameMode);

			var rows = elites.campDisplayRoot.GetComponentsInChildren<LevelDisplayer>();
			var fort = rows.Single(row => !row.isNull);
			Assert.Equal("1_9", fort.myLevel.levelIndex);
			Assert.Equal("Fort", fort.nameLabel.text);
			Assert.Equal("消耗油料\n6", fort.attackCostLabel.text);
			Assert.Equal("今日剩余次数\n3/3", fort.enemyWaveLabel.text);
			Assert.Equal("获胜奖励       [ffffff]$500       Exp50", fort.incomeLabel.text);
			Assert.False(fort.progressGroup.activeSelf);
			Assert.Equal("通过精英-Fort后解锁该关卡", rows.Single(row => row.isNull).attackCostLabel.text);

			fort.SendMessage("OnClickToBattle");
			Engine.RunUntil(() => elites.allieDisplayRoot.GetComponentInChildren<BattleAllieDisplayer>(), 40);
			Assert.Equal("1_9", GlobalOption.selectedLevel.levelIndex);
			Assert.Equal(0, GlobalOption.selectedLevelDiffcult);
			elites.allieDisplayRoot.GetComponentInChildren<BattleAllieDisplayer>().SendMessage("OnClickBut1");
			Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 40);

			// The preprocess form carries the helper id taken from the helper list and the stage
			// key.
			var sent = run.server.Last("instance/preprocess/").form;
			Assert.Equal("u2", sent["fid"]);
			Assert.Equal("1_9", sent["tollgate_id"]);
			Assert.Equal(6, GlobalOption.gameMode);
			Assert.False(GlobalOption.selectedFriend.isAllie);
			Assert.Equal("MainGame", Application.loadedLevelName);
			Assert.True(EliteLevelManager.backFromBattle);
		}
	}

	[Fact]
	public void NoTriesLeftOrARefusedStartKeepsThePlayerOnTheList()
	{
		using (var run = new GameRun())
		{
			var elites = Scene(run);
			var fort = elites.campDisplayRoot.GetComponentsInChildren<LevelDisplayer>().Single(row => !row.isNull);
			fort.myLevel.theLevelBattleCountsRemain = 0;
			fort.SendMessage("OnClickToBattle");
			// A predicate that never holds just runs the engine for the whole bound of 5.
			Engine.RunUntil(() => false, 5);
			Assert.Equal("此处敌军已肃清，请指挥官改日再战。", GameRun.PopupText);
			// With no tries left the flow stops at the popup, before any helper list request.
			Assert.Null(run.server.Last("friend/helper_list/"));

			PopupManager.singleTon.ButtonTap("OK");
			Engine.RunUntil(() => GameRun.PopupText == null, 20);
			fort.myLevel.theLevelBattleCountsRemain = 3;
			// This reply refuses the start. The request still goes out after the solo prompt is
			// accepted, but the scene stays on Elite.
			run.server.Reply("instance/preprocess/", "{\"rc\":\"SpNotEnough\"}");
			fort.SendMessage("OnClickToBattle");
			Engine.RunUntil(() => GameRun.PopupText == "暂无可提供支援的好友,是否孤军出战?", 40);
			PopupManager.singleTon.ButtonTap("是");
			Engine.RunUntil(() => false, 40);
			Assert.NotNull(run.server.Last("instance/preprocess/"));
			Assert.Equal("Elite", Application.loadedLevelName);
		}
	}
}
