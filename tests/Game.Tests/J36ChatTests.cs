/*
 * Exercises lobby chat against a SmartFox server: the game's chat client and a second listener
 * client both join TheLobby. Messages the game sends are checked as the listener hears them.
 * System messages the listener sends are checked on the scrolling head-text ticker.
 */
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;

public class J36ChatTests
{
	/// <summary>Logs in as Tanker (VIP 3): the server-start tap connects the chat client, which joins the lobby.</summary>
	static void LogIn(GameRun run)
	{
		run.LogIn("\"nickname\":\"Tanker\",\"vip\":\"3\"");
		// Waits up to 200 steps for the game's chat client to join the lobby.
		Engine.RunUntil(() => SFSLobbyBinding.IsJoinedRoom("TheLobby"), 200);
	}

	/// <summary>Another chat client in the lobby, named <paramref name="name"/>, that records the lobby's messages.</summary>
	static SmartFox Listener(string name, List<string> heard)
	{
		var client = new SmartFox(false);
		client.Connect("127.0.0.1", 9933);
		client.Send(new LoginRequest(name, "", "BasicExamples"));
		client.Send(new JoinRoomRequest("TheLobby"));
		// The listener is registered after the sends; messages reach the list only when the test
		// calls ProcessEvents.
		client.AddEventListener(SFSEvent.PUBLIC_MESSAGE, evt => heard.Add((string)evt.Params["message"]));
		return client;
	}

	[Fact]
	public void Job36_Chat()
	{
		using (var run = new GameRun())
		{
			LogIn(run);
			var heard = new List<string>();
			var npc = Listener("NPC", heard);
			var ticker = Engine.Spawn<HeadTextManager>();
			ticker.itemPrefab = Engine.Prefab<HeadTextItem>();
			ticker.itemPrefab.myTF = ticker.itemPrefab.transform;
			// Ticker items travel between the birth point at x 300 and the death point at x -300.
			ticker.birthPos.localPosition = new Vector3(300, 0, 0);
			ticker.deathPos.localPosition = new Vector3(-300, 0, 0);

			var chat = ChatManager.singleTon;
			GameRun.Tap(Engine.Spawn<ChatButton>());
			Assert.True(chat.myRoot.activeSelf);
			Assert.True(ChatManager.chatIsOpen);
			chat.myInput.text = "hello";
			chat.SendMessage("Send");
			Engine.Frame();
			npc.ProcessEvents();
			// The message on the wire holds the sender's nickname, VIP level and text, separated
			// by {n}. The chat log adds a VIP tag and the nickname, and the input is cleared
			// afterwards.
			Assert.Equal(new[] { "0\r\t\n{n}pubMsg{n}Tanker{n}3{n}hello" }, heard);
			Assert.EndsWith("\n[ffff00][VIP3][-][8888ff]Tanker:[-]hello", chat.myLabel.text);
			Assert.Equal("", chat.myInput.text);

			// A JSON message of type sys is routed to the ticker, which shows its msg text.
			npc.Send(new PublicMessageRequest("{\"type\":\"sys\",\"msg\":\"Server news\"}", null, npc.RoomList.Find(room => room.Name == "TheLobby")));
			Engine.RunUntil(() => ticker.lastItem, 5);
			Assert.Equal("Server news", ticker.lastItem.myLabel.text);
			npc.KillConnection();
		}
	}

	[Fact]
	public void ABannedWordNoUnionOrNoNicknameShowsItsPopupAndSendsNothing()
	{
		using (var run = new GameRun())
		{
			LogIn(run);
			var heard = new List<string>();
			var other = Listener("Bo", heard);
			var chat = ChatManager.singleTon;
			// Each refusal below shows a popup before anything is sent: a banned word, group 1
			// without a union, and group 2 without a recipient nickname. The listener hears
			// nothing.
			ChatManager.OpenChat(0);
			chat.myInput.text = "a badword here";
			chat.Send();
			Assert.Equal("消息含有违禁词。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("OK");

			chat.SelectGroup(1);
			Assert.Equal("加入军团后开放。", GameRun.PopupText);
			PopupManager.singleTon.ButtonTap("OK");

			chat.SelectGroup(2);
			chat.myInput.text = "hi";
			chat.Send();
			Assert.Equal("请输入对方昵称。", GameRun.PopupText);
			Engine.Frame();
			other.ProcessEvents();
			Assert.Empty(heard);
			other.KillConnection();
		}
	}
}
