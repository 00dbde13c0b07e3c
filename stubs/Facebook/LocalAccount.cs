// Stand-in of Facebook's servers for the SDK stand-in: each sign-in reads the local file Resources "Facebook/LocalUser"
// (JSON: "user", "friends", "invitable_friends", and "apprequests" waiting for the user); the requests sent and deleted,
// the feed posts and the granted permissions are kept in memory until the user signs out.
using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
	static class LocalAccount
	{
		const string FileName = "Facebook/LocalUser";
		const string NoToken = "An active access token must be used to query information about the current user.";

		static Dictionary<string, object> user;
		static readonly List<Dictionary<string, object>> friends = new List<Dictionary<string, object>>();
		static readonly List<Dictionary<string, object>> invitable = new List<Dictionary<string, object>>();
		/// <summary>The requests of this sign-in: those of the file (to the user) and those the user sent.</summary>
		static readonly List<Dictionary<string, object>> requests = new List<Dictionary<string, object>>();
		static readonly List<Dictionary<string, object>> feed = new List<Dictionary<string, object>>();
		static readonly List<string> granted = new List<string>();
		static long lastId = 800000;

		static string UserId
		{
			get { return user["id"] as string; }
		}

		/// <summary>Signs in the file's user with the permissions asked for (added to those granted in this sign-in).</summary>
		internal static StandInResult SignIn(IEnumerable<string> permissions)
		{
			// The file is read again only when no one is signed in. Each new sign-in therefore
			// starts from the file's data and drops requests sent or deleted earlier, while
			// Facebook keeps them on its servers.
			if (AccessToken.CurrentAccessToken == null)
				Load();
			if (user == null)
				return StandInResult.MakeError("No local Facebook user in Resources/" + FileName);
			if (permissions != null)
				foreach (string permission in permissions)
					if (!granted.Contains(permission))
						granted.Add(permission);
			AccessToken token = new AccessToken("local-" + NextId(), UserId);
			AccessToken.CurrentAccessToken = token;
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["user_id"] = token.UserId;
			answer["access_token"] = token.TokenString;
			answer["granted_permissions"] = string.Join(",", granted);
			// Every permission asked for is granted at once and none is ever declined, whereas
			// Facebook's login lets the user turn them down.
			answer["declined_permissions"] = string.Empty;
			return StandInResult.MakeAnswer(answer, token);
		}

		internal static void SignOut()
		{
			AccessToken.CurrentAccessToken = null;
			granted.Clear();
			// Clears the granted permissions and feed posts, which on Facebook stay with the
			// account after signing out.
			feed.Clear();
		}

		internal static StandInResult Graph(string query, HttpMethod method, IDictionary<string, string> formData)
		{
			if (AccessToken.CurrentAccessToken == null)
				return StandInResult.MakeError(NoToken);
			string path = query.TrimStart('/');
			int question = path.IndexOf('?');
			// The query string is dropped, so a request with fields gets the whole stored record,
			// whereas the Graph API answers with only the fields asked for.
			if (question >= 0)
				path = path.Substring(0, question);
			string[] parts = path.Split('/');
			Dictionary<string, object> answer = new Dictionary<string, object>();
			if (method == HttpMethod.GET && path == "me")
				return StandInResult.MakeAnswer(user);
			if (method == HttpMethod.GET && path == "me/friends")
			{
				answer["data"] = friends;
				answer["summary"] = new Dictionary<string, object> { { "total_count", friends.Count } };
				return StandInResult.MakeAnswer(answer);
			}
			if (method == HttpMethod.GET && path == "me/invitable_friends")
			{
				answer["data"] = invitable;
				return StandInResult.MakeAnswer(answer);
			}
			if (method == HttpMethod.GET && path == "me/apprequests")
			{
				answer["data"] = requests.FindAll(r => Id(r["to"]) == UserId);
				return StandInResult.MakeAnswer(answer);
			}
			if (method == HttpMethod.GET && path == "me/permissions")
			{
				List<object> data = new List<object>();
				foreach (string permission in granted)
					data.Add(new Dictionary<string, object> { { "permission", permission }, { "status", "granted" } });
				answer["data"] = data;
				return StandInResult.MakeAnswer(answer);
			}
			if (method == HttpMethod.POST && path == "me/feed")
			{
				string link;
				if (formData == null || !formData.TryGetValue("link", out link) || string.IsNullOrEmpty(link))
					return StandInResult.MakeError("(#100) Missing message or attachment");
				answer["id"] = Post(link, null, null);
				return StandInResult.MakeAnswer(answer);
			}
			if (method == HttpMethod.GET && parts.Length == 1)
			{
				Dictionary<string, object> person = Person(parts[0]);
				if (person != null)
					return StandInResult.MakeAnswer(person);
			}
			if (method == HttpMethod.DELETE && parts.Length == 1)
			{
				Dictionary<string, object> request = requests.Find(r => r["id"] as string == parts[0] && Id(r["to"]) == UserId);
				if (request != null)
				{
					requests.Remove(request);
					answer["success"] = true;
					return StandInResult.MakeAnswer(answer);
				}
			}
			return StandInResult.MakeError("Unsupported " + method + " request. Object with ID '" + path + "' does not exist or does not support this operation");
		}

		/// <summary>One request to each recipient (every friend when none are named); each must be a friend or an invitable friend.</summary>
		internal static StandInResult Request(string message, string actionType, string objectId, IEnumerable<string> to, string data)
		{
			if (AccessToken.CurrentAccessToken == null)
				return StandInResult.MakeError(NoToken);
			List<Dictionary<string, object>> recipients = new List<Dictionary<string, object>>();
			if (to == null)
				recipients.AddRange(friends);
			else
				foreach (string id in to)
				{
					Dictionary<string, object> person = friends.Find(f => f["id"] as string == id) ?? invitable.Find(f => f["id"] as string == id);
					if (person == null)
						return StandInResult.MakeError("(#100) Invalid recipient " + id);
					recipients.Add(person);
				}
			if (recipients.Count == 0)
				return StandInResult.MakeError("(#100) No recipients");
			string requestId = NextId();
			List<string> ids = new List<string>();
			foreach (Dictionary<string, object> person in recipients)
			{
				Dictionary<string, object> request = new Dictionary<string, object>();
				request["id"] = requestId + "_" + person["id"];
				request["from"] = new Dictionary<string, object> { { "id", UserId }, { "name", user["name"] } };
				request["to"] = new Dictionary<string, object> { { "id", person["id"] }, { "name", person["name"] } };
				request["message"] = message;
				request["data"] = data ?? string.Empty;
				if (actionType != null)
				{
					request["action_type"] = actionType;
					request["object"] = new Dictionary<string, object> { { "id", objectId } };
				}
				request["created_time"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) + "+0000";
				requests.Add(request);
				ids.Add(person["id"] as string);
			}
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["request"] = requestId;
			answer["to"] = string.Join(",", ids);
			return StandInResult.MakeAnswer(answer);
		}

		internal static StandInResult Share(Uri contentURL, string title, string description)
		{
			if (AccessToken.CurrentAccessToken == null)
				return StandInResult.MakeError(NoToken);
			if (contentURL == null)
				return StandInResult.MakeError("(#100) Missing link");
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["postId"] = Post(contentURL.ToString(), title, description);
			return StandInResult.MakeAnswer(answer);
		}

		internal static StandInResult Invite(Uri appLinkUrl)
		{
			if (AccessToken.CurrentAccessToken == null)
				return StandInResult.MakeError(NoToken);
			Dictionary<string, object> answer = new Dictionary<string, object>();
			// No invite dialog is shown: any non-null link counts as completed and a null one as
			// not.
			answer["didComplete"] = appLinkUrl != null;
			return StandInResult.MakeAnswer(answer);
		}

		static string Post(string link, string name, string description)
		{
			string id = UserId + "_" + NextId();
			Dictionary<string, object> post = new Dictionary<string, object>();
			post["id"] = id;
			post["link"] = link;
			post["name"] = name;
			post["description"] = description;
			feed.Add(post);
			return id;
		}

		static Dictionary<string, object> Person(string id)
		{
			if (id == "me" || id == UserId)
				return user;
			return friends.Find(f => f["id"] as string == id);
		}

		static string Id(object person)
		{
			Dictionary<string, object> dictionary = person as Dictionary<string, object>;
			return dictionary != null ? dictionary["id"] as string : null;
		}

		static string NextId()
		{
			lastId++;
			return lastId.ToString(CultureInfo.InvariantCulture);
		}

		static void Load()
		{
			user = null;
			friends.Clear();
			invitable.Clear();
			requests.Clear();
			TextAsset asset = Resources.Load<TextAsset>(FileName);
			Dictionary<string, object> root = asset != null ? Json.Deserialize(asset.text) as Dictionary<string, object> : null;
			if (root == null)
				return;
			user = root["user"] as Dictionary<string, object>;
			Fill(friends, root, "friends");
			Fill(invitable, root, "invitable_friends");
			Fill(requests, root, "apprequests");
		}

		static void Fill(List<Dictionary<string, object>> list, Dictionary<string, object> root, string key)
		{
			object value;
			if (root.TryGetValue(key, out value) && value is List<object>)
				foreach (object item in (List<object>)value)
					if (item is Dictionary<string, object>)
						list.Add((Dictionary<string, object>)item);
		}
	}
}
