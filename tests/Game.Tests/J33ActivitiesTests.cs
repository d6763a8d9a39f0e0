/*
 * Drives the activities hub through a limited-time gift pack and an accumulated-spending reward.
 * OpenActivities seeds the static config and login data that LimitedGift and the spending manager
 * read later, so it has to run before either of them is spawned. Each step queues the server reply
 * before sending the click message. It then runs frames until the UI shows the result, and checks
 * both the posted form and the new gem count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J33ActivitiesTests
{
	/// <summary>
	/// Starts with the config's limited gift and spending event, logs in having bought one pack of two and spent 600 gems,
	/// and opens the activities scene: its tabs a, b, c, d, inactive until the hub shows them.
	/// </summary>
	static HappeningsManager OpenActivities(GameRun run)
	{
		run.Start();
		// One period string is written to both managers; the gift screen later shows it in its
		// time label with dots in place of dashes.
		LimitedAwardManager.Limited_time = HappeningsManager.acc_consume_time = "2014-05-01/2014-05-07";
		HappeningsManager.actv_list = "a";
		LimitedAwardManager.Limited_limitgift = JSON.ParseJSON("{\"lmtgift1\":{\"name\":[\"Pack\",\"Small\"],\"coin\":\"gem\",\"cost\":\"100\",\"limit\":[\"2\",\"0\"],\"tp1\":\"gem\",\"v1\":\"300\"}}");
		HappeningsManager.consume_award = JSON.ParseJSON("{\"500\":[[\"gem\",\"50\"]],\"1000\":[[\"money\",\"5000\"]]}");
		// Login state: 500 gems, pack lmtgift1 bought once against its limit of 2, and 600 spent
		// so far, which falls between the 500 and 1000 spending tiers.
		run.LogIn("\"gem\":\"500\",\"lmt_gift\":{\"lmtgift1\":\"1\"},\"consume_actv\":{\"spend\":\"600\",\"recv\":[]}");
		Application.LoadLevel("Happenings"); Engine.Frame();
		var hub = Engine.Spawn<HappeningsManager>(false);
		// Each tab button carries its index as partNum and a prefab name from Tab0 to Tab3, and is
		// parented under the hub before the hub is activated.
		hub.TopTextureGameObject = "abcd".Select((name, tab) =>
		{
			var button = Engine.Spawn<ItemSelectOnClick>(false);
			button.name = name.ToString();
			button.partNum = tab;
			button.prefabName = "Tab" + tab;
			button.transform.parent = hub.texGameObjectFather;
			return button.gameObject;
		}).ToArray();
		hub.TopTexture = hub.TopTextureGameObject;
		hub.TopTextureLight = hub.TopTextureGameObject.Select(tab => new GameObject("light")).ToArray();
		hub.gameObject.SetActive(true);
		Engine.Frame();
		return hub;
	}

	static LimitedAwardManager LimitedGift()
	{
		var manager = Engine.Spawn<LimitedAwardManager>(false);
		var row = Engine.Prefab<LimitedAwardDisplayer>();
		row.buttonBG.gameObject.AddComponent<BoxCollider>();
		// The row template gets four icon slots and three textures before the manager is
		// activated, because the rows are built from this template.
		row.iconShowTF = new[] { row.transform, row.transform, row.transform, row.transform };
		row.iconPics = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		manager.limitedAwardPrefab = row;
		manager.gameObject.SetActive(true);
		// The condition never holds, so this just runs the engine for its full count of 2 and lets
		// the rows be built.
		Engine.RunUntil(() => false, 2);
		return manager;
	}

	[Fact]
	public void J33_Activities()
	{
		using (var run = new GameRun())
		{
			var hub = OpenActivities(run);
			Assert.Equal(new[] { true, false, false, true }, hub.TopTextureGameObject.Select(tab => tab.activeSelf));
			Assert.Equal(0, hub.itemSelectNum);

			var gifts = LimitedGift();
			var pack = Assert.Single(gifts.limitedAwardRoot.GetComponentsInChildren<LimitedAwardDisplayer>());
			// The single pack row is named 001 and shows bought/limit from login (1 of 2) and the
			// configured cost of 100.
			Assert.Equal(("001", "Pack", "Small", "100x", "1/2"), (pack.name, pack.nameBigLabel.text, pack.nameSmallLabel.text, pack.smallIcoLabel.text, pack.downLabel.text));
			Assert.Equal(("smallbutton_red", "购买"), (pack.buttonBG.spriteName, pack.buttonLabel.text));
			Assert.Equal("活动时间 2014.05.01-2014.05.07", gifts.timeLable.text);

			// The buy reply sets gems to 400, which is 500 minus the pack's cost of 100.
			run.server.Reply("activity/lmtgift/buy/", "{\"gem\":\"400\"}");
			pack.SendMessage("ReceiveLimitAward");
			Engine.RunUntil(() => pack.downLabel.text == "2/2", 20);
			Assert.Equal("lmtgift1", run.server.Last("activity/lmtgift/buy/").form["gift_id"]);
			// Reaching the limit of 2 of 2 turns the button blue and disables its collider, so the
			// pack can't be tapped again.
			Assert.Equal("smallbutton_blue", pack.buttonBG.spriteName);
			Assert.False(pack.buttonBG.collider.enabled);
			Assert.Equal(400, PlayerData.singleTon.playerGem);
			// Rebuilding the rows must keep the new 2/2 count rather than the count from login.
			gifts.InitIconAndButton();
			Engine.RunUntil(() => false, 2);
			Assert.Equal("2/2", Assert.Single(gifts.limitedAwardRoot.GetComponentsInChildren<LimitedAwardDisplayer>()).downLabel.text);

			var spending = Engine.Spawn<ConsumeActivityManager>(false);
			spending.consumeAwardPrefab = Engine.Prefab<ConsumeAwardDisplayer>();
			spending.consumeAwardPrefab.buttonBG.gameObject.AddComponent<BoxCollider>();
			spending.consumeAwardPrefab.iconShowTF = new[] { spending.consumeAwardPrefab.transform };
			spending.gameObject.SetActive(true);
			Engine.RunUntil(() => false, 2);
			var rows = spending.consumeAwardRoot.GetComponentsInChildren<ConsumeAwardDisplayer>();
			// Rows are named by their threshold padded to nine digits. 600 against 500 is reached,
			// so that row is green with a claim button; 600 against 1000 is red and can't be
			// claimed.
			var reached = rows.Single(row => row.name == "000000500");
			Assert.Equal("累计消费500钻石([00ff00]600/500[-])", reached.label.text);
			Assert.Equal(("smallbutton_red", "领取"), (reached.buttonBG.spriteName, reached.buttonLabel.text));
			var above = rows.Single(row => row.name == "000001000");
			Assert.Equal("累计消费1000钻石([ff0000]600/1000[-])", above.label.text);
			Assert.Equal("未达到", above.buttonLabel.text);

			// 450 is the 400 left after the pack plus the 50 gems of the 500 tier.
			run.server.Reply("activity/consume/award/", "{\"gem\":\"450\"}");
			reached.SendMessage("ReceiveConsumeAward");
			Engine.RunUntil(() => reached.buttonLabel.text == "已领取", 20);
			Assert.Equal("500", run.server.Last("activity/consume/award/").form["spend"]);
			Assert.Equal(450, PlayerData.singleTon.playerGem);
		}
	}

	[Fact]
	public void TooFewGemsForAPackBringsUpTheGemPopupAndKeepsTheCount()
	{
		using (var run = new GameRun())
		{
			OpenActivities(run);
			// 50 gems is below the pack's cost of 100, yet the request is still sent; the server's
			// GemNotEnough code brings up the popup and the count stays 1/2.
			PlayerData.singleTon.playerGem = 50;
			var pack = LimitedGift().limitedAwardRoot.GetComponentInChildren<LimitedAwardDisplayer>();
			run.server.Reply("activity/lmtgift/buy/", "{\"rc\":\"GemNotEnough\"}");
			pack.SendMessage("ReceiveLimitAward");
			Engine.RunUntil(() => false, 10);
			Assert.NotNull(run.server.Last("activity/lmtgift/buy/"));
			Assert.Equal("钻石不足", PopupManager.singleTon.curDisPlayObj.GetComponent<PopupTwoButtons>().titleLabel.text);
			Assert.Equal("1/2", pack.downLabel.text);
		}
	}
}
