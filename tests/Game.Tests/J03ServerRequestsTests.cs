/*
 * Exercises the server request path through the inviter panel, and the JSON parser on its own.
 * InvitePanel logs a fixed identity in, opens "Menu", types an inviter id, queues one
 * "user/set/inviter/" reply and confirms. The tests then read the sent form, the player's balances
 * and the popup. A success rc updates gems, money and the inviter and hides the panel. A known
 * refusal keeps the panel open, while an unknown rc or a failed transport goes back to "Start".
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class J03ServerRequestsTests
{
	/// <summary>
	/// Only 20 frames run after Confirm, so callers that expect a scene change step further
	/// themselves.
	/// </summary>
	static InviterGroup InvitePanel(GameRun run, string reply)
	{
		run.Start();
		PlayerData.singleTon.playerId = "u1";
		PlayerData.singleTon.playerToken = "t1";
		Application.LoadLevel("Menu");
		Engine.Frame();
		var panel = Engine.Spawn<InviterGroup>();
		panel.input.text = "u777";
		run.server.Reply("user/set/inviter/", reply);
		panel.SendMessage("Confirm");
		Engine.RunUntil(() => false, 20);
		return panel;
	}

	[Fact]
	public void Job03_ServerRequests()
	{
		using (var run = new GameRun())
		{
			var panel = InvitePanel(run, "{\"rc\":\"0\",\"gem\":\"20\",\"money\":\"900\"}");
			var form = run.server.Last("user/set/inviter/").form;
			Assert.Equal("u777", form["invite_id"]);
			Assert.Equal("u1", form["uid"]);
			Assert.Equal("t1", form["token"]);
			Assert.Equal("1.0.0", form["v"]);
			Assert.Equal(20, PlayerData.singleTon.playerGem);
			Assert.Equal(900, PlayerData.singleTon.playerMoney);
			Assert.Equal("u777", PlayerData.singleTon.inviterId);
			Assert.False(panel.gameObject.activeSelf);
			Assert.Equal("提交成功。", GameRun.PopupText);
		}
	}

	[Fact]
	public void RefusalsShowTheirPopupAndLeaveThePlayerAsHeWas()
	{
		using (var run = new GameRun())
		{
			var panel = InvitePanel(run, "{\"rc\":\"InvCodeError\"}");
			Assert.Equal("邀请人ID无效。", GameRun.PopupText);
			Assert.Null(PlayerData.singleTon.inviterId);
			Assert.True(panel.gameObject.activeSelf);

			PopupManager.singleTon.ButtonTap("");
			// An rc with no message of its own ends on a generic data-error popup and a load of
			// "Start", hence the longer wait.
			run.server.Reply("user/set/inviter/", "{\"rc\":\"Mystery\"}");
			panel.SendMessage("Confirm");
			Engine.RunUntil(() => Application.loadedLevelName == "Start", 100);
			Assert.Equal("数据错误。", GameRun.PopupText);
			Assert.Equal("Start", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TwoTransportErrorsShowConnectFailAndGoBackToStart()
	{
		using (var run = new GameRun())
		{
			// A null reply makes the request fail; it is sent twice in all before the connect-fail
			// popup appears.
			InvitePanel(run, null);
			Engine.RunUntil(() => Application.loadedLevelName == "Start", 100);
			Assert.Equal(2, run.server.Requests.FindAll(r => r.path == "user/set/inviter").Count);
			Assert.Equal("网络连接失败。", GameRun.PopupText);
			Assert.Equal("Start", Application.loadedLevelName);
		}
	}

	[Fact]
	public void RepliesParseToStringsArraysAndTables()
	{
		// Arrays parse to UnityScript arrays and nested objects to Hashtables.
		var hash = JSON.ParseJSON("{\"rc\":\"0\",\"sp_cost\":[\"5\",\"10\"],\"parts\":{\"a1\":{\"k\":\"x\"}}}");
		var costs = Assert.IsType<UnityScript.Lang.Array>(hash["sp_cost"]);
		Assert.Equal(new object[] { "5", "10" }, new object[] { costs[0], costs[1] });
		Assert.Equal("x", ((hash["parts"] as Hashtable)["a1"] as Hashtable)["k"]);

		hash = JSON.ParseJSON("{ \"a\": 1, \"b\": [ ], \"say\": \"\\\"hi\\\"\\n\\u4f60\" }\n");
		Assert.Equal("1", hash["a"]);
		Assert.Equal(0, (hash["b"] as UnityScript.Lang.Array).length);
		Assert.Equal("\"hi\"\n你", hash["say"]);
	}
}
