/*
 * Checks how parts are imported from a "parts" reply and how their values are read back. Import
 * loads the buff table and both part catalogs, queues the reply and sends it through
 * NetDatatransformer, so the import runs on the request path. The tests read a tank's props and
 * labels under a German culture and drop a part missing from the catalog. They also unlock
 * evolution buffs by level and step exp through a level table.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class J24EquipmentDataTests
{
	/// <summary>The config pull's part tables, then a reply with "parts" through the request path.</summary>
	static void Import(GameRun run, string parts, string pskill = "{}", string part = "{\"AV-M3LT\":{\"grade\":\"1\"}}")
	{
		RandomEquipManager.singleTon.IntiBuffData(JSON.ParseJSON(pskill));
		RandomEquipManager.singleTon.ImportNewAdvancedData(JSON.ParseJSON(part), JSON.ParseJSON("{\"QK-2-a\":{\"spd\":[\"0.1\",\"0.01\"]}}"));
		run.server.Reply("equip/parts/", "{\"parts\":{" + parts + "}}");
		NetDatatransformer.singleTon.StartCoroutine(NetDatatransformer.singleTon.SendData("equip/parts/", new WWWForm(), new NetDataHash(), false));
		Engine.Frame();
	}

	[Fact]
	public void J24_EquipmentData()
	{
		using (var run = new GameRun())
		{
			// German culture writes 1.5 as 1,5, so the "1200.0" label and the parsed values show
			// that parsing and formatting don't follow the current culture.
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			run.Start();
			Import(run, "\"11\":{\"id\":\"AV-M3LT\",\"lv\":\"3\",\"maxlv\":\"20\",\"exp\":\"30\",\"nextexp\":\"90\",\"hp\":\"1200\",\"dmg1\":\"40\",\"spd1\":\"2\",\"leading\":\"5\"}");

			var part = Assert.Single(PlayerData.singleTon.playerParts);
			Assert.True(part.isValid);
			Assert.Equal("11", part.webId);
			Assert.Equal(3, part.myLevel);
			Assert.Equal("25%", part.myExpRate);
			Assert.Equal(1200, part.GetProp("HP"));
			// Dps 20 is the damage of 40 divided by spd1 of 2.
			Assert.Equal(20, part.GetProp("Dps"));
			Assert.Equal(5, part.GetProp("BuildCost"));
			Assert.Equal("AV", part.GetPropStr("VehicleType"));
			Assert.Equal("[00ff00]M3 轻型坦克[-]", part.RefleshNguiColorName());
			Assert.Equal("生命  [00ff00]1200.0[-]", part.GetAPorpStrForPopupDisplay("HP"));

			var tiny = new EquipInstance();
			tiny.IntiDataFromWeb("12", RandomEquipManager.singleTon.equipLibrary["QK-2-a"] as Hashtable, true);
			Assert.Equal("2Engine", tiny.myBaseType.key);
			Assert.Equal(0.1f, tiny.GetProp("Speed_add"));
			Assert.Equal(0.01f, tiny.GetProp("Speed_add_levelAdd"));
		}
	}

	[Fact]
	public void APartNotInTheCatalogIsDropped()
	{
		using (var run = new GameRun())
		{
			run.Start();
			Import(run, "\"11\":{\"id\":\"XX-1\",\"lv\":\"1\"},\"12\":{\"id\":\"AV-M3LT\",\"lv\":\"1\"}");
			Assert.Equal("12", Assert.Single(PlayerData.singleTon.playerParts).webId);
		}
	}

	[Fact]
	public void AnEvolutionBuffUnlocksAtItsOwnLevelWhenAnEarlierOneIsUnknown()
	{
		using (var run = new GameRun())
		{
			run.Start();
			// sk1 names a buff absent from the table, so level 1 yields no buff and a greyed
			// description. Level 2 unlocks FinalDamageRes at 0.05.
			Import(run, "\"11\":{\"id\":\"AV-M3LT\",\"lv\":\"1\",\"elv\":\"1\"},\"12\":{\"id\":\"AV-M3LT\",\"lv\":\"1\",\"elv\":\"2\"}",
				"{\"FinalDamageRes\":\"0.05\"}", "{\"AV-M3LT\":{\"grade\":\"1\",\"maxelv\":\"2\",\"sk1\":\"Unknown\",\"sk2\":\"FinalDamageRes\"}}");
			Assert.Empty(PlayerData.singleTon.GetAEquip("11").GetEBuff());
			Assert.StartsWith("[888888]", Assert.Single(PlayerData.singleTon.GetAEquip("11").GetEBuffDisc(false)));
			Assert.Equal(0.05f, Assert.Single(PlayerData.singleTon.GetAEquip("12").GetEBuff()).amount);
		}
	}

	[Fact]
	public void LevelsTakeTheExpTableInTurnUpToTheCap()
	{
		int[] table = { 8, 20 };
		// Start at level 0 with 5 exp. Adding 10 gives 15: 8 is spent on level 1 and 7 remains.
		// Adding 100 gives 105, which passes both entries (105 - 8 - 20 = 77 over), so the level
		// stops at 2 with exp 0. A cap of 1 stops at level 1 with exp 0.
		Assert.Equal(new Vector2(1, 7), GlobalFormulaForEquipSystem.AddExpToLevelUp(new Vector2(0, 5), 10, table));
		Assert.Equal(new Vector2(2, 0), GlobalFormulaForEquipSystem.AddExpToLevelUp(new Vector2(0, 5), 100, table));
		Assert.Equal(new Vector2(1, 0), GlobalFormulaForEquipSystem.AddExpToLevelUp(new Vector2(0, 5), 10, table, 1));
	}
}
