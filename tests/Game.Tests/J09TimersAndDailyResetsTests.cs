/*
 * Steps a logged-in player across the server's midnight and checks what the timer resets and
 * counts down. The login time in Player is 23:59:50, so 240 frames cross into the next day. Level
 * battle counts refill, daily ammo purchases clear, the search red dot and the daily gift return,
 * and the sign-in day advances. Fuel regains and cooldowns fall by the real seconds that passed.
 * Other tests check that nothing resets within one day, and the gem checks for buying a PvP
 * battle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J09TimersAndDailyResetsTests
{
	const string Player = "\"time\":\"2024-05-01-23-59-50\",\"level\":\"16\",\"sp\":\"10\",\"maxsp\":\"100\",\"pvp_cd\":\"60\",\"freelucky\":\"30\"";

	// Timer.lastFrameServerTimeToLocalTime is a static that the first login of a launch sets from its 1985 start value:
	// each test resets it to that value, as a fresh launch has it.
	[Fact]
	public void Job09_TimersAndDailyResets()
	{
		using (var run = new GameRun())
		{
			Timer.lastFrameServerTimeToLocalTime = Timer.lastServerTime;
			run.Start();
			var level = new LevelData { theLevelBattleCounts = 3 };
			LevelManager.singleTon.myLevelDic["1_1"] = level;
			var ammo = new AmmItem { key = "BP1", todayBrought = 2 };
			ShopManager.singleTon.ammItemDic["BP1"] = ammo;
			run.LogIn(Player);
			var timer = Timer.singleTon;
			var player = PlayerData.singleTon;
			Assert.Equal("2024-05-01", timer.serverTimeStr);
			Assert.Equal(63, timer.pvpCd);
			double energy = player.playerEnergy;
			// Real time since startup measures the frames, so fuel and cooldowns can be checked
			// against it.
			float start = Time.realtimeSinceStartup;
			// Visiting "NewSearch" clears its red dot, so its return after midnight shows the
			// daily reset.
			Application.LoadLevel("NewSearch"); Engine.Frame();
			Application.LoadLevel("Menu"); Engine.Frame();
			Assert.False(WarningManager.CheckWarning("NewSearch"));
			int day = QianDaoJiangLiMessage.singleTon.nowDayValue;

			Engine.RunUntil(() => false, 240);
			Assert.Equal("2024-05-02", timer.serverTimeStr);
			Assert.Equal(3, level.theLevelBattleCountsRemain);
			Assert.Equal(0, ammo.todayBrought);
			Assert.True(WarningManager.CheckWarning("NewSearch"));
			Assert.Equal(day + 1, QianDaoJiangLiMessage.singleTon.nowDayValue);
			Assert.True(timer.canGetGift);
			float seconds = Time.realtimeSinceStartup - start;
			// Fuel regains one unit per 360 seconds: 36 seconds add 0.1.
			Assert.Equal(energy + seconds / 360, player.playerEnergy, 3);
			Assert.Equal(63 - seconds, timer.pvpCd, 1);
			Assert.Equal(30 - seconds, timer.freegacha, 1);

			player.playerEnergy = 99.999;
			// From 99.999, fuel stops at maxsp 100, and both cooldowns stop at 0 instead of going
			// negative.
			Engine.RunUntil(() => false, 1100);
			Assert.Equal(100, player.playerEnergy);
			Assert.Equal(0, timer.pvpCd);
			Assert.Equal(0, timer.freegacha);
		}
	}

	[Fact]
	public void TheTickWithinTheSameDayResetsNothing()
	{
		using (var run = new GameRun())
		{
			Timer.lastFrameServerTimeToLocalTime = Timer.lastServerTime;
			run.Start();
			var level = new LevelData { theLevelBattleCounts = 3 };
			LevelManager.singleTon.myLevelDic["1_1"] = level;
			// A login with only the level keeps the same day over 240 frames: remaining battles
			// stay 0 and no gift appears.
			run.LogIn("\"level\":\"16\"");
			Engine.RunUntil(() => false, 240);
			Assert.Equal("2024-05-01", Timer.singleTon.serverTimeStr);
			Assert.Equal(new System.DateTime(2024, 5, 1, 10, 0, 10), Timer.serverTimeToLocalTime);
			Assert.Equal(0, level.theLevelBattleCountsRemain);
			Assert.False(Timer.singleTon.canGetGift);
		}
	}

	[Fact]
	public void BuyingAPvpBattleTakesGemsOrAsksForThem()
	{
		using (var run = new GameRun())
		{
			run.LogIn(Player + ",\"gem\":\"25\"");
			// The reply's data value of 20 is the gem price that the confirm popup shows.
			run.server.Reply("user/buy_pvp_gems/", "{\"data\":\"20\"}");
			Application.LoadLevel("Pvp"); Engine.Frame();
			var pvp = Engine.Spawn<PvpManager>();
			pvp.SendMessage("PlayerTapPurchase");
			Engine.RunUntil(() => GameRun.PopupText != null && GameRun.PopupText.Contains("20金条"), 20);
			Assert.Equal("t1", run.server.Last("user/buy_pvp_gems/").form["token"]);
			int before = Timer.singleTon.pvpRemainTime;
			PopupManager.singleTon.ButtonTap("是");
			Engine.Frame();
			// Confirming with 25 gems sends "user/buy_pvp/" and adds one remaining PvP battle.
			Assert.Equal(before + 1, Timer.singleTon.pvpRemainTime);
			Assert.Equal("t1", run.server.Last("user/buy_pvp/").form["token"]);

			// With 19 gems, one below the price, confirming shows the gem-shortage popup and sends
			// no second purchase.
			PlayerData.singleTon.playerGem = 19;
			pvp.SendMessage("PlayerTapPurchase");
			Engine.RunUntil(() => false, 20);
			PopupManager.singleTon.ButtonTap("是");
			Engine.Frame();
			Assert.Equal("钻石不足", PopupManager.singleTon.curDisPlayObj.GetComponent<PopupTwoButtons>().titleLabel.text);
			Assert.Equal(before + 1, Timer.singleTon.pvpRemainTime);
			Assert.Equal(1, run.server.Requests.Count(r => r.path == "user/buy_pvp"));
		}
	}
}
