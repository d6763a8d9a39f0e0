// Stand-in of the SmartFox 2X client's entities (Sfs2X.Entities, Sfs2X.Entities.Data): users, rooms, the user manager
// and the SFSObject/SFSArray holders of message data.
using System.Collections.Generic;
using System.Linq;

namespace Sfs2X.Entities
{
	public class User
	{
		public int Id { get; internal set; }
		public string Name { get; internal set; }
		internal SmartFox client;
	}

	public class Room
	{
		public string Name { get; internal set; }
		public List<User> UserList { get; private set; } = new List<User>();
	}

	// The users the client knows: those of the rooms it has joined, itself included.
	public class SFSUserManager
	{
		private SmartFox smartFox;

		internal SFSUserManager(SmartFox smartFox)
		{
			this.smartFox = smartFox;
		}

		public List<User> GetUserList()
		{
			return smartFox.JoinedRooms.SelectMany(room => room.UserList).Distinct().ToList();
		}
	}
}

namespace Sfs2X.Entities.Data
{
	public class SFSObject
	{
		private Dictionary<string, object> values = new Dictionary<string, object>();

		public void PutUtfString(string key, string value)
		{
			values[key] = value;
		}

		public string GetUtfString(string key)
		{
			return values.ContainsKey(key) ? (string)values[key] : null;
		}

		public SFSArray GetSFSArray(string key)
		{
			return values.ContainsKey(key) ? (SFSArray)values[key] : null;
		}

		public string[] GetKeys()
		{
			return values.Keys.ToArray();
		}
	}

	public class SFSArray
	{
		private List<object> values = new List<object>();

		public int Size()
		{
			return values.Count;
		}

		public string GetUtfString(int index)
		{
			return (string)values[index];
		}
	}
}
