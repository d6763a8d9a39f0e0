/*
 * Drives the equipment gacha screen against a scripted server. Scene sets the static draw prices,
 * the first-draw flags, the free-draw timer and the player's money, loads the EquipMarket level,
 * and adds the crate and market objects the checks read. Draw taps a build button by slot index.
 * Each test queues a reply on run.server before tapping, steps frames with Engine.RunUntil, then
 * checks the request form, the player data and which UI groups are active. Prices and flags are
 * static, so Scene sets them again for every test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J25GachaTests
{
	/// <summary>
	/// The config's draw prices and the login's draw state, the catalog, then the "EquipMarket" scene: the shop and
	/// reveal groups, the single crate with its clips, and the market's manager.
	/// </summary>
	static BlackMarketManager Scene(int money, double freegacha = 0)
	{
		// The draw replies in OnePart name this same id, and the reveal's name label is checked
		// against it.
		RandomEquipManager.singleTon.ImportNewAdvancedData(JSON.ParseJSON("{\"AV-M3LT\":{\"grade\":\"1\"}}"), new System.Collections.Hashtable());
		// Indexed by draw slot. With the slot 0 price of 1000, 5000 money lets Draw(0) send its
		// request, and 500 stops it at the money-low popup.
		BlackMarketManager.equipPrice = new[] { 1000, 9000, 100, 900, 0 };
		// Only slot 4 starts flagged; the gem test flags slot 3 itself before tapping.
		BlackMarketManager.equipHaveFirstDraw = new[] { 0, 0, 0, 0, 1 };
		// The free-draw countdown starts at 0. After a refused gem draw it must still read 0;
		// after an accepted one it must read 590 to 600, just under freegachaCd.
		Timer.singleTon.freegacha = freegacha;
		Timer.singleTon.freegachaCd = 600;
		PlayerData.singleTon.playerMoney = money;
		Application.LoadLevel("EquipMarket");
		Engine.Frame();

		var crate = Engine.Spawn<CreatDisplayer>();
		crate.gameObject.AddComponent<Animation>();
		crate.flyinAnimName = "flyin";
		crate.stopAnimName = "stop";
		var market = Engine.Spawn<BlackMarketManager>();
		// The reveal group starts inactive, so RunUntil can wait for it to switch on; the shop
		// group must be hidden by then.
		market.UIStaff = new[] { new GameObject("shop") };
		market.animationStaff = new[] { new GameObject("reveal") };
		market.animationStaff[0].SetActive(false);
		Engine.Frame();
		return market;
	}

	static void Draw(int index)
	{
		var button = Engine.Spawn<BuildEqButton>();
		button.myIndex = index;
		GameRun.Tap(button);
	}

	const string OnePart = "\"parts\":{\"21\":{\"id\":\"AV-M3LT\",\"lv\":\"1\"}}";

	[Fact]
	public void J25_Gacha()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var market = Scene(5000);
			run.server.Reply("equip/draw/", "{" + OnePart + ",\"money\":\"4000\"}");
			Draw(0);
			Engine.RunUntil(() => market.animationStaff[0].activeSelf, 100);
			Assert.Equal("money", run.server.Last("equip/draw/").form["type"]);
			Assert.Equal("21", Assert.Single(PlayerData.singleTon.playerParts).webId);
			Assert.Equal(4000, PlayerData.singleTon.playerMoney);
			Assert.False(market.UIStaff[0].activeSelf);
			Engine.RunUntil(() => market.oneCreatDisplayer.nameLabel.text != "", 100);
			Assert.Equal("[00ff00]M3 轻型坦克[-]", market.oneCreatDisplayer.nameLabel.text);

			Engine.RunUntil(() => market.returnButton.activeSelf, 100);
			Assert.Equal(0, market.youCanContinue);
			Assert.True(market.buyMoreButton.activeSelf);
		}
	}

	[Fact]
	public void TooLittleMoneySendsNothingAndAPartCountOtherThanPaidIsADataError()
	{
		using (var run = new GameRun())
		{
			run.Start();
			Scene(500);
			Draw(0);
			// A condition that never holds simply runs ten frames, which gives a request time to
			// go out if the money check had let it through.
			Engine.RunUntil(() => false, 10);
			Assert.Equal(LocLang.GetLocString("Iap_MoneyLowInfo"), GameRun.PopupText);
			Assert.Null(run.server.Last("equip/draw/"));

			PopupManager.singleTon.ButtonTap("");
			PlayerData.singleTon.playerMoney = 20000;
			// The reply for the slot 1 draw carries one part, and the code answers it with the
			// data-error popup and a return to the Start level.
			run.server.Reply("equip/draw/", "{" + OnePart + "}");
			Draw(1);
			Engine.RunUntil(() => Application.loadedLevelName == "Start", 100);
			Assert.Equal("money9", run.server.Last("equip/draw/").form["type"]);
			Assert.Equal("数据错误。", GameRun.PopupText);
		}
	}

	[Fact]
	public void AFreeGemDrawNeedsNoGemsAndOnlyAnAcceptedOneRestartsTheTimer()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var market = Scene(0);
			// With slot 3 flagged and no gems, the gem draw is still sent. The server's
			// GemNotEnough refusal must leave freegacha at 0.
			BlackMarketManager.equipHaveFirstDraw[3] = 1;
			var price = Engine.Spawn<EqupipPriceDisplayer>();
			price.myIndex = 3;
			PlayerData.singleTon.playerGem = 0;
			run.server.Reply("equip/draw/", "{\"rc\":\"GemNotEnough\"}");
			Draw(2);
			Engine.RunUntil(() => run.server.Last("equip/draw/") != null, 100);
			// These extra frames let any timer restart after the refusal show up before the
			// asserts.
			Engine.RunUntil(() => false, 5);
			Assert.Equal("gem", run.server.Last("equip/draw/").form["type"]);
			Assert.Equal(0, Timer.singleTon.freegacha);
			// The slot 3 price displayer shows 450 here, while equipPrice[3] holds 900.
			Assert.Equal("450", price.myLabel.text);

			run.server.Reply("equip/draw/", "{" + OnePart + "}");
			Draw(2);
			Engine.RunUntil(() => market.animationStaff[0].activeSelf, 100);
			Assert.InRange(Timer.singleTon.freegacha, 590, 600);
		}
	}

	[Fact]
	public void AFailedOfferListDoesNotLeaveTheBlockingPopupOnScreen()
	{
		using (var run = new GameRun())
		{
			run.Start();
			TurtManager.singleTon.myCamps.Add(new TurtCampain { myKey = "BlackMarket", myProsses = 2 });
			run.server.Reply("lucky/status/", "{\"rc\":\"Closed\"}");
			Scene(5000);
			Engine.RunUntil(() => false, 20);
			Assert.Equal("数据错误。", GameRun.PopupText);
		}
	}
}
