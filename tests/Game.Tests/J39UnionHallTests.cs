/*
 * Tests the union hall's donations and supply, the union shop and the tech screen, all of which
 * read the static PlayerUnionData config set by LogInAsMember. Donation and supply replies update
 * exp, DKP, rank and cooldowns, and the hall's labels and buttons follow. The shop and tech
 * screens check their limits before any request is posted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J39UnionHallTests
{
	/// <summary>A member of a level-2 union (exp 500 of 1000, DKP 60) with the union config, logged in and in "Menu".</summary>
	static void LogInAsMember(GameRun run, int exp)
	{
		run.LogIn("\"money\":\"30000\"");
		// Donation tiers by id: id 1 costs 10000 and gives 100 exp and 10 DKP, and the player's
		// 30000 money covers it.
		PlayerUnionData.unionConfigAlms = JSON.ParseJSON("{\"1\":{\"cost\":\"10000\",\"exp\":\"100\",\"dkp\":\"10\"},\"2\":{\"cost\":\"20\",\"exp\":\"300\",\"dkp\":\"30\"},\"3\":{\"cost\":\"200\",\"exp\":\"3000\",\"dkp\":\"300\"}}");
		// Supply entries by union level: level 2 needs 1000 exp and level 3 needs 2000, which are
		// the bar maximums shown.
		PlayerUnionData.unionConfigSupply = JSON.ParseJSON("{\"2\":{\"guild\":\"1000\",\"spl_badge\":\"5\",\"spl_sp\":\"2\"},\"3\":{\"guild\":\"2000\"}}");
		PlayerUnionData.unionConfigGuild = JSON.ParseJSON("{\"spl_time\":\"12\",\"spl_dkp\":\"50\"}");
		PlayerUnionData.unionInfo = JSON.ParseJSON("{\"dkp_rank\":[{\"name\":\"Ann\",\"dkp\":\"500\"}]}");
		var union = PlayerUnionData.singleTon;
		(union.playerUnionId, union.playerUnionLevel, union.playerUnionExp, union.playerUnionDkp) = ("g1", 2, exp, 60);
		// Both cooldowns are -1 before any tap in these tests.
		union.playerUnionAlmsCD = union.playerUnionSupplyCD = -1;
	}

	/// <summary>The hall ("DaTing") with its three build buttons, each with a collider.</summary>
	static daTing OpenHall()
	{
		Application.LoadLevel("DaTing");
		Engine.Frame();
		var hall = Engine.Spawn<daTing>();
		// Each of the three build pictures gets a collider, so the test can see donating disable
		// them.
		hall.bu_picture = Enumerable.Range(1, 3).Select(i => new GameObject("build" + i, typeof(BoxCollider))).ToArray();
		hall.bu_font = Enumerable.Range(1, 3).Select(i => new GameObject("font" + i).AddComponent<UILabel>()).ToArray();
		Engine.Frame();
		return hall;
	}

	[Fact]
	public void Job39_UnionHallDonate()
	{
		using (var run = new GameRun())
		{
			LogInAsMember(run, 500);
			var hall = OpenHall();
			// Level 2 with 500 of level 2's 1000 exp; the rank list comes from unionInfo.dkp_rank
			// as numbered lines.
			Assert.Equal("[ffff00]LV2[-]", hall.bu_topLabel_lv.text);
			Assert.Equal("总成长值  500/1000", hall.bu_topLabel.text);
			Assert.Equal("1.Ann\n", hall.bu_paiHangList.text);

			// The alms reply carries the new union exp of 600, a cooldown of 86400 seconds, a new
			// DKP ranking and DKP 60.
			run.server.Reply("guild/alms/", "{\"next\":\"86400\",\"gexp\":\"600\",\"dkp_rank\":[{\"name\":\"Me\",\"dkp\":\"510\"}],\"dkp\":\"60\"}");
			var build = Engine.Spawn<buildClickValue>();
			build.num = 1;
			GameRun.Tap(build);
			Engine.RunUntil(() => PlayerUnionData.singleTon.playerUnionAlmsID == 1, 20);
			Assert.Equal("1", run.server.Last("guild/alms/").form["alms_id"]);
			Assert.Equal("总成长值  600/1000", hall.bu_topLabel.text);
			Assert.Equal("1.Me\n", hall.bu_paiHangList.text);
			// After one donation the chosen slot reads as done, and all three slots turn grey with
			// their colliders off, so no second donation can be tapped.
			Assert.Equal(new[] { "已建设", "建设", "建设" }, hall.bu_font.Select(f => f.text));
			Assert.All(hall.bu_font, f => Assert.Equal(Color.gray, f.color));
			Assert.All(hall.bu_picture, p => Assert.False(p.GetComponent<Collider>().enabled));
			var union = PlayerUnionData.singleTon;
			Assert.Equal((600, 1, 60), (union.playerUnionExp, union.playerUnionAlmsID, union.playerUnionDkp));
			// The cooldown is 86400 minus any time already elapsed, so it is either 86400 or
			// 86399.
			Assert.InRange(union.playerUnionAlmsCD, 86399, 86400);

			run.server.Reply("guild/supply/", "{\"supply\":\"86400\"}");
			var tab = Engine.Spawn<daTingSelectButtonClick>();
			tab.button = 2;
			GameRun.Tap(tab);
			// Tab 2 shows the lit supply button; claiming posts guild/supply and swaps it for the
			// grey one.
			Assert.True(hall.bj_buttonLingt.activeSelf);
			GameRun.Tap(Engine.Spawn<buJiDeriveButton>());
			Engine.RunUntil(() => hall.bj_buttonHui.activeSelf, 20);
			Assert.NotNull(run.server.Last("guild/supply/"));
			Assert.False(hall.bj_buttonLingt.activeSelf);
		}
	}

	[Fact]
	public void ADonationThatFillsTheLevelShowsTheNextLevel()
	{
		using (var run = new GameRun())
		{
			// Starting at 950, the reply's exp of 1050 passes level 2's 1000, so the hall shows
			// level 3 against its 2000.
			LogInAsMember(run, 950);
			var hall = OpenHall();
			run.server.Reply("guild/alms/", "{\"next\":\"86400\",\"gexp\":\"1050\",\"dkp_rank\":[{\"name\":\"Me\",\"dkp\":\"510\"}]}");
			hall.BuildValue(1);
			Engine.RunUntil(() => PlayerUnionData.singleTon.playerUnionAlmsID == 1, 20);
			Assert.Equal("[ffff00]LV3[-]", hall.bu_topLabel_lv.text);
			Assert.Equal("总成长值  1050/2000", hall.bu_topLabel.text);
		}
	}

	[Fact]
	public void TheShopExchangesForDkpWithinItsLimit()
	{
		using (var run = new GameRun())
		{
			LogInAsMember(run, 500);
			// Item 101 costs 200 DKP with 0 of 3 taken and 10 left; item 102 costs 10 DKP but 2 of
			// its 2 are already taken.
			run.server.Reply("gshop/info/", "{\"shop1\":{\"101\":{\"type\":\"props\",\"value\":\"SP1,5\",\"dkp\":\"200\",\"bought\":[\"0\",\"3\"],\"remain\":\"10\"},"
				+ "\"102\":{\"type\":\"props\",\"value\":\"SP1,1\",\"dkp\":\"10\",\"bought\":[\"2\",\"2\"],\"remain\":\"10\"}},\"shop2\":{},\"reset_remain\":\"3600\"}");
			Application.LoadLevel("UnionShop");
			Engine.Frame();
			var shop = Engine.Prefab<UnionShopUIManager>();
			shop.missionPrefab = Engine.Prefab<UnionShopDisplayer>();
			shop.missionPrefab.myTF = shop.missionPrefab.transform;
			shop.missionPrefab.myIcon = Engine.Prefab<GenricIcon>();
			shop.missionPrefab.myIcon.transform.parent = shop.missionPrefab.transform;
			shop = (UnionShopUIManager)Object.Instantiate(shop);
			Engine.RunUntil(() => shop.missionRoot.childCount == 2, 20);
			Engine.Frame();
			var row = shop.missionRoot.Find("101").GetComponent<UnionShopDisplayer>();
			Assert.Equal("今日已兑换\n0/3", row.infoLabel1.text);
			Assert.EndsWith("[00ff00]10[-]", row.infoLabel3.text);
			Assert.Equal("价格\n200贡献", row.infoLabel2.text);

			row.SendMessage("GoGet");
			// With 60 DKP the price of 200 is refused, and item 102 is refused for its daily
			// limit; neither posts an exchange.
			Assert.Equal("贡献不足。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("OK");
			shop.missionRoot.Find("102").SendMessage("GoGet");
			Assert.Equal("今日兑换已达上限。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("OK");
			Engine.Frame();
			Assert.Null(run.server.Last("gshop/1/exchange/"));

			// 260 DKP covers the price; the exchange then shows 1 of 3 taken, and the remaining
			// count drops from 10 to 9.
			PlayerUnionData.singleTon.playerUnionDkp = 260;
			row.SendMessage("GoGet");
			Engine.RunUntil(() => row.myUnionShopItem.brought == 1, 20);
			Engine.Frame();
			Assert.Equal("101", run.server.Last("gshop/1/exchange/").form["goods_id"]);
			Assert.Equal("兑换成功。", GameRun.PopupText);
			Assert.Equal("今日已兑换\n1/3", row.infoLabel1.text);
			Assert.EndsWith("[00ff00]9[-]", row.infoLabel3.text);
		}
	}

	[Fact]
	public void TheTechScreenShowsItsLevelsAndAnInvestmentRaisesTheTech()
	{
		using (var run = new GameRun())
		{
			LogInAsMember(run, 500);
			var tech = new UnionSupportData { key = "t1" };
			SupportManager.singleTon.unionSupportDic["t1"] = tech;
			// The tech t1 has 5 levels; tech/info then reports it at level 1 with a daily count of
			// 3.
			SupportManager.singleTon.IntiUnionSupportData(JSON.ParseJSON("{\"t1\":{\"maxlv\":\"5\",\"pow_base\":\"0.1\",\"pow_mul\":\"0.05\"}}"));
			run.server.Reply("tech/info/", "{\"daily\":\"3\",\"city_mul\":\"0\",\"t1\":{\"level\":\"1\",\"exp\":\"60000\"}}");
			Application.LoadLevel("UnionTech");
			Engine.Frame();
			var row = Engine.Prefab<UnionSkillDisplayer>();
			row.myKey = "t1";
			var screen = Engine.Prefab<UnionSkillUIManager>();
			screen.displayers = new[] { row };
			row.transform.parent = screen.transform;
			screen = (UnionSkillUIManager)Object.Instantiate(screen);
			Engine.RunUntil(() => tech.curLevel == 1, 20);
			Engine.Frame();
			row = screen.displayers[0];
			Assert.EndsWith("\n120000", row.mySkillCostLabel.text);
			Assert.EndsWith("\n50%", row.mySkillTimeLabel.text);

			GameRun.Tap(row);
			var popup = PopupManager.singleTon.curDisPlayObj.GetComponent<PopupUnionInverse>();
			// The investment popup is capped at the daily count of 3 from tech/info.
			Assert.Equal(("t1", 3), (popup.myKey, popup.maxBuyCount));
			// Cancelling sends no investment request.
			popup.Cancle();
			Engine.Frame();
			Assert.Null(run.server.Last("tech/2/"));

			// The reply puts t1 at level 2 with exp 0, so its name label ends in 2/5 and its time
			// label in 0%.
			run.server.Reply("tech/2/", "{\"daily\":\"2\",\"city_mul\":\"0\",\"t1\":{\"level\":\"2\",\"exp\":\"0\"}}");
			GameRun.Tap(row);
			PopupManager.singleTon.curDisPlayObj.GetComponent<PopupUnionInverse>().ConfirmMoney();
			Engine.RunUntil(() => tech.curLevel == 2, 20);
			Assert.Equal("t1", run.server.Last("tech/2/").form["tech_id"]);
			Assert.EndsWith("2/5", row.mySkillNameLabel.text);
			Assert.EndsWith("\n0%", row.mySkillTimeLabel.text);
		}
	}
}
