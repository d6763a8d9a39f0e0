/*
 * Drives the start screen's login against a scripted server and checks the session it leaves
 * behind. Each test sets the device id, starts the game, queues the "user/login/" reply, taps a
 * newly spawned start button and steps frames until "Menu" loads or the frame budget runs out. A
 * normal profile fills PlayerData and reaches "Menu". A banned flag or an ERR reply keeps the game
 * on "Start" and shows the reason in a popup.
 */
using UnityEngine;
using Xunit;

public class J02LoginAndSessionTests
{
	/// <summary>
	/// GameRun.Profile is a list of JSON members without braces, so wrapping it here makes a
	/// complete login reply.
	/// </summary>
	public const string Profile = "{" + GameRun.Profile + "}";

	[Fact]
	public void Job02_LoginAndSession()
	{
		using (var run = new GameRun())
		{
			GlobalOption.playerUdid = "dev1";
			run.Start();
			run.server.Reply("user/login/", Profile);
			GameRun.Tap(Engine.Spawn<GameStartButton>());
			Engine.RunUntil(() => Application.loadedLevelName == "Menu", 200);

			var login = run.server.Last("user/login/").form;
			// The device id "dev1" goes out with an "s1_" prefix.
			Assert.Equal("s1_dev1", login["udid"]);
			Assert.Equal("1.0.0", login["v"]);
			var player = PlayerData.singleTon;
			Assert.Equal("u1", player.playerId);
			Assert.Equal("t1", player.playerToken);
			Assert.Equal("Ace", player.playerName);
			Assert.Equal(5, player.playerLevel);
			Assert.Equal(1500, player.playerMoney);
			Assert.Equal(12, player.playerGem);
			Assert.Equal(new[] { 60, 80, 20 }, player.playerBackPackExtend);
			Assert.Equal(12, player.playerPvpLader);
			Assert.Equal(1010, player.playerPvpScore);
			Assert.Equal("1{n}0{n}2", player.playerUnitsBattleArrangeStr);
			Assert.False(Timer.singleTon.canGetGift);
			Assert.Equal("Menu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void ABannedAccountOrAServerErrorStopsLoadingOnStart()
	{
		using (var run = new GameRun())
		{
			GlobalOption.playerUdid = "dev1";
			run.Start();
			// Changing "playable" from "1" to "2" in an otherwise normal profile is what marks the
			// account as banned here.
			run.server.Reply("user/login/", Profile.Replace("\"playable\":\"1\"", "\"playable\":\"2\""));
			GameRun.Tap(Engine.Spawn<GameStartButton>());
			Engine.RunUntil(() => false, 100);
			Assert.Equal("此帐号已被封停。", GameRun.PopupText);
			Assert.Equal("Start", Application.loadedLevelName);

			// The first popup is closed so that the ERR text is the one displayed next.
			PopupManager.singleTon.ButtonTap("");
			run.server.Reply("user/login/", "{\"ERR\":\"Server closed\"}");
			GameRun.Tap(Engine.Spawn<GameStartButton>());
			Engine.RunUntil(() => false, 100);
			Assert.Equal("Server closed", GameRun.PopupText);
			Assert.Equal("Start", Application.loadedLevelName);
		}
	}

	[Fact]
	public void CancellingTheLowCapacityPopupLeavesTheConfigRefreshOn()
	{
		using (var run = new GameRun())
		{
			GlobalOption.playerUdid = "dev1";
			run.Start();
			// The low-capacity prompt is answered with its cancel text before login, yet the login
			// still fetches the version config and marks it ready.
			PlayerData.singleTon.CheckIpAvailibelListener("取消");
			run.server.Reply("user/login/", Profile);
			GameRun.Tap(Engine.Spawn<GameStartButton>());
			Engine.RunUntil(() => Application.loadedLevelName == "Menu", 200);
			Assert.NotNull(run.server.Last("sys/config/version/"));
			Assert.True(PlayerData.webConfigReady);
		}
	}
}
