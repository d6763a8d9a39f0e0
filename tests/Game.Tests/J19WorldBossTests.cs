/*
 * Drives the world-boss preparation screen from a canned status reply. Prepare sets the player,
 * the boss schedule and the repair price, queues the status reply, loads the scene and waits for
 * the manager's first poll to fill it in. The first test reads the ranking, life bar and buff
 * labels, runs a repair and enters the battle. The second uses an ended schedule and too few gems,
 * and expects popups instead of requests. Each reply is queued before the coroutine that sends its
 * request is started.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class J19WorldBossTests
{
	/// <summary>
	/// The pairs in this reply feed the checks below. Hp 4000 of 10000 gives the 0.4 fill, and own
	/// adds the "5.Me" and "800" lines after the two ranked entries. Buff 0.2 shows as 20%.
	/// </summary>
	const string Status = "{\"remain\":[\"0\",\"1800\"],\"boss_lv\":\"12\",\"rank\":{\"1\":{\"nickname\":\"Ace\",\"score\":\"5000\"},\"2\":{\"nickname\":\"Bob\",\"score\":\"3000\"}},"
		+ "\"own\":[\"5\",\"800\"],\"buff\":\"0.2\",\"rp_stat\":[\"0\",\"30\"],\"boss_hp\":[\"4000\",\"10000\"]}";

	/// <summary>The "BossFightPrepare" scene with its manager after its first poll; the config opens the boss at 20:00.</summary>
	static BossFightManager Prepare(GameRun run, string status, int gems)
	{
		run.Start();
		var player = PlayerData.singleTon;
		player.playerId = "u1"; player.playerToken = "t1"; player.playerName = "Me"; player.playerGem = gems;
		player.playerBackPackExtend = new[] { 60, 80, 20 };
		BossFightManager.bossTime = "20-00";
		BossFightManager.repairCost = 5;
		BossFightManager.enhanceAmount = 0.5f;
		run.server.Reply("activity/boss/status/", status);
		Application.LoadLevel("BossFightPrepare");
		Engine.Frame();
		var manager = Engine.Spawn<BossFightManager>();
		// Waits at most 20 frames for the first poll to clear firstGetData.
		Engine.RunUntil(() => !manager.firstGetData, 20);
		Engine.Frame();
		return manager;
	}

	[Fact]
	public void J19_WorldBoss()
	{
		using (var run = new GameRun())
		{
			var manager = Prepare(run, Status, 100);
			Assert.True(manager.activeGroup.activeSelf);
			Assert.False(manager.nonActiveGroup.activeSelf);
			Assert.Equal("1.Ace\n2.Bob\n5.Me", manager.rankInfo1.text);
			Assert.Equal("5000\n3000\n800", manager.rankInfo2.text);
			Assert.Equal(0.4f, manager.bossLifeBar.fillAmount);
			Assert.True(manager.battleGroup.activeSelf);
			Assert.False(manager.repairGroup.activeSelf);
			Assert.Equal("世界首领 等级12", manager.bossNameLabel.text);
			Assert.Equal("攻击加成 20%", manager.attackBonus.text);

			run.server.Reply("activity/boss/repair/", "{\"buff\":\"0.5\"}");
			// A nonzero repair time before the call lets the later check show that Repair brought
			// it to zero or below. Repair(1) is expected to send r_type "super".
			manager.repairTime = 30;
			manager.StartCoroutine(manager.Repair(1));
			Engine.RunUntil(() => BossFightManager.myBuff == 0.5f, 10);
			Assert.Equal("super", run.server.Last("activity/boss/repair/").form["r_type"]);
			Assert.True(manager.repairTime <= 0);

			run.server.Reply("activity/boss/preprocess/", "{\"boss\":{\"hp\":\"4000\",\"c\":\"BOSS-WBOSS01\"}}");
			manager.StartCoroutine(manager.GoToGame());
			Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 200);
			Assert.NotNull(run.server.Last("activity/boss/preprocess/"));
			Assert.Equal(13055, GlobalOption.gameMode);
			var boss = GlobalOption.selectedLevel.enemyUnitHash[0]["c"] as Hashtable;
			Assert.Equal("4000", boss["hp"]);
			Assert.Equal("BOSS-WBOSS01", boss["c"]);
			Assert.Equal("MainGame", Application.loadedLevelName);
		}
	}

	[Fact]
	public void AfterTheEndTheBattleIsRefusedAndWithoutGemsNoRepairIsAsked()
	{
		using (var run = new GameRun())
		{
			// A remain of -60 and 0 gives the ended schedule, where only the non-active group
			// shows. The 3 gems fall short of the repairCost of 5.
			var manager = Prepare(run, "{\"remain\":[\"-60\",\"0\"],\"boss_lv\":\"12\"}", 3);
			Assert.False(manager.activeGroup.activeSelf);
			Assert.True(manager.nonActiveGroup.activeSelf);
			manager.StartCoroutine(manager.GoToGame());
			Engine.Frame();
			Assert.Equal("首领活动已结束。", GameRun.PopupText);
			Assert.Null(run.server.Last("activity/boss/preprocess/"));
			PopupManager.singleTon.ButtonTap("OK");
			// A condition that is never true just lets five frames pass after the popup is closed.
			Engine.RunUntil(() => false, 5);

			manager.StartCoroutine(manager.Repair(0));
			Engine.Frame();
			Assert.Equal("您的钻石不足。\n是否前往购买？", GameRun.PopupText);
			Assert.Null(run.server.Last("activity/boss/repair/"));
			Assert.Equal("BossFightPrepare", Application.loadedLevelName);
		}
	}
}
