// Stand-in of the SmartFox 2X chat client (Sfs2X): connects to the in-process ChatServer, sends requests to it
// and hands the server's answers to the listeners as events when ProcessEvents is called, as the real client does.
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Logging;
using Sfs2X.Requests;

namespace Sfs2X
{
	public class SmartFox
	{
		private Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
		private Queue<BaseEvent> events = new Queue<BaseEvent>();
		internal string zone;

		/// <summary>
		/// The debug flag is ignored here, unlike SmartFox 2X, where true turns on the client's
		/// debug logging.
		/// </summary>
		public SmartFox(bool debug) { }

		public bool IsConnecting { get; private set; }
		public bool IsConnected { get; private set; }
		public bool IsJoining { get; internal set; }
		public User MySelf { get; internal set; }
		public SFSUserManager UserManager { get { return new SFSUserManager(this); } }
		public List<Room> RoomList { get { return zone == null ? new List<Room>() : ChatServer.Rooms(zone); } }
		public List<Room> JoinedRooms { get { return RoomList.FindAll(room => room.UserList.Contains(MySelf)); } }

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			listeners[eventType] = listeners.ContainsKey(eventType) ? listeners[eventType] + listener : listener;
		}

		public void RemoveAllEventListeners()
		{
			listeners.Clear();
		}

		// The stand-in writes no log messages.
		public void AddLogListener(LogLevel level, EventListenerDelegate listener) { }

		/// <summary>
		/// Host and port are ignored and the connection always succeeds, unlike SmartFox 2X, which
		/// opens a socket to them and can fail.
		/// </summary>
		public void Connect(string host, int port)
		{
			IsConnecting = true;
			Enqueue(SFSEvent.CONNECTION, "success", true);
		}

		public void KillConnection()
		{
			IsConnected = false;
			ChatServer.Leave(this);
			Enqueue(SFSEvent.CONNECTION_LOST, "reason", "unknown");
		}

		public void Send(BaseRequest request)
		{
			request.Execute(this);
		}

		public void ProcessEvents()
		{
			BaseEvent[] received = events.ToArray();
			events.Clear();
			foreach (BaseEvent evt in received)
			{
				if (evt.Type == SFSEvent.CONNECTION)
				{
					IsConnecting = false;
					IsConnected = true;
				}
				if (evt.Type == SFSEvent.ROOM_JOIN)
					IsJoining = false;
				if (listeners.ContainsKey(evt.Type))
					listeners[evt.Type](evt);
			}
		}

		internal void Enqueue(string type, params object[] keysAndValues)
		{
			Hashtable parameters = new Hashtable();
			for (int i = 0; i < keysAndValues.Length; i += 2)
				parameters[keysAndValues[i]] = keysAndValues[i + 1];
			events.Enqueue(new BaseEvent(type, parameters));
		}
	}
}

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public BaseEvent(string type, Hashtable parameters)
		{
			Type = type;
			Params = parameters;
		}

		public string Type { get; private set; }
		public Hashtable Params { get; private set; }
	}

	public static class SFSEvent
	{
		public const string CONNECTION = "connection";
		public const string CONNECTION_LOST = "connectionLost";
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string LOGOUT = "logout";
		public const string ROOM_JOIN = "roomJoin";
		public const string PUBLIC_MESSAGE = "publicMessage";
		public const string PRIVATE_MESSAGE = "privateMessage";
		public const string EXTENSION_RESPONSE = "extensionResponse";
	}
}

namespace Sfs2X.Logging
{
	public enum LogLevel { DEBUG }
}
