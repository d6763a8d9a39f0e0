/*
 * Covers the mystery shop. OpenMysteryShop queues a goods list with one offer, g1, and a refresh
 * time, loads the MysShop level, gives the row asset a long-text icon, and waits until rows exist
 * under missionRoot and no popup is showing. The main test checks the row labels, the refresh
 * countdown and cost, and the shop's warning entry. It then buys g1 and sees the button greyed out
 * and disabled. The second test checks that too little money blocks the buy and too few gems block
 * the refresh.
 */
using UnityEngine;
using Xunit;

public class J28MysteryShopTests
{
	/// <summary>The mystery shop as its scene holds it, the server offering g1 (50 gems for 1000 money): the screen with its row prefab, whose icon gives long text.</summary>
	static MysShopUIManager OpenMysteryShop(GameRun run)
	{
		run.Start();
		// remain_time 3600 shows as 01:00:00 on the refresh label and is also stored as the
		// warning's remainTime.
		run.server.Reply("storage/mshop/", "{\"goods\":{\"g1\":{\"type\":\"gem\",\"value\":\"50\",\"price\":\"1000\",\"bought\":\"false\",\"coin\":\"money\"}},\"remain_time\":\"3600\"}");
		Application.LoadLevel("MysShop");
		Engine.Frame();
		var row = Campaign.Asset<MysItemDisplayer>();
		row.myIcon = Engine.Prefab<GenricIcon>();
		row.myIcon.needLongInfo = true;
		row.myIcon.transform.parent = row.transform;
		// The row asset is switched off before the shop builds its rows from it.
		row.gameObject.SetActive(false);
		var shop = Engine.Spawn<MysShopUIManager>(false);
		shop.missionPrefab = row;
		shop.gameObject.SetActive(true);
		// Waiting on the popup as well keeps a loading popup from catching the taps that come
		// after.
		Engine.RunUntil(() => shop.missionRoot.childCount > 0 && !PopupManager.IsDisplaying(), 40);
		Engine.Frame();
		return shop;
	}

	[Fact]
	public void J28_MysteryShop()
	{
		using (var run = new GameRun())
		{
			var shop = OpenMysteryShop(run);
			// The money is set after opening, to exactly g1's price of 1000.
			PlayerData.singleTon.playerMoney = 1000;
			var row = shop.missionRoot.GetComponentInChildren<MysItemDisplayer>();
			Assert.Equal("g1", row.name);
			Assert.Equal("钻石 +50", row.nameLabel.text);
			Assert.Equal("价格\n1000金钱", row.infoLabel1.text);
			Assert.Equal("购买", row.buttonLabel.text);
			Assert.Equal(Color.white, row.buttonLabel.color);
			Assert.Equal("刷新01:00:00", shop.remainTimeLabel.text);
			Assert.Equal(MysShopUIManager.refleshCost + "钻石", shop.costLabel.text);
			var warning = WarningManager.warningDic["MysShop"];
			Assert.Equal(10, warning.avalibleLevel);
			Assert.Equal(3600, warning.remainTime, 0);

			// The reply's money value replaces the player's money, so 1000 becomes 500.
			run.server.Reply("storage/mshop/exchange/", "{\"money\":\"500\"}");
			row.SendMessage("GoGet");
			Engine.RunUntil(() => GameRun.PopupText == "兑换成功。", 40);
			Engine.Frame();
			Assert.Equal("g1", run.server.Last("storage/mshop/exchange/").form["goods_id"]);
			Assert.Equal("兑换成功。", GameRun.PopupText);
			Assert.Equal(500, PlayerData.singleTon.playerMoney);
			Assert.Equal("已购买", row.buttonLabel.text);
			Assert.Equal(Color.gray, row.buttonLabel.color);
			Assert.False(row.buttonCollider.enabled);
		}
	}

	[Fact]
	public void TooLittleMoneyOrTooFewGemsForARefreshSendsNothing()
	{
		using (var run = new GameRun())
		{
			var shop = OpenMysteryShop(run);
			PlayerData.singleTon.playerMoney = 999;
			// Both amounts are one short: 999 against the price of 1000, and one gem under
			// refleshCost.
			PlayerData.singleTon.playerGem = MysShopUIManager.refleshCost - 1;
			shop.missionRoot.GetComponentInChildren<MysItemDisplayer>().SendMessage("GoGet");
			Engine.RunUntil(() => GameRun.PopupText != null, 20);
			Assert.Equal("金币不足", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("");
			shop.SendMessage("RefleshWithGem");
			Engine.RunUntil(() => GameRun.PopupText != null, 20);
			Assert.Equal("您的钻石不足。\n是否前往购买？", GameRun.PopupText);
			Assert.Null(run.server.Last("storage/mshop/exchange/"));
			Assert.Null(run.server.Last("storage/mshop/refresh/"));
		}
	}
}
