/*
 * Bridges the SFSLobbyBinding chat connection to the game. Awake registers this object as the
 * binding's callback target and keeps it across scenes, FixedUpdate pumps the binding's events,
 * and the private handlers react to connection, login, room joins and messages. After login it
 * joins the lobby room and any union rooms queued in needJoinUnions, and JoinRoomSecceeded drains
 * that queue. Incoming messages are reshaped into four-element lists and pushed back into the
 * binding's public or private message stores, after which ChatManager is asked to refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SFSLobbyEventListener : MonoBehaviour {
	
	public bool isDebug;
	public static bool needReLogin;
	/// <summary>
	/// Lists union rooms to join once logged in; each entry is removed when its join succeeds.
	/// </summary>
	public static List<string> needJoinUnions = new List<string>();
	
	void Awake()
	{
		SFSLobbyBinding.SetCallback(gameObject);
		DontDestroyOnLoad(gameObject);
	}
	
	void OnConnection(bool result)
	{
		// A successful connection logs in straight away with the player name and an empty
		// password.
		if (result)
			SFSLobbyBinding.Login(PlayerData.singleTon.playerName, string.Empty, "BasicExamples");
		if (isDebug)
			Debug.Log("==> SFSLobby - OnConnection - result : " + result);
	}
	
	void OnConnectionLost(string reason)
	{
		if (isDebug)
			Debug.Log("==> SFSLobby - OnConnectionLost - reason : " + reason);
	}
	
	void LoginFailed(string error)
	{
		if (isDebug)
			Debug.Log("==> SFSLobby - LoginFailed - error : " + error);
	}
	
	void LoginSecceeded(string zone)
	{
		if (isDebug)
		{
			Debug.Log("==> SFSLobby - LoginSecceeded - zone : " + zone);
			for (int i = 0; i < SFSLobbyBinding.GetRoomNames().Length; ++i)
				Debug.Log("==> RoomName : " + SFSLobbyBinding.GetRoomNames()[i]);
		}
		// Queued unions are joined only after the lobby room and after ChatManager's own union
		// join.
		needReLogin = false;
		SFSLobbyBinding.JoinRoom("TheLobby");
		ChatManager.JoinUnion();
		foreach (string needJoinUnion in needJoinUnions)
			SFSLobbyBinding.JoinRoom(needJoinUnion);
	}
	
	void JoinRoomSecceeded(string roomName)
	{
		// A queued room is kept only if it is the union ChatManager is joining, in which case it
		// is recorded as lastUnionId. Any other queued room is left right after joining, and rooms
		// that were never queued are left alone.
		if (needJoinUnions.Contains(roomName))
		{
			needJoinUnions.Remove(roomName);
			if (roomName == ChatManager.joiningUnionId)
				ChatManager.lastUnionId = ChatManager.joiningUnionId;
			else
				SFSLobbyBinding.LeaveRoom(roomName);
		}
		if (isDebug)
			Debug.Log("==> SFSLobby - JoinRoomSecceeded - roomName : " + roomName);
	}
	
	void OnLogout()
	{
		if (isDebug)
			Debug.Log("==> SFSLobby - OnLogout");
	}
	
	void OnPublicMessage(ArrayList pubMsgs)
	{
		if (isDebug)
			Debug.Log("==> SFSLobby - OnPublicMessage : " + pubMsgs[0] + " " + pubMsgs[1] + " " + pubMsgs[2]);
		// Index 0 is compared with room names and index 1 with the NPC sender. NPC lobby messages
		// go to HeadTextManager, while NPC messages in other rooms are read as JSON. A kick naming
		// this player closes chat and takes the player out of the union.
		if (pubMsgs[1] as string == "NPC")
		{
			if (pubMsgs[0] as string == "TheLobby")
				HeadTextManager.PushJson(pubMsgs[2] as string);
			else
			{
				Hashtable jsonHash = JSON.ParseJSON(pubMsgs[2] as string);
				if (jsonHash != null && jsonHash.Count > 0 && (jsonHash["type"] as string) == "kick" && (jsonHash["uid"] as string) == PlayerData.singleTon.playerId)
				{
					ChatManager.singleTon.CloseChat();
					PlayerUnionData.singleTon.FuckedOffFromUnion();
				}
			}
		}
		else if (ChatManager.chatIsOpen && ChatManager.singleTon && ChatManager.singleTon.curGroup != 2)
			ChatManager.RefreshMessage(ChatManager.singleTon.curGroup, false);
	}
	
	void OnPrivateMessage(ArrayList priMsgs)
	{
		if (isDebug)
			Debug.Log("==> SFSLobby - OnPrivateMessage - User:" + priMsgs[1] + " said:" + priMsgs[2]);
		// Index 2 names the history batch and index 3 carries its SFSObject.
		if (priMsgs[1] as string == "NPC" && priMsgs[3] != null)
		{
			if (priMsgs[2] as string == "wChat" && (priMsgs[3] as Sfs2X.Entities.Data.SFSObject).GetSFSArray("wChat") != null)
			{
				Sfs2X.Entities.Data.SFSArray wChats = (Sfs2X.Entities.Data.SFSArray)((priMsgs[3] as Sfs2X.Entities.Data.SFSObject).GetSFSArray("wChat"));
				// Entries are inserted from the last index down to 0 as [room, third {n} field,
				// full text, null]. For example, "{n}a{n}b" splits to "", "a", "b", so the second
				// slot gets "b"; each entry therefore needs at least three fields.
				for (int i = wChats.Size() - 1; i >= 0; --i)
				{
					ArrayList msg = new ArrayList();
					msg.Add("TheLobby");
					msg.Add(System.Text.RegularExpressions.Regex.Split(wChats.GetUtfString(i), "{n}", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[2]);
					msg.Add(wChats.GetUtfString(i));
					msg.Add(null);
					if (isDebug)
						Debug.Log("wChat " + i + " " + msg[0] + " " + msg[1] + " " + msg[2]);
					SFSLobbyBinding.InsertPublicMessages(msg);
				}
			}
			if (priMsgs[2] as string == "gChat" && (priMsgs[3] as Sfs2X.Entities.Data.SFSObject).GetSFSArray("gChat") != null)
			{
				Sfs2X.Entities.Data.SFSArray gChats = (Sfs2X.Entities.Data.SFSArray)((priMsgs[3] as Sfs2X.Entities.Data.SFSObject).GetSFSArray("gChat"));
				for (int i = gChats.Size() - 1; i >= 0; --i)
				{
					ArrayList msg = new ArrayList();
					// Union history is filed under the player's current union id rather than the
					// lobby.
					msg.Add(PlayerUnionData.singleTon.playerUnionId);
					msg.Add(System.Text.RegularExpressions.Regex.Split(gChats.GetUtfString(i), "{n}", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[2]);
					msg.Add(gChats.GetUtfString(i));
					msg.Add(null);
					if (isDebug)
						Debug.Log("gChat " + i + " " + msg[0] + " " + msg[1] + " " + msg[2]);
					SFSLobbyBinding.InsertPublicMessages(msg);
				}
			}
			if (priMsgs[2] as string == "oChat" && (priMsgs[3] as Sfs2X.Entities.Data.SFSObject).GetSFSArray("oChat") != null)
			{
				Sfs2X.Entities.Data.SFSArray oChats = (Sfs2X.Entities.Data.SFSArray)((priMsgs[3] as Sfs2X.Entities.Data.SFSObject).GetSFSArray("oChat"));
				// A MsgLog marker line goes in before the private history. That history uses the
				// fourth {n} field, so each entry needs at least four.
				if (oChats.Size() > 0)
				{
					ArrayList msg = new ArrayList();
					msg.Add(string.Empty);
					msg.Add(string.Empty);
					msg.Add("{n}MsgLog{n}player1{n}player2{n}msg");
					msg.Add(null);
					SFSLobbyBinding.InsertPrivateMessages(msg, true);
				}
				for (int i = oChats.Size() - 1; i >= 0; --i)
				{
					ArrayList msg = new ArrayList();
					msg.Add(string.Empty);
					msg.Add(System.Text.RegularExpressions.Regex.Split(oChats.GetUtfString(i), "{n}", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[3]);
					msg.Add(oChats.GetUtfString(i));
					msg.Add(null);
					if (isDebug)
						Debug.Log("oChat " + i + " " + msg[1] + " " + msg[2]);
					SFSLobbyBinding.InsertPrivateMessages(msg, true);
				}
			}
		}
	}
	
	void OnExtensionResponse(ArrayList extMsg)
	{
		if (isDebug)
		{
			Debug.Log("==> SFSLobby - OnExtensionResponse - ExtCmd:" + extMsg[0] + " Room:" + extMsg[2]);
			for (int i = 0; i < (extMsg[1] as Sfs2X.Entities.Data.SFSObject).GetKeys().Length; i++)
				Debug.Log("-- " + (extMsg[1] as Sfs2X.Entities.Data.SFSObject).GetKeys()[i] + ":" + (extMsg[1] as Sfs2X.Entities.Data.SFSObject).GetUtfString((extMsg[1] as Sfs2X.Entities.Data.SFSObject).GetKeys()[i]));
		}
		if (extMsg[0] as string == "privateMessage")
		{
			// The online flag arrives as text and must parse as true or false. An online recipient
			// gets the message echoed into the private store; otherwise a NotOnline marker is
			// inserted. Either way, the private group 2 view is refreshed.
			if (bool.Parse((extMsg[1] as Sfs2X.Entities.Data.SFSObject).GetUtfString("online")))
			{
				ArrayList msg = new ArrayList();
				msg.Add(string.Empty);
				msg.Add(System.Text.RegularExpressions.Regex.Split((extMsg[1] as Sfs2X.Entities.Data.SFSObject).GetUtfString("msg"), "{n}", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[3]);
				msg.Add((extMsg[1] as Sfs2X.Entities.Data.SFSObject).GetUtfString("msg"));
				msg.Add(null);
				SFSLobbyBinding.InsertPrivateMessages(msg, false);
			}
			else
			{
				ArrayList msg = new ArrayList();
				msg.Add(string.Empty);
				msg.Add(string.Empty);
				msg.Add("{n}NotOnline{n}player1{n}player2{n}msg");
				msg.Add(null);
				SFSLobbyBinding.InsertPrivateMessages(msg, false);
			}
			ChatManager.RefreshMessage(2, false);
		}
		else if (extMsg[0] as string == "createGuild")
			SFSLobbyBinding.JoinRoom((extMsg[1] as Sfs2X.Entities.Data.SFSObject).GetUtfString("room"));
	}
	
	void FixedUpdate()
	{
		// Running this in FixedUpdate ties event handling to the fixed timestep rather than the
		// frame rate.
		SFSLobbyBinding.ProcessEvents();
	}
	
	void OnDestroy()
	{
		// The disconnect happens once this persistent object is destroyed.
		SFSLobbyBinding.Disconnect();
	}
}
