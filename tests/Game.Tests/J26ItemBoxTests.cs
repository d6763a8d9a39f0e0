/*
 * Exercises the item box screen with a single item, BUFF3. OpenItemBox sets BUFF3's config and
 * stock, queues the bought-info reply, loads the ItemBox level, and builds the screen, a BUFF3
 * cell, the selection marker and a BUFF3 buff slot. It then waits until input is unblocked and
 * todayCanbuy has arrived as 5. The tests tap the cell or the buff slot, call the screen's
 * handlers with SendMessage, and check the use and buy requests, the popups and the labels. BuyTwo
 * opens the buy popup, adds one and confirms.
 */
using UnityEngine;
using Xunit;

public class J26ItemBoxTests
{
	/// <summary>
	/// The item box as its scene holds it, with BUFF3 known (config props) and stocked (login props): the screen with two
	/// tab groups, a BUFF3 cell in group 0, the selection marker and the BUFF3 buff slot.
	/// </summary>
	static ItemUIManager OpenItemBox(GameRun run, string count)
	{
		run.Start();
		var items = ItemManager.singleTon;
		// A value of 0.2 is what the info label shows as +20%. The buy test's gem amounts, where
		// 35 passes and 34 fails the second buy, rest on these price fields.
		items.ItemAdjust(JSON.ParseJSON("{\"BUFF3\":{\"value\":\"0.2\",\"price\":\"10\",\"incr\":[\"5\",\"30\"]}}"));
		items.SetItemsCount(JSON.ParseJSON("{\"BUFF3\":\"" + count + "\"}"), true);
		// OpenItemBox waits until this reply has left todayCanbuy at 5.
		run.server.Reply("storage/bought_info/", "{\"bought_info\":{\"BUFF3\":[\"1\",\"5\"]}}");
		Application.LoadLevel("ItemBox");
		Engine.Frame();
		// Spawned inactive so the fields below are set before the object is enabled and its Unity
		// start-up callbacks run.
		var ui = Engine.Spawn<ItemUIManager>(false);
		// Unity's deserializer leaves a serializable field as a blank object, not null.
		ui.myCurItem = new ConsumeItem();
		ui.myItemGroups = new[] { new GameObject("group0"), new GameObject("group1") };
		ui.gameObject.SetActive(true);
		Engine.Spawn<ItemSelectedForItemBox>();
		var cell = Engine.Spawn<ItemDisplayerForItemBox>(false);
		cell.myKey = "BUFF3";
		// Tapping the cell must move the selection marker to exactly this position.
		cell.transform.parent = ui.myItemGroups[0].transform;
		cell.transform.position = new Vector3(3, 4, 0);
		cell.gameObject.SetActive(true);
		var buff = Engine.Spawn<BuffManager>(false);
		buff.buffId = "BUFF3";
		buff.gameObject.SetActive(true);
		// Waits for UICamera.noFuckingControl to clear and for the bought-info reply to land, so
		// taps made after this are not lost.
		Engine.RunUntil(() => !UICamera.noFuckingControl && ItemManager.singleTon.myItemDic["BUFF3"].todayCanbuy == 5, 100);
		return ui;
	}

	[Fact]
	public void J26_ItemBox()
	{
		using (var run = new GameRun())
		{
			var ui = OpenItemBox(run, "2");
			var cell = Object.FindObjectOfType<ItemDisplayerForItemBox>();
			GameRun.Tap(cell);
			Engine.Frame();
			Assert.Equal("一小时内攻击+20%。", ui.myItemInfoLabel.text);
			Assert.Equal("攻击增幅(今日可购5)", ui.myItemNameLabel.text);
			Assert.True(ui.purchaseButton.activeSelf);
			Assert.Equal(new Vector3(3, 4, 0), ItemSelectedForItemBox.singleTon.transform.position);
			Assert.Equal("2", cell.myLabel.text);
			var buff = Object.FindObjectOfType<BuffManager>();
			Assert.Equal("未激活", buff.buffTimeLabel.text);

			run.server.Reply("storage/use/", "{\"props\":{\"BUFF3\":\"1\"},\"buff\":{\"BUFF3\":\"3600\"}}");
			// The request sends prop_id BUFF3 with num 1. The reply's props count moves the cell
			// label from 2 to 1, and its buff value of 3600 starts the timer.
			ui.SendMessage("UseCurItem");
			Engine.RunUntil(() => GameRun.PopupText == "使用成功。", 40);
			var use = run.server.Last("storage/use/").form;
			Assert.Equal("BUFF3", use["prop_id"]);
			Assert.Equal("1", use["num"]);
			Assert.Equal("使用成功。", GameRun.PopupText);
			Assert.Equal("1", cell.myLabel.text);
			// An hour counting down: a frame after the reply it is below 01:00:00.
			Assert.Equal("59:59", buff.buffTimeLabel.text);
			Assert.Equal(Color.green, buff.buffTimeLabel.color);

			var page = Engine.Spawn<ItemPage>(false);
			page.myIndex = 1;
			page.gameObject.SetActive(true);
			GameRun.Tap(page);
			Assert.False(ui.myItemGroups[0].activeSelf);
			Assert.True(ui.myItemGroups[1].activeSelf);
		}
	}

	[Fact]
	public void AnItemAtZeroAsksToBuyAndSendsNothingAndASceneItemOpensItsScene()
	{
		using (var run = new GameRun())
		{
			var ui = OpenItemBox(run, "0");
			// With a count of 0, tapping the buff slot raises a first popup. Answering yes leads
			// to the not-enough-item prompt, and no storage/use request is sent.
			GameRun.Tap(Object.FindObjectOfType<BuffManager>());
			Engine.RunUntil(() => GameRun.PopupText != null, 20);
			PopupManager.singleTon.ButtonTap("是");
			Engine.RunUntil(() => GameRun.PopupText == "攻击增幅不足，是否购买？", 20);
			Assert.Equal("攻击增幅不足，是否购买？", GameRun.PopupText);
			Assert.Null(run.server.Last("storage/use/"));

			PopupManager.singleTon.ButtonTap("否");
			var item = ItemManager.singleTon.myItemDic["BUFF3"];
			item.count = 1;
			// With a useScene of Scene-Key, using the item loads the level Scene and sets
			// sceneKeyCode to Key, again without a storage/use request.
			item.useScene = "Scene-Key";
			GameRun.Tap(Object.FindObjectOfType<ItemDisplayerForItemBox>());
			ui.SendMessage("UseCurItem");
			Engine.RunUntil(() => Application.loadedLevelName == "Scene", 100);
			Assert.Equal("Key", NGUITapAndGoToAnotherScene.sceneKeyCode);
			Assert.Equal("Scene", Application.loadedLevelName);
			Assert.Null(run.server.Last("storage/use/"));
		}
	}

	/// <summary>Asks to buy the item on show, and confirms two in the buy popup.</summary>
	static void BuyTwo(ItemUIManager ui)
	{
		ui.SendMessage("BuyItem");
		// Waits until the popup on display is the buy popup; before that, curDisPlayObj may be
		// empty or a different popup.
		Engine.RunUntil(() => PopupManager.singleTon.curDisPlayObj && PopupManager.singleTon.curDisPlayObj.GetComponent<PopupBuyItem>(), 40);
		var popup = PopupManager.singleTon.curDisPlayObj.GetComponent<PopupBuyItem>();
		popup.Add();
		popup.Confirm();
		// These frames let the buy request and its reply go through before the caller asserts.
		Engine.RunUntil(() => false, 20);
	}

	[Fact]
	public void BuyingChecksTheDailyLimitAndTheGems()
	{
		using (var run = new GameRun())
		{
			var ui = OpenItemBox(run, "2");
			GameRun.Tap(Object.FindObjectOfType<ItemDisplayerForItemBox>());
			PlayerData.singleTon.playerGem = 35;
			// After the buy of two against this can_buy reply, todayCanbuy reads 3.
			run.server.Reply("storage/can_buy/", "{\"can_buy\":\"5\",\"bought\":\"1\"}");
			BuyTwo(ui);
			Assert.Equal("2", run.server.Last("storage/buy/").form["num"]);
			Assert.Equal(3, ItemManager.singleTon.myItemDic["BUFF3"].todayCanbuy);
			// One gem fewer makes the second BuyTwo stop at the gem popup, so only one storage/buy
			// request is ever recorded.
			PlayerData.singleTon.playerGem = 34;
			BuyTwo(ui);
			Assert.Single(run.server.Requests, r => r.path == "storage/buy");
			Assert.Equal("您的钻石不足。\n是否前往购买？", GameRun.PopupText);

			PopupManager.singleTon.ButtonTap("否");
			// can_buy 0 makes BuyItem answer with the daily-limit popup instead of opening the buy
			// popup.
			run.server.Reply("storage/can_buy/", "{\"can_buy\":\"0\",\"bought\":\"5\"}");
			ui.SendMessage("BuyItem");
			Engine.RunUntil(() => GameRun.PopupText == "今日购买已达上限，是否提升VIP等级？", 40);
			Assert.Equal("今日购买已达上限，是否提升VIP等级？", GameRun.PopupText);
		}
	}
}
