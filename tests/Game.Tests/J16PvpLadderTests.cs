/*
 * Exercises the PvP ladder. OpenLadder sets up an unranked player, queues a defier list and waits
 * until the Pvp scene's manager has built the rival row and the player's own row. The tests read
 * both rows, open the rank list, challenge the rival, hit the cooldown and handle a reply without
 * medal rewards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J16PvpLadderTests
{
	/// <summary>
	/// The outer object is left unclosed; each caller appends its own elo_award part or just the
	/// closing brace.
	/// </summary>
	const string Defiers = "{\"defier_list\":{\"u2\":{\"nickname\":\"Rival\",\"level\":\"12\",\"all_power\":\"3400\",\"rank\":\"15\",\"element\":\"1\"}}";

	/// <summary>The "Pvp" scene with its manager, as the scene holds it; the player is "Me", unranked, with fuel.</summary>
	static PvpManager OpenLadder(GameRun run, string defierReply)
	{
		run.Start();
		var player = PlayerData.singleTon;
		player.playerId = "u1"; player.playerToken = "t1"; player.playerName = "Me"; player.playerLevel = 9;
		// playerPvpLader -1 is what the own row shows as unranked.
		player.playerPvpLader = -1; player.playerBattleEnergy = 50; player.playerBackPackExtend = new[] { 60, 80, 20 };
		// Both fuel cost statics are set to 10, which the cost label reads back.
		PvpManager.pvpFuelCost = PvpDisplayer.staticFuelCost = 10;
		run.server.Reply("pvp/defier/list/", defierReply);
		Application.LoadLevel("Pvp"); Engine.Frame();
		var manager = Engine.Spawn<PvpManager>();
		manager.PvpPrefab = Engine.Prefab<PvpDisplayer>();
		manager.PvpPrefabSelf = Engine.Prefab<PvpDisplayer>();
		manager.rankDisplayers = Enumerable.Range(0, 5).Select(i => Engine.Prefab<PvpRankDisplayer>()).ToArray();
		manager.rankRoot.SetActive(false);
		// Two children are expected: the rival at index 0 and the player's own row at index 1.
		Engine.RunUntil(() => manager.PvpRoot.childCount == 2, 50);
		return manager;
	}

	[Fact]
	public void J16_PvpLadder()
	{
		using (var run = new GameRun())
		{
			var manager = OpenLadder(run, Defiers + ",\"elo_award\":{\"11-100\":[[\"Badge\",\"20\"]]}}");
			var rival = manager.PvpRoot.GetChild(0).GetComponent<PvpDisplayer>();
			Assert.Equal("Rival", rival.nameLabel.text);
			Assert.Equal("等级\n12", rival.infoLabel1.text);
			// The rival's rank of 15 falls in the 11-100 band of elo_award, whose 20 is shown as
			// the daily medal reward.
			Assert.Equal("每日勋章奖励\n20", rival.infoLabel2.text);
			Assert.Equal("战斗力\n3400", rival.infoLabel3.text);
			Assert.Equal("排名\n15", rival.rankLabel.text);
			Assert.Equal("弹药 10", rival.costLabel.text);
			Assert.Equal("02", rival.avatarSprite.spriteName);
			// The expected name is rank 15 padded to eight digits.
			Assert.Equal("00000015", rival.name);
			var self = manager.PvpRoot.GetChild(1).GetComponent<PvpDisplayer>();
			Assert.Equal("Me", self.nameLabel.text);
			Assert.Equal("等级\n9", self.infoLabel1.text);
			Assert.Equal("排名\n未上榜", self.rankLabel.text);

			run.server.Reply("pvp/rank/list/", "{\"own\":{\"rank\":\"42\",\"elo\":\"1500\"},\"rank_list\":[{\"uid\":\"u9\",\"nickname\":\"Top\",\"elo\":\"2000\"}]}");
			manager.SendMessage("PlayerTapRankList");
			Engine.RunUntil(() => manager.rankRoot.activeSelf, 50);
			// The rank reply writes rank and score back into PlayerData, not only into the label.
			Assert.Equal(42, PlayerData.singleTon.playerPvpLader);
			Assert.Equal(1500, PlayerData.singleTon.playerPvpScore);
			Assert.Equal("您的天梯排名: 42\n您的天梯积分: 1500", manager.myRankLabel.text);
			Assert.Equal("Top", manager.rankDisplayers[0].nameLabel.text);
			Assert.Equal("天梯积分\n2000", manager.rankDisplayers[0].eloLabel.text);
			Assert.Equal("排名\n1", manager.rankDisplayers[0].rankLabel.text);
			// A single entry in rank_list leaves the second displayer hidden.
			Assert.False(manager.rankDisplayers[1].gameObject.activeSelf);
			Assert.Equal("1", manager.pageIndexLabel.text);

			run.server.Reply("pvp/preprocess1/", "{\"enemy\":{\"tanks\":{\"t1\":{\"c\":\"TK-A\"}},\"formation\":\"0{n}1{n}2{n}3{n}5{n}6{n}7{n}8{n}9{n}4\",\"attack\":\"0.1\"}}");
			rival.SendMessage("OnClickBut1");
			Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 200);
			Assert.Equal("u2", run.server.Last("pvp/preprocess1/").form["eid"]);
			Assert.Equal(1, GlobalOption.gameMode);
			var enemy = GlobalOption.selectedFriend;
			Assert.Equal("u2", enemy.userID);
			Assert.Equal("0{n}1{n}2{n}3{n}5{n}6{n}7{n}8{n}9{n}4", enemy.battleFormation);
			Assert.True(enemy.unitData.ContainsKey("t1"));
			Assert.Equal(0.1f, enemy.additionAttack);
			Assert.Equal("MainGame", Application.loadedLevelName);
		}
	}

	[Fact]
	public void ATapDuringTheCooldownOffersTheGemClearAndSendsNoChallenge()
	{
		using (var run = new GameRun())
		{
			var manager = OpenLadder(run, Defiers + ",\"elo_award\":{}}");
			// A cooldown of 600, a clear cost of 5 gems and 20 gems in hand make the tap offer the
			// paid reset instead of a challenge.
			Timer.singleTon.pvpCd = 600;
			PvpManager.clearCdCost = 5;
			PlayerData.singleTon.playerGem = 20;
			manager.PvpRoot.GetChild(0).SendMessage("OnClickBut1");
			Engine.RunUntil(() => false, 5);
			Assert.Equal("您希望重置对战冷却吗?\n花费  5金条", GameRun.PopupText);
			Assert.Null(run.server.Last("pvp/preprocess1/"));
			PopupManager.singleTon.ButtonTap("是");
			Engine.RunUntil(() => false, 5);
			Assert.NotNull(run.server.Last("pvp/clear_cd/"));
			// Accepting sends clear_cd and zeroes the cooldown without leaving the Pvp scene.
			Assert.Equal(0, Timer.singleTon.pvpCd);
			Assert.Equal("Pvp", Application.loadedLevelName);
		}
	}

	[Fact]
	public void AListWithoutMedalRewardsStillShowsEveryRow()
	{
		using (var run = new GameRun())
		{
			var manager = OpenLadder(run, Defiers + "}");
			Assert.Equal(2, manager.PvpRoot.childCount);
			var rival = manager.PvpRoot.GetChild(0).GetComponent<PvpDisplayer>();
			// Without elo_award the medal label is left empty, yet both rows still build.
			Assert.Equal("", rival.infoLabel2.text);
			Assert.Equal("排名\n15", rival.rankLabel.text);
			Assert.Equal("排名\n未上榜", manager.PvpRoot.GetChild(1).GetComponent<PvpDisplayer>().rankLabel.text);
		}
	}
}
