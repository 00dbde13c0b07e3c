// Stand-in of the Facebook SDK: signs in the user of a small local file (Resources "Facebook/LocalUser") and answers the
// Graph, request and share calls from that user, the friends and the requests kept in memory; app events are recorded.
// Nothing goes over the network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	/// <summary>
	/// Answers reach their callbacks on a later frame, as the SDK's dialogs and requests answer; Init
	/// answers at once. Sign-in lasts until LogOut or the end of the process.
	/// </summary>
	public sealed class FB
	{
		static bool initialized;
		static readonly List<string> loggedAppEvents = new List<string>();

		FB()
		{
		}

		public static bool IsInitialized
		{
			get { return initialized; }
		}

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		/// <summary>The names of the app events and purchases logged, in order ("fb_mobile_purchase" for a purchase).</summary>
		public static IReadOnlyList<string> LoggedAppEvents
		{
			get { return loggedAppEvents; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			initialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void ActivateApp()
		{
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			loggedAppEvents.Add(logEvent);
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			loggedAppEvents.Add("fb_mobile_purchase");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		/// <summary>Signs in as well when nobody is signed in yet, and adds the permissions asked for.</summary>
		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		public static void LogOut()
		{
			LocalAccount.SignOut();
		}

		/// <summary>A Graph request: "/me…", "/me/friends", "/me/invitable_friends", "/me/apprequests",
		/// "/me/permissions", POST "/me/feed", GET "/{id}" of the user or a friend, DELETE "/{request id}".</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			StandInResult result = LocalAccount.Graph(query, method, formData);
			Answer(callback, result);
		}

		/// <summary>A request to friends; with no recipients the dialog's choice is every friend.</summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Answer(callback, LocalAccount.Request(message, null, null, to, data));
		}

		public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Answer(callback, LocalAccount.Request(message, actionType == OGActionType.ASKFOR ? "askfor" : "send", objectId, to, data));
		}

		/// <summary>Posts the link to the user's feed.</summary>
		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Answer(callback, LocalAccount.Share(contentURL, contentTitle, contentDescription));
		}

		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Answer(callback, LocalAccount.SignIn(permissions));
		}

		static void Answer<T>(FacebookDelegate<T> callback, StandInResult result) where T : class, IResult
		{
			if (callback != null)
				StandInCallbacks.Later(() => callback(result as T));
		}

		public sealed class Mobile
		{
			Mobile()
			{
			}

			/// <summary>The invite dialog: completes for a signed-in user.</summary>
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Answer(callback, LocalAccount.Invite(appLinkUrl));
			}
		}
	}

	/// <summary>The SDK's callback object: runs the answers queued during one frame on the next one.</summary>
	class StandInCallbacks : MonoBehaviour
	{
		static StandInCallbacks instance;
		static readonly Queue<Action> queue = new Queue<Action>();

		internal static void Later(Action answer)
		{
			if (instance == null)
			{
				GameObject host = new GameObject("FacebookCallbacks");
				DontDestroyOnLoad(host);
				instance = host.AddComponent<StandInCallbacks>();
			}
			queue.Enqueue(answer);
		}

		void Update()
		{
			for (int count = queue.Count; count > 0; count--)
				queue.Dequeue()();
		}
	}
}
