// Stand-in of the Facebook SDK: Init succeeds, app events are dropped, sign-in/requests/sharing answer "cancelled" and Graph calls answer an error.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	/// <summary>
	/// Callbacks are called at once, inside the call. IsLoggedIn stays false because no sign-in
	/// ever succeeds.
	/// </summary>
	public sealed class FB
	{
		static bool initialized;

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
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Answer(callback, StandInResult.MakeCancelled());
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Answer(callback, StandInResult.MakeCancelled());
		}

		public static void LogOut()
		{
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Answer(callback, StandInResult.MakeError());
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Answer(callback, StandInResult.MakeCancelled());
		}

		public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Answer(callback, StandInResult.MakeCancelled());
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Answer(callback, StandInResult.MakeCancelled());
		}

		static void Answer<T>(FacebookDelegate<T> callback, StandInResult result) where T : class, IResult
		{
			if (callback != null)
				callback(result as T);
		}

		public sealed class Mobile
		{
			Mobile()
			{
			}

			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Answer(callback, StandInResult.MakeCancelled());
			}
		}
	}
}
