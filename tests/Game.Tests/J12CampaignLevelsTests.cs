/*
 * Walks the campaign's level select from the campaign card to a started battle. Scene gives a
 * level-5 player an army and 50 fuel, registers campaign 1's map under Resources and loads
 * "LevelSelect". It then wires the detail window and the card, level and helper prefabs, and waits
 * for a campaign card to appear. The tap path runs card, level, detail, "BattleLevel", helper row,
 * and finally "OnClickBut1", which sends "tollgate/pve/preprocess/" and loads "MainGame". With no
 * battles left, the manager offers a paid reset and sends no request.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J12CampaignLevelsTests
{
	/// <summary>
	/// A level-5 player with an army and fuel in the "LevelSelect" scene: the level detail window and the manager with its
	/// card, level and helper prefabs; campaign 1's map loads from Resources.
	/// </summary>
	static LevelSelectManager Scene(GameRun run)
	{
		run.Start();
		Campaign.Load();
		Campaign.Army(1);
		PlayerData.singleTon.playerLevel = 5;
		PlayerData.singleTon.playerEnergy = 50;
		var map = Engine.Prefab<BattleMap>();
		map.levelIconTF = new[] { new GameObject("icon0").transform };
		map.levelIconTF[0].parent = map.transform;
		// The map is registered under "BattleMap/map1", the path the manager loads campaign 1's
		// map from.
		Resources.assets["BattleMap/map1"] = map.gameObject;
		Application.LoadLevel("LevelSelect");
		Engine.Frame();

		var detail = Engine.Spawn<LevelDetailManager>();
		detail.stars = Campaign.Children(detail, 3);
		detail.boradActive = Campaign.Children(detail, 3);
		detail.boradDisActive = Campaign.Children(detail, 3);
		detail.moneyLabels = Campaign.Children(detail, 3).Select(g => g.AddComponent<UILabel>()).ToArray();
		detail.expLabels = Campaign.Children(detail, 3).Select(g => g.AddComponent<UILabel>()).ToArray();
		detail.gameObject.SetActive(false);
		var select = Engine.Spawn<LevelSelectManager>();
		select.levelDetailManager = detail;
		select.campDisplayPrefab = Campaign.Asset<CampDisplayer>();
		select.campDisplayPrefab.myReporter = Campaign.Reporter(select.campDisplayPrefab);
		select.campNullDisplayPrefab = Campaign.Asset<CampDisplayer>();
		select.campNullDisplayPrefab.isNull = true;
		select.levelDisplayPrefab = Campaign.Asset<LevelDisplayerLite>();
		select.levelDisplayPrefab.myReporter = Campaign.Reporter(select.levelDisplayPrefab);
		select.levelDisplayPrefab.stars = Campaign.Children(select.levelDisplayPrefab, 3);
		select.levelDisplayPrefab.buttonBg.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		select.allieDisplayPrefab = Campaign.HelperRow();
		// GetComponentInChildren returns null until a card is built, and the Unity object's bool
		// conversion reads that as false.
		Engine.RunUntil(() => select.campDisplayRoot.GetComponentInChildren<CampDisplayer>(), 20);
		return select;
	}

	[Fact]
	public void J12_CampaignLevels()
	{
		using (var run = new GameRun())
		{
			// Both replies are queued before the scene, because the taps below send these
			// requests.
			run.server.Reply("friend/helper_list/", "{\"u2\":{\"nickname\":\"Ally\",\"level\":\"9\",\"pvp_level\":\"2\",\"power\":\"800\"}}");
			run.server.Reply("tollgate/pve/preprocess/", "{\"helper\":{\"tank\":{\"c\":\"TK-A\"},\"is_friend\":\"true\"}}");
			var select = Scene(run);

			var card = select.campDisplayRoot.GetComponentInChildren<CampDisplayer>();
			Assert.Equal("Normandy", card.nameLabel.text);
			// A fresh player occupies 0 of the campaign's 3 levels.
			Assert.Equal("0/3", card.occupyLabel.text);
			Assert.Equal("日税收\n0", card.attackCostLabel.text);
			GameRun.Tap(card);
			Engine.RunUntil(() => select.levelDisplayRoot.GetComponentInChildren<LevelDisplayerLite>(), 20);
			var level = select.levelDisplayRoot.GetComponentInChildren<LevelDisplayerLite>();
			Assert.Equal("1_1", level.myLevel.levelIndex);
			// No star is lit on an unplayed level.
			Assert.DoesNotContain(level.stars, star => star.activeSelf);

			GameRun.Tap(level);
			Engine.Frame();
			var detail = select.levelDetailManager;
			Assert.Equal("Beach", detail.nameLabel.text);
			// The three star tiers show money of 100/200/300 and exp of 10/20/30.
			Assert.Equal(new[] { "100", "200", "300" }, detail.moneyLabels.Select(l => l.text));
			Assert.Equal(new[] { "10", "20", "30" }, detail.expLabels.Select(l => l.text));
			// Five of five battles remain today, and the level costs 6 fuel against the player's
			// 50.
			Assert.Equal("今日挑战次数 5/5          消耗油料 6", detail.timeLabel.text);

			// Difficulty 0; the manager fetches the helper list and shows one row, for u2.
			select.SendMessage("BattleLevel", 0);
			Engine.RunUntil(() => select.allieDisplayRoot.GetComponentInChildren<BattleAllieDisplayer>(), 20);
			var helper = select.allieDisplayRoot.GetComponentInChildren<BattleAllieDisplayer>();
			// Each info label puts its heading and its value on two lines.
			Assert.Equal(new[] { "Ally", "等级\n9", "军阶\n2", "支援力\n800" }, new[] { helper.nameLabel, helper.infoLabel1, helper.infoLabel2, helper.infoLabel3 }.Select(l => l.text));

			helper.SendMessage("OnClickBut1");
			Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 40);
			var sent = run.server.Last("tollgate/pve/preprocess/").form;
			Assert.Equal("u2", sent["fid"]);
			Assert.Equal("1_1", sent["tollgate_id"]);
			Assert.Equal("MainGame", Application.loadedLevelName);
			Assert.Equal(0, GlobalOption.gameMode);
			Assert.Equal("1_1", GlobalOption.selectedLevel.levelIndex);
			Assert.Equal(0, GlobalOption.selectedLevelDiffcult);
			Assert.True(GlobalOption.selectedFriend.isAllie);
			// The helper tank from preprocess becomes the selected friend's support unit, marked
			// as an ally, and backFromBattle is set for the return.
			Assert.Equal("TK-A", GlobalOption.selectedFriend.supportUnitData["c"]);
			Assert.True(LevelSelectManager.backFromBattle);
		}
	}

	[Fact]
	public void NoBattlesLeftOffersToBuyAndSendsNothing()
	{
		using (var run = new GameRun())
		{
			var select = Scene(run);
			LevelManager.singleTon.myLevelDic["1_1"].theLevelBattleCountsRemain = 0;
			select.SelectLevel(LevelManager.singleTon.myLevelDic["1_1"]);
			select.SendMessage("BattleLevel", 0);
			Engine.RunUntil(() => false, 5);
			// A reset is offered for 20 gems, and neither the helper list nor the preprocess
			// request goes out.
			Assert.Equal("是否花费20钻石重置挑战次数？", GameRun.PopupText);
			Assert.Null(run.server.Last("friend/helper_list/"));
			Assert.Null(run.server.Last("tollgate/pve/preprocess/"));
		}
	}
}
