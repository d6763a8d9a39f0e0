// Stand-in of the SmartFox 2X client's requests (Sfs2X.Requests): each one is carried out on the in-process ChatServer
// when the client sends it; the answers come back as events.
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
	public abstract class BaseRequest
	{
		internal abstract void Execute(SmartFox smartFox);
	}

	public class LoginRequest : BaseRequest
	{
		private string userName, zoneName;

		public LoginRequest(string userName, string password, string zoneName)
		{
			this.userName = userName;
			this.zoneName = zoneName;
		}

		internal override void Execute(SmartFox smartFox)
		{
			ChatServer.Login(smartFox, userName, zoneName);
		}
	}

	public class LogoutRequest : BaseRequest
	{
		internal override void Execute(SmartFox smartFox)
		{
			ChatServer.Leave(smartFox);
			smartFox.Enqueue(SFSEvent.LOGOUT);
		}
	}

	public class JoinRoomRequest : BaseRequest
	{
		private string roomName;

		public JoinRoomRequest(string roomName)
		{
			this.roomName = roomName;
		}

		internal override void Execute(SmartFox smartFox)
		{
			Room room = smartFox.RoomList.Find(item => item.Name == roomName);
			if (room == null)
				return;
			if (!room.UserList.Contains(smartFox.MySelf))
				room.UserList.Add(smartFox.MySelf);
			smartFox.IsJoining = true;
			smartFox.Enqueue(SFSEvent.ROOM_JOIN, "room", room);
		}
	}

	public class LeaveRoomRequest : BaseRequest
	{
		private Room room;

		public LeaveRoomRequest(Room room)
		{
			this.room = room;
		}

		internal override void Execute(SmartFox smartFox)
		{
			room.UserList.Remove(smartFox.MySelf);
		}
	}

	public class PublicMessageRequest : BaseRequest
	{
		private string message;
		private SFSObject parameters;
		private Room room;

		public PublicMessageRequest(string message, SFSObject parameters, Room room)
		{
			this.message = message;
			this.parameters = parameters;
			this.room = room;
		}

		internal override void Execute(SmartFox smartFox)
		{
			foreach (User user in room.UserList)
				user.client.Enqueue(SFSEvent.PUBLIC_MESSAGE, "room", room, "sender", smartFox.MySelf, "message", message, "data", parameters);
		}
	}

	// The message comes to its recipient and, as with the real server, back to its sender.
	public class PrivateMessageRequest : BaseRequest
	{
		private string message;
		private int recipientId;

		public PrivateMessageRequest(string message, int recipientId)
		{
			this.message = message;
			this.recipientId = recipientId;
		}

		internal override void Execute(SmartFox smartFox)
		{
			User recipient = ChatServer.users.Find(user => user.Id == recipientId);
			if (recipient == null)
				return;
			recipient.client.Enqueue(SFSEvent.PRIVATE_MESSAGE, "sender", smartFox.MySelf, "message", message, "data", null);
			if (recipient != smartFox.MySelf)
				smartFox.Enqueue(SFSEvent.PRIVATE_MESSAGE, "sender", smartFox.MySelf, "message", message, "data", null);
		}
	}

	// The server's extensions are the game's own logic, which the stand-in server has not: it answers nothing.
	public class ExtensionRequest : BaseRequest
	{
		public ExtensionRequest(string command, SFSObject parameters) { }

		public ExtensionRequest(string command, SFSObject parameters, Room room) { }

		internal override void Execute(SmartFox smartFox) { }
	}
}
