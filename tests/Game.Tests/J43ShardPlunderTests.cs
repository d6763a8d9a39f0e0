/*
 * Tests the "DuoBao" shard screen: a shard row showing owned and needed counts, the opponent list
 * fetched for robbing, the truce and energy checks before an attack, and combining a full set into
 * a part. The DuoBao helper registers one part and its shard T-1-3 (need 5) in RandomEquipManager.
 * It gives the player a ShardSlot with the chosen count, clears the static attackScreenReturn, and
 * loads the scene with row prefabs. Opponent lists come from activity/loot/refresh, keyed with r_
 * and u_ prefixes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J43ShardPlunderTests
{
	/// <summary>
	/// Four opponents. Their show value drives the chance text (Bot's "2" is checked), and the
	/// refresh test cuts off the u_4 entry.
	/// </summary>
	const string Opponents = "{\"r_1\":{\"nickname\":\"Bot\",\"element\":\"0\",\"job\":\"2\",\"lv\":\"18\",\"show\":\"2\"},"
		+ "\"r_2\":{\"nickname\":\"Ace\",\"element\":\"1\",\"job\":\"0\",\"lv\":\"20\",\"show\":\"1\"},"
		+ "\"u_3\":{\"nickname\":\"Kim\",\"element\":\"2\",\"job\":\"1\",\"lv\":\"17\",\"show\":\"3\"},"
		+ "\"u_4\":{\"nickname\":\"Lou\",\"element\":\"0\",\"job\":\"1\",\"lv\":\"19\",\"show\":\"1\"}}";

	/// <summary>The "DuoBao" scene entered from the part screen, with one "tiny" shell piece of which `count` are owned out of 5.</summary>
	static DuoBaoManager DuoBao(GameRun run, int count)
	{
		run.Start();
		var player = PlayerData.singleTon;
		player.playerId = "me";
		player.playerBattleEnergy = 10;
		player.playerBackPackExtend = new[] { 60, 80, 20 };
		RandomEquipManager.singleTon.ImportNewAdvancedData(JSON.ParseJSON("{\"AV-M3LT\":{\"grade\":\"1\"}}"), JSON.ParseJSON("{\"T-1-3\":{\"need\":\"5\",\"grade\":\"1\"}}"));
		var slot = new ShardSlot();
		slot.Inti(RandomEquipManager.singleTon.advanceDatasDic["T-1-3"]);
		player.partShards.Add(slot);
		// The slot goes into both the list and the dictionary, and SetShardsCount then sets its
		// owned count.
		player.partShardsDic["T-1-3"] = slot;
		player.SetShardsCount(JSON.ParseJSON("{\"T-1-3\":\"" + count + "\"}"));
		// This static flag outlives scene loads, so it is reset before each one. The rob test
		// expects it to be true after attacking.
		DuoBaoManager.attackScreenReturn = false;
		Application.LoadLevel("DuoBao");
		Engine.Frame();
		var row = Engine.Prefab<DuoBaoShardDisplayer>();
		row.myTF = row.transform;
		row.gameObject.AddComponent<BoxCollider>();
		var duoBao = Engine.Spawn<DuoBaoManager>();
		duoBao.shardRootPrefab = row;
		duoBao.SeizePrefab = Engine.Prefab<DuoBaoDisplayer>();
		// The helper waits for the first shard row to appear, then steps one more frame before
		// returning it.
		Engine.RunUntil(() => duoBao.shardRootRoot.childCount > 0, 10);
		Engine.Frame();
		return duoBao;
	}

	[Fact]
	public void J43_DuoBaoRob()
	{
		using (var run = new GameRun())
		{
			var duoBao = DuoBao(run, 3);
			var row = duoBao.shardRootRoot.GetComponentInChildren<DuoBaoShardDisplayer>();
			// With 3 of 5 owned, the need count is red, the combine collider is off, its label is
			// grey, and the row name starts with "1". A full set starts with "0" in the next test.
			Assert.Equal(LocLang.GetLocString("DuoBao_shuLiang") + "\n3", row.infoLabel1.text);
			Assert.Equal("[ff0000]" + LocLang.GetLocString("DuoBao_xuQiu") + "\n5[-]", row.infoLabel2.text);
			Assert.False(row.collider.enabled);
			Assert.Equal(Color.grey, row.heChengButtonLabel.color);
			Assert.StartsWith("1", row.name);

			run.server.Reply("activity/loot/refresh/", Opponents);
			row.SendMessage("OnClickButQiangDuo");
			// Robbing sends the shard id as chip_id and opens the rob window with one row per
			// opponent.
			Engine.RunUntil(() => duoBao.SeizeRoot.childCount == 4, 10);
			Assert.Equal("T-1-3", run.server.Last("activity/loot/refresh/").form["chip_id"]);
			Assert.True(duoBao.qiangDuoWindow.activeSelf);
			var rows = duoBao.SeizeRoot.GetComponentsInChildren<DuoBaoDisplayer>();
			Assert.Equal(4, rows.Length);
			var bot = rows.Single(r => r.nameLable.text == "Bot");
			Assert.Equal(LocLang.GetLocString("DuoBao_lv") + "\n18", bot.infoLable1.text);
			Assert.Equal(LocLang.GetLocString("DuoBao_gaiLu") + "\n[4159FF]" + LocLang.GetLocString("DuoBao_jiaoGao") + "[-]", bot.infoLable2.text);
			// The second list drops u_4 by cutting the JSON before its key and closing the object.
			// The rows are rebuilt, so Bot is looked up again.
			run.server.Reply("activity/loot/refresh/", Opponents.Substring(0, Opponents.IndexOf(",\"u_4\"")) + "}");
			duoBao.SendMessage("butRefresh");
			Engine.RunUntil(() => false, 5);
			Assert.Equal(2, run.server.Requests.Count(r => r.path == "activity/loot/refresh"));
			Assert.Equal(3, duoBao.SeizeRoot.GetComponentsInChildren<DuoBaoDisplayer>().Length);
			bot = duoBao.SeizeRoot.GetComponentsInChildren<DuoBaoDisplayer>().Single(r => r.nameLable.text == "Bot");

			run.server.Reply("activity/loot/preprocess/", "{\"enemy\":{\"tanks\":{},\"formation\":\"\"}}");
			bot.SendMessage("OnButClick");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 100));
			// Attacking Bot sends r_1 as enemy_id and starts mode 32 with the shard id in setup1.
			// The expected faction 2 equals Bot's job value, and attackScreenReturn is set.
			Assert.Equal("r_1", run.server.Last("activity/loot/preprocess/").form["enemy_id"]);
			Assert.Equal(32, GlobalOption.gameMode);
			Assert.Equal("T-1-3", GlobalOption.setup1);
			Assert.Equal(2, GlobalOption.selectedFriend.faction);
			Assert.True(DuoBaoManager.attackScreenReturn);
		}
	}

	[Fact]
	public void ACombinedPartIsShownAndAddedOnce()
	{
		using (var run = new GameRun())
		{
			var duoBao = DuoBao(run, 5);
			var row = duoBao.shardRootRoot.GetComponentInChildren<DuoBaoShardDisplayer>();
			Assert.True(row.collider.enabled);
			Assert.StartsWith("0", row.name);
			// Combining sends tchip_id and gets back part 21 along with a zero shard count.
			run.server.Reply("equip/synth_tchip/", "{\"parts\":{\"21\":{\"id\":\"AV-M3LT\",\"lv\":\"1\"}},\"chips\":{\"T-1-3\":\"0\"}}");
			row.SendMessage("OnClickButHeCheng");
			Engine.RunUntil(() => false, 3);
			Assert.Equal("T-1-3", run.server.Last("equip/synth_tchip/").form["tchip_id"]);
			// Exactly one part is added, and its popup names the M3 light tank in green. With no
			// shards left, the row list is empty.
			Assert.Equal("21", Assert.Single(PlayerData.singleTon.playerParts).webId);
			Assert.Equal("[00ff00]M3 轻型坦克[-]", PopupManager.singleTon.curDisPlayObj.GetComponent<PopupEquipDisplayer>().titleTextMesh.text);
			Assert.Equal(0, duoBao.shardRootRoot.childCount);
		}
	}

	[Fact]
	public void ARobNeedsTwoEnergyAndDuringATruceAsksBeforeHittingAPlayer()
	{
		using (var run = new GameRun())
		{
			var duoBao = DuoBao(run, 3);
			run.server.Reply("activity/loot/refresh/", Opponents);
			duoBao.shardRootRoot.GetComponentInChildren<DuoBaoShardDisplayer>().SendMessage("OnClickButQiangDuo");
			Engine.RunUntil(() => duoBao.SeizeRoot.childCount == 4, 10);
			var kim = duoBao.SeizeRoot.GetComponentsInChildren<DuoBaoDisplayer>().Single(r => r.nameLable.text == "Kim");

			// With energy 2 and freewar 600, attacking Kim (a u_ entry) asks first, and declining
			// sends nothing. freewar is reset to 0 so the next step does not hit the truce prompt.
			PlayerData.singleTon.playerBattleEnergy = 2;
			Timer.freewar = 600;
			kim.SendMessage("OnButClick");
			Assert.Equal(LocLang.GetLocString("DuoBao_zhongZhiTiShi"), GameRun.PopupText);
			PopupManager.singleTon.ButtonTap(LocLang.GetLocString("_No"));
			Engine.RunUntil(() => false, 3);
			Timer.freewar = 0;

			// Energy 1 is one short of the two a rob needs, so the ammo items popup opens and
			// preprocess is not sent.
			PlayerData.singleTon.playerBattleEnergy = 1;
			kim.SendMessage("OnButClick");
			Assert.Equal(LocLang.GetLocString("Item_UseAmmoItems") + "<meow>BP1<meow>BP2", PopupManager.singleTon.displayingInfoList.Last());
			Engine.RunUntil(() => false, 3);
			Assert.Null(run.server.Last("activity/loot/preprocess/"));
		}
	}
}
