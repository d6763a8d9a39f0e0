/*
 * Covers paying and VIP rewards. LogIn logs in with 500 gems at VIP 0 and puts four VIP tiers and
 * gifts on PlayerData. J29_Purchases opens the top-up list and taps an offer. It then follows the
 * order request, the Android pay call recorded in AndroidJavaObject.calls, and the PaySucceeded
 * message that brings a second login and a second goods list. The other tests check that a VIP
 * gift is refused with a popup below its level or before a first payment, and run the month card
 * and growth plan claims.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J29PurchasesTests
{
	/// <summary>Logs in (VIP 0, nothing paid) with the VIP tiers PlayerData's inspector holds: gift 0 is 100 gems, gift 2 is 5000 money.</summary>
	static void LogIn(GameRun run)
	{
		run.LogIn("\"gem\":\"500\",\"vip\":\"0\",\"vipexp\":\"0\"");
		var player = PlayerData.singleTon;
		// The later login reply's vipexp of 60 equals tier 1's threshold and comes with vip 1.
		player.playerVipExpArray = new[] { 0, 60, 300, 1000 };
		// Gift i costs i*100 and gives 100 gems, except gift 2, which gives 5000 money. The top-up
		// test sees 100 on the loser icon before paying and 5000 on the normal icon after.
		player.playerVipGiftArray = Enumerable.Range(0, 4).Select(i => new VipGift
		{
			serverKey = "vip" + i, clientKey = i, price = i * 100,
			keys = new[] { i == 2 ? "money" : "gem" }, contents = new[] { i == 2 ? "5000" : "100" }
		}).ToArray();
	}

	[Fact]
	public void J29_Purchases()
	{
		using (var run = new GameRun())
		{
			LogIn(run);
			// The order form carries this id as platform UC and p_uid 778.
			GlobalOption.playerUdid = "UC_778";
			var iap = IapManager.singleTon;
			iap.iapPrefab = Campaign.Asset<IapButton>();
			iap.loserIcon = new[] { GenricIcon.IntiAnIcon(iap.loserGroup.transform) };
			iap.normalIcon = new[] { GenricIcon.IntiAnIcon(iap.normalGroup.transform) };
			// The single offer's first value of 60 fills the first-top-up label, and its price of
			// 6 goes into the pay call.
			run.server.Reply("platform/pay/goods/", "{\"iap_list\":[{\"id\":\"g60\",\"goods\":\"60\",\"give\":\"0\",\"price\":\"6\",\"info\":\"\",\"tag\":\"\",\"first\":\"60\"}]}");
			run.server.Reply("platform/pay/order/generate/", "{\"order_id\":\"A1\"}");
			GameRun.Tap(Engine.Spawn<IapOpenButton>());
			Engine.RunUntil(() => iap.iapRoot.childCount > 0, 20);
			Engine.Frame();
			var row = iap.iapRoot.GetComponentInChildren<IapButton>();
			Assert.Equal("g60", row.name);
			Assert.Equal("x60", row.gemAmountLabel.text);
			Assert.Equal("60 U点", row.gemPriceLabel.text);
			Assert.Equal("iapgem1", row.myIcon.spriteName);
			Assert.Equal("本次充值额外[ffff00]赠送60金条!![-]", row.firstTimeLabel.text);
			Assert.True(iap.loserGroup.activeSelf);
			Assert.Equal("100", iap.loserIcon[0].info.text);

			// Clearing the list leaves the tap's pay call as the only entry.
			AndroidJavaObject.calls.Clear();
			GameRun.Tap(row);
			Engine.RunUntil(() => AndroidJavaObject.calls.Count > 0, 20);
			var order = run.server.Last("platform/pay/order/generate/").form;
			Assert.Equal(new[] { "UC", "778", "g60", "1" }, new[] { order["platform"], order["p_uid"], order["goods_id"], order["count"] });
			Assert.Equal(new[] { "com.xl.ucgame.MainActivity.UCPay(A1, 6)" }, AndroidJavaObject.calls);
			// For 100 frames without PaySucceeded there is still just the first login and the gems
			// stay at 500, so nothing refreshes before the payment is confirmed.
			Engine.RunUntil(() => false, 100);
			Assert.Single(run.server.Requests, r => r.path == "user/login");
			Assert.Equal(500, PlayerData.singleTon.playerGem);

			run.server.Reply("user/login/", "{" + GameRun.Profile + ",\"gem\":\"560\",\"vip\":\"1\",\"vipexp\":\"60\",\"rechg\":\"1\"}");
			GameObject.Find("UCGameEventListener").SendMessage("PaySucceeded", "A1");
			// For these 50 frames after PaySucceeded, no second login is seen yet; the next waits
			// expect it, then the thank-you popup and a second goods list.
			Engine.RunUntil(() => false, 50);
			Assert.Single(run.server.Requests, r => r.path == "user/login");
			Engine.RunUntil(() => GameRun.PopupText == "感谢您的购买！", 40);
			Engine.RunUntil(() => run.server.Requests.Count(r => r.path == "platform/pay/goods") == 2, 20);
			Engine.Frame();
			Assert.Equal(2, run.server.Requests.Count(r => r.path == "user/login"));
			Assert.Equal(560, PlayerData.singleTon.playerGem);
			Assert.Equal("感谢您的购买！", GameRun.PopupText);
			Assert.Equal(2, run.server.Requests.Count(r => r.path == "platform/pay/goods"));
			Assert.True(iap.normalGroup.activeSelf);
			Assert.Equal("5000", iap.normalIcon[0].info.text);
		}
	}

	[Fact]
	public void AVipPackAboveTheLevelOrTheFirstPackBeforePayingShowsAPopupAndSendsNothing()
	{
		using (var run = new GameRun())
		{
			LogIn(run);
			// At VIP 1, gift 2 draws the VIP-level popup.
			PlayerData.singleTon.playerVipLevel = 1;
			var window = Engine.Spawn<GiftPreseeWindow>(false);
			window.myData = PlayerData.singleTon.playerVipGiftArray[2];
			window.buyButton.AddComponent<BoxCollider>();
			window.gameObject.SetActive(true);
			window.SendMessage("ClickBuyButton");
			Engine.RunUntil(() => GameRun.PopupText != null, 20);
			Assert.Equal("VIP等级不足。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("否");
			PlayerData.singleTon.playerVipLevel = 0;
			// At VIP 0 with nothing paid, gift 0 draws the first-top-up popup instead; neither
			// case sends user/vipgift/buy.
			window.myData = PlayerData.singleTon.playerVipGiftArray[0];
			window.SendMessage("ClickBuyButton");
			Engine.RunUntil(() => GameRun.PopupText == "首次充值后即可领取。", 20);
			Assert.Equal("首次充值后即可领取。", GameRun.PopupText);
			Assert.Null(run.server.Last("user/vipgift/buy/"));
		}
	}

	[Fact]
	public void TheMonthCardShowsItsTotalAndClaimsTodayAndTheGrowthPlanClaimsAReachedLevel()
	{
		using (var run = new GameRun())
		{
			run.Start();
			// The message is built from these four numbers. The total 3300 is 300 up front plus 30
			// days × 100.
			MonthCardsManager.base_month_card = "100/30/300/25";
			MonthCardsManager.month_card = new object[] { "true", "12", "0" };
			// Not yet claimed today, so the claim button starts enabled and then turns grey once
			// LingQu's request is sent.
			MonthCardsManager.tadyWhetherReceive = "No";
			var card = Engine.Spawn<MonthCardsManager>(false);
			card.LingQuButton.AddComponent<BoxCollider>();
			card.gameObject.SetActive(true);
			Engine.Frame();
			Assert.Equal("充值25元立得300金条，30天每天再领100金条，共3300金条。", card.messageLabel.text);
			Assert.True(card.LingQuButton.collider.enabled);
			card.SendMessage("LingQu");
			Engine.RunUntil(() => !card.LingQuButton.collider.enabled, 20);
			Assert.NotNull(run.server.Last("activity/recv/month_card/"));
			Assert.Equal(Color.gray, card.buttonLingQuLabel.color);

			PlayerData.singleTon.playerLevel = 20;
			// The plan is on and nothing is claimed yet. At level 20 the first button shows red,
			// and tapping a ButtonOnClick for level 20 sends marshal_lv 20 and turns it blue and
			// disabled.
			GrowthPlanMessager.marshal_status = "True";
			GrowthPlanMessager.marshal_recv = new UnityScript.Lang.Array();
			GrowthPlanMessager.myTempLingQu = new UnityScript.Lang.Array();
			var plan = Engine.Spawn<GrowthPlanMessager>(false);
			plan.buttonBG = new[] { Engine.Spawn<UISprite>() };
			plan.buttonBG[0].gameObject.AddComponent<BoxCollider>();
			plan.buttonLabel = new[] { Engine.Spawn<UILabel>() };
			plan.gameObject.SetActive(true);
			Engine.Frame();
			Assert.Equal("smallbutton_red", plan.buttonBG[0].spriteName);
			var button = Engine.Spawn<ButtonOnClick>(false);
			button.level = 20;
			button.gameObject.SetActive(true);
			GameRun.Tap(button);
			Engine.RunUntil(() => plan.buttonBG[0].spriteName == "smallbutton_blue", 20);
			Assert.Equal("20", run.server.Last("activity/marshal_recv/").form["marshal_lv"]);
			Assert.Equal("已领取", plan.buttonLabel[0].text);
			Assert.False(plan.buttonBG[0].collider.enabled);
		}
	}
}
