/*
 * Covers the munitions shop, where offers are paid for in badges. OpenAmmoShop stocks two BP1,
 * defines offer m1 with its bought count, sets the badges, loads the AmmShop level, gives the row
 * asset a long-text icon, and waits for the shop to fill missionRoot. It returns the first row.
 * The tests send GoGet to that row. They check the exchange request and the updated labels and
 * stock, or that a full daily count or too few badges stops the request with a popup.
 */
using UnityEngine;
using Xunit;

public class J27AmmoShopTests
{
	/// <summary>
	/// The ammo shop as its scene holds it, after config munitions offered m1 (2 BP1 for 30 badges, 3 a day) and the
	/// login said it was bought that many times today: the screen with its row prefab, whose icon gives long text.
	/// </summary>
	static AmmItemDisplayer OpenAmmoShop(GameRun run, string bought, int badges)
	{
		run.Start();
		ItemManager.singleTon.SetItemsCount(JSON.ParseJSON("{\"BP1\":\"2\"}"), true);
		ShopManager.singleTon.IntiAmmItem(JSON.ParseJSON("{\"m1\":{\"type\":\"props\",\"value\":\"BP1,2\",\"badge\":\"30\",\"limit\":\"3\"}}"));
		// The bought count feeds the "n/3" label; passing 3 puts m1 at its limit.
		ShopManager.singleTon.SetAmmItemBrought(JSON.ParseJSON("{\"m1\":\"" + bought + "\"}"), true);
		PlayerData.singleTon.playerBadge = badges;
		Application.LoadLevel("AmmShop");
		Engine.Frame();
		var row = Campaign.Asset<AmmItemDisplayer>();
		row.myIcon = Engine.Prefab<GenricIcon>();
		row.myIcon.needLongInfo = true;
		row.myIcon.transform.parent = row.transform;
		var shop = Engine.Spawn<AmmShopUIManager>(false);
		shop.missionPrefab = row;
		shop.gameObject.SetActive(true);
		// The shop fills missionRoot from missionPrefab once enabled. The extra frame lets the
		// rows set their labels.
		Engine.RunUntil(() => shop.missionRoot.childCount > 0, 10);
		Engine.Frame();
		return shop.missionRoot.GetComponentInChildren<AmmItemDisplayer>();
	}

	[Fact]
	public void J27_AmmoShop()
	{
		using (var run = new GameRun())
		{
			var row = OpenAmmoShop(run, "1", 100);
			Assert.Equal("m1", row.name);
			Assert.Equal("穿甲弹 x2", row.nameLabel.text);
			Assert.Equal("价格\n30勋章", row.infoLabel2.text);
			Assert.Equal("今日已兑换\n1/3", row.infoLabel1.text);

			// The reply sets the counts outright: m1 bought goes to 2, badges from 100 to 70, and
			// BP1 from 2 to 4.
			run.server.Reply("pvp/munitions/exchange/", "{\"bought\":{\"m1\":\"2\"},\"badge\":\"70\",\"props\":{\"BP1\":\"4\"}}");
			row.SendMessage("GoGet");
			Engine.RunUntil(() => GameRun.PopupText == "兑换成功。", 40);
			Engine.Frame();
			Assert.Equal("m1", run.server.Last("pvp/munitions/exchange/").form["m_id"]);
			Assert.Equal("今日已兑换\n2/3", row.infoLabel1.text);
			Assert.Equal(70, PlayerData.singleTon.playerBadge);
			Assert.Equal(4, ItemManager.singleTon.myItemDic["BP1"].count);
			Assert.Equal("兑换成功。", GameRun.PopupText);
		}
	}

	[Fact]
	public void AnOfferAtItsLimitOrDearerThanTheBadgesSendsNothing()
	{
		using (var run = new GameRun())
		{
			OpenAmmoShop(run, "3", 100).SendMessage("GoGet");
			Engine.RunUntil(() => GameRun.PopupText != null, 20);
			Assert.Equal("今日兑换次数已满。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("");
			PlayerData.singleTon.playerBadge = 29;
			// Resetting the count on the offer lets the second GoGet pass the limit check and
			// reach the badge check; 29 is one under the price of 30.
			ShopManager.singleTon.ammItemDic["m1"].todayBrought = 0;
			Object.FindObjectOfType<AmmItemDisplayer>().SendMessage("GoGet");
			Engine.RunUntil(() => GameRun.PopupText == "勋章不足。", 20);
			Assert.Equal("勋章不足。", GameRun.PopupText);
			Assert.Null(run.server.Last("pvp/munitions/exchange/"));
		}
	}
}
