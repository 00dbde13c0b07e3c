// Stand-in of the game's command server: the command routes (Stack A). Each request is one command,
// POST /<route>, as Pomelo protobuf (message "<route>.request" of json/protos, named again in the
// Valtefen-Proto header) or as JSON (Content-Type application/json). The reply goes back the same
// way: base64 text of the protobuf message "<route>.respond" (or "normal.respond" for the commands
// whose reply is the result alone), or JSON. Every reply carries CmdId (the route), the echoed
// HTTPUUID and Code (3 = success, 4 = error, as src/PelviRio/CmdCode.cs), plus the fields the
// client's handler of that command reads, computed from what the server holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using PomeloProtobuf;
using SimpleJson;
using static GameServer.Message;

namespace GameServer
{
	/// <summary>One command: reads the request, changes the store, fills the reply (sender is null for fetchudid).</summary>
	internal delegate void Command(Store store, User sender, JsonObject request, JsonObject reply);

	internal static class CommandRoutes
	{
		private const int RespondSuccess = 3;
		private const int RespondError = 4;
		private const string ProtoHeader = "Valtefen-Proto";
		private const string NormalRespondKey = "normal.respond";
		private const int RecommendCount = 10;
		private const int RankCount = 100;

		/// <summary>Every route the client code sends (NetworkHost), by its exact name.</summary>
		private static readonly Dictionary<string, Command> Commands = new Dictionary<string, Command>(StringComparer.Ordinal)
		{
			{ "fetchudid", FetchUDID },
			{ "fetchdid", FetchDID },
			{ "fetchuserinfo", FetchUserInfo },
			{ "fetchservertime", FetchServerTime },
			{ "changeportrait", ChangePortrait },
			{ "changename", ChangeName },
			{ "linktosocial", LinkToSocial },
			{ "linkfromsocial", LinkFromSocial },
			{ "uploadalluserdatas", UploadAllUserDatas },
			{ "fetchalluserdatas", FetchAllUserDatas },
			{ "addfriend", AddFriend },
			{ "confirmaddfriend", ConfirmAddFriend },
			{ "addfacebookfriend", AddFacebookFriend },
			{ "delfriend", DelFriend },
			{ "fetchfriends", FetchFriends },
			{ "fetchuserdetails", FetchUserDetails },
			{ "fetchrecommendfriends", FetchRecommendFriends },
			{ "fetchsocialinfos", FetchSocialInfos },
			{ "delsocialinfos", DelSocialInfos },
			{ "requeststamina", RequestStamina },
			{ "confirmrequeststamina", ConfirmRequestStamina },
			{ "ignorerequeststamina", IgnoreRequestStamina },
			{ "unlocklevel", UnlockLevel },
			{ "confirmunlocklevel", ConfirmUnlockLevel },
			{ "fetchnotice", FetchNotice },
			{ "updatescore", UpdateScore },
			{ "fetchfriendsscore", FetchFriendsScore },
			{ "fetchrank", FetchRank },
			{ "purchaseitem", PurchaseItem },
		};

		public static void Register(HttpServer server, Store store, string schemaText)
		{
			JsonObject schema = SimpleJson.SimpleJson.DeserializeObject(schemaText) as JsonObject;
			if (schema == null)
			{
				throw new FormatException("the schema is not a JSON object");
			}
			Protobuf protobuf = new Protobuf(schema, schema);
			foreach (KeyValuePair<string, Command> entry in Commands)
			{
				string route = entry.Key;
				Command command = entry.Value;
				server.Add(route, (request, body) => Answer(route, command, request, body, store, protobuf, schema));
			}
		}

		private static Reply Answer(string route, Command command, HttpListenerRequest request, byte[] body, Store store, Protobuf protobuf, JsonObject schema)
		{
			bool json = request.ContentType != null && request.ContentType.StartsWith("application/json", StringComparison.OrdinalIgnoreCase);
			JsonObject message;
			try
			{
				if (json)
				{
					message = body.Length == 0 ? new JsonObject() : SimpleJson.SimpleJson.DeserializeObject(Encoding.UTF8.GetString(body)) as JsonObject;
				}
				else
				{
					string key = request.Headers[ProtoHeader];
					message = protobuf.decode(string.IsNullOrEmpty(key) ? route + ".request" : key, body);
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is System.Runtime.Serialization.SerializationException)
			{
				return Reply.Text(400, "text/plain", "bad " + route + " request: " + e.Message);
			}
			if (message == null)
			{
				return Reply.Text(400, "text/plain", "bad " + route + " request: not an object");
			}

			JsonObject reply = new JsonObject();
			reply["CmdId"] = route;
			string uuid = Text(message, "HTTPUUID");
			if (uuid.Length > 0)
			{
				reply["HTTPUUID"] = uuid;
			}
			reply["Code"] = RespondSuccess;
			lock (store.Lock)
			{
				string udid = Text(message, "UDID");
				User sender = null;
				if (route != "fetchudid")
				{
					if (udid.Length == 0)
					{
						reply["Code"] = RespondError;
					}
					else
					{
						sender = store.FindOrAdd(udid);
						sender.ActiveTime = Now();
					}
				}
				if (route == "fetchudid" || sender != null)
				{
					command(store, sender, message, reply);
				}
			}
			Console.WriteLine("POST /" + route + " (" + (json ? "json" : "protobuf") + ") -> Code " + reply["Code"]);

			if (json)
			{
				return Reply.Text(200, "application/json; charset=utf-8", reply.ToString());
			}
			string respondKey = schema.ContainsKey(route + ".respond") ? route + ".respond" : NormalRespondKey;
			byte[] bytes = protobuf.encode(respondKey, reply);
			if (bytes == null)
			{
				return Reply.Text(500, "text/plain", "reply of " + route + " does not fit " + respondKey);
			}
			return Reply.Text(200, "text/plain; charset=utf-8", Convert.ToBase64String(bytes));
		}

		// ---- players ------------------------------------------------------------------------

		/// <summary>A new player with a new id, holding the device id and progress sent.</summary>
		private static void FetchUDID(Store store, User sender, JsonObject request, JsonObject reply)
		{
			User user = store.Create();
			user.DID = Text(request, "DID");
			user.IconData = Text(request, "IconData");
			user.Progress = Int(request, "Progress");
			user.TotalStar = Int(request, "TotalStar");
			user.Name = "K" + user.UDID;
			user.ActiveTime = Now();
			reply["UDID"] = user.UDID;
		}

		private static void FetchDID(Store store, User sender, JsonObject request, JsonObject reply)
		{
			reply["DID"] = sender.DID;
		}

		private static void FetchUserInfo(Store store, User sender, JsonObject request, JsonObject reply)
		{
			reply["Name"] = sender.Name;
			reply["IconData"] = sender.IconData;
			reply["Progress"] = sender.Progress;
			reply["TotalStar"] = sender.TotalStar;
			reply["FriendIDs"] = Array(sender.Friends);
		}

		private static void FetchServerTime(Store store, User sender, JsonObject request, JsonObject reply)
		{
			reply["TimeStamp"] = Now();
		}

		private static void ChangePortrait(Store store, User sender, JsonObject request, JsonObject reply)
		{
			sender.IconData = Text(request, "IconData");
		}

		private static void ChangeName(Store store, User sender, JsonObject request, JsonObject reply)
		{
			sender.Name = Text(request, "NewName");
		}

		/// <summary>Links the social account to the sender; a facebook id also becomes its FacebookID.</summary>
		private static void LinkToSocial(Store store, User sender, JsonObject request, JsonObject reply)
		{
			string socialType = Text(request, "SocialType");
			string socialId = Text(request, "SocialId");
			if (socialId.Length == 0)
			{
				reply["Code"] = RespondError;
				return;
			}
			store.Link(socialType, socialId, sender);
			if (socialType == "facebook")
			{
				sender.FacebookID = socialId;
			}
		}

		/// <summary>The id linked to the social account, or "" when none is linked yet.</summary>
		private static void LinkFromSocial(Store store, User sender, JsonObject request, JsonObject reply)
		{
			reply["UDID"] = store.Linked(Text(request, "SocialType"), Text(request, "SocialId")) ?? string.Empty;
		}

		private static void UploadAllUserDatas(Store store, User sender, JsonObject request, JsonObject reply)
		{
			sender.DID = Text(request, "DID");
			sender.TotalStar = Int(request, "TotalStar");
			sender.Progress = Int(request, "Progress");
			sender.DataJson = Text(request, "DataJson");
		}

		/// <summary>What uploadalluserdatas stored; an error while nothing was uploaded.</summary>
		private static void FetchAllUserDatas(Store store, User sender, JsonObject request, JsonObject reply)
		{
			if (string.IsNullOrEmpty(sender.DataJson))
			{
				reply["Code"] = RespondError;
				return;
			}
			reply["IconData"] = sender.IconData;
			reply["Progress"] = sender.Progress;
			reply["DataJson"] = sender.DataJson;
		}

		// ---- friends ------------------------------------------------------------------------

		/// <summary>Asks the friend; the request shows in the friend's social infos.</summary>
		private static void AddFriend(Store store, User sender, JsonObject request, JsonObject reply)
		{
			User friend = Other(store, sender, request, reply);
			if (friend != null)
			{
				store.Open("friend", sender.UDID, friend.UDID);
				Store.AddOnce(friend.RequestFriendUDIDs, sender.UDID);
			}
		}

		/// <summary>Accepts the friend's open request: both become friends, and the friend hears of it.</summary>
		private static void ConfirmAddFriend(Store store, User sender, JsonObject request, JsonObject reply)
		{
			User friend = Other(store, sender, request, reply);
			if (friend == null)
			{
				return;
			}
			if (!store.Close("friend", friend.UDID, sender.UDID))
			{
				reply["Code"] = RespondError;
				return;
			}
			Store.MakeFriends(sender, friend);
			Store.AddOnce(friend.RequestFriendResultUDIDs, sender.UDID);
		}

		/// <summary>Befriends every player linked to one of the facebook ids and answers their ids.</summary>
		private static void AddFacebookFriend(Store store, User sender, JsonObject request, JsonObject reply)
		{
			List<string> added = new List<string>();
			foreach (string facebookId in Texts(request, "FriendFacebookID"))
			{
				User friend = store.Find(store.Linked("facebook", facebookId));
				if (friend != null && friend != sender && !added.Contains(friend.UDID))
				{
					Store.MakeFriends(sender, friend);
					added.Add(friend.UDID);
				}
			}
			reply["FriendUDID"] = Array(added);
		}

		private static void DelFriend(Store store, User sender, JsonObject request, JsonObject reply)
		{
			string friendId = Text(request, "FriendUDID");
			reply["FriendUDID"] = friendId;
			sender.Friends.Remove(friendId);
			User friend = store.Find(friendId);
			if (friend != null)
			{
				friend.Friends.Remove(sender.UDID);
			}
		}

		private static void FetchFriends(Store store, User sender, JsonObject request, JsonObject reply)
		{
			reply["Friends"] = Infos(store, Texts(request, "FriendUDIDs"));
		}

		private static void FetchUserDetails(Store store, User sender, JsonObject request, JsonObject reply)
		{
			reply["Users"] = Infos(store, Texts(request, "UserUDIDs"));
		}

		/// <summary>Other players who are not friends yet, the most recently active first.</summary>
		private static void FetchRecommendFriends(Store store, User sender, JsonObject request, JsonObject reply)
		{
			JsonArray friends = new JsonArray();
			IEnumerable<User> others = store.Users
				.Where(u => u != sender && !sender.Friends.Contains(u.UDID))
				.OrderByDescending(u => Long(u.ActiveTime))
				.Take(RecommendCount);
			foreach (User user in others)
			{
				friends.Add(user.Info());
			}
			reply["Friends"] = friends;
		}

		// ---- social infos (requests between players) ---------------------------------------

		private static void FetchSocialInfos(Store store, User sender, JsonObject request, JsonObject reply)
		{
			reply["RequestFriendUDIDs"] = Array(sender.RequestFriendUDIDs);
			reply["RequestFriendResultUDIDs"] = Array(sender.RequestFriendResultUDIDs);
			reply["RequestStaminaUDIDs"] = Array(sender.RequestStaminaUDIDs);
			reply["RequestStaminaResultUDIDs"] = Array(sender.RequestStaminaResultUDIDs);
			reply["IgnoreStaminaResultUDIDs"] = Array(sender.IgnoreStaminaResultUDIDs);
			reply["UnlockLevels"] = Array(sender.UnlockLevels);
			reply["UnlockLevelResults"] = Array(sender.UnlockLevelResults);
		}

		/// <summary>The client has stored its social infos: they are handed out only once.</summary>
		private static void DelSocialInfos(Store store, User sender, JsonObject request, JsonObject reply)
		{
			sender.ClearSocialInfos();
		}

		/// <summary>Asks the friend for a life.</summary>
		private static void RequestStamina(Store store, User sender, JsonObject request, JsonObject reply)
		{
			User friend = Other(store, sender, request, reply);
			if (friend != null)
			{
				store.Open("stamina", sender.UDID, friend.UDID);
				Store.AddOnce(friend.RequestStaminaUDIDs, sender.UDID);
			}
		}

		/// <summary>Sends a life to the friend who asked for one.</summary>
		private static void ConfirmRequestStamina(Store store, User sender, JsonObject request, JsonObject reply)
		{
			User friend = Other(store, sender, request, reply);
			if (friend == null)
			{
				return;
			}
			if (!store.Close("stamina", friend.UDID, sender.UDID))
			{
				reply["Code"] = RespondError;
				return;
			}
			friend.RequestStaminaResultUDIDs.Add(sender.UDID);
		}

		/// <summary>Turns down the friend's request for a life.</summary>
		private static void IgnoreRequestStamina(Store store, User sender, JsonObject request, JsonObject reply)
		{
			User friend = Other(store, sender, request, reply);
			if (friend == null)
			{
				return;
			}
			if (!store.Close("stamina", friend.UDID, sender.UDID))
			{
				reply["Code"] = RespondError;
				return;
			}
			Store.AddOnce(friend.IgnoreStaminaResultUDIDs, sender.UDID);
		}

		/// <summary>Asks the friend to unlock a level.</summary>
		private static void UnlockLevel(Store store, User sender, JsonObject request, JsonObject reply)
		{
			int levelId = Int(request, "LevelId");
			reply["LevelId"] = levelId;
			User friend = Other(store, sender, request, reply);
			if (friend != null)
			{
				store.Open("unlock:" + levelId, sender.UDID, friend.UDID);
				Store.AddOnce(friend.UnlockLevels, UnlockEntry(sender, levelId));
			}
		}

		/// <summary>Unlocks the level for the friend who asked.</summary>
		private static void ConfirmUnlockLevel(Store store, User sender, JsonObject request, JsonObject reply)
		{
			int levelId = Int(request, "LevelId");
			reply["LevelId"] = levelId;
			User friend = Other(store, sender, request, reply);
			if (friend == null)
			{
				return;
			}
			if (!store.Close("unlock:" + levelId, friend.UDID, sender.UDID))
			{
				reply["Code"] = RespondError;
				return;
			}
			friend.UnlockLevelResults.Add(UnlockEntry(sender, levelId));
		}

		/// <summary>The notices newer than the last one the client has.</summary>
		private static void FetchNotice(Store store, User sender, JsonObject request, JsonObject reply)
		{
			long last = Long(Text(request, "LastNoticeID"));
			JsonArray data = new JsonArray();
			foreach (JsonObject notice in store.Notices)
			{
				if (Long(Text(notice, "NoticeId")) > last)
				{
					data.Add(notice);
				}
			}
			reply["Data"] = data;
		}

		// ---- scores -------------------------------------------------------------------------

		/// <summary>Keeps the sender's best score of the level.</summary>
		private static void UpdateScore(Store store, User sender, JsonObject request, JsonObject reply)
		{
			string levelId = Text(request, "LevelId");
			reply["LevelId"] = levelId;
			int score;
			if (levelId.Length == 0 || !int.TryParse(Text(request, "Score"), NumberStyles.Integer, CultureInfo.InvariantCulture, out score))
			{
				reply["Code"] = RespondError;
				return;
			}
			int best;
			if (!sender.Scores.TryGetValue(levelId, out best) || score > best)
			{
				sender.Scores[levelId] = score;
			}
		}

		/// <summary>The best scores of the level among the players named, highest first.</summary>
		private static void FetchFriendsScore(Store store, User sender, JsonObject request, JsonObject reply)
		{
			string levelId = Text(request, "LevelId");
			reply["LevelId"] = levelId;
			List<User> players = new List<User>();
			foreach (string udid in Texts(request, "FriendIDs"))
			{
				User user = store.Find(udid);
				if (user != null && !players.Contains(user))
				{
					players.Add(user);
				}
			}
			reply["Scores"] = Scores(players, levelId, int.MaxValue);
		}

		/// <summary>The best scores of the level among all players, highest first.</summary>
		private static void FetchRank(Store store, User sender, JsonObject request, JsonObject reply)
		{
			string levelId = Text(request, "LevelId");
			reply["LevelId"] = levelId;
			reply["Scores"] = Scores(store.Users, levelId, RankCount);
		}

		// ---- purchases ----------------------------------------------------------------------

		/// <summary>
		/// The stand-in cannot check a store receipt, so it never confirms one: verified = 1 (the client
		/// marks the purchase Failed and grants nothing). The billing check stays in force.
		/// </summary>
		private static void PurchaseItem(Store store, User sender, JsonObject request, JsonObject reply)
		{
			reply["ItemId"] = Text(request, "ItemId");
			reply["ReceiptId"] = Text(request, "ReceiptId");
			reply["verified"] = 1;
		}

		// ---- helpers ------------------------------------------------------------------------

		/// <summary>The other player named by FriendUDID (echoed in the reply); null, with Code 4, when unknown or the sender.</summary>
		private static User Other(Store store, User sender, JsonObject request, JsonObject reply)
		{
			string friendId = Text(request, "FriendUDID");
			reply["FriendUDID"] = friendId;
			User friend = store.Find(friendId);
			if (friend == null || friend == sender)
			{
				reply["Code"] = RespondError;
				return null;
			}
			return friend;
		}

		private static string UnlockEntry(User from, int levelId)
		{
			JsonObject entry = new JsonObject();
			entry["UDID"] = from.UDID;
			entry["LevelId"] = levelId;
			return entry.ToString();
		}

		private static JsonArray Infos(Store store, IEnumerable<string> udids)
		{
			JsonArray infos = new JsonArray();
			foreach (string udid in udids)
			{
				User user = store.Find(udid);
				if (user != null)
				{
					infos.Add(user.Info());
				}
			}
			return infos;
		}

		private static JsonArray Scores(IEnumerable<User> players, string levelId, int count)
		{
			JsonArray scores = new JsonArray();
			IEnumerable<KeyValuePair<User, int>> best = players
				.Where(u => u.Scores.ContainsKey(levelId))
				.Select(u => new KeyValuePair<User, int>(u, u.Scores[levelId]))
				.OrderByDescending(p => p.Value)
				.Take(count);
			foreach (KeyValuePair<User, int> entry in best)
			{
				JsonObject score = new JsonObject();
				score["UDID"] = entry.Key.UDID;
				score["Score"] = entry.Value.ToString(CultureInfo.InvariantCulture);
				scores.Add(score);
			}
			return scores;
		}

		private static JsonArray Array(IEnumerable<string> values)
		{
			JsonArray array = new JsonArray();
			foreach (string value in values)
			{
				array.Add(value);
			}
			return array;
		}

		private static long Long(string text)
		{
			long value;
			return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		private static string Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
		}
	}
}
