using System.Linq;
using UnityEngine;
using Xunit;

public class J01StartAndServerSelectTests
{
	[Fact]
	public void Job01_StartAndServerSelect()
	{
		using (var run = new GameRun())
		{
			GlobalOption.playerUdid = "dev1";
			string port = run.server.port.ToString();
			run.Start("{\"v\":\"1\",\"s1\":{\"game\":\"127.0.0.1:" + port + "\",\"sfs\":\"127.0.0.1:9933\",\"name\":\"Alpha\",\"new\":\"1\"},"
				+ "\"s2\":{\"game\":\"127.0.0.1:1\",\"sfs\":\"127.0.0.1:9933\",\"name\":\"Beta\",\"new\":\"0\"}}");
			var select = ServerSelectManager.singleTon;
			Assert.Equal("----服务器列表----", select.serverSelectLabel1.text);
			var buttons = select.serverSelectRoot.GetComponentsInChildren<ServerSelectButton>();
			Assert.Equal(new[] { "Beta", "Alpha" }, buttons.Select(b => b.myLabel.text));
			Assert.Equal(new Vector3(-110, -50, 0), buttons[0].transform.localPosition);
			Assert.Equal(new Vector3(110, -50, 0), buttons[1].transform.localPosition);
			Assert.Equal("ServerSilogan1", buttons[1].mySilogan.spriteName);
			Assert.Equal("s2", select.curServerData.key);

			GameRun.Tap(buttons[1]);
			Assert.Equal("http://127.0.0.1:" + port + "/", GlobalOption.serviceSecAd);
			run.server.Reply("user/login/", "{\"new_user\":\"true\"}");
			GameRun.Tap(Engine.Spawn<GameStartButton>());
			Engine.RunUntil(() => Application.loadedLevelName == "PlayerCreat", 200);

			var login = run.server.Last("user/login/").form;
			// The udid sent joins the picked server's key and the device id set above: "s1" + "_"
			// + "dev1".
			Assert.Equal("s1_dev1", login["udid"]);
			Assert.Equal("1.0.0", login["v"]);
			Assert.Equal(SystemInfo.deviceModel, login["device"]);
			Assert.Equal(SystemInfo.operatingSystem, login["os"]);
			Assert.Equal("PlayerCreat", Application.loadedLevelName);
			Assert.Equal(0, PlayerData.singleTon.playerLevel);
			Assert.Equal("", PlayerData.singleTon.playerName);
			Assert.Equal("s1", PlayerPrefs.GetString("recentServer"));
			Assert.True(SFSLobbyBinding.IsConnecting || SFSLobbyBinding.IsConnected);
		}
	}

	[Fact]
	public void StartWithNoServerShowsNoServerAndSendsNothing()
	{
		using (var run = new GameRun())
		{
			GlobalOption.playerUdid = "dev1";
			run.server.Reply("sys/servers/", null);
			Boot.CreateFirstScene();
			Engine.RunUntil(() => false, 20);
			Assert.Equal("无法连接主服务器。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("");
			GameRun.Tap(Engine.Spawn<GameStartButton>());
			Engine.RunUntil(() => false, 5);
			Assert.Equal("没有可用的服务器。", GameRun.PopupText);
			Assert.Null(run.server.Last("user/login/"));
		}
	}

	[Fact]
	public void RetryAfterTheLanguagePackFailedLaysTheListOutOnce()
	{
		using (var run = new GameRun())
		{
			run.server.Reply("static/cli/ZCExtLang.txt", null);
			run.Start();
			Engine.RunUntil(() => false, 20);
			Assert.Equal("无法连接主服务器。", GameRun.PopupText);
			// Now the pack loads, and the popup's button retries the start; one server must give
			// exactly one button at the first slot, so the list was not laid out a second time.
			run.server.Reply("static/cli/ZCExtLang.txt", "");
			PopupManager.singleTon.ButtonTap("");
			Engine.RunUntil(() => false, 20);
			var buttons = ServerSelectManager.singleTon.serverSelectRoot.GetComponentsInChildren<ServerSelectButton>();
			Assert.Equal(new Vector3(-110, -50, 0), Assert.Single(buttons).transform.localPosition);
		}
	}

	[Fact]
	public void AJumpRecordedBeforeTheStartLoadsThatSceneAfterLoginAndUnlocksInput()
	{
		using (var run = new GameRun())
		{
			GlobalOption.playerUdid = "dev1";
			run.Start();
			GameStart.jumpToLevel = 0;
			run.server.Reply("user/login/", "{\"new_user\":\"true\"}");
			GameRun.Tap(Engine.Spawn<GameStartButton>());
			Engine.RunUntil(() => !ServerSelectManager.singleTon, 200);
			// Clearing the jump once the select scene is gone checks that the loaded scene does
			// not bring the select scene back and that input is not left locked.
			GameStart.jumpToLevel = -1;
			Engine.RunUntil(() => false, 40);
			Assert.False(ServerSelectManager.singleTon);
			Assert.False(UICamera.noFuckingControl);
		}
	}
}
