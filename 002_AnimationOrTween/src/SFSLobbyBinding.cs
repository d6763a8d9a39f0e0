/*
 * Wraps one static SmartFox client as a lobby service for Unity. Init creates the client,
 * registers handlers and connects. Login, room, message and extension calls all go through that
 * client, and most of them return early or return empty results until a login succeeds. The
 * handlers run when ProcessEvents lets the client dispatch its events; they update the shared
 * login flags, the pending-join queue and the message stores, then report to the GameObject given
 * to SetCallback through Unity SendMessage. A lost connection not caused by Disconnect triggers a
 * fresh Init and, if a user was logged in, a relogin with the stored credentials.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using System.Collections;
using System.Collections.Generic;

public class SFSLobbyBinding : MonoBehaviour
{
	/// <summary>
	/// When true, OnDebugMessage echoes each client log line to the Unity console with a prefix.
	/// </summary>
	public static bool isDebug = false;

	private static SmartFox smartFox = null;
	private static string privateServerName = string.Empty;
	private static int privateServerPort = 9933;
	private static string privateUserName = string.Empty;
	private static string privatePassword = string.Empty;
	private static string privateZone = string.Empty;
	/// <summary>
	/// Set when Login is called without a connection, or when a logged-in session drops;
	/// OnConnection then repeats Login with the stored credentials once a connection succeeds.
	/// </summary>
	private static bool needLogin = false;
	private static bool isLoggedIn = false;
	/// <summary>
	/// Tells a Disconnect call apart from a dropped connection: OnConnectionLost reconnects only
	/// while this is false, and Init resets it for each new client.
	/// </summary>
	private static bool isManualDisconnect = false;

	/// <summary>
	/// Cap shared by the private list and by each room's public list; it is 100 unless Init is
	/// given another value.
	/// </summary>
	private static int privateMessageSum = 100;
	/// <summary>
	/// Rooms requested through JoinRoom but not yet joined. Joins are sent one at a time, and
	/// OnJoinRoom starts the next.
	/// </summary>
	private static List<string> needJoinRooms = new List<string>();
	/// <summary>
	/// Each message is an ArrayList of room name, sender name, text and SFSObject data.
	/// OnPublicMessage appends to the end, so index 0 is the oldest.
	/// </summary>
	private static Dictionary<string, List<ArrayList>> publicMessages = new Dictionary<string, List<ArrayList>>(); // roomName - msgList
	/// <summary>
	/// Uses the same four-entry layout as the public lists, with an empty string in the room slot.
	/// </summary>
	private static List<ArrayList> privateMessages = new List<ArrayList>();
	/// <summary>
	/// The message handlers hold this lock while they change either store.
	/// </summary>
	private static System.Object messagesLocker = new System.Object();

	/// <summary>
	/// Receives every callback through SendMessage. It must be set before events are dispatched,
	/// since each handler calls SendMessage on it.
	/// </summary>
	private static GameObject callbackObj = null;

	#region --- Public Properties ---
	public static bool IsConnecting
	{
		get { return smartFox == null ? false : smartFox.IsConnecting; }
	}

	public static bool IsConnected
	{
		get { return smartFox == null ? false : smartFox.IsConnected; }
	}

	public static bool IsLoggedIn
	{
		get { return isLoggedIn; }
	}

	public static bool IsJoining
	{
		get { return smartFox == null ? false : smartFox.IsJoining; }
	}

	public static User CurrentUser
	{
		get { return smartFox == null ? null : smartFox.MySelf; }
	}

	/// <summary>
	/// The getters can hand out the stored lists themselves, so readers can take this lock to
	/// coordinate with the handlers that modify those lists.
	/// </summary>
	public static System.Object MessagesLocker
	{
		get { return messagesLocker; }
	}
	#endregion

	/// <summary>
	/// Connects with the current message cap: 100, or the value from an earlier Init.
	/// </summary>
	public static void Init(string serverName, int serverPort)
	{
		Init(serverName, serverPort, privateMessageSum);
	}

	/// <summary>
	/// Replaces any existing client, so calling it again starts a fresh connection. Login state is
	/// reset, but needLogin is kept, which lets a relogin follow the reconnect.
	/// </summary>
	public static void Init(string serverName, int serverPort, int messageSum)
	{
		isLoggedIn = false;

		// 1. remove old SmartFoxClient instance and all event listeners
		if (smartFox != null)
		{
			// Disconnect flags the drop as manual; removing the listeners afterwards detaches the
			// old client from these handlers.
			Disconnect();
			smartFox.RemoveAllEventListeners();
			smartFox = null;
		}

		// 2. create a new SmartFoxClient instance
		smartFox = new SmartFox(true);
		// Cleared after the Disconnect above, so that losses on the new client reconnect
		// automatically.
		isManualDisconnect = false;

		// 3. register event listeners
		smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
		smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
		smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
		smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
		smartFox.AddEventListener(SFSEvent.LOGOUT, OnLogout);
		smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
		smartFox.AddEventListener(SFSEvent.PUBLIC_MESSAGE, OnPublicMessage);
		smartFox.AddEventListener(SFSEvent.PRIVATE_MESSAGE, OnPrivateMessage);
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		smartFox.AddLogListener(LogLevel.DEBUG, OnDebugMessage);

		// 4. store server info
		privateServerName = serverName;
		privateServerPort = serverPort;
		privateMessageSum = messageSum;

		// 5. connect
		smartFox.Connect(serverName, serverPort);
	}

	/// <summary>
	/// The flag is set before KillConnection, so that OnConnectionLost does not start a reconnect.
	/// </summary>
	public static void Disconnect()
	{
		if (smartFox != null)
		{
			isManualDisconnect = true;
			smartFox.KillConnection();
		}
	}

	/// <summary>
	/// Credentials are stored even when sent at once, because OnConnection reuses them for a
	/// deferred login or a relogin.
	/// </summary>
	public static void Login(string userName, string password, string zone)
	{
		// 1. store account info
		privateUserName = userName;
		privatePassword = password;
		privateZone = zone;

		// 2. login
		if (smartFox != null && IsConnected)
		{
			// send login request
			smartFox.Send(new LoginRequest(userName, password, zone));
		}
		// if isn't connected, it can't do login operation
		else
		{
			// wait for connection, then relogin
			needLogin = true;
		}
	}

	public static void SendExtension(string extCmd, List<string[]> msg)
	{
		SendExtension(extCmd, msg, string.Empty);
	}

	/// <summary>
	/// Each string[] contributes item[0] as key and item[1] as UTF string value, so every entry
	/// needs at least two elements. With a room name, the request goes once to each joined room of
	/// that name; if none matches, nothing is sent.
	/// </summary>
	public static void SendExtension(string extCmd, List<string[]> msg, string roomName)
	{
		if (isLoggedIn == false)
			return;

		SFSObject sObj = new SFSObject();
		foreach (string[] item in msg)
		{
			sObj.PutUtfString(item[0], item[1]);
		}

		if (string.IsNullOrEmpty(roomName)) // public extension, send to zone extension
		{
			smartFox.Send(new ExtensionRequest(extCmd, sObj));
		}
		else //private extension, send to room extension
		{
			foreach (Room room in smartFox.JoinedRooms)
			{
				if (room.Name == roomName)
				{
					smartFox.Send(new ExtensionRequest(extCmd, sObj, room));
				}
			}
		}
	}

	public static void SendExtension(string extCmd, SFSObject sObj)
	{
		SendExtension(extCmd, sObj, string.Empty);
	}
	
	/// <summary>
	/// Uses the same zone-or-room routing as the list overload, but sends the caller's SFSObject as
	/// it is.
	/// </summary>
	public static void SendExtension(string extCmd, SFSObject sObj, string roomName)
	{
		if (isLoggedIn == false)
			return;
		
		if (string.IsNullOrEmpty(roomName)) // public extension, send to zone extension
		{
			smartFox.Send(new ExtensionRequest(extCmd, sObj));
		}
		else // private extension, send to room extension
		{
			foreach (Room room in smartFox.JoinedRooms)
			{
				if (room.Name == roomName)
				{
					smartFox.Send(new ExtensionRequest(extCmd, sObj, room));
				}
			}
		}
	}

	/// <summary>
	/// Sends the text separately to each joined room.
	/// </summary>
	public static void SendPublicMessage(string newMessage)
	{
		if (isLoggedIn == false)
			return;

		foreach (Room room in smartFox.JoinedRooms)
		{
			SendPublicMessage(newMessage, room.Name);
		}
	}
	
	/// <summary>
	/// The index counts joined rooms; an out-of-range index is ignored.
	/// </summary>
	public static void SendPublicMessage(string newMessage, int roomIndex)
	{
		if (isLoggedIn == false)
			return;

		if (roomIndex >= 0 && roomIndex < smartFox.JoinedRooms.Count)
		{
			SendPublicMessage(newMessage, smartFox.JoinedRooms[roomIndex].Name);
		}
	}
	
	public static void SendPublicMessage(string newMessage, string roomName)
	{
		if (isLoggedIn == false)
			return;

		foreach (Room room in smartFox.JoinedRooms)
		{
			if (room.Name == roomName)
			{
				smartFox.Send(new PublicMessageRequest(newMessage, null, room));
			}
		}
	}

	/// <summary>
	/// Sends one private message to each user the client knows, except the current user.
	/// </summary>
	public static void SendPrivateMessage(string newMessage)
	{
		if (isLoggedIn == false)
			return;
		
		foreach (User user in smartFox.UserManager.GetUserList())
		{
			if (user.Id != CurrentUser.Id)
			{
				SendPrivateMessage(newMessage, user.Id);
			}
		}
	}
	
	/// <summary>
	/// Sends only if the id belongs to a user the client knows.
	/// </summary>
	public static void SendPrivateMessage(string newMessage, int userId)
	{
		if (isLoggedIn == false)
			return;

		foreach (User user in smartFox.UserManager.GetUserList())
		{
			if (user.Id == userId)
			{
				smartFox.Send(new PrivateMessageRequest(newMessage, user.Id));
			}
		}
	}
	
	/// <summary>
	/// Matches by name, so every known user with that name gets the message.
	/// </summary>
	public static void SendPrivateMessage(string newMessage, string userName)
	{
		if (isLoggedIn == false)
			return;
		
		foreach (User user in smartFox.UserManager.GetUserList())
		{
			if (user.Name == userName)
			{
				smartFox.Send(new PrivateMessageRequest(newMessage, user.Id));
			}
		}
	}
	
	public static void Logout()
	{
		if (isLoggedIn == false)
			return;

		smartFox.Send(new LogoutRequest());
	}

	/// <summary>
	/// Checks RoomList, the rooms the client knows of, whereas IsJoinedRoom checks JoinedRooms.
	/// </summary>
	public static bool IsExistRoom(string roomName)
	{
		if (isLoggedIn == false)
			return false;

		foreach (Room room in smartFox.RoomList)
		{
			if (room.Name == roomName)
				return true;
		}
		
		return false;
	}

	public static bool IsJoinedRoom(string roomName)
	{
		if (isLoggedIn == false)
			return false;

		foreach (Room room in smartFox.JoinedRooms)
		{
			if (room.Name == roomName)
				return true;
		}
		
		return false;
	}

	public static bool IsExistUser(string userName)
	{
		if (isLoggedIn == false)
			return false;
		
		foreach (User user in smartFox.UserManager.GetUserList())
		{
			if (user.Name == userName)
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Queues a join for every room in RoomList; JoinRoom(string) sends the first, and OnJoinRoom
	/// works through the rest.
	/// </summary>
	public static void JoinRoom()
	{
		if (isLoggedIn == false)
			return;

		foreach (Room room in smartFox.RoomList)
		{
			JoinRoom(room.Name);
		}
	}

	public static void JoinRoom(int roomIndex)
	{
		if (isLoggedIn == false)
			return;

		if (roomIndex >= 0 && roomIndex < smartFox.RoomList.Count)
		{
			JoinRoom(smartFox.RoomList[roomIndex].Name);
		}
	}
	
	/// <summary>
	/// The name is queued before any check, so it survives a join already in progress: while
	/// IsJoining is true the call only queues, and OnJoinRoom later calls back here for the first
	/// remaining name. A room that is already joined, or a name not in RoomList, sends nothing.
	/// </summary>
	public static void JoinRoom(string roomName)
	{
		if (isLoggedIn == false)
			return;

		if (needJoinRooms.Contains(roomName) == false)
		{
			needJoinRooms.Add(roomName);
		}

		if (IsJoining == true)
		{
			return;
		}

		// 1. check joined rooms
		foreach (Room room in smartFox.JoinedRooms)
		{
			if (room.Name == roomName)
			{
				return;
			}
		}

		// 2. check exist rooms and join
		foreach (Room room in smartFox.RoomList)
		{
			if (room.Name == roomName)
			{
				smartFox.Send(new JoinRoomRequest(roomName)); // join room by room name
			}
		}
	}

	/// <summary>
	/// Sends a leave request for each joined room.
	/// </summary>
	public static void LeaveRoom()
	{
		if (isLoggedIn == false)
			return;

		foreach (Room room in smartFox.JoinedRooms)
		{
			smartFox.Send(new LeaveRoomRequest(room));
		}
	}
	
	public static void LeaveRoom(int roomIndex)
	{
		if (isLoggedIn == false)
			return;

		if (roomIndex >= 0 && roomIndex < smartFox.JoinedRooms.Count)
		{
			smartFox.Send(new LeaveRoomRequest(smartFox.JoinedRooms[roomIndex]));
		}
	}
	
	public static void LeaveRoom(string roomName)
	{
		if (isLoggedIn == false)
			return;

		foreach (Room room in smartFox.JoinedRooms)
		{
			if (room.Name == roomName)
			{
				smartFox.Send(new LeaveRoomRequest(room));
			}
		}
	}

	/// <summary>
	/// Returns an empty array when not logged in.
	/// </summary>
	public static string[] GetRoomNames()
	{
		List<string> list = new List<string>();

		if (isLoggedIn == false)
			return list.ToArray();

		foreach (Room room in smartFox.RoomList)
		{
			list.Add(room.Name);
		}

		return list.ToArray();
	}
	
	public static string[] GetJoinedRoomNames()
	{
		List<string> list = new List<string>();
		
		if (isLoggedIn == false)
			return list.ToArray();
		
		foreach (Room room in smartFox.JoinedRooms)
		{
			list.Add(room.Name);
		}
		
		return list.ToArray();
	}

	/// <summary>
	/// The index counts RoomList entries, unlike the message and leave overloads, which count
	/// JoinedRooms.
	/// </summary>
	public static string[] GetUserNames(int roomIndex)
	{
		if (isLoggedIn == false)
			return new string[0];

		if (roomIndex >= 0 && roomIndex < smartFox.RoomList.Count)
		{
			return GetUserNames(smartFox.RoomList[roomIndex].Name);
		}

		return new string[0];
	}

	/// <summary>
	/// Collects the users of every room in RoomList with this name, as the client currently sees
	/// them.
	/// </summary>
	public static string[] GetUserNames(string roomName)
	{
		List<string> list = new List<string>();

		if (isLoggedIn == false)
			return list.ToArray();

		foreach (Room room in smartFox.RoomList)
		{
			if (room.Name == roomName)
			{
				foreach (User user in room.UserList)
				{
					list.Add(user.Name);
				}
			}
		}
		
		return list.ToArray();
	}

	public static List<ArrayList> GetPublicMessages(int roomIndex, int size)
	{
		if (isLoggedIn == false)
			return new List<ArrayList>();
		
		if (roomIndex >= 0 && roomIndex < smartFox.JoinedRooms.Count)
		{
			return GetPublicMessages(smartFox.JoinedRooms[roomIndex].Name, size);
		}

		return new List<ArrayList>();
	}

	/// <summary>
	/// Does not check the login state. A size of 0 or less, or at least the stored count, returns
	/// the stored list itself; otherwise it returns a new list of the last size entries, which are
	/// the newest. For example, 10 stored with size 3 gives GetRange(7, 3).
	/// </summary>
	public static List<ArrayList> GetPublicMessages(string roomName, int size)
	{
		if (publicMessages.ContainsKey(roomName))
		{
			if (size <= 0 || size >= publicMessages[roomName].Count)
			{
				return publicMessages[roomName];
			}
			else
			{
				return publicMessages[roomName].GetRange(publicMessages[roomName].Count - size, size);
			}
		}

		return new List<ArrayList>();
	}

	/// <summary>
	/// pubMsg[0] must be the room name string. New entries go to the front, the oldest end, and
	/// only while the room holds fewer than privateMessageSum messages; once the room is full, the
	/// insert is dropped instead of evicting anything.
	/// </summary>
	public static void InsertPublicMessages(ArrayList pubMsg)
	{
		if (pubMsg != null)
		{
			// add room when not exist
			if (publicMessages.ContainsKey((string)pubMsg[0]) == false)
			{
				publicMessages.Add((string)pubMsg[0], new List<ArrayList>());
			}

			// add message
			if (publicMessages[(string)pubMsg[0]].Count < privateMessageSum)
			{
				publicMessages[(string)pubMsg[0]].Insert(0, pubMsg);
			}
		}
	}

	/// <summary>
	/// Uses the same size rule as GetPublicMessages: 0 or too large returns the stored list,
	/// otherwise a copy of the last size entries.
	/// </summary>
	public static List<ArrayList> GetPrivateMessages(int size)
	{
		if (size <= 0 || size >= privateMessages.Count)
		{
			return privateMessages;
		}
		else
		{
			return privateMessages.GetRange(privateMessages.Count - size, size);
		}
	}

	/// <summary>
	/// insertOrAdd true puts the message at the front (the oldest end) and false puts it at the
	/// back; when the list is full, the message is dropped.
	/// </summary>
	public static void InsertPrivateMessages(ArrayList priMsg, bool insertOrAdd)
	{
		if (priMsg != null && privateMessages.Count < privateMessageSum)
		{
			if (insertOrAdd)
			{
				privateMessages.Insert(0, priMsg);
			}
			else
			{
				privateMessages.Add(priMsg);
			}
		}
	}

	#region --- Event Handlers ---
	/// <summary>
	/// On success, completes a Login that was requested while disconnected or that follows a
	/// reconnect; the result is reported either way.
	/// </summary>
	private static void OnConnection(BaseEvent evt)
	{
		bool success = (bool)evt.Params["success"];
		
		if (success == true)
		{
			if (needLogin == true)
			{
				needLogin = false;
				Login(privateUserName, privatePassword, privateZone);
			}
		}
		
		callbackObj.SendMessage("OnConnection", success, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Copying isLoggedIn into needLogin before clearing it makes the reconnect started by Init log
	/// back in once OnConnection reports success. After a Disconnect call, no reconnect happens.
	/// </summary>
	private static void OnConnectionLost(BaseEvent evt) 
	{
		needLogin = isLoggedIn;
		isLoggedIn = false;

		if (isManualDisconnect == false)
			Init(privateServerName, privateServerPort); // init, and connect smartfox server again

		string reason = (string)evt.Params["reason"];

		callbackObj.SendMessage("OnConnectionLost", reason, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// A fresh session starts with no pending joins and empty message stores. The callback gets the
	/// zone from the last Login.
	/// </summary>
	private static void OnLogin(BaseEvent evt)
	{
		isLoggedIn = true;
		needJoinRooms.Clear();
		publicMessages.Clear();
		privateMessages.Clear();
		
		callbackObj.SendMessage("LoginSecceeded", privateZone, SendMessageOptions.DontRequireReceiver);
	}
	
	private static void OnLoginError(BaseEvent evt) 
	{
		string loginErrorMessage = (string)evt.Params["errorMessage"];

		callbackObj.SendMessage("LoginFailed", loginErrorMessage, SendMessageOptions.DontRequireReceiver);
	}

	private static void OnLogout(BaseEvent evt) 
	{
		isLoggedIn = false;

		callbackObj.SendMessage("OnLogout", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The joined room's public history starts empty. Then every joined room is removed from the
	/// pending queue, and if names remain, the first is requested, so queued joins proceed one
	/// after another.
	/// </summary>
	private static void OnJoinRoom(BaseEvent evt)
	{
		Room room = (Room)evt.Params["room"];

		// clear public messages list of room when join Rooms
		if (publicMessages.ContainsKey(room.Name))
		{
			publicMessages[room.Name].Clear();
		}
		else
		{
			publicMessages.Add(room.Name, new List<ArrayList>());
		}

		foreach (Room joinedRoom in smartFox.JoinedRooms)
		{
			if (needJoinRooms.Contains(joinedRoom.Name))
			{
				needJoinRooms.Remove(joinedRoom.Name);
			}
		}
		if (needJoinRooms.Count > 0)
		{
			JoinRoom(needJoinRooms[0]);
		}

		callbackObj.SendMessage("JoinRoomSecceeded", room.Name, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// A missing room, sender or text becomes an empty string in the list; the SFSObject data may
	/// be null.
	/// </summary>
	private static void OnPublicMessage(BaseEvent evt)
	{
		Room room = (Room)evt.Params["room"];
		User sender = (User)evt.Params["sender"];
		string message = (string)evt.Params["message"];
		SFSObject dataObj = (SFSObject)evt.Params["data"];

		ArrayList msg = new ArrayList();
		msg.Add((room == null) ? string.Empty : room.Name);
		msg.Add((sender == null) ? string.Empty : sender.Name);
		msg.Add((message == null) ? string.Empty : message);
		msg.Add(dataObj);

		lock (messagesLocker)
		{
			// add room when not exist
			if (publicMessages.ContainsKey(room.Name) == false)
			{
				publicMessages.Add(room.Name, new List<ArrayList>());
			}

			// At the cap, the oldest entry at index 0 is dropped before appending, so a full room
			// keeps exactly privateMessageSum messages: 100 stays 100.
			if (publicMessages[room.Name].Count >= privateMessageSum) // remove old message
			{
				publicMessages[room.Name].RemoveAt(0);
			}

			publicMessages[room.Name].Add(msg);
		}

		callbackObj.SendMessage("OnPublicMessage", msg, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Evicts and appends the same way as OnPublicMessage, keeping at most privateMessageSum
	/// entries.
	/// </summary>
	private static void OnPrivateMessage(BaseEvent evt)
	{
		User sender = (User)evt.Params["sender"];
		string message = (string)evt.Params["message"];
		SFSObject dataObj = (SFSObject)evt.Params["data"];

		ArrayList msg = new ArrayList();
		msg.Add(string.Empty); // empty string is our defined zone name
		msg.Add((sender == null) ? string.Empty : sender.Name);
		msg.Add((message == null) ? string.Empty : message);
		msg.Add(dataObj);

		lock (messagesLocker)
		{
			if (privateMessages.Count >= privateMessageSum) // remove old message
			{
				privateMessages.RemoveAt(0);
			}

			privateMessages.Add(msg);
		}

		callbackObj.SendMessage("OnPrivateMessage", msg, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Passes an ArrayList of the command (empty if missing), the SFSObject parameters and the
	/// source room id, which is 0 when the event has none.
	/// </summary>
	private static void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params["cmd"];
		SFSObject parameters = (SFSObject)evt.Params["params"];
		int sourceRoom = evt.Params.Contains("sourceRoom") ? (int)evt.Params["sourceRoom"] : 0;

		ArrayList response = new ArrayList();
		response.Add((cmd == null) ? string.Empty : cmd);
		response.Add(parameters);
		response.Add(sourceRoom);
		callbackObj.SendMessage("OnExtensionResponse", response, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Besides the optional console echo, turns a logged connection error into an
	/// OnConnection(false) callback.
	/// </summary>
	private static void OnDebugMessage(BaseEvent evt) 
	{
		string message = (string)evt.Params["message"];

		// "Connection error" occurs before SFSEvent.CONNECTION
		if (message.Contains("Connection error") == true)
		{
			callbackObj.SendMessage("OnConnection", false, SendMessageOptions.DontRequireReceiver);
		}

		if (isDebug == true)
		{
			Debug.Log("[SFS DEBUG] " + message);
		}
	}
	#endregion

	/// <summary>
	/// Lets the client dispatch its queued events, which is when the handlers above run; does
	/// nothing before Init.
	/// </summary>
	public static void ProcessEvents()
	{
		if (smartFox != null)
		{
			smartFox.ProcessEvents();
		}
	}

	/// <summary>
	/// Must be called before any events are processed, since every handler sends to this object.
	/// </summary>
	public static void SetCallback(GameObject obj)
	{
		callbackObj = obj;
	}
}
