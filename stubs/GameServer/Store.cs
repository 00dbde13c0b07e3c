// Stand-in of the game's command server: what it has been sent, kept in memory only (a restart
// forgets everything).
using System;
using System.Collections.Generic;
using System.Globalization;
using SimpleJson;

namespace GameServer
{
	/// <summary>One player, keyed by the server user id (the client's UDID).</summary>
	internal sealed class User
	{
		public string UDID;
		public string DID = string.Empty;
		public string Name = string.Empty;
		public string IconData = string.Empty;
		public int Progress;
		public int TotalStar;
		/// <summary>The JSON text of uploadalluserdatas; null until one arrived.</summary>
		public string DataJson;
		public string FacebookID = string.Empty;
		/// <summary>Unix seconds of the last command, as text.</summary>
		public string ActiveTime = string.Empty;
		public readonly List<string> Friends = new List<string>();
		/// <summary>Best score per level id.</summary>
		public readonly Dictionary<string, int> Scores = new Dictionary<string, int>(StringComparer.Ordinal);

		// What other players sent this one since its last delsocialinfos (fetchsocialinfos hands it out).
		public readonly List<string> RequestFriendUDIDs = new List<string>();
		public readonly List<string> RequestFriendResultUDIDs = new List<string>();
		public readonly List<string> RequestStaminaUDIDs = new List<string>();
		public readonly List<string> RequestStaminaResultUDIDs = new List<string>();
		public readonly List<string> IgnoreStaminaResultUDIDs = new List<string>();
		/// <summary>Each entry the JSON text {"UDID":..,"LevelId":n}.</summary>
		public readonly List<string> UnlockLevels = new List<string>();
		public readonly List<string> UnlockLevelResults = new List<string>();

		public void ClearSocialInfos()
		{
			RequestFriendUDIDs.Clear();
			RequestFriendResultUDIDs.Clear();
			RequestStaminaUDIDs.Clear();
			RequestStaminaResultUDIDs.Clear();
			IgnoreStaminaResultUDIDs.Clear();
			UnlockLevels.Clear();
			UnlockLevelResults.Clear();
		}

		/// <summary>The player as the client's FriendInfo reads it.</summary>
		public JsonObject Info()
		{
			JsonObject info = new JsonObject();
			info["UDID"] = UDID;
			info["Name"] = Name;
			info["IconData"] = IconData;
			info["Progress"] = Progress;
			info["TotalStar"] = TotalStar;
			info["ActiveTime"] = ActiveTime;
			info["FacebookID"] = FacebookID;
			return info;
		}
	}

	/// <summary>All players, social links, open requests and notices. Callers hold Lock.</summary>
	internal sealed class Store
	{
		public readonly object Lock = new object();
		/// <summary>Notices handed out by fetchnotice (JsonObjects as the client's NoticeData reads them); none unless added.</summary>
		public readonly List<JsonObject> Notices = new List<JsonObject>();

		private readonly Dictionary<string, User> users = new Dictionary<string, User>(StringComparer.Ordinal);
		private readonly Dictionary<string, string> socialLinks = new Dictionary<string, string>(StringComparer.Ordinal);
		private readonly HashSet<string> pending = new HashSet<string>(StringComparer.Ordinal);
		private long lastId = 10000;

		public IEnumerable<User> Users
		{
			get { return users.Values; }
		}

		/// <summary>A new player with a new id.</summary>
		public User Create()
		{
			string id;
			do
			{
				lastId++;
				id = lastId.ToString(CultureInfo.InvariantCulture);
			}
			while (users.ContainsKey(id));
			return FindOrAdd(id);
		}

		public User Find(string udid)
		{
			User user;
			return udid != null && users.TryGetValue(udid, out user) ? user : null;
		}

		/// <summary>The player of that id, recorded now if the server had not seen it yet.</summary>
		public User FindOrAdd(string udid)
		{
			User user = Find(udid);
			if (user == null)
			{
				user = new User();
				user.UDID = udid;
				users[udid] = user;
			}
			return user;
		}

		public void Link(string socialType, string socialId, User user)
		{
			socialLinks[socialType + ":" + socialId] = user.UDID;
		}

		/// <summary>The id linked to that social account, or null.</summary>
		public string Linked(string socialType, string socialId)
		{
			string udid;
			return socialLinks.TryGetValue(socialType + ":" + socialId, out udid) ? udid : null;
		}

		/// <summary>Records an open request of a kind ("friend", "stamina", "unlock:&lt;level&gt;") from one player to another.</summary>
		public void Open(string kind, string from, string to)
		{
			pending.Add(kind + "|" + from + "|" + to);
		}

		/// <summary>Closes that open request; false when there was none.</summary>
		public bool Close(string kind, string from, string to)
		{
			return pending.Remove(kind + "|" + from + "|" + to);
		}

		public static void MakeFriends(User a, User b)
		{
			if (!a.Friends.Contains(b.UDID))
			{
				a.Friends.Add(b.UDID);
			}
			if (!b.Friends.Contains(a.UDID))
			{
				b.Friends.Add(a.UDID);
			}
		}

		public static void AddOnce(List<string> list, string value)
		{
			if (!list.Contains(value))
			{
				list.Add(value);
			}
		}
	}
}
