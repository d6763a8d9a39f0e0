/*
 * Builds the unit assembly scene by hand, after importing a part catalog, paint colors, slot
 * unlocks and the player's parts and units. It wires the unit select manager's 12 slots and the
 * assembly manager's 6 part slots to spawned objects. The tests open unit 0's panel through its
 * select button, then swap and one-click equip parts, unequip and dismount, replace the chassis
 * and apply paint. Each test checks the form a request sends and how parts move between the free
 * list and the units. Parts a unit holds are left out of playerParts on import, and detached parts
 * return to it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J21UnitAssemblyTests
{
	const string Chassis = "{\"AV-M3LT\":{\"grade\":\"1\"},\"AV-M4\":{\"grade\":\"2\"}}";
	const string Tiny = "{\"QK-2-a\":{\"spd\":[\"0.1\",\"0.01\"]},\"QK-2-b\":{\"hp\":[\"0.1\",\"0.01\"]}}";
	/// <summary>
	/// This chassis is unit 0's body. Its hp 1200 is the base of the life labels, and its leading 5
	/// comes off the 20 industry points.
	/// </summary>
	const string M3 = "{\"id\":\"AV-M3LT\",\"lv\":\"3\",\"maxlv\":\"20\",\"hp\":\"1200\",\"dmg1\":\"40\",\"spd1\":\"2\",\"leading\":\"5\"}";

	/// <summary>
	/// The config and login input (catalog, paint, slot unlocks, IP, parts and units as login imports them), then the
	/// "UnitAssembly" scene: the select manager with its 12 slots and the assembly manager with its 6 part slots.
	/// </summary>
	static UnityAssemblyManager Scene(string parts, string tanks)
	{
		RandomEquipManager.singleTon.ImportNewAdvancedData(JSON.ParseJSON(Chassis), JSON.ParseJSON(Tiny));
		PlayerData.singleTon.IntiColors(JSON.ParseJSON("{\"c1\":{\"clr\":\"1,1,1,1\",\"vip\":\"0\",\"price\":\"0\"},\"c2\":{\"clr\":\"1,0,0,1\",\"vip\":\"0\",\"price\":\"100\"}}"));
		UnitSelectManager.IntiPosUnlockLevel("1,1,1,1,1,1,1,1,1,1,1,1");
		PlayerData.singleTon.playerIpFromNet = 20;
		PlayerData.singleTon.playerLevel = 20;
		PlayerData.singleTon.playerParts = RandomEquipManager.ImportEquips(JSON.ParseJSON("{" + parts + "}"));
		// Units are imported against the parts already in playerParts, 12 slots wide, so the parts
		// they name are drawn out of that list.
		PlayerData.singleTon.playerUnits = PlayerData.ImportUnits(JSON.ParseJSON(tanks), PlayerData.singleTon.playerParts, 12);
		Application.LoadLevel("UnitAssembly");
		Engine.Frame();

		Engine.Spawn<GenricIcon>();
		var select = Engine.Spawn<UnitSelectManager>();
		select.unitBasePrefab = Engine.Prefab<Unit>();
		select.displayUnit = new Unit[12];
		select.displayPosition = Enumerable.Range(0, 12).Select(i => new GameObject("pos" + i).transform).ToArray();
		// Each close button carries its slot index, which the dismount taps in the tests rely on.
		select.closeButton = Enumerable.Range(0, 12).Select(i => { var b = Engine.Spawn<UnitDisButton>(); b.myIndex = i; return b.gameObject; }).ToArray();
		select.battlePowerMetors = Enumerable.Range(0, 12).Select(i => { var m = Engine.Spawn<BattlePowerMetor>(); m.colorArray = new Color[7]; return m; }).ToArray();
		select.buttons = Enumerable.Range(0, 12).Select(i => { var b = Engine.Spawn<UnitSelectButton>(); b.myIndex = i; b.bgTextures = new Texture[6]; return b; }).ToArray();

		Engine.Spawn<UnitTagDisplayer>();
		var assembly = Engine.Spawn<UnityAssemblyManager>();
		assembly.unitBasePrefab = select.unitBasePrefab;
		assembly.unitAssemblyRoot.SetActive(false);
		assembly.unitChangePartRoot.SetActive(false);
		// Six part kinds in slot order: slot 0 is the chassis, and slot 2 is the engine slot the
		// tests swap.
		assembly.equipCompatibleTypeArray = new[] { "Chassic", "1Shell", "2Engine", "3Armor", "4Radio", "Driver" };
		var row = Engine.Prefab<NewSelectablePartDisplayer>();
		row.myTF = row.transform;
		row.infoLabel = Enumerable.Range(0, 4).Select(i => Engine.Spawn<UILabel>()).ToArray();
		assembly.selectablePartPrefab = row;
		assembly.uitPropDisplayer = Enumerable.Range(0, 8).Select(i => Engine.Spawn<UILabel>()).ToArray();
		assembly.equipingPartDisplayers = Enumerable.Range(0, 6).Select(i =>
		{
			var slot = Engine.Spawn<EquipingPartDisplayer>();
			slot.myIndex = i;
			slot.myIcon = GenricIcon.IntiAnIcon(slot.transform);
			slot.namelabelFixer = slot.nameLabel.gameObject.AddComponent<AutoSinkFixer>();
			return slot;
		}).ToArray();
		Engine.Frame();
		return assembly;
	}

	static NewSelectablePartDisplayer[] Rows(UnityAssemblyManager assembly)
	{
		return assembly.selectablePartRoot.GetComponentsInChildren<NewSelectablePartDisplayer>();
	}

	[Fact]
	public void J21_UnitAssembly()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var assembly = Scene("\"11\":" + M3 + ",\"12\":{\"id\":\"QK-2-a\",\"lv\":\"1\"},\"13\":{\"id\":\"QK-2-b\",\"lv\":\"2\"}",
				"{\"0\":{\"c\":\"11\",\"2\":\"12\",\"coat\":\"c1\"}}");
			// Parts 11 and 12 sit on unit 0, which leaves only 13 free.
			Assert.Equal(new[] { "13" }, PlayerData.singleTon.playerParts.Select(p => p.webId));

			GameRun.Tap(UnitSelectManager.singleTon.buttons[0]);
			Engine.RunUntil(() => assembly.unitAssemblyRoot.activeSelf, 100);
			Assert.True(assembly.unitAssemblyRoot.activeSelf);
			Assert.Equal("[00ff00]M3 轻型坦克[-]", assembly.equipingPartDisplayers[0].nameLabel.text);
			Assert.Equal("等级  [00ff00]3", assembly.equipingPartDisplayers[0].levelLabel.text);
			Assert.Equal("生命  [00ff00]1200.0[-]", assembly.uitPropDisplayer[1].text);

			GameRun.Tap(assembly.equipingPartDisplayers[2]);
			Engine.RunUntil(() => Rows(assembly).Length > 0, 100);
			Assert.Equal("13", Assert.Single(Rows(assembly)).myEquip.webId);
			// 20 industry points less the chassis leading of 5.
			Assert.Equal(20 - 5, assembly.ipLeft);

			// Swapping into slot 2 sends the tank and the new part, and returns the old part 12 to
			// the free list. The expected life rises from 1200 to 1320, a tenth more.
			GameRun.Tap(Rows(assembly)[0]);
			Engine.RunUntil(() => run.server.Last("equip/teqp/setup/") != null, 100);
			var form = run.server.Last("equip/teqp/setup/").form;
			Assert.Equal("0", form["tank_id"]);
			Assert.Equal("13", form["tpkg_id"]);
			Assert.Equal(new[] { "12" }, PlayerData.singleTon.playerParts.Select(p => p.webId));
			Assert.Equal("13", PlayerData.singleTon.playerUnits[0].myParts[2].webId);
			Assert.Equal("生命  [00ff00]1320.0[-]", assembly.uitPropDisplayer[1].text);

			// The one-click reply maps slot 2 to part 12, so 12 goes back on the unit and 13
			// returns to the free list.
			run.server.Reply("equip/teqp/onekey_setup/", "{\"2\":\"12\"}");
			assembly.StartCoroutine(assembly.OneClickEquip());
			Engine.RunUntil(() => PlayerData.singleTon.playerUnits[0].myParts[2].webId == "12", 100);
			Assert.Equal("12", PlayerData.singleTon.playerUnits[0].myParts[2].webId);
			Assert.Equal(new[] { "13" }, PlayerData.singleTon.playerParts.Select(p => p.webId));
		}
	}

	/// <summary>
	/// Same scene as Scene, with unit 0's assembly panel already open.
	/// </summary>
	static UnityAssemblyManager Open(string parts, string tanks)
	{
		var assembly = Scene(parts, tanks);
		GameRun.Tap(UnitSelectManager.singleTon.buttons[0]);
		Engine.RunUntil(() => assembly.unitAssemblyRoot.activeSelf, 100);
		return assembly;
	}

	[Fact]
	public void UnequippingOrDismountingReturnsThePartsButTheLastUnitStays()
	{
		using (var run = new GameRun())
		{
			run.Start();
			Open("\"11\":" + M3 + ",\"12\":{\"id\":\"QK-2-a\",\"lv\":\"1\"},\"14\":{\"id\":\"AV-M4\",\"lv\":\"1\"}",
				"{\"0\":{\"c\":\"11\",\"2\":\"12\"},\"1\":{\"c\":\"14\"}}");
			// An UnequipPart for slot 2 takes part 12 off unit 0, and the request names the part
			// by its id.
			var unequip = Engine.Spawn<UnequipPart>();
			unequip.myIndex = 2;
			GameRun.Tap(unequip);
			Engine.RunUntil(() => run.server.Last("equip/teqp/unsetup/") != null, 100);
			Assert.Equal("12", run.server.Last("equip/teqp/unsetup/").form["tpkg_id"]);
			Assert.Null(PlayerData.singleTon.playerUnits[0].myParts[2]);

			var select = UnitSelectManager.singleTon;
			GameRun.Tap(select.closeButton[1].GetComponent<UnitDisButton>());
			Engine.RunUntil(() => !select.closeButton[1].activeSelf, 100);
			Assert.Equal("1", run.server.Last("equip/dismount/").form["tank_id"]);
			Assert.False(PlayerData.singleTon.playerUnits[1].isValid);
			Assert.Equal(new[] { "12", "14" }, PlayerData.singleTon.playerParts.Select(p => p.webId));

			// Unit 0 is now the only valid unit, so its dismount is refused. The last dismount
			// request still names tank 1, and unit 0 stays valid.
			GameRun.Tap(select.closeButton[0].GetComponent<UnitDisButton>());
			Engine.RunUntil(() => false, 20);
			Assert.Equal("指挥官,您至少需要有一个作战单位参战。", GameRun.PopupText);
			Assert.Equal("1", run.server.Last("equip/dismount/").form["tank_id"]);
			Assert.True(PlayerData.singleTon.playerUnits[0].isValid);
		}
	}

	[Fact]
	public void AChassisOverTheIpLeftIsRefusedAndOneWithinIsAssembled()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var assembly = Open("\"11\":" + M3 + ",\"14\":{\"id\":\"AV-M4\",\"lv\":\"1\",\"leading\":\"30\"},\"15\":{\"id\":\"AV-M4\",\"lv\":\"1\",\"leading\":\"10\"}",
				"{\"0\":{\"c\":\"11\",\"coat\":\"c1\"}}");
			GameRun.Tap(assembly.equipingPartDisplayers[0]);
			Engine.RunUntil(() => Rows(assembly).Length == 2, 100);
			// When the chassis itself is replaced, the current chassis' leading 5 is added back: 5
			// + 20 - 5 leaves 20. Chassis 14, needing 30, is refused, and 15, needing 10, fits.
			Assert.Equal(5 + 20 - 5, assembly.ipLeft);
			GameRun.Tap(Rows(assembly).First(row => row.myEquip.webId == "14"));
			Engine.RunUntil(() => false, 20);
			Assert.Equal("统率力不足", GameRun.PopupText);
			Assert.Null(run.server.Last("equip/assemble/"));

			GameRun.Tap(Rows(assembly).First(row => row.myEquip.webId == "15"));
			Engine.RunUntil(() => run.server.Last("equip/assemble/") != null, 100);
			var form = run.server.Last("equip/assemble/").form;
			// pkg_id lists the six slots in order: the new chassis, then five empty slots, since
			// the unit held no other parts.
			Assert.Equal("15,,,,,", form["pkg_id"]);
			Assert.Equal("c1", form["coat_id"]);
			// Chassis 15 leaves the free list, and the old chassis 11 is appended after 14.
			Assert.Equal(new[] { "14", "11" }, PlayerData.singleTon.playerParts.Select(p => p.webId));
		}
	}

	[Fact]
	public void PaintTheMoneyCannotPayOrTheServerRefusesIsNotApplied()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var assembly = Open("\"11\":" + M3, "{\"0\":{\"c\":\"11\",\"coat\":\"c1\"}}");
			var picker = Engine.Spawn<ColorPicker>();
			picker.myKey = "c2";
			Engine.Frame();
			GameRun.Tap(picker);
			// Money is set after the picker tap and before ApplyColor, so the price check for c2
			// (100) sees 50.
			PlayerData.singleTon.playerMoney = 50;
			assembly.SendMessage("ApplyColor");
			Engine.RunUntil(() => false, 20);
			Assert.Equal(LocLang.GetLocString("Iap_MoneyLowInfo"), GameRun.PopupText);
			Assert.Null(run.server.Last("equip/set_coat/"));

			PopupManager.singleTon.ButtonTap("");
			PlayerData.singleTon.playerMoney = 500;
			// Now the money suffices, so the request goes out, but the server's refusal keeps the
			// unit's color at c1.
			run.server.Reply("equip/set_coat/", "{\"rc\":\"MoneyNotEnough\"}");
			assembly.SendMessage("ApplyColor");
			Engine.RunUntil(() => run.server.Last("equip/set_coat/") != null, 100);
			Assert.Equal("c2", run.server.Last("equip/set_coat/").form["coat_id"]);
			Assert.Equal("c1", PlayerData.singleTon.playerUnits[0].GetColorMask().key);
		}
	}
}
