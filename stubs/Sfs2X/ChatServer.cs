// Stand-in of the chat server that the SmartFox 2X client talks to (not part of the client's API): one in-process
// server shared by every SmartFox object, holding the zones' rooms and the logged-in users. Any host and port reach it.
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;

namespace Sfs2X
{
	public static class ChatServer
	{
		private static Dictionary<string, List<Room>> zones = new Dictionary<string, List<Room>>();
		internal static List<User> users = new List<User>();
		private static int lastId;

		/// <summary>Adds a room to a zone, unless it is there, as the server's configuration does; users can join only existing rooms.</summary>
		public static void CreateRoom(string zoneName, string roomName)
		{
			if (!Rooms(zoneName).Exists(room => room.Name == roomName))
				Rooms(zoneName).Add(new Room { Name = roomName });
		}

		internal static List<Room> Rooms(string zoneName)
		{
			if (!zones.ContainsKey(zoneName))
				zones.Add(zoneName, new List<Room>());
			return zones[zoneName];
		}

		internal static void Login(SmartFox smartFox, string userName, string zoneName)
		{
			if (users.Exists(user => user.Name == userName && user.client.zone == zoneName))
			{
				smartFox.Enqueue(SFSEvent.LOGIN_ERROR, "errorMessage", "User name " + userName + " is already logged in");
				return;
			}
			smartFox.MySelf = new User { Id = ++lastId, Name = userName, client = smartFox };
			smartFox.zone = zoneName;
			users.Add(smartFox.MySelf);
			smartFox.Enqueue(SFSEvent.LOGIN, "user", smartFox.MySelf);
		}

		internal static void Leave(SmartFox smartFox)
		{
			foreach (Room room in smartFox.JoinedRooms)
				room.UserList.Remove(smartFox.MySelf);
			users.Remove(smartFox.MySelf);
			smartFox.MySelf = null;
			smartFox.zone = null;
		}
	}
}
