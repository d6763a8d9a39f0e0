/*
 * Exercises the occupy screen against canned server replies. It covers listing free players to
 * capture, attacking one, captives' countdowns, the history tab, exploiting and pressing a
 * captive, and the ammo and gem checks that stop a request. OpenOccupy feeds occupy_data through
 * base/user_info and fills each inspector array with four objects, except the two tab groups. It
 * then waits until every room label is written. Gem and energy values are set on PlayerData right
 * before the action that reads them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J41OccupyTests
{
	/// <summary>
	/// One free player (role 0) keyed by uid u7. Its rank "3" is what the captured row's name is
	/// built from in the first test.
	/// </summary>
	const string Rook = "{\"u7\":{\"nickname\":\"Rook\",\"level\":\"20\",\"all_power\":\"3500\",\"role\":\"0\",\"rank\":\"3\"}}";

	/// <summary>The occupy screen ("GrabSlave") with its four labour rooms, row prefabs and two tabs, after base/user_info.</summary>
	static GrabSlaveManager OpenOccupy(GameRun run, string occupyData)
	{
		run.LogIn();
		run.server.Reply("base/user_info", "{\"content\":{\"occupy_data\":" + occupyData + "}}");
		Application.LoadLevel("GrabSlave");
		Engine.Frame();
		var occupy = Engine.Spawn<GrabSlaveManager>();
		// These local helpers make one object or component per labour room. Every array here has
		// length four except groups, which is cut to the two tabs.
		GameObject[] Objects(string name) { return Enumerable.Range(0, 4).Select(i => new GameObject(name + i)).ToArray(); }
		T[] Parts<T>(string name) where T : Component { return Objects(name).Select(o => o.AddComponent<T>()).ToArray(); }
		occupy.groups = Objects("group").Take(2).ToArray();
		occupy.factoryPic = Parts<MeshRenderer>("factory").Select(r => r.gameObject).ToArray();
		(occupy.slaveFactoryPics, occupy.slaveFactoryPicsGray, occupy.slaveButtons, occupy.zhuaLaoGongBtn) = (Objects("pic"), Objects("gray"), Objects("buttons"), Objects("grab"));
		(occupy.slaveProperties, occupy.slaveStatus, occupy.laoGongShengYu) = (Parts<UILabel>("properties"), Parts<UILabel>("status"), Parts<UILabel>("years"));
		(occupy.exploitSlaveBgs, occupy.userNameBg, occupy.jianTou) = (Parts<UISprite>("exploit"), Parts<UISprite>("nameBg"), Parts<UITexture>("arrow"));
		occupy.hideOperateBtns = occupy.gameObject.AddComponent<BoxCollider>();
		occupy.slavePrefab = Engine.Prefab<SlaveDisplayer>();
		occupy.historyPrefab = Engine.Prefab<HistoryDisplayer>();
		// Rooms get text even when empty, so waiting for all four property labels marks the end of
		// the user_info handling.
		Engine.RunUntil(() => occupy.slaveProperties.All(label => label.text != ""), 40);
		return occupy;
	}

	[Fact]
	public void Job41_OccupyCaptureAttack()
	{
		using (var run = new GameRun())
		{
			var occupy = OpenOccupy(run, "{\"id_opened_jian\":\"4\",\"owner_uid\":\"\"}");
			// With no jian entries in occupy_data, every room shows its grey picture.
			Assert.All(occupy.slaveFactoryPicsGray, gray => Assert.True(gray.activeSelf));
			run.server.Reply("occupy/get_slave_list/", Rook);
			var grab = Engine.Spawn<GrabSlaveOperate>();
			(grab.btnType, grab.factoryIndex) = (ButtonType.GrabSlave, 2);
			GameRun.Tap(grab);
			Engine.RunUntil(() => occupy.SlaveListRoot.childCount > 0, 20);
			// The list row is named after rank 3 padded to eight digits.
			var row = occupy.SlaveListRoot.Find("00000003").GetComponent<SlaveDisplayer>();
			Assert.Equal(("Rook", "等级\n20", "状态\n[00ff00]自由[-]", "弹药 2"), (row.nameLabel.text, row.infoLabel1.text, row.infoLabel3.text, row.costLabel.text));

			// Energy 2 equals the "弹药 2" cost shown on the row, so the attack proceeds. The last
			// test shows that energy 1 does not.
			PlayerData.singleTon.playerBattleEnergy = 2;
			run.server.Reply("friend/equip/", "{\"tanks\":{},\"formation\":\"\"}");
			row.SendMessage("OnClickBut1");
			Engine.RunUntil(() => Application.loadedLevelName == "MainGame", 100);
			Assert.Equal("u7", run.server.Last("friend/equip/").form["fid"]);
			Assert.Equal((20, "2", "Rook"), (GlobalOption.gameMode, GlobalOption.setup1, GlobalOption.selectedFriend.nickName));
			Assert.Equal("MainGame", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TwoCaptivesCountDownHistoryExploitPressAndTheAmmoAndGemChecks()
	{
		using (var run = new GameRun())
		{
			var occupy = OpenOccupy(run, "{\"id_opened_jian\":\"4\",\"owner_uid\":\"\","
				+ "\"jian1\":{\"uid\":\"u7\",\"nickname\":\"Rook\",\"level\":\"20\",\"id_is_slave\":\"0\",\"surplus_time\":\"3725\"},"
				+ "\"jian2\":{\"uid\":\"u8\",\"nickname\":\"Pawn\",\"level\":\"9\",\"id_is_slave\":\"1\",\"release_time\":\"60\"}}");
			Engine.Frame();
			Assert.Equal(("Lv.20 Rook", "Lv.9 Pawn"), (occupy.slaveProperties[0].text, occupy.slaveProperties[1].text));
			// Room 0 holds Rook with surplus_time 3725 s (01:02:05) and room 1 holds Pawn with
			// release_time 60 s. Both expected labels are one second lower, so the countdown has
			// already stepped once.
			Assert.EndsWith(" 01:02:04", occupy.slaveStatus[0].text);
			Assert.EndsWith(" 00:00:59", occupy.slaveStatus[1].text);

			run.server.Reply("occupy/history/", "{\"result\":[{\"code\":\"1\",\"infos\":[\"Rook\"],\"element\":\"1\"}]}");
			var page = Engine.Spawn<GrabSaveItemPage>();
			// myIndex 1 selects the history tab, which requests occupy/history. Code "1" with
			// infos ["Rook"] renders as the won-and-captured line.
			page.myIndex = 1;
			GameRun.Tap(page);
			Engine.RunUntil(() => occupy.historyListRoot.childCount > 0, 20);
			Assert.Equal("您击败了[8888ff]Rook[-]，他成为了您的劳工。", occupy.historyListRoot.GetComponentInChildren<HistoryDisplayer>().infoLabel1.text);

			run.server.Reply("occupy/exploit/", "{\"eanring\":\"120\"}");
			// Both rooms are started, but only one exploit request is recorded, with where "0"
			// (Rook's room). Recorded paths carry no trailing slash, unlike the Reply keys.
			occupy.StartCoroutine(occupy.BlackmailSlave(1));
			occupy.StartCoroutine(occupy.BlackmailSlave(0));
			Engine.RunUntil(() => GameRun.PopupText == "获取油料120", 20);
			Assert.Equal("0", Assert.Single(run.server.Requests, r => r.path == "occupy/exploit").form["where"]);
			PopupManager.singleTon.ButtonTap("OK");
			// The following steps open new popups, so the test waits until this one is fully gone.
			Engine.RunUntil(() => !PopupManager.singleTon.curDisPlayObj, 20);

			PlayerData.singleTon.playerGem = 9;
			// With 9 gems, confirming the press leads to the buy-gems prompt. With 10 gems the
			// same call sends occupy/press for room 1, and the reply's 900 becomes the result
			// popup.
			occupy.BleedWhiteSlave(1);
			PopupManager.singleTon.ButtonTap("是");
			Engine.Frame();
			Assert.Equal("您的钻石不足。\n是否前往购买？", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("否");
			PlayerData.singleTon.playerGem = 10;
			run.server.Reply("occupy/press/", "{\"eanring\":\"900\"}");
			occupy.BleedWhiteSlave(1);
			Assert.Equal("消耗10金条，一次性获得全部收入。是否榨干？", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("是");
			Engine.RunUntil(() => GameRun.PopupText == "榨取金钱900", 20);
			Assert.Equal("1", Assert.Single(run.server.Requests, r => r.path == "occupy/press").form["where"]);
			Assert.Equal("榨取金钱900", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("OK");

			PlayerData.singleTon.playerBattleEnergy = 1;
			// listType is set on the prefab before Instantiate so the copy carries it. With energy
			// 1, OnClickBut1 offers ammo items and no friend/equip request follows.
			occupy.slavePrefab.listType = 0;
			var row = (SlaveDisplayer)Object.Instantiate(occupy.slavePrefab);
			row.Inti(new FriendData { userID = "u9", nickName = "Bish" });
			row.SendMessage("OnClickBut1");
			Assert.Equal(LocLang.GetLocString("Item_UseAmmoItems") + "<meow>BP1<meow>BP2", PopupManager.singleTon.displayingInfoList.Last());
			Engine.Frame();
			Assert.Null(run.server.Last("friend/equip/"));
		}
	}
}
