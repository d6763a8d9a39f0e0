/*
 * Covers the boss event list. OpenBosses loads the boss config, sets the event cost and bonus
 * rates, queues a boss list reply built by List, and waits until the manager has its rows and the
 * score window is in place. The tests start a fight with a helper and check the enemy hit points
 * in battle, claim a dead boss's score, hit an escaped boss, and run the share prompt after a
 * battle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J18BossEventsTests
{
	/// <summary>
	/// Boss b1 lists two units in enemy0, matching the two entries in the unit hp string.
	/// </summary>
	const string Boss = "{\"b1\":{\"name\":[\"Titan\",\"泰坦\"],\"lv\":\"5\",\"enemy0\":\"TK-A,TK-A\",\"land\":\"0\",\"length\":\"1\",\"level\":\"1\",\"attack\":\"1\",\"range\":\"1\",\"hp\":\"2\",\"speed\":\"1\"}}";

	static string List(string escape, string unit)
	{
		// unit is either current/max hp per unit joined by {n}, or dead; finder names the player
		// who found the boss.
		return "{\"boss\":{\"k1\":{\"id\":\"b1\",\"escape\":\"" + escape + "\",\"unit\":\"" + unit + "\",\"finder\":[\"u1\",\"Finder\"],\"hurt\":{},\"share\":\"true\"}},\"sorce\":\"120\",\"arank\":\"3\"}";
	}

	/// <summary>The "PveEventLevelSelect" scene with its manager and score window, once the config holds the bosses.</summary>
	static PveEventManager OpenBosses(GameRun run, string list)
	{
		run.Start();
		var player = PlayerData.singleTon;
		player.playerId = "u7"; player.playerToken = "t7"; player.playerLevel = 12; player.playerEnergy = 50;
		player.playerBackPackExtend = new[] { 60, 80, 20 };
		Campaign.Load();
		LevelManager.eventCost = 3;
		LevelManager.singleTon.IntiEventData(JSON.ParseJSON(Boss));
		PveEventManager.eventFinderBonus = 0.5f;
		PveEventManager.eventMvpBonus = 0.25f;
		run.server.Reply("tollgate/boss/list/", list);
		Application.LoadLevel("PveEventLevelSelect");
		Engine.Frame();
		var window = Engine.Spawn<BossScoreWindow>();
		window.bonusTitleLabel = Enumerable.Range(0, 3).Select(i => Engine.Spawn<UILabel>()).ToArray();
		window.bonusRateLabel = Enumerable.Range(0, 3).Select(i => Engine.Spawn<UILabel>()).ToArray();
		// The score window starts hidden.
		window.myRoot.SetActive(false);
		var manager = Engine.Spawn<PveEventManager>();
		manager.levelDisplayPrefab = Campaign.Asset<PveEventDisplayer>();
		manager.allieDisplayPrefab = Campaign.Asset<BattleAllieDisplayer>();
		Engine.RunUntil(() => manager.levelDisplayRoot.childCount > 0, 50);
		Engine.Frame();
		return manager;
	}

	[Fact]
	public void J18_BossEvents()
	{
		using (var run = new GameRun())
		{
			var manager = OpenBosses(run, List("3600", "500/1000{n}800/800"));
			Assert.Equal("积分  120", manager.scoreTextMesh.text);
			Assert.Equal("排名  3", manager.ranktextMesh.text);
			var row = manager.levelDisplayRoot.GetChild(0).GetComponent<PveEventDisplayer>();
			Assert.Equal("泰坦 等级5", row.nameLabel.text);
			Assert.Equal("发现者\nFinder", row.finderLabel.text);
			// 28% matches 500 hp lost out of the 1800 total in the unit string.
			Assert.Equal("伤害\n28%", row.damageLabel.text);
			// The cost label shows LevelManager.eventCost of 3.
			Assert.Equal("体力 3", row.costLabel.text);
			Assert.Equal("参战", row.battleTypeLabel.text);
			Assert.Equal("bossfight_buttonred", row.battleButtonSprite.spriteName);
			// An escape value of 3600 is expected to count down from just under one hour.
			Assert.Matches("^逃跑倒计时\n00:59:5[0-9]$", row.leftLabel.text);

			run.server.Reply("friend/helper_list/", "{\"f1\":{\"nickname\":\"Pal\",\"level\":\"20\",\"power\":\"700\"}}");
			row.SendMessage("OnClickBut1");
			Engine.RunUntil(() => manager.allieDisplayRoot.childCount > 0, 50);
			Assert.Equal("k1", GlobalOption.selectEvent.mykey);
			run.server.Reply("tollgate/boss/preprocess/", "{\"helper\":{\"tank\":{\"c\":\"TK-A\"},\"is_friend\":\"true\"}}");
			manager.allieDisplayRoot.GetChild(0).SendMessage("OnClickBut1");
			Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 200);
			var form = run.server.Last("tollgate/boss/preprocess/").form;
			Assert.Equal("f1", form["fid"]);
			Assert.Equal("k1", form["boss_no"]);
			Assert.Equal(3, GlobalOption.gameMode);
			Assert.Equal("MainGame", Application.loadedLevelName);

			var boss = GlobalOption.selectEvent;
			var helper = GlobalOption.selectedFriend;
			Campaign.Army(1);
			// The battle scene is built directly, with the boss's level and the chosen helper, so
			// that the enemy setup can be inspected.
			var game = J10BattleTests.Scene();
			GlobalOption.gameMode = 3;
			GlobalOption.selectedLevel = boss.myLevelData;
			GlobalOption.selectedFriend = helper;
			// Nine empty enemy slots and hp entries are supplied, and the wait ends once the
			// second enemy unit exists.
			game.enemyUnitListBackUp = Enumerable.Repeat<Unit>(null, 9).ToList();
			game.enemyUnitHp = new int[9];
			Engine.RunUntil(() => game.enemyUnitListBackUp[1], 10);
			game.SendMessage("EndArrangePhase");
			Engine.Frame();
			Assert.Equal(500, game.enemyUnitListBackUp[0].chassicSpt.GetHp());
			// The first enemy is expected at 500, its current hp in the list, and the second at
			// 2000.
			Assert.Equal(2000, game.enemyUnitListBackUp[1].chassicSpt.GetHp());
		}
	}

	[Fact]
	public void ADeadBossGivesItsScoreWithTheFinderAndMvpBonuses()
	{
		using (var run = new GameRun())
		{
			var manager = OpenBosses(run, List("3600", "dead"));
			var row = manager.levelDisplayRoot.GetChild(0).GetComponent<PveEventDisplayer>();
			// A dead boss turns the button into a green claim button.
			Assert.Equal("领取积分", row.addScoreLabel.text);
			Assert.Equal("bossfight_buttongreen", row.battleButtonSprite.spriteName);
			Assert.Equal("逃跑倒计时\n已击败", row.leftLabel.text);
			run.server.Reply("tollgate/boss/reward/", "{\"score_add\":\"200\",\"tag\":[\"finder\",\"mvp\"]}");
			row.SendMessage("OnClickBut1");
			var window = manager.scoreWindow;
			Engine.RunUntil(() => window.finalScoreLabel.text == "200", 400);
			Assert.Equal("k1", run.server.Last("tollgate/boss/reward/").form["boss_no"]);
			Assert.Equal("115", window.standardScoreLabel.text);
			Assert.Equal(new[] { "发现者", "MVP", "" }, window.bonusTitleLabel.Select(l => l.text));
			// The finder and mvp tags map to eventFinderBonus 0.5 and eventMvpBonus 0.25, shown as
			// +50% and +25%; the third slot stays empty.
			Assert.Equal(new[] { "+50%", "+25%", "" }, window.bonusRateLabel.Select(l => l.text));
			// The final score shown is the reply's score_add of 200.
			Assert.Equal("200", window.finalScoreLabel.text);
		}
	}

	[Fact]
	public void AnEscapedBossPopsAndSendsNothing()
	{
		using (var run = new GameRun())
		{
			var manager = OpenBosses(run, List("0", "500/1000{n}800/800"));
			manager.levelDisplayRoot.GetChild(0).SendMessage("OnClickBut1");
			Engine.RunUntil(() => false, 5);
			// An escape value of 0 shows the boss as gone, and neither the helper list nor
			// preprocess is requested.
			Assert.Equal("敌军已经撤退。", GameRun.PopupText);
			Assert.Null(run.server.Last("friend/helper_list/"));
			Assert.Null(run.server.Last("tollgate/boss/preprocess/"));
		}
	}

	[Fact]
	public void AfterAFightTheFinderIsAskedToShareTheBossAndYesShowsWhoIsInvited()
	{
		using (var run = new GameRun())
		{
			// The boss key becomes u7_1, which starts with the player's id u7, and share is set to
			// false before the share prompt is run.
			var manager = OpenBosses(run, List("3600", "500/1000{n}800/800").Replace("k1", "u7_1").Replace("\"share\":\"true\"", "\"share\":\"false\""));
			manager.levelDisplayRoot.GetChild(0).SendMessage("OnClickBut1");
			var boss = GlobalOption.selectEvent;
			Campaign.Army(1);
			var game = J10BattleTests.Scene();
			GlobalOption.gameMode = 3;
			GlobalOption.selectedLevel = boss.myLevelData;
			game.enemyUnitListBackUp = Enumerable.Repeat<Unit>(null, 9).ToList();
			game.enemyUnitHp = new int[9];
			Engine.RunUntil(() => game.enemyUnitListBackUp[1], 10);
			var result = BattleResultManager.singleTon;
			result.inviteWindow = Engine.Spawn<BossInviteWindow>();
			result.inviteWindow.myInviterDisplayer = new[] { Engine.Spawn<BossInviter>() };
			result.inviteWindow.myRoot.SetActive(false);
			run.server.Reply("tollgate/boss/share/", "{\"u3\":[\"Pal\",\"1\",\"2\"]}");
			// The result flow is started directly to reach the share prompt.
			result.StartCoroutine(result.DealLootLogicAndDisplayHud(true));
			Engine.RunUntil(() => GameRun.PopupText == "邀请好友一起讨伐BOSS？", 20);
			PopupManager.singleTon.ButtonTap("是");
			Engine.RunUntil(() => result.inviteWindow.myRoot.activeSelf, 20);
			Assert.Equal("u7_1", run.server.Last("tollgate/boss/share/").form["boss_no"]);
			// The share reply lists one friend, so the count reads one person.
			Assert.Equal("共计1人", result.inviteWindow.countLabel.text);
		}
	}
}
