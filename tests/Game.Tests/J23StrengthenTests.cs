/*
 * Exercises the strengthen overlay: upgrading a tank with material parts, upgrading an equip part,
 * refusing material past the exp cap or an unpayable price, and evolving a tank. Overlay imports a
 * one-tank, one-equip catalog and the player's parts. It then fills each public array field of the
 * manager with 15 blank objects by reflection and supplies the row prefabs. Tap opens a mode by
 * sending a message from a new target row holding the part. Server replies are queued before the
 * message that sends each request.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class J23StrengthenTests
{
	/// <summary>
	/// Exp 30 with 90 to the next level shows as 25%, which is 30 out of 30 + 90.
	/// </summary>
	const string Target = "\"7\":{\"id\":\"AV-M3LT\",\"lv\":\"3\",\"maxlv\":\"20\",\"exp\":\"30\",\"nextexp\":\"90\"}";
	/// <summary>
	/// Two identical materials with upprice 100 each, so picking both costs 200.
	/// </summary>
	const string Material = "\"8\":{\"id\":\"AV-M3LT\",\"lv\":\"1\",\"disexp\":\"50\",\"upprice\":\"100\"},\"9\":{\"id\":\"AV-M3LT\",\"lv\":\"1\",\"disexp\":\"50\",\"upprice\":\"100\"}";
	const string Upgraded = "{\"id\":\"AV-M3LT\",\"lv\":\"4\",\"maxlv\":\"20\",\"exp\":\"0\",\"nextexp\":\"100\"}";

	/// <summary>
	/// The catalog and the player's parts, then the kept strengthen overlay: every slot array its inspector holds gets
	/// blank objects, its material rows are prefabs, and its upgrade animation has its clip holder and light.
	/// </summary>
	static StrengthenManager Overlay(string parts, int level = 20)
	{
		RandomEquipManager.singleTon.ImportNewAdvancedData(JSON.ParseJSON("{\"AV-M3LT\":{\"grade\":\"1\",\"maxelv\":\"2\"}}"), JSON.ParseJSON("{\"QK-2-a\":{\"grade\":\"1\"}}"));
		PlayerData.singleTon.playerParts = RandomEquipManager.ImportEquips(JSON.ParseJSON("{" + parts + "}"));
		PlayerData.singleTon.playerLevel = level;
		PlayerData.singleTon.playerMoney = 1000;
		Engine.Spawn<GenricIcon>();
		Engine.Spawn<MechArm>();
		var anim = Engine.Spawn<UpgradeAnimListener>();
		anim.gameObject.AddComponent<Animation>();
		anim.lightObject.AddComponent<MeshRenderer>();
		var manager = Engine.Spawn<StrengthenManager>();
		// GetFields() without binding flags visits only public fields.
		foreach (var field in typeof(StrengthenManager).GetFields().Where(f => f.FieldType.IsArray))
		{
			var type = field.FieldType.GetElementType();
			var slots = Array.CreateInstance(type, 15);
			for (int i = 0; i < slots.Length; i++)
			{
				var slot = new GameObject(field.Name + i);
				slot.transform.parent = manager.transform;
				// The element type decides what is stored: the GameObject itself, its Transform,
				// or a new component of that type added to it.
				slots.SetValue(type == typeof(GameObject) ? slot : type == typeof(Transform) ? slot.transform : (object)slot.AddComponent(type), i);
			}
			field.SetValue(manager, slots);
		}
		var row = Engine.Prefab<StrengthenPartDisplayer>();
		row.myTF = row.transform;
		row.btnBg = new[] { new GameObject("unselected"), new GameObject("selected") };
		row.btnBg[0].transform.parent = row.btnBg[1].transform.parent = row.transform;
		manager.upgradeDisassemblePrefab = row;
		manager.upgradeResultPrefab = Engine.Prefab<StrengthenResultDisplayer>();
		manager.upgradeResultPrefab.myTF = manager.upgradeResultPrefab.transform;
		Engine.Frame();
		return manager;
	}

	/// <summary>A row of the upgrade target list holding the part.</summary>
	static void Tap(string message, string id)
	{
		// A new row is spawned on each call, and only its equip is set before the message.
		var row = Engine.Spawn<UpgradeTargetDisplayer>();
		row.myTF = row.transform;
		row.myEquip = PlayerData.singleTon.GetAEquip(id);
		row.SendMessage(message);
	}

	static StrengthenPartDisplayer[] Rows(StrengthenManager manager)
	{
		return manager.upgradeDisassembleRoot.GetComponentsInChildren<StrengthenPartDisplayer>();
	}

	[Fact]
	public void J23_Strengthen()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var manager = Overlay(Target + "," + Material);
			var target = PlayerData.singleTon.GetAEquip("7");
			Tap("ToUpgrade", "7");
			Engine.RunUntil(() => manager.myRoot.activeSelf, 100);
			Assert.True(manager.RootGroups[0].activeSelf && !manager.RootGroups[1].activeSelf);
			Assert.Equal("[00ff00]M3 轻型坦克[-]", manager.equipInfos[0].text);
			Assert.EndsWith("3", manager.equipInfos[1].text);
			Assert.Equal("25%", manager.equipInfos[2].text);

			manager.SendMessage("StartUpgradDisassemble");
			Engine.RunUntil(() => Rows(manager).Length == 2, 100);
			GameRun.Tap(Rows(manager).First(r => r.myEquip.webId == "8"));
			GameRun.Tap(Rows(manager).First(r => r.myEquip.webId == "9"));
			run.server.Reply("equip/upgrade/preview/", "{\"part\":" + Upgraded + "}");
			manager.SendMessage("BackFromUpgradeDissamblySelect");
			// The preview reply raises level 3 to 4, shown as +1, and the two materials' prices
			// sum to 200.
			Engine.RunUntil(() => manager.equipUpgradeInfos[2].text == "+1", 100);
			Assert.EndsWith("200", manager.equipUpgradeInfos[13].text);

			run.server.Reply("equip/upgrade/", "{\"part\":" + Upgraded + ",\"money\":\"800\"}");
			manager.SendMessage("ConfirmDis");
			// The reply's money of 800 replaces the 1000, and the consumed materials 8 and 9 leave
			// the part list.
			Engine.RunUntil(() => target.myLevel == 4, 100);
			var form = run.server.Last("equip/upgrade/").form;
			Assert.Equal("7", form["des_id"]);
			Assert.Equal("8,9", form["dis_part_list"]);
			Assert.Equal(new[] { "7" }, PlayerData.singleTon.playerParts.Select(p => p.webId));
			Assert.Equal(800, PlayerData.singleTon.playerMoney);
		}
	}

	[Fact]
	public void AnEquipUpgradeSendsItsIdUntilItReachesThePlayersLevel()
	{
		using (var run = new GameRun())
		{
			run.Start();
			// Player level 4 with the equip at level 3 allows one upgrade, after which the equip's
			// level equals the player's.
			var manager = Overlay("\"10\":{\"id\":\"QK-2-a\",\"lv\":\"3\",\"maxlv\":\"20\",\"upprice\":\"100\"}", 4);
			Tap("ToUpgrade", "10");
			Engine.RunUntil(() => manager.myRoot.activeSelf, 100);
			Assert.True(manager.RootGroups[1].activeSelf);
			Assert.EndsWith("$ 100", manager.equipNeedMoney.text);

			run.server.Reply("equip/teqp/upgrade/", "{\"teqp\":{\"id\":\"QK-2-a\",\"lv\":\"4\",\"maxlv\":\"20\"},\"money\":\"900\"}");
			manager.SendMessage("ConfirmUpgradeEquip");
			Engine.RunUntil(() => PlayerData.singleTon.GetAEquip("10").myLevel == 4, 100);
			Assert.Equal("10", run.server.Last("equip/teqp/upgrade/").form["tpkg_id"]);
			Assert.Equal(900, PlayerData.singleTon.playerMoney);

			// The second confirm is refused at the level cap, so exactly one upgrade request
			// exists.
			manager.SendMessage("ConfirmUpgradeEquip");
			Engine.RunUntil(() => false, 10);
			Assert.Equal("已达到等级上限。", GameRun.PopupText);
			Assert.Single(run.server.Requests, r => r.path == "equip/teqp/upgrade");
		}
	}

	[Fact]
	public void MaterialPastTheExpCapIsNotPickedAndTooLittleMoneySendsNothing()
	{
		using (var run = new GameRun())
		{
			run.Start();
			// Each material now gives 400 exp at a price of 600, with the player at level 4. The
			// first pick is expected to reach the cap, so the second tap is refused and only one
			// material stays picked.
			var manager = Overlay(Target + "," + Material.Replace("\"disexp\":\"50\",\"upprice\":\"100\"}", "\"disexp\":\"400\",\"upprice\":\"600\"}"), 4);
			Tap("ToUpgrade", "7");
			Engine.RunUntil(() => manager.myRoot.activeSelf, 100);
			manager.SendMessage("StartUpgradDisassemble");
			Engine.RunUntil(() => Rows(manager).Length == 2, 100);
			GameRun.Tap(Rows(manager)[0]);
			GameRun.Tap(Rows(manager)[1]);
			Engine.RunUntil(() => false, 10);
			Assert.Equal("所选材料经验已足够升到上限。", GameRun.PopupText);
			Assert.Single(manager.disassembleParts);

			PopupManager.singleTon.ButtonTap("");
			// 500 money is below the 600 that the one picked material costs, so no upgrade request
			// is sent.
			PlayerData.singleTon.playerMoney = 500;
			manager.SendMessage("ConfirmDis");
			Engine.RunUntil(() => false, 10);
			Assert.Equal(LocLang.GetLocString("Iap_MoneyLowInfo"), GameRun.PopupText);
			Assert.Null(run.server.Last("equip/upgrade/"));
		}
	}

	[Fact]
	public void EvolvingATankShowsItsCostAndTakesTheMaterialTank()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var manager = Overlay(Target + "," + Material);
			// Three EVO_1 items cover the two that the evolution preview asks for.
			ItemManager.singleTon.myItemDic["EVO_1"] = new ConsumeItem { key = "EVO_1", count = 3 };
			run.server.Reply("equip/evolution/preview/", "{\"cost\":\"500\",\"stuff\":{\"EVO_1\":\"2\"},\"part\":" + Upgraded + "}");
			Tap("ToEvolution", "7");
			Engine.RunUntil(() => manager.upgradeNeedMoney.text.EndsWith("500"), 100);
			Assert.True(manager.RootGroups[3].activeSelf);

			// The reply's dis_ids removes part 8 only, so 7 and 9 remain, and part 7 takes
			// evolution level 1.
			run.server.Reply("equip/evolution/", "{\"part\":{\"id\":\"AV-M3LT\",\"lv\":\"3\",\"maxlv\":\"20\",\"elv\":\"1\"},\"dis_ids\":[\"8\"]}");
			manager.SendMessage("ConfirmEvolveTank");
			Engine.RunUntil(() => run.server.Last("equip/evolution/") != null, 100);
			Engine.RunUntil(() => false, 5);
			Assert.Equal("7", run.server.Last("equip/evolution/").form["des_id"]);
			Assert.Equal(1, PlayerData.singleTon.GetAEquip("7").evolutionLevel);
			Assert.Equal(new[] { "7", "9" }, PlayerData.singleTon.playerParts.Select(p => p.webId).OrderBy(id => id));
		}
	}
}
