// Stand-in of the game's web servers (Stack B): the routes that the client's WWW calls on the
// placeholder hosts (game, rank, team, feedback, receipt check), which reach this server through
// GAME_SERVER_URL with the path kept: "liteapi/save_user_data", "get_friend_brief", "set_score",
// "get_rank", "set_user_info", "liteapi/score_save", "liteapi/score_rank", "liteapi/team_*",
// "add_feedback", "liteapi/check/google", "liteapi/key/save", and "liteapi/gift/get" and "liteapi/bonus/get"
// with the gift codes of GiftCodes.json next to the program. The body is JSON whatever the
// content type; the reply is JSON with the fields the client reads, computed from what the server
// holds. Players are keyed by the UDID they send, the Facebook user id. Store receipts are never
// confirmed: the stand-in cannot check a store's signature, so check/google always refuses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using SimpleJson;
using static GameServer.Message;

namespace GameServer
{
	/// <summary>One web call: reads the request, changes what the server holds, fills the reply.</summary>
	internal delegate void WebCall(WebStore web, JsonObject request, JsonObject reply);

	/// <summary>A player of the web routes, keyed by the Facebook user id.</summary>
	internal sealed class WebPlayer
	{
		public string UDID;
		public string Name = string.Empty;
		public string ImageUrl = string.Empty;
		/// <summary>The last cloud save (the UInfo of save_user_data); null until one arrived.</summary>
		public JsonObject Save;
		/// <summary>Best score per level, from the rank boards "l1_&lt;level&gt;".</summary>
		public readonly Dictionary<int, int> LevelScores = new Dictionary<int, int>();
		/// <summary>The sunflower event's score; null until one arrived.</summary>
		public int? Sunflower;
		public readonly HashSet<string> Keys = new HashSet<string>(StringComparer.Ordinal);
	}

	internal sealed class TeamMember
	{
		public string UDID;
		public string Name = string.Empty;
		public int Star;
		public int Heart;
		public bool IsLeader;
		public int Invites;
		/// <summary>Unix milliseconds of the open request for lives; 0 when there is none.</summary>
		public long AskTime;
		/// <summary>Who sent a life for the open request ({UDID, Name}).</summary>
		public readonly List<JsonObject> Senders = new List<JsonObject>();
		/// <summary>Lives sent to this member and not yet handed out by team_fetchall ({UDID, Name}).</summary>
		public readonly List<JsonObject> Receive = new List<JsonObject>();
	}

	internal sealed class Team
	{
		public int TeamID;
		public string Name = string.Empty;
		/// <summary>Each message the JSON text {"UDID","Name","Msg","Time"(unix ms)}.</summary>
		public readonly List<string> Msg = new List<string>();
		public readonly List<TeamMember> Members = new List<TeamMember>();
	}

	/// <summary>What the web routes hold, in memory only. Callers hold the store's lock.</summary>
	internal sealed class WebStore
	{
		public readonly Dictionary<string, WebPlayer> Players = new Dictionary<string, WebPlayer>(StringComparer.Ordinal);
		/// <summary>Best score per board name ("l1_&lt;level&gt;") and player.</summary>
		public readonly Dictionary<string, Dictionary<string, int>> Boards = new Dictionary<string, Dictionary<string, int>>(StringComparer.Ordinal);
		public readonly List<Team> Teams = new List<Team>();
		public readonly List<JsonObject> Feedback = new List<JsonObject>();
		public readonly List<JsonObject> Receipts = new List<JsonObject>();
		/// <summary>The gift codes the operator handed out (GiftCodes.json): code → {Channel, Uses, Items}.</summary>
		public JsonObject GiftCodes = new JsonObject();
		/// <summary>Who redeemed each code.</summary>
		public readonly Dictionary<string, HashSet<string>> Redeemed = new Dictionary<string, HashSet<string>>(StringComparer.Ordinal);
		/// <summary>Per UDID, the item lists of redeemed gifts that bonus/get has not handed out yet.</summary>
		public readonly Dictionary<string, List<object>> Bonuses = new Dictionary<string, List<object>>(StringComparer.Ordinal);

		public WebPlayer Find(string udid)
		{
			WebPlayer player;
			return udid != null && Players.TryGetValue(udid, out player) ? player : null;
		}

		public WebPlayer FindOrAdd(string udid)
		{
			WebPlayer player = Find(udid);
			if (player == null)
			{
				player = new WebPlayer();
				player.UDID = udid;
				Players[udid] = player;
			}
			return player;
		}

		public Team TeamOf(string udid)
		{
			return Teams.FirstOrDefault(t => t.Members.Any(m => m.UDID == udid));
		}
	}

	internal static class WebRoutes
	{
		private const int Ok = 0;
		private const int NoUser = 2;
		private const int RemoteSave = 6;
		private const int AlreadyInTeam = 22;
		private const int TeamFull = 23;
		private const int NotInTeam = 24;
		private const int NothingToHelp = 25;
		private const int ReceiptRefused = 1;
		private const int GiftNotExist = 16;
		private const int GiftRunOut = 17;
		private const int GiftAlreadyGot = 18;
		private const int GiftChannel = 19;
		private const int TeamSize = 30;
		private const int RankCount = 100;
		private const int SunflowerCount = 50;
		private const int MessageCount = 50;
		private const int LevelsPerField = 10;
		private const string LevelBoard = "l1_";
		private const string LevelField = "LvScore";

		/// <summary>Every web route the client code calls, by its path; the bool: it also takes a GET.</summary>
		private static readonly Dictionary<string, KeyValuePair<WebCall, bool>> Calls = new Dictionary<string, KeyValuePair<WebCall, bool>>(StringComparer.Ordinal)
		{
			{ "liteapi/save_user_data", Post(SaveUserData) },
			{ "get_friend_brief", Post(GetFriendBrief) },
			{ "set_score", Post(SetScore) },
			{ "get_rank", Post(GetRank) },
			{ "set_user_info", Post(SetUserInfo) },
			{ "liteapi/score_save", Post(ScoreSave) },
			{ "liteapi/score_rank", Post(ScoreRank) },
			{ "liteapi/team_update", Post(TeamUpdate) },
			{ "liteapi/team_accept", Post(TeamAccept) },
			{ "liteapi/team_request", Post(TeamRequest) },
			{ "liteapi/team_sendMsg", Post(TeamSendMsg) },
			{ "liteapi/team_rename", Post(TeamRename) },
			{ "liteapi/team_fetchall", Post(TeamFetchAll) },
			{ "liteapi/team_help", Post(TeamHelp) },
			{ "add_feedback", Post(AddFeedback) },
			{ "liteapi/check/google", Post(CheckGoogle) },
			{ "liteapi/gift/get", Post(GiftGet) },
			{ "liteapi/bonus/get", Post(BonusGet) },
			// NetWorkUtility.WWWCall sends a GET when it has nothing to send.
			{ "liteapi/key/save", new KeyValuePair<WebCall, bool>(KeySave, true) },
		};

		public static void Register(HttpServer server, Store store)
		{
			WebStore web = new WebStore();
			string codes = Path.Combine(AppContext.BaseDirectory, "GiftCodes.json");
			if (File.Exists(codes))
			{
				web.GiftCodes = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(codes));
			}
			foreach (KeyValuePair<string, KeyValuePair<WebCall, bool>> entry in Calls)
			{
				string path = entry.Key;
				WebCall call = entry.Value.Key;
				server.Add(path, (request, body) => Answer(path, call, request, body, store, web), entry.Value.Value);
			}
		}

		private static KeyValuePair<WebCall, bool> Post(WebCall call)
		{
			return new KeyValuePair<WebCall, bool>(call, false);
		}

		private static Reply Answer(string path, WebCall call, HttpListenerRequest request, byte[] body, Store store, WebStore web)
		{
			JsonObject message;
			try
			{
				message = body.Length == 0 ? new JsonObject() : SimpleJson.SimpleJson.DeserializeObject(Encoding.UTF8.GetString(body)) as JsonObject;
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is System.Runtime.Serialization.SerializationException)
			{
				return Reply.Text(400, "text/plain", "bad " + path + " request: " + e.Message);
			}
			if (message == null)
			{
				return Reply.Text(400, "text/plain", "bad " + path + " request: not an object");
			}
			JsonObject reply = new JsonObject();
			lock (store.Lock)
			{
				call(web, message, reply);
			}
			object code;
			Console.WriteLine(request.HttpMethod + " /" + path + " -> " + (reply.TryGetValue("error", out code) || reply.TryGetValue("errorCode", out code) ? code : string.Empty));
			return Reply.Text(200, "application/json; charset=utf-8", reply.ToString());
		}

		// ---- cloud save ---------------------------------------------------------------------

		/// <summary>
		/// Keeps the save. A save of another device (another DataID) than the one held is refused with
		/// error 6 and the held save, unless ForceSave is set (the client then chose which to keep).
		/// </summary>
		private static void SaveUserData(WebStore web, JsonObject request, JsonObject reply)
		{
			JsonObject info = Object(request, "UInfo");
			string udid = Text(info, "UDID");
			if (udid.Length == 0)
			{
				reply["error"] = NoUser;
				return;
			}
			WebPlayer player = web.FindOrAdd(udid);
			bool force = request.ContainsKey("ForceSave") && Convert.ToBoolean(request["ForceSave"], CultureInfo.InvariantCulture);
			if (player.Save != null && Text(player.Save, "DataID") != Text(info, "DataID") && !force)
			{
				reply["error"] = RemoteSave;
				reply["userData"] = player.Save;
				return;
			}
			player.Save = info;
			reply["error"] = Ok;
		}

		// ---- friends' progress and scores ---------------------------------------------------

		/// <summary>
		/// For each id the server knows: UDID, MaxLevel (the save's, else the highest level with a
		/// score) and each asked field "LvScore&lt;n&gt;": the JSON text of the best scores of levels
		/// n*10+1 to n*10+10 (0 for a level without one, up to the last level with one).
		/// </summary>
		private static void GetFriendBrief(WebStore web, JsonObject request, JsonObject reply)
		{
			List<string> fields = Texts(request, "Fields");
			JsonArray data = new JsonArray();
			foreach (string udid in Texts(request, "IdArray").Distinct())
			{
				WebPlayer player = web.Find(udid);
				if (player == null || (player.Save == null && player.LevelScores.Count == 0))
				{
					continue;
				}
				JsonObject entry = new JsonObject();
				entry["UDID"] = udid;
				entry["MaxLevel"] = player.Save != null ? Int(player.Save, "MaxLevel") : player.LevelScores.Keys.Max();
				foreach (string field in fields)
				{
					int group;
					if (!field.StartsWith(LevelField, StringComparison.Ordinal) || !int.TryParse(field.Substring(LevelField.Length), NumberStyles.None, CultureInfo.InvariantCulture, out group))
					{
						continue;
					}
					List<int> scores = new List<int>();
					for (int level = group * LevelsPerField + 1; level <= (group + 1) * LevelsPerField; level++)
					{
						int score;
						scores.Add(player.LevelScores.TryGetValue(level, out score) ? score : 0);
					}
					int count = scores.FindLastIndex(s => s > 0) + 1;
					if (count > 0)
					{
						entry[field] = "[" + string.Join(", ", scores.Take(count).Select(s => s.ToString(CultureInfo.InvariantCulture))) + "]";
					}
				}
				data.Add(entry);
			}
			reply["error"] = Ok;
			reply["data"] = data;
		}

		/// <summary>Keeps the player's best score on the board (a level board also feeds LvScore) and the name and image sent.</summary>
		private static void SetScore(WebStore web, JsonObject request, JsonObject reply)
		{
			WebPlayer player = RankPlayer(web, request, reply);
			string board = Text(request, "Name");
			if (player == null || board.Length == 0)
			{
				reply["error"] = NoUser;
				return;
			}
			int score = Int(request, "Score");
			Dictionary<string, int> scores;
			if (!web.Boards.TryGetValue(board, out scores))
			{
				scores = new Dictionary<string, int>(StringComparer.Ordinal);
				web.Boards[board] = scores;
			}
			int best;
			if (!scores.TryGetValue(player.UDID, out best) || score > best)
			{
				scores[player.UDID] = score;
			}
			int level;
			if (board.StartsWith(LevelBoard, StringComparison.Ordinal) && int.TryParse(board.Substring(LevelBoard.Length), NumberStyles.None, CultureInfo.InvariantCulture, out level))
			{
				player.LevelScores[level] = scores[player.UDID];
			}
			reply["error"] = Ok;
		}

		/// <summary>The board's best scores, highest first, with each player's name and image.</summary>
		private static void GetRank(WebStore web, JsonObject request, JsonObject reply)
		{
			Dictionary<string, int> scores;
			JsonArray rank = new JsonArray();
			if (web.Boards.TryGetValue(Text(request, "Name"), out scores))
			{
				foreach (KeyValuePair<string, int> entry in scores.OrderByDescending(p => p.Value).Take(RankCount))
				{
					WebPlayer player = web.Find(entry.Key);
					JsonObject row = new JsonObject();
					row["UDID"] = entry.Key;
					row["Score"] = entry.Value;
					row["Name"] = player.Name;
					row["Misc"] = ImageMisc(player);
					rank.Add(row);
				}
			}
			reply["error"] = Ok;
			reply["rank"] = rank;
		}

		private static void SetUserInfo(WebStore web, JsonObject request, JsonObject reply)
		{
			reply["error"] = RankPlayer(web, request, reply) != null ? Ok : NoUser;
		}

		/// <summary>The player of UInfo.UDID, taking the Name and Misc.ImageUrl sent; null without an id.</summary>
		private static WebPlayer RankPlayer(WebStore web, JsonObject request, JsonObject reply)
		{
			JsonObject info = Object(request, "UInfo");
			string udid = Text(info, "UDID");
			if (udid.Length == 0)
			{
				return null;
			}
			WebPlayer player = web.FindOrAdd(udid);
			if (info.ContainsKey("Name"))
			{
				player.Name = Text(info, "Name");
			}
			JsonObject misc = Object(info, "Misc");
			if (misc.ContainsKey("ImageUrl"))
			{
				player.ImageUrl = Text(misc, "ImageUrl");
			}
			return player;
		}

		// ---- sunflower event ----------------------------------------------------------------

		/// <summary>Keeps the player's event score (the latest total) and the name and image sent.</summary>
		private static void ScoreSave(WebStore web, JsonObject request, JsonObject reply)
		{
			JsonObject info = Object(request, "SInfo");
			string udid = Text(info, "UDID");
			if (udid.Length == 0)
			{
				reply["error"] = NoUser;
				return;
			}
			WebPlayer player = web.FindOrAdd(udid);
			player.Sunflower = Int(info, "Score");
			JsonObject misc = Object(info, "Misc");
			if (misc.ContainsKey("Name"))
			{
				player.Name = Text(misc, "Name");
			}
			if (misc.ContainsKey("Image"))
			{
				player.ImageUrl = Text(misc, "Image");
			}
			reply["error"] = Ok;
		}

		/// <summary>
		/// The event's leaderboard, highest first, and the player's place in it: by the score held,
		/// or, without one, the place the score sent would take.
		/// </summary>
		private static void ScoreRank(WebStore web, JsonObject request, JsonObject reply)
		{
			JsonObject info = Object(request, "SInfo");
			WebPlayer self = web.Find(Text(info, "UDID"));
			int score = self != null && self.Sunflower.HasValue ? self.Sunflower.Value : Int(info, "Score");
			List<WebPlayer> ranked = web.Players.Values.Where(p => p.Sunflower.HasValue).OrderByDescending(p => p.Sunflower.Value).ToList();
			JsonArray scoreData = new JsonArray();
			foreach (WebPlayer player in ranked.Take(SunflowerCount))
			{
				JsonObject row = new JsonObject();
				row["UDID"] = player.UDID;
				row["Score"] = player.Sunflower.Value;
				JsonObject misc = new JsonObject();
				misc["Name"] = player.Name;
				misc["Image"] = player.ImageUrl;
				row["Misc"] = misc;
				scoreData.Add(row);
			}
			JsonObject rankData = new JsonObject();
			rankData["rank"] = self != null && self.Sunflower.HasValue ? ranked.IndexOf(self) + 1 : ranked.Count(p => p.Sunflower.Value > score) + 1;
			rankData["scoreData"] = scoreData;
			reply["error"] = Ok;
			reply["rankData"] = rankData;
		}

		// ---- teams --------------------------------------------------------------------------

		/// <summary>The member's stars and name after a level.</summary>
		private static void TeamUpdate(WebStore web, JsonObject request, JsonObject reply)
		{
			JsonObject info = Object(request, "TInfo");
			TeamMember member = Member(web, Text(info, "UDID"));
			if (member == null)
			{
				reply["error"] = NotInTeam;
				return;
			}
			member.Star = Int(info, "Star");
			member.Name = Text(info, "Name");
			reply["error"] = Ok;
		}

		/// <summary>
		/// TInfo: [the inviter {UDID, Name, TeamID, Star, Heart}, the player who accepts]. The player
		/// joins the inviter's team (TeamID, else the one the inviter is in, else a new one that the
		/// inviter leads); error 22 with that team when already in one, 23 when the team is full.
		/// </summary>
		private static void TeamAccept(WebStore web, JsonObject request, JsonObject reply)
		{
			JsonArray players = request.ContainsKey("TInfo") ? request["TInfo"] as JsonArray : null;
			JsonObject inviter = players != null && players.Count == 2 ? players[0] as JsonObject : null;
			JsonObject joiner = players != null && players.Count == 2 ? players[1] as JsonObject : null;
			if (inviter == null || joiner == null || Text(inviter, "UDID").Length == 0 || Text(joiner, "UDID").Length == 0)
			{
				reply["error"] = NoUser;
				return;
			}
			Team current = web.TeamOf(Text(joiner, "UDID"));
			if (current != null)
			{
				reply["error"] = AlreadyInTeam;
				TeamReply(current, reply);
				return;
			}
			int teamId = Int(inviter, "TeamID");
			Team team = web.Teams.FirstOrDefault(t => teamId != 0 && t.TeamID == teamId) ?? web.TeamOf(Text(inviter, "UDID"));
			if (team == null)
			{
				team = new Team();
				team.TeamID = web.Teams.Count == 0 ? 1 : web.Teams.Max(t => t.TeamID) + 1;
				team.Name = Text(inviter, "Name") + "'s Team";
				web.Teams.Add(team);
				TeamMember leader = NewMember(inviter);
				leader.IsLeader = true;
				team.Members.Add(leader);
			}
			if (team.Members.Count >= TeamSize)
			{
				reply["error"] = TeamFull;
				return;
			}
			team.Members.Add(NewMember(joiner));
			TeamMember host = team.Members.FirstOrDefault(m => m.UDID == Text(inviter, "UDID"));
			if (host != null)
			{
				host.Invites++;
			}
			reply["error"] = Ok;
			TeamReply(team, reply);
		}

		/// <summary>Opens the member's request for lives (a new one replaces the last).</summary>
		private static void TeamRequest(WebStore web, JsonObject request, JsonObject reply)
		{
			TeamMember member = Member(web, Text(Object(request, "TInfo"), "UDID"));
			if (member == null)
			{
				reply["error"] = NotInTeam;
				return;
			}
			member.AskTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			member.Senders.Clear();
			reply["error"] = Ok;
		}

		private static void TeamSendMsg(WebStore web, JsonObject request, JsonObject reply)
		{
			JsonObject info = Object(request, "TInfo");
			string udid = Text(info, "UDID");
			Team team = web.TeamOf(udid);
			if (team == null || team.TeamID != Int(info, "TeamID"))
			{
				reply["error"] = NotInTeam;
				return;
			}
			JsonObject message = new JsonObject();
			message["UDID"] = udid;
			message["Name"] = Text(info, "Name");
			message["Msg"] = Text(info, "Msg");
			message["Time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			team.Msg.Add(message.ToString());
			if (team.Msg.Count > MessageCount)
			{
				team.Msg.RemoveAt(0);
			}
			reply["error"] = Ok;
		}

		private static void TeamRename(WebStore web, JsonObject request, JsonObject reply)
		{
			JsonObject info = Object(request, "TInfo");
			Team team = web.Teams.FirstOrDefault(t => t.TeamID == Int(info, "TeamID"));
			if (team == null)
			{
				reply["error"] = NotInTeam;
				return;
			}
			team.Name = Text(info, "Name");
			reply["error"] = Ok;
		}

		/// <summary>The player's team and members; the lives sent to the player are handed out once.</summary>
		private static void TeamFetchAll(WebStore web, JsonObject request, JsonObject reply)
		{
			string udid = Text(Object(request, "TInfo"), "UDID");
			Team team = web.TeamOf(udid);
			if (team == null)
			{
				reply["error"] = NotInTeam;
				return;
			}
			reply["error"] = Ok;
			TeamReply(team, reply);
			team.Members.First(m => m.UDID == udid).Receive.Clear();
		}

		/// <summary>Sends a life for a teammate's open request: the teammate receives it, the sender's hearts count it.</summary>
		private static void TeamHelp(WebStore web, JsonObject request, JsonObject reply)
		{
			JsonObject info = Object(request, "TInfo");
			string udid = Text(info, "UDID");
			Team team = web.TeamOf(udid);
			TeamMember asker = team != null ? team.Members.FirstOrDefault(m => m.UDID == Text(info, "From")) : null;
			if (team == null || asker == null)
			{
				reply["error"] = NotInTeam;
				return;
			}
			if (asker.UDID == udid || asker.AskTime == 0 || asker.Senders.Any(s => Text(s, "UDID") == udid))
			{
				reply["error"] = NothingToHelp;
				return;
			}
			JsonObject life = new JsonObject();
			life["UDID"] = udid;
			life["Name"] = Text(info, "Name");
			asker.Senders.Add(life);
			asker.Receive.Add(life);
			team.Members.First(m => m.UDID == udid).Heart++;
			reply["error"] = Ok;
		}

		private static TeamMember NewMember(JsonObject info)
		{
			TeamMember member = new TeamMember();
			member.UDID = Text(info, "UDID");
			member.Name = Text(info, "Name");
			member.Star = Int(info, "Star");
			member.Heart = Int(info, "Heart");
			return member;
		}

		private static TeamMember Member(WebStore web, string udid)
		{
			Team team = web.TeamOf(udid);
			return team != null ? team.Members.First(m => m.UDID == udid) : null;
		}

		/// <summary>teamInfo {TeamID, Name, Msg} and teamMembers, each with its request for lives as the JSON text Req.</summary>
		private static void TeamReply(Team team, JsonObject reply)
		{
			JsonObject teamInfo = new JsonObject();
			teamInfo["TeamID"] = team.TeamID;
			teamInfo["Name"] = team.Name;
			teamInfo["Msg"] = Array(team.Msg);
			JsonArray members = new JsonArray();
			foreach (TeamMember member in team.Members)
			{
				JsonObject req = new JsonObject();
				req["receive"] = Array(member.Receive);
				req["time"] = member.AskTime;
				req["sender"] = Array(member.Senders);
				JsonObject row = new JsonObject();
				row["UDID"] = member.UDID;
				row["Name"] = member.Name;
				row["Star"] = member.Star;
				row["Heart"] = member.Heart;
				row["IsLeader"] = member.IsLeader ? 1 : 0;
				row["Invites"] = member.Invites;
				row["Req"] = req.ToString();
				members.Add(row);
			}
			reply["teamInfo"] = teamInfo;
			reply["teamMembers"] = members;
		}

		// ---- feedback, receipts, keys -------------------------------------------------------

		private static void AddFeedback(WebStore web, JsonObject request, JsonObject reply)
		{
			if (Text(request, "content").Length == 0)
			{
				reply["error"] = NoUser;
				return;
			}
			web.Feedback.Add(request);
			reply["error"] = Ok;
		}

		/// <summary>
		/// Keeps the receipt and refuses it: the stand-in cannot check a store's signature, so no
		/// receipt is ever confirmed (errorCode 1; the client marks the purchase Failed and grants
		/// nothing).
		/// </summary>
		private static void CheckGoogle(WebStore web, JsonObject request, JsonObject reply)
		{
			web.Receipts.Add(request);
			reply["errorCode"] = ReceiptRefused;
			reply["error"] = "receipt not verified";
		}

		/// <summary>Keeps a key (a liked page id) for the player.</summary>
		private static void KeySave(WebStore web, JsonObject request, JsonObject reply)
		{
			string udid = Text(Object(request, "UInfo"), "UDID");
			string key = Text(request, "Key");
			if (udid.Length == 0 || key.Length == 0)
			{
				reply["error"] = NoUser;
				return;
			}
			web.FindOrAdd(udid).Keys.Add(key);
			reply["error"] = Ok;
		}

		/// <summary>
		/// Redeems a gift code for the UDID (GiftUtility.Verify): error 0 queues the code's items for
		/// bonus/get; otherwise the NoGiftType code: unknown, used up, already redeemed by this
		/// player, or not for this channel.
		/// </summary>
		private static void GiftGet(WebStore web, JsonObject request, JsonObject reply)
		{
			string udid = Text(request, "UDID");
			string code = Text(request, "Code");
			object found;
			if (!web.GiftCodes.TryGetValue(code, out found) || !(found is JsonObject))
			{
				reply["error"] = GiftNotExist;
				return;
			}
			JsonObject gift = (JsonObject)found;
			HashSet<string> redeemed;
			if (!web.Redeemed.TryGetValue(code, out redeemed))
			{
				web.Redeemed[code] = redeemed = new HashSet<string>(StringComparer.Ordinal);
			}
			string channel = Text(gift, "Channel");
			if (channel.Length > 0 && channel != Text(request, "Channel"))
			{
				reply["error"] = GiftChannel;
			}
			else if (redeemed.Contains(udid))
			{
				reply["error"] = GiftAlreadyGot;
			}
			else if (redeemed.Count >= Int(gift, "Uses"))
			{
				reply["error"] = GiftRunOut;
			}
			else
			{
				redeemed.Add(udid);
				List<object> waiting;
				if (!web.Bonuses.TryGetValue(udid, out waiting))
				{
					web.Bonuses[udid] = waiting = new List<object>();
				}
				waiting.Add(new JsonObject { { "Items", gift["Items"] } });
				reply["error"] = Ok;
			}
		}

		/// <summary>Hands out, once, the bonuses waiting for the UDID (BonusUtility.GetBonus).</summary>
		private static void BonusGet(WebStore web, JsonObject request, JsonObject reply)
		{
			string udid = Text(request, "UDID");
			List<object> waiting;
			JsonArray bonuses = new JsonArray();
			if (web.Bonuses.TryGetValue(udid, out waiting))
			{
				bonuses.AddRange(waiting);
			}
			reply["BonusArray"] = bonuses;
			web.Bonuses.Remove(udid);
		}

		// ---- helpers ------------------------------------------------------------------------

		private static JsonObject ImageMisc(WebPlayer player)
		{
			JsonObject misc = new JsonObject();
			if (player.ImageUrl.Length > 0)
			{
				misc["ImageUrl"] = player.ImageUrl;
			}
			return misc;
		}

		private static JsonArray Array<T>(IEnumerable<T> values)
		{
			JsonArray array = new JsonArray();
			foreach (T value in values)
			{
				array.Add(value);
			}
			return array;
		}

		/// <summary>The object under that name, or an empty one.</summary>
		private static JsonObject Object(JsonObject message, string name)
		{
			object value;
			return message.TryGetValue(name, out value) && value is JsonObject ? (JsonObject)value : new JsonObject();
		}
	}
}
