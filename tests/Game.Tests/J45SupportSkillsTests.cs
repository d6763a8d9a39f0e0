/*
 * Tests support skill upgrades, clearing the research cooldown, and slots bought with gems.
 * SkillScreen replaces the running SupportManager with one built from a prefab holding a single
 * skill s0 and two slots. It loads that skill's table and level 1 from JSON, then opens the
 * SkillManager scene with one rate-showing card and a cooldown label. The static cooldown and
 * clear-price fields are set before the scene reads them.
 */
using UnityEngine;
using Xunit;

public class J45SupportSkillsTests
{
	/// <summary>
	/// The start with its skill manager as the scene's inspector holds it (one skill "s0", two slots: one opening at
	/// level 1, one bought for 50 gems), the config's skill table and the login's skills; then the "SkillManager" scene
	/// with card 0 showing rates.
	/// </summary>
	static DisplayingSkill SkillScreen(GameRun run)
	{
		run.Start();
		PlayerData.singleTon.playerId = "me";
		PlayerData.singleTon.playerLevel = 5;
		PlayerData.singleTon.playerMoney = 5000;
		PlayerData.singleTon.playerGem = 100;
		var skills = Engine.Prefab<SupportManager>();
		skills.supportDatas = new[] { new SupportData { key = "s0" } };
		skills.supportLevel = new int[1];
		skills.supportLevelMax = new int[1];
		skills.supportSpriteName = new[] { "Skill0" };
		skills.supportCD = new double[1];
		skills.supportSlotEquipArray = new[] { -1, -1 };
		skills.supportSlotUnlockArray = new int[2];
		// Slot 0 opens at level 1. Slot 1 has no level (-1) and can only be bought for 50 gems.
		skills.supportSlotUnlockLevel = new[] { 1, -1 };
		skills.supportSlotForceUnlockCost = new[] { 0, 50 };
		skills.supportSlotCanUse = new bool[2];
		// The manager created at start is destroyed immediately before the configured copy is
		// instantiated. The calls below go through SupportManager.singleTon.
		Object.DestroyImmediate(SupportManager.singleTon.gameObject);
		Object.Instantiate(skills);
		SupportManager.cantUpgradeCd = 0;
		SupportManager.cleanCdPrice = 10;
		// The s0 table allows up to level 5, with power base 0.1 and 0.05 per step, cost_mul 1000
		// and upcd_mul 600.
		SupportManager.singleTon.IntiFromWeb(JSON.ParseJSON("{\"s0\":{\"maxlv\":\"5\",\"pow_base\":\"0.1\",\"pow_mul\":\"0.05\",\"pow_lv\":\"1\",\"upcd_mul\":\"600\",\"upcd_lv\":\"0\",\"cost_mul\":\"1000\",\"cost_lv\":\"0\",\"cd\":\"60\"}}"));
		SupportManager.singleTon.ImportDataFromWeb(JSON.ParseJSON("{\"s0\":{\"level\":\"1\"}}"));

		NGUITapAndGoToAnotherScene.sceneKeyCode = "Skill_Active";
		Application.LoadLevel("SkillManager");
		Engine.Frame();
		var card = Engine.Spawn<DisplayingSkill>();
		card.displayRate = true;
		card.myUpgradeButton.AddComponent<BoxCollider>();
		card.myCdButton.AddComponent<BoxCollider>();
		var screen = Engine.Spawn<SupportUIManager>(false);
		screen.displayingSkillSpt = new[] { card };
		screen.gameObject.SetActive(true);
		Engine.Spawn<SupportCdDisplayer>();
		Engine.Frame();
		return card;
	}

	[Fact]
	public void J45_SkillUpgrade()
	{
		using (var run = new GameRun())
		{
			var card = SkillScreen(run);
			// At level 1 the card shows 20% rising to 25%, one 0.05 step. Cost 2000 and 00:20:00
			// (1200 s) are twice cost_mul and twice upcd_mul.
			Assert.Equal(LocLang.GetLocString("Skill_Name0") + " " + LocLang.GetLocString("Skill_Level") + "1/5", card.mySkillNameLabel.text);
			Assert.Equal(LocLang.GetLocString("Skill_PowerInfo0") + "\n20% [00ff00]→ 25%[-]", card.mySkillInfoLabel.text);
			Assert.Equal(LocLang.GetLocString("Skill_Cost") + "\n2000", card.mySkillCostLabel.text);
			Assert.Equal(LocLang.GetLocString("Skill_Time") + "\n00:20:00", card.mySkillTimeLabel.text);

			run.server.Reply("skill/upgrade/", "{\"upcd\":\"1200\",\"money\":\"3000\"}");
			var upgrade = Engine.Spawn<UpgradeSkill>();
			// The upgrade button gets one frame before it is tapped.
			Engine.Frame();
			GameRun.Tap(upgrade);
			// The reply's upcd 1200 and money 3000 are applied as totals. The level rises to 2 and
			// the cooldown label turns red.
			Assert.True(Engine.RunUntil(() => card.mySkillNameLabel.text.EndsWith("2/5"), 10));
			Assert.Equal("s0", run.server.Last("skill/upgrade/").form["skill_id"]);
			Assert.Equal(2, SupportManager.singleTon.supportLevel[0]);
			Assert.Equal(1200, SupportManager.singleTon.researchCd, 0);
			Assert.Equal(3000, PlayerData.singleTon.playerMoney);
			Assert.Equal(Color.red, Object.FindObjectOfType<SupportCdDisplayer>().myLabel.color);

			// A second upgrade during the cooldown sends nothing and offers clearing it for
			// cleanCdPrice 10. Accepting sends clear_upcd and sets researchCd to 0.
			GameRun.Tap(upgrade);
			Engine.RunUntil(() => false, 3);
			Assert.Equal(LocLang.GetLocString("Skill_UpgardeCd"), GameRun.PopupText);
			Assert.Single(run.server.Requests, r => r.path == "skill/upgrade");
			PopupManager.singleTon.ButtonTap(LocLang.GetLocString("Skill_CleanCd"));
			Engine.RunUntil(() => false, 3);
			Assert.Equal(LocLang.GetLocString("Skill_AskCoolDownResearch").Replace("{amount}", "10"), GameRun.PopupText);
			PopupManager.singleTon.ButtonTap(LocLang.GetLocString("_Yes"));
			Engine.RunUntil(() => false, 3);
			Assert.NotNull(run.server.Last("skill/clear_upcd/"));
			Assert.Equal(0, SupportManager.singleTon.researchCd);
		}
	}

	[Fact]
	public void TooLittleMoneySendsNothing()
	{
		using (var run = new GameRun())
		{
			SkillScreen(run);
			// 1999 is one below the 2000 upgrade cost, so only the low-money popup shows.
			PlayerData.singleTon.playerMoney = 1999;
			GameRun.Tap(Engine.Spawn<UpgradeSkill>());
			Engine.RunUntil(() => false, 3);
			Assert.Equal(LocLang.GetLocString("Iap_MoneyLowInfo"), GameRun.PopupText);
			Assert.Null(run.server.Last("skill/upgrade/"));
		}
	}

	[Fact]
	public void ASlotBoughtWithGemsOpensOnlyWithEnoughGemsAndIsNotSent()
	{
		using (var run = new GameRun())
		{
			SkillScreen(run);
			var slot = Engine.Spawn<EquipingSlot>();
			slot.myIndex = 1;
			// 49 gems is one short of the 50 in the prompt. After "是" the low-gem popup shows and
			// the slot stays closed.
			PlayerData.singleTon.playerGem = 49;
			GameRun.Tap(slot);
			Assert.Equal("你想花费50金条解锁这个技能槽吗?", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("是");
			Engine.RunUntil(() => false, 3);
			Assert.Equal(LocLang.GetLocString("Iap_GemLowInfo"), GameRun.PopupText);
			Assert.False(SupportManager.singleTon.supportSlotCanUse[1]);
			PopupManager.singleTon.ButtonTap(LocLang.GetLocString("_No"));

			// With 50 gems the slot opens locally. Comparing the request count shows that nothing
			// is sent.
			int requests = run.server.Requests.Count;
			PlayerData.singleTon.playerGem = 50;
			GameRun.Tap(slot);
			PopupManager.singleTon.ButtonTap("是");
			Engine.RunUntil(() => false, 3);
			Assert.True(SupportManager.singleTon.supportSlotCanUse[1]);
			Assert.Equal(requests, run.server.Requests.Count);
		}
	}
}
