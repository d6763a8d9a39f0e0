/*
 * Covers the tax panel: opening it from the menu, collecting normal tax, and paying for a war tax,
 * with the level and gem checks. The Tax helper sets level and gems, raises the "tax" red dot,
 * queues the get_tax reply, hides the panel, and taps OpenTax. Each test starts from what that tap
 * produced.
 */
using UnityEngine;
using Xunit;

public class J44TaxTests
{
	/// <summary>A screen with the tax button and the tax panel, for a player of the given level, after the login raised the "tax" dot.</summary>
	static TaxManager Tax(GameRun run, int level)
	{
		run.Start();
		PlayerData.singleTon.playerId = "me";
		PlayerData.singleTon.playerLevel = level;
		PlayerData.singleTon.playerGem = 100;
		WarningManager.AddWarning("tax");
		// get_tax reports 500 of 2000 money, 30 of 100 energy, and a war tax of 800 with 2 uses
		// left.
		run.server.Reply("tollgate/get_tax/", "{\"money_tax\":\"500\",\"sp_tax\":\"30\",\"all_tax\":[\"2000\",\"100\"],\"force\":[\"800\",\"2\"]}");
		Application.LoadLevel("Menu");
		Engine.Frame();
		var tax = Engine.Spawn<TaxManager>();
		tax.taxGroup.SetActive(false);
		Engine.Frame();
		// Opening is gated at level 12. Below it the panel stays hidden and get_tax is never
		// requested.
		GameRun.Tap(Engine.Spawn<OpenTax>());
		Engine.RunUntil(() => false, 3);
		return tax;
	}

	[Fact]
	public void J44_TaxCollect()
	{
		using (var run = new GameRun())
		{
			var tax = Tax(run, 12);
			Assert.True(tax.taxGroup.activeSelf);
			Assert.Equal(new[] { "500", "/2000", "30", "/100" }, new[] { tax.taxCurLabel1.text, tax.taxMaxLabel1.text, tax.taxCurLabel2.text, tax.taxMaxLabel2.text });
			Assert.True(tax.canNolmalGroup.activeSelf);
			Assert.Equal("800", tax.warTaxLabel.text);
			Assert.Equal("今日还可以强征 [00ff00]2[-] 次", tax.warTaxTimeLabel.text);
			// The war tax is priced at 75 gems, and Timer's couldForceTax is set.
			Assert.Equal("强征战争税(花费75金条)", tax.warTaxInfoLabel.text);
			Assert.True(Timer.singleTon.couldForceTax);

			run.server.Reply("tollgate/tax/", "{\"money\":\"9500\",\"sp\":\"60\"}");
			tax.SendMessage("GetTax");
			Engine.RunUntil(() => false, 3);
			Assert.Equal("me", run.server.Last("tollgate/tax/").form["uid"]);
			// Collecting swaps to the cannot-collect group and clears the red dot. Money and
			// energy are taken from the reply as new totals.
			Assert.True(tax.cantNormalGroup.activeSelf);
			Assert.False(tax.canNolmalGroup.activeSelf);
			Assert.False(WarningManager.CheckWarning("tax"));
			Assert.Equal(9500, PlayerData.singleTon.playerMoney);
			Assert.Equal(60, PlayerData.singleTon.playerEnergy, 2);
		}
	}

	[Fact]
	public void BelowLevelTwelveTheLockPopupShowsAndNothingIsSent()
	{
		using (var run = new GameRun())
		{
			var tax = Tax(run, 11);
			Assert.Equal(LocLang.GetLocString("_LockedByLevel").Replace("{num}", "12"), GameRun.PopupText);
			Assert.False(tax.taxGroup.activeSelf);
			Assert.Null(run.server.Last("tollgate/get_tax/"));
		}
	}

	[Fact]
	public void AWarTaxSendsTheRemainingCountAndLowersItButNeedsTheGems()
	{
		using (var run = new GameRun())
		{
			var tax = Tax(run, 12);
			run.server.Reply("tollgate/force_tax/", "{\"gem\":\"25\"}");
			tax.SendMessage("GetWarTax");
			Engine.RunUntil(() => false, 3);
			// remain carries the count before this tax, and the label then drops to 1. The reply's
			// gem 25 replaces the 100, which matches the 75 cost.
			Assert.Equal("2", run.server.Last("tollgate/force_tax/").form["remain"]);
			Assert.Equal("今日还可以强征 [00ff00]1[-] 次", tax.warTaxTimeLabel.text);
			Assert.Equal(25, PlayerData.singleTon.playerGem);

			tax.SendMessage("GetWarTax");
			Engine.RunUntil(() => false, 3);
			// 25 gems is below 75, so the second try only shows the low-gem popup and sends no
			// second request.
			Assert.Equal(LocLang.GetLocString("Iap_GemLowInfo"), GameRun.PopupText);
			Assert.Single(run.server.Requests, r => r.path == "tollgate/force_tax");
		}
	}
}
