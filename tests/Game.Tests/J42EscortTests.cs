/*
 * Covers the escort ("DartDelivery") scene: starting a transport that fills a progress bar and
 * moves a tank, ambushes that stop it, fleeing or fighting, resuming after leaving the scene, and
 * raiding another player's car. Escort wires the manager's inspector fields, queues the rob_list
 * and show replies, and waits for a transport or assault group to turn on. It can be called twice
 * in one run because it starts the run only when no PlayerData exists. Run state also lives in the
 * PlayerPrefs keys "jinDu" and "isFinish", which the tests read and preset.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J42EscortTests
{
	/// <summary>
	/// The show reply for the normal case has 2 transports left, 3 of 5 raids, a finished last run
	/// and no attackers. The other tests derive their states from it by string replacement.
	/// </summary>
	const string Show = "{\"transport_award\":{\"award_money\":\"1500\"},\"cur_transport_times\":\"2\",\"cur_rob_times\":\"3\",\"max_rob_times\":\"5\",\"transport_scale\":\"0\",\"attack_finished\":\"true\",\"attack_uids\":{}}";

	static GameObject[] Objects(int count)
	{
		// Groups start inactive so that the wait in Escort ends only once the scene has switched
		// one on.
		return Enumerable.Range(0, count).Select(i => { var go = new GameObject("o" + i); go.SetActive(false); return go; }).ToArray();
	}

	/// <summary>The escort scene with its manager as the scene's inspector holds it, after the first replies came.</summary>
	static DartDeliveryManager Escort(GameRun run, string show = Show)
	{
		// Only the first call starts the run, so a second call reloads the scene within the same
		// session.
		if (!PlayerData.singleTon) run.Start();
		PlayerData.singleTon.playerId = "me";
		PlayerData.singleTon.playerBackPackExtend = new[] { 60, 80, 20 };
		run.server.Reply("escort/rob_list/", "{\"u5\":{\"rob_scale\":\"1\",\"element\":\"2\",\"nickname\":\"Vex\",\"all_power\":\"4100\",\"award_money\":\"800\"}}");
		run.server.Reply("escort/show/", show);
		Application.LoadLevel("DartDelivery");
		Engine.Frame();
		var car = Engine.Prefab<CarBtnPrefab>();
		car.myTF = car.transform;
		car.startPoint = new[] { new GameObject("s0").transform, new GameObject("s1").transform, new GameObject("s2").transform };
		car.endPoint.position = new Vector3(5, 0, 0);
		car.carPics = new Texture[2];
		var escort = Engine.Spawn<DartDeliveryManager>();
		escort.carData = car;
		escort.carPics = new Texture[1];
		escort.transportGroups = Objects(3);
		escort.assaultGroups = Objects(2);
		escort.goBtns = Objects(2);
		escort.touxiangPics = Enumerable.Range(0, 3).Select(i => new GameObject().AddComponent<UISprite>()).ToArray();
		escort.userInfos = Enumerable.Range(0, 9).Select(i => new GameObject().AddComponent<UILabel>()).ToArray();
		escort.transportAnimGroup.AddComponent<Animation>();
		// tankEndPoint is at x 10; halfway through a run the transport test expects the tank at x
		// 5.
		escort.tankEndPoint.position = new Vector3(10, 0, 0);
		Engine.RunUntil(() => escort.transportGroups.Concat(escort.assaultGroups).Any(g => g.activeSelf), 20);
		return escort;
	}

	[Fact]
	public void J42_EscortTransport()
	{
		using (var run = new GameRun())
		{
			var escort = Escort(run);
			Assert.Equal("战斗力 " + PlayerData.singleTon.CountBattleRank(), escort.battleRank.text);
			Assert.Equal("$ 1500", escort.transportReward.text);
			Assert.Equal("剩余次数 2", escort.surplusTransportTimes.text);
			Assert.Equal("3/5", escort.surplusAssaultTimes.text);
			Assert.True(escort.transportGroups[0].activeSelf);

			run.server.Reply("escort/transport/", "{\"attack_uids\":{},\"surplus_times\":\"1\"}");
			run.server.Reply("escort/attack_finish/", "{\"money_add\":\"1500\"}");
			escort.SendMessage("StartTransport");
			// RunUntil returns whether its condition became true within the frame limit. Group 1
			// is the running transport, and isFinish 0 marks the run as unfinished.
			Assert.True(Engine.RunUntil(() => escort.transportGroups[1].activeSelf, 5));
			Assert.Equal(0, PlayerPrefs.GetInt("isFinish", 1));
			Assert.Equal("剩余次数 1", escort.surplusTransportTimes.text);
			// A condition that is never true simply steps 199 more frames. By then the bar is
			// expected at 0.5 and the tank at x 5, half of the end point's 10.
			Engine.RunUntil(() => false, 199);
			Assert.Equal(0.5f, escort.progressBarPic.fillAmount, 2);
			Assert.Equal(5f, escort.tankPic.position.x, 1);
			// Selecting tab 1 while a transport is running keeps the transport view shown.
			escort.SendMessage("SelectGroup", 1);
			Assert.True(escort.transportGroups[1].activeSelf);
			// The run ends within 250 more frames. attack_finish is sent with the player's uid,
			// its money_add 1500 becomes the reward popup, and isFinish becomes 1.
			Assert.True(Engine.RunUntil(() => GameRun.PopupText == "运输奖励 金钱 +1500", 250));
			Assert.Equal("me", run.server.Last("escort/attack_finish/").form["uid"]);
			Assert.Equal(1, PlayerPrefs.GetInt("isFinish"));

			// Closing the reward popup returns to group 0, the idle transport view.
			PopupManager.singleTon.ButtonTap("");
			Engine.RunUntil(() => escort.transportGroups[0].activeSelf, 20);
			Assert.True(escort.transportGroups[0].activeSelf);
		}
	}

	[Fact]
	public void AnAmbushStopsTheTankThenFleeSendsItsIdAndBattleFightsTheNext()
	{
		using (var run = new GameRun())
		{
			var escort = Escort(run);
			// The reply has two attackers, and the test does not rely on the order they come in.
			run.server.Reply("escort/transport/", "{\"attack_uids\":{\"Rook\":{\"nickname\":\"Rook\",\"element\":\"1\",\"level\":\"9\",\"all_power\":\"3000\"},"
				+ "\"Jade\":{\"nickname\":\"Jade\",\"element\":\"1\",\"level\":\"9\",\"all_power\":\"3000\"}},\"surplus_times\":\"1\"}");
			escort.SendMessage("StartTransport");
			// Group 2 is the ambush view. The attacker shown first is read from userInfos[3], and
			// the other one is taken as the second.
			Assert.True(Engine.RunUntil(() => escort.transportGroups[2].activeSelf, 420));
			string first = escort.userInfos[3].text, second = first == "Rook" ? "Jade" : "Rook";
			Assert.Contains(first, new[] { "Rook", "Jade" });
			Assert.Equal("战斗力 3000", escort.userInfos[5].text);
			// The stopped progress is saved to jinDu, and it is below 1.
			Assert.Equal(escort.progressBarPic.fillAmount, PlayerPrefs.GetFloat("jinDu"));
			Assert.True(escort.progressBarPic.fillAmount < 1f);

			run.server.Reply("escort/assist/", "{\"award_money\":\"1200\"}");
			// Flee sends the shown attacker's key as eid and shows assist's 1200 in
			// transportReward2. The run then resumes until the second ambush.
			escort.SendMessage("Flee");
			Assert.True(Engine.RunUntil(() => escort.transportGroups[1].activeSelf, 5));
			Assert.Equal(first, run.server.Last("escort/assist/").form["eid"]);
			Assert.Equal("$ 1200", escort.transportReward2.text);
			Assert.True(Engine.RunUntil(() => escort.transportGroups[2].activeSelf, 420));
			Assert.Equal(second, escort.userInfos[3].text);

			run.server.Reply("friend/equip/", "{\"tanks\":{},\"formation\":\"\"}");
			// Battle fights the remaining attacker in mode 30, sending its key as fid.
			escort.SendMessage("Battle");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 100));
			Assert.Equal(30, GlobalOption.gameMode);
			Assert.Equal(second, run.server.Last("friend/equip/").form["fid"]);
		}
	}

	[Fact]
	public void ANewRunLeftBeforeItsFirstAmbushResumesFromItsOwnStartNotAnOldRunsProgress()
	{
		using (var run = new GameRun())
		{
			// A stale 0.6 from an earlier run must not be picked up by the new run.
			PlayerPrefs.SetFloat("jinDu", 0.6f);
			var escort = Escort(run);
			run.server.Reply("escort/transport/", "{\"attack_uids\":{\"a1\":{}},\"surplus_times\":\"1\"}");
			escort.SendMessage("StartTransport");
			// Three frames start the new run before its first ambush. Calling Escort again then
			// simulates leaving and re-entering the scene.
			Engine.RunUntil(() => false, 3);
			// The replacements set attack_finished to false and put a1 in attack_uids, so the
			// reload treats the run as unfinished. The bar is expected at 0.8, not the stale 0.6.
			escort = Escort(run, Show.Replace("\"true\"", "\"false\"").Replace("{}", "{\"a1\":{}}"));
			Assert.True(escort.transportGroups[1].activeSelf);
			Assert.Equal(0.8f, escort.progressBarPic.fillAmount, 2);
		}
	}

	[Fact]
	public void TenRaidsLeftKeepTheRaidListOpenAndItsRedDotAndAPressedCarIsRaided()
	{
		using (var run = new GameRun())
		{
			run.Start();
			WarningManager.AddWarning("escort");
			// The replacements make cur_transport_times 0 and set both raid counts to 10.
			var escort = Escort(run, Show.Replace("\"2\"", "\"0\"").Replace("\"3\"", "\"10\"").Replace("\"5\"", "\"10\""));
			Assert.Equal("本日运输次数已用尽", escort.tiShi.text);
			Assert.False(escort.goBtns[0].activeSelf);
			// With no transports left, the tip shows and the go button stays off. The escort red
			// dot raised before the load remains set.
			Assert.True(WarningManager.CheckWarning("escort"));
			escort.SendMessage("SelectGroup", 1);
			// Tab 1 is the raid list: assaultGroups[0] is shown and assaultGroups[1] is not.
			Assert.True(escort.assaultGroups[0].activeSelf);
			Assert.False(escort.assaultGroups[1].activeSelf);

			// Pressing the car built from rob_list fills userInfos 6 to 8 with Vex's name, power
			// and raid reward.
			escort.carRoot.GetComponentInChildren<CarBtnPrefab>().SendMessage("OnPress", true);
			Assert.Equal(new[] { "Vex", "战斗力 4100", "袭击获得 800" }, escort.userInfos.Skip(6).Select(l => l.text));
			run.server.Reply("friend/equip/", "{\"tanks\":{},\"formation\":\"\"}");
			// Jiebiao raids that car in mode 31, sending u5 as fid.
			escort.SendMessage("Jiebiao");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 100));
			Assert.Equal(31, GlobalOption.gameMode);
			Assert.Equal("u5", run.server.Last("friend/equip/").form["fid"]);
		}
	}
}
