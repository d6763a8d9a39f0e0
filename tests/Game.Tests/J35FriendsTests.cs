/*
 * Tests the friends screen: listing players, sending a friend request, accepting an incoming
 * request, and removing a friend after a confirmation. OpenFriends answers all three list requests
 * with the same player, Ace. It then waits until the add-friend list has a row and
 * UICamera.noFuckingControl is false, so each test starts on a loaded screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J35FriendsTests
{
	/// <summary>
	/// One player keyed 1001; an away_time of 7200 seconds is later shown as two hours ago.
	/// </summary>
	const string Ace = "{\"1001\":{\"nickname\":\"Ace\",\"job\":\"1\",\"element\":\"2\",\"level\":\"12\",\"pvp_level\":\"3\",\"all_power\":\"5000\",\"power\":\"800\",\"away_time\":\"7200\"}}";

	/// <summary>The friends screen as its scene holds it: row prefabs, roots, tables, panels and four tab groups.</summary>
	static FriendUIManager OpenFriends(GameRun run)
	{
		// The player's own id, u1, which the add-by-id button must refuse.
		PlayerData.singleTon.playerId = "u1";
		foreach (var path in new[] { "friend/stranger_list/", "friend/friend_list/", "friend/apply_list/" })
			run.server.Reply(path, Ace);
		StaticUIManager.singleTon.sceneTitleDataDic["FriendsManager"] = new ScenesTitleData { sceneName = "FriendsManager" };
		Application.LoadLevel("FriendsManager");
		Engine.Frame();
		var ui = Engine.Spawn<FriendUIManager>();
		ui.friendGroups = Enumerable.Range(0, 4).Select(i => new GameObject("group" + i)).ToArray();
		ui.FriendAddPrefab = Engine.Prefab<FriendAddDisplayer>();
		ui.FriendRemovePrefab = Engine.Prefab<FriendRemoveDisplayer>();
		ui.FriendInviterPrefab = Engine.Prefab<FriendInviterDisplayer>();
		Engine.RunUntil(() => ui.FriendAddRoot.childCount > 0 && !UICamera.noFuckingControl, 100);
		return ui;
	}

	[Fact]
	public void Job35_Friends()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var ui = OpenFriends(run);
			var row = ui.FriendAddRoot.GetComponentInChildren<FriendAddDisplayer>();
			Assert.Equal("Ace", row.nameLabel.text);
			Assert.Equal("等级\n12", row.infoLabel1.text);
			Assert.Equal("03", row.avatarSprite.spriteName);
			Assert.Equal("最后登录\n2小时前", row.lastLogicLabel.text);

			// The first click posts the request with fid 1001, queues a popup and greys the
			// button. The second click sends nothing, so exactly one apply request exists.
			row.SendMessage("OnClickBut1");
			Engine.RunUntil(() => StaticUIManager.singleTon.stringNeedPopup.Count > 0, 20);
			Assert.Equal("1001", run.server.Last("friend/apply/").form["fid"]);
			Assert.Contains("申请已发送。", StaticUIManager.singleTon.stringNeedPopup);
			Assert.Equal("[888888]已申请", row.InviteButtonLabel.text);
			row.SendMessage("OnClickBut1");
			Engine.Frame();
			Assert.Single(run.server.Requests, r => r.path == "friend/apply");

			var button = Engine.Spawn<AddFriendButton>();
			// Tapping with no id, then with the player's own id u1, gives an invalid-id popup and
			// no new apply request.
			GameRun.Tap(button);
			button.idLabel.text = "u1";
			GameRun.Tap(button);
			Engine.Frame();
			Assert.Equal("无效的玩家ID。", GameRun.PopupText);
			Assert.Single(run.server.Requests, r => r.path == "friend/apply");
		}
	}

	[Fact]
	public void AcceptingAFriendRequestReloadsTheRequestsAndRemovingAFriendAsksFirst()
	{
		using (var run = new GameRun())
		{
			run.Start();
			var ui = OpenFriends(run);
			// A friend warning is planted so the test can show that opening the request tab
			// (myIndex 3) clears it.
			WarningManager.AddWarning("friend", "", 0, 0, "");
			var page = Engine.Spawn<FriendItemPage>();
			page.myIndex = 3;
			GameRun.Tap(page);
			Engine.RunUntil(() => ui.FriendInviterRoot.childCount > 0 && !UICamera.noFuckingControl, 100);
			Assert.False(WarningManager.warningDic.ContainsKey("friend"));
			var count = Engine.Spawn<InviterDisplayer>();
			Engine.Frame();
			Assert.Equal("1 位玩家想要加你为好友。", count.myTextMesh.text);

			// Counting list requests before accepting shows that accepting triggers exactly one
			// reload of the request list.
			int lists = run.server.Requests.Count(r => r.path == "friend/apply_list");
			ui.FriendInviterRoot.GetComponentInChildren<FriendInviterDisplayer>().SendMessage("OnClickBut1");
			Engine.RunUntil(() => run.server.Requests.Count(r => r.path == "friend/apply_list") > lists, 100);
			Assert.Equal("1001", run.server.Last("friend/accept/").form["fid"]);
			Assert.Equal(lists + 1, run.server.Requests.Count(r => r.path == "friend/apply_list"));

			page.myIndex = 2;
			GameRun.Tap(page);
			Engine.RunUntil(() => ui.FriendRemoveRoot.childCount > 0 && !UICamera.noFuckingControl, 100);
			// Removal first asks for confirmation; no delete request exists until the yes button
			// is tapped.
			ui.FriendRemoveRoot.GetComponentInChildren<FriendRemoveDisplayer>().SendMessage("OnClickBut2");
			Engine.Frame();
			Assert.Equal("您确实要移除此好友吗?", GameRun.PopupText);
			Assert.Null(run.server.Last("friend/delete/"));
			PopupManager.singleTon.ButtonTap("是");
			Engine.RunUntil(() => run.server.Last("friend/delete/") != null, 20);
			Assert.Equal("1001", run.server.Last("friend/delete/").form["fid"]);
		}
	}
}
