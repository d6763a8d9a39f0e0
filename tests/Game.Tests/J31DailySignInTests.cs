/*
 * Covers the seven-day sign-in, the daily gift and the free fuel windows. LogInOnDay3 sets day
 * rewards and one icon slot per day, then logs in on day 3 with day 1 claimed, which decides each
 * day button's label, sprite and collider. The tests claim days 2 and 3 and watch the 7daygift
 * warning turn off only after both. They open the daily gift, and check that fuel can be claimed
 * only while a window's status is true. A refused day claim stays red.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J31DailySignInTests
{
	/// <summary>
	/// The midday status is filled with true or false through the {0} placeholder; the night window
	/// stays false.
	/// </summary>
	const string FuelWindows = "{\"midday\":{\"start\":\"12:00\",\"end\":\"14:00\",\"sp\":\"60\",\"status\":\"{0}\"},\"night\":{\"start\":\"18:00\",\"end\":\"20:00\",\"sp\":\"60\",\"status\":\"false\"}}";

	/// <summary>
	/// Starts, sets the config's day rewards (day n gives n*10 gems) and one icon slot a day in the sign-in window, and
	/// logs in on day 3 with day 1 claimed.
	/// </summary>
	static QianDaoJiangLiMessage LogInOnDay3(GameRun run)
	{
		run.Start();
		// Builds entries "1" through "7" with cont1 set to day × 10, so day 2 gives 20 gems, which
		// is the icon text the main test checks.
		QianDaoJiangLiMessage.ward = JSON.ParseJSON("{" + string.Join(",", Enumerable.Range(1, 7).Select(day => "\"" + day + "\":{\"ctp1\":\"gem\",\"cont1\":\"" + day * 10 + "\"}")) + "}");
		var signIn = QianDaoJiangLiMessage.singleTon;
		for (int day = 0; day < 7; day++)
		{
			var slots = Engine.Spawn<IconShowTF>();
			// Each slot hangs under myCamera and is added to IconList in day order, so IconList[1]
			// holds day 2's icon.
			slots.transform.parent = signIn.myCamera.transform;
			slots.iconSlots = new[] { slots.transform };
			signIn.IconList.Add(slots);
		}
		// Day 3 with only day 1 claimed gives one claimed day, days 2 and 3 claimable, and days 4
		// to 7 not reached.
		run.LogIn("\"continuum\":[\"3\",[\"1\"]],\"daily_sp\":[\"0\"],\"dailyaward\":{\"recv\":\"false\",\"acc\":\"1\",\"daily\":[\"1\",\"2\"]}");
		return signIn;
	}

	[Fact]
	public void J31_DailySignIn()
	{
		using (var run = new GameRun())
		{
			var signIn = LogInOnDay3(run);
			Assert.Equal(new[] { "已领取", "领取", "领取", "未达到", "未达到", "未达到", "未达到" }, signIn.buttonLabel.Select(label => label.text));
			Assert.Equal(Color.gray, signIn.buttonLabel[0].color);
			Assert.Equal(new[] { false, true, true, false, false, false, false }, signIn.buttonBG.Select(button => button.spriteName == "smallbutton_red"));
			Assert.Equal(new[] { false, true, true, false, false, false, false }, signIn.buttonBG.Select(button => button.collider.enabled));
			Assert.True(WarningManager.CheckWarning("7daygift"));

			GameRun.Tap(Engine.Spawn<SevenDaysAward>());
			Engine.Frame();
			Assert.True(signIn.myCamera.activeSelf);
			Assert.Equal("七日签到奖励", signIn.topLabel.text);
			Assert.Equal("第2天", signIn.dayLabel[1].text);
			Assert.Equal("20", Assert.Single(signIn.IconList[1].GetComponentsInChildren<GenricIcon>()).info.text);

			// The reply's gem value replaces the gem count, so it reads 120 after the claim.
			run.server.Reply("user/continuum_award/", "{\"gem\":\"120\"}");
			GameRun.Tap(signIn.buttonBG[1]);
			Engine.RunUntil(() => signIn.buttonLabel[1].text == "已领取", 20);
			Assert.Equal("2", run.server.Last("user/continuum_award/").form["day"]);
			Assert.Equal("smallbutton_blue", signIn.buttonBG[1].spriteName);
			Assert.False(signIn.buttonBG[1].collider.enabled);
			Assert.Equal(120, PlayerData.singleTon.playerGem);
			// The warning stays on while day 3 is still claimable and goes off once it is claimed
			// too.
			Assert.True(WarningManager.CheckWarning("7daygift"));
			GameRun.Tap(signIn.buttonBG[2]);
			Engine.RunUntil(() => signIn.buttonLabel[2].text == "已领取", 20);
			Assert.False(WarningManager.CheckWarning("7daygift"));

			// Opening the daily gift clears canGetGift, shows giftGroup and sends user/dailyaward.
			GameRun.Tap(Engine.Spawn<DailyGiftOpen>());
			Engine.RunUntil(() => !Timer.singleTon.canGetGift, 40);
			Assert.True(StaticUIManager.singleTon.giftGroup.activeSelf);
			Assert.NotNull(run.server.Last("user/dailyaward/"));
		}
	}

	[Fact]
	public void FreeFuelClaimsTheOpenWindowOnlyAndARefusedDayStaysRed()
	{
		using (var run = new GameRun())
		{
			var signIn = LogInOnDay3(run);
			run.server.Reply("user/daily_sp/", FuelWindows.Replace("{0}", "true"));
			run.server.Reply("user/receive_sp/", "{\"sp\":\"160\"}");
			var oil = Engine.Spawn<deriveOil>();
			// huibutton starts off; a claim or a closed window turns it on, which the waits below
			// rely on.
			oil.huibutton.SetActive(false);
			Engine.RunUntil(() => oil.lable.text != "", 20);
			Assert.Equal("每天12:00-14:00和18:00-20:00可领取燃油", oil.lable.text);
			Assert.True(WarningManager.CheckWarning("daily_sp"));
			GameRun.Tap(Engine.Spawn<deriveOilBotton>());
			Engine.RunUntil(() => oil.huibutton.activeSelf, 20);
			Assert.Equal("midday", run.server.Last("user/receive_sp/").form["time_type"]);
			Assert.Equal(160, PlayerData.singleTon.playerEnergy);
			Assert.False(WarningManager.CheckWarning("daily_sp"));
			Assert.False(oil.buttonLight.activeSelf);

			run.server.Reply("user/daily_sp/", FuelWindows.Replace("{0}", "false"));
			Object.Destroy(oil.gameObject);
			var closed = Engine.Spawn<deriveOil>();
			closed.huibutton.SetActive(false);
			Engine.RunUntil(() => closed.huibutton.activeSelf && closed.lable.text != "", 20);
			GameRun.Tap(Engine.Spawn<deriveOilBotton>());
			Engine.RunUntil(() => false, 10);
			// The tap during the closed window adds no second receive_sp request.
			Assert.Single(run.server.Requests.Where(request => request.path == "user/receive_sp"));

			// AlreadyReceived leaves day 2's button red with its claim label.
			run.server.Reply("user/continuum_award/", "{\"rc\":\"AlreadyReceived\"}");
			GameRun.Tap(Engine.Spawn<SevenDaysAward>());
			Engine.Frame();
			GameRun.Tap(signIn.buttonBG[1]);
			Engine.RunUntil(() => false, 10);
			Assert.Equal("smallbutton_red", signIn.buttonBG[1].spriteName);
			Assert.Equal("领取", signIn.buttonLabel[1].text);
		}
	}
}
