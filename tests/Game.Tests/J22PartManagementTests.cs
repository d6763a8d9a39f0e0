/*
 * Builds the part management scene with a chosen sub-screen key, then exercises selling and shard
 * exchange. Scene imports the catalog and creates a shard slot for each catalog entry with a
 * positive shard need. It then imports the player's parts with 1000 money, sets the scene key and
 * loads the scene before wiring the manager's row prefabs. The tests select sell rows and check
 * the total and the sell request, and they put a rare part through a confirmation popup first.
 * They also combine shards either outright or with universal shards.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class J22PartManagementTests
{
	/// <summary>
	/// The catalog (with the shard slots the config pull builds), the player's parts, then the "PartManagement" scene
	/// opened with a scene key, its manager holding the row prefabs it instantiates.
	/// </summary>
	static PartManagementManager Scene(string key, string parts, string catalog = "{\"AV-M3LT\":{\"grade\":\"1\",\"need\":\"10\"},\"AV-T9\":{\"grade\":\"4\"}}")
	{
		RandomEquipManager.singleTon.ImportNewAdvancedData(JSON.ParseJSON(catalog), new Hashtable());
		// Only entries with a shard need get a slot, both in the list and in the keyed dictionary,
		// so AV-T9 in the default catalog gets none.
		foreach (var data in RandomEquipManager.singleTon.newAdvanceDatas.Where(data => data.shardNeed > 0))
		{
			var slot = new ShardSlot();
			slot.Inti(data);
			PlayerData.singleTon.partShards.Add(slot);
			PlayerData.singleTon.partShardsDic[data.key] = slot;
		}
		PlayerData.singleTon.playerParts = RandomEquipManager.ImportEquips(JSON.ParseJSON("{" + parts + "}"));
		PlayerData.singleTon.playerMoney = 1000;
		PlayerData.singleTon.playerBackPackExtend = new[] { 60, 80, 20 };
		NGUITapAndGoToAnotherScene.sceneKeyCode = key;
		Application.LoadLevel("PartManagement");
		Engine.Frame();

		Engine.Spawn<WarehouseCountDisplayer>();
		var manager = Engine.Spawn<PartManagementManager>();
		manager.shardIcon = new[] { new GameObject("chassis"), new GameObject("part"), new GameObject("driver") };
		var sellRow = Engine.Prefab<SellPartDisplayer>();
		sellRow.myTF = sellRow.transform;
		sellRow.bg.spriteName = "newButton_part";
		sellRow.btnBg = new[] { new GameObject("unselected"), new GameObject("selected") };
		manager.SellPartPrefab = sellRow;
		var shardRow = Engine.Prefab<ExchangeShardDisplayer>();
		shardRow.myTF = shardRow.transform;
		shardRow.gameObject.AddComponent<BoxCollider>();
		manager.exchangeRootPrefab = shardRow;
		Engine.Frame();
		return manager;
	}

	static T[] Rows<T>(Transform root) where T : Component { return root.GetComponentsInChildren<T>(); }

	static SellPartDisplayer Row(PartManagementManager manager, string id)
	{
		return Rows<SellPartDisplayer>(manager.sellPartRoot).First(row => row.myEquip.webId == id);
	}

	[Fact]
	public void J22_PartManagement()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var manager = Scene("Factory_Sell{st}0", "\"11\":{\"id\":\"AV-M3LT\",\"lv\":\"1\",\"price\":\"100\"},\"12\":{\"id\":\"AV-M3LT\",\"lv\":\"2\",\"price\":\"250\"}");
			Engine.RunUntil(() => Rows<SellPartDisplayer>(manager.sellPartRoot).Length == 2, 100);
			Assert.True(manager.sellRoot.activeSelf);

			GameRun.Tap(Row(manager, "11"));
			GameRun.Tap(Row(manager, "12"));
			// A selected row's sprite name takes the _selected suffix, and the total is 100 + 250
			// = 350.
			Assert.Equal("newButton_part_selected", Row(manager, "12").bg.spriteName);
			Assert.Equal("出售总价  350", manager.sellConformInfo.text);

			// The reply's money replaces the player's 1000 with 1350, and the request joins both
			// ids with commas.
			run.server.Reply("equip/sell/", "{\"money\":\"1350\"}");
			manager.SendMessage("ConfirmSell");
			Engine.RunUntil(() => GameRun.PopupText == "出售成功", 100);
			Assert.Equal("11,12", run.server.Last("equip/sell/").form["part_id_list"]);
			Assert.Empty(PlayerData.singleTon.playerParts);
			Assert.Equal(1350, PlayerData.singleTon.playerMoney);
			Assert.Equal("出售成功", GameRun.PopupText);
			// The sold rows are expected to be gone after 20 more frames.
			Engine.RunUntil(() => false, 20);
			Assert.Empty(Rows<SellPartDisplayer>(manager.sellPartRoot));
		}
	}

	[Fact]
	public void ARarePartIsSoldOnlyAfterYes()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var manager = Scene("Factory_Sell{st}0", "\"13\":{\"id\":\"AV-T9\",\"lv\":\"1\",\"price\":\"900\"}");
			Engine.RunUntil(() => Rows<SellPartDisplayer>(manager.sellPartRoot).Length == 1, 100);
			GameRun.Tap(Row(manager, "13"));
			// AV-T9, with grade 4, brings up the rarity confirmation, and nothing is sent until
			// its confirm button is tapped.
			manager.SendMessage("ConfirmSell");
			Engine.RunUntil(() => false, 10);
			Assert.Equal("列表中包含了高稀有度/高等级的军备或强化零件，请进行确认。", GameRun.PopupText);
			Assert.Null(run.server.Last("equip/sell/"));

			PopupManager.singleTon.ButtonTap("确认");
			Engine.RunUntil(() => run.server.Last("equip/sell/") != null, 100);
			Assert.Equal("13", run.server.Last("equip/sell/").form["part_id_list"]);
		}
	}

	[Fact]
	public void EnoughShardsCombineAtOnceAndShortOnesAskToSpendUniversalShards()
	{
		using (var run = new GameRun())
		{
			run.Start();
			// Three universal shards, more than the two that the AV-M4 will ask for.
			ItemManager.singleTon.myItemDic["SUPERCHIP"].count = 3;
			var manager = Scene("Factory_Shard{st}0", "", "{\"AV-M3LT\":{\"grade\":\"1\",\"need\":\"10\"},\"AV-M4\":{\"grade\":\"2\",\"need\":\"10\"}}");
			// 12 of the 10 needed AV-M3LT shards is enough, while 8 of 10 for AV-M4 falls 2 short.
			PlayerData.singleTon.SetShardsCount(JSON.ParseJSON("{\"AV-M3LT\":\"12\",\"AV-M4\":\"8\"}"));
			manager.StartCoroutine(manager.GotoShardExchange());
			Engine.RunUntil(() => Rows<ExchangeShardDisplayer>(manager.exchangeRootRoot).Length == 2, 100);
			var rows = Rows<ExchangeShardDisplayer>(manager.exchangeRootRoot);
			var m3 = rows.First(row => row.myShard.myShardIndex == "AV-M3LT");
			var m4 = rows.First(row => row.myShard.myShardIndex == "AV-M4");
			// The AV-M3LT row's name is expected to begin with 0.
			Assert.StartsWith("0", m3.name);

			// Declining the universal-shard offer sends no synth request.
			m4.OnClickBut1();
			Engine.RunUntil(() => false, 10);
			Assert.Equal("还需要2个万能碎片，是否使用？", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("否");
			Assert.Null(run.server.Last("equip/synth_chip/"));

			// The reply's part becomes the player's only part, and the popup shows that part's
			// colored name.
			run.server.Reply("equip/synth_chip/", "{\"parts\":{\"21\":{\"id\":\"AV-M3LT\",\"lv\":\"1\"}}}");
			m3.OnClickBut1();
			Engine.RunUntil(() => run.server.Last("equip/synth_chip/") != null, 100);
			Engine.RunUntil(() => false, 10);
			Assert.Equal("AV-M3LT", run.server.Last("equip/synth_chip/").form["chip_id"]);
			Assert.Equal("21", Assert.Single(PlayerData.singleTon.playerParts).webId);
			Assert.Equal("[00ff00]M3 轻型坦克[-]", PopupManager.singleTon.curDisPlayObj.GetComponent<PopupEquipDisplayer>().titleTextMesh.text);
		}
	}
}
