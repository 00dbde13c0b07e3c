// Stand-in of the Facebook SDK's result types: every answer is either "cancelled" or "error: Facebook is not available"; nobody ever signs in.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}

	public enum OGActionType
	{
		SEND,
		ASKFOR,
	}

	public interface IResult
	{
		string Error { get; }

		IDictionary<string, object> ResultDictionary { get; }

		string RawResult { get; }

		bool Cancelled { get; }
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IAppRequestResult : IResult
	{
	}

	public interface IPayResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
	}

	public interface IAppInviteResult : IResult
	{
	}

	/// <summary>The signed-in user's token. There is none: sign-in is not rebuilt.</summary>
	public class AccessToken
	{
		AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}

		public static AccessToken CurrentAccessToken { get; private set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }
	}

	/// <summary>One answer for every kind of call: cancelled, or an error; never a texture or a token.</summary>
	class StandInResult : IGraphResult, ILoginResult, IAppRequestResult, IPayResult, IShareResult, IAppInviteResult
	{
		internal const string NotAvailable = "Facebook is not available (stand-in)";

		StandInResult(string error, bool cancelled, string rawResult, IDictionary<string, object> resultDictionary)
		{
			Error = error;
			Cancelled = cancelled;
			RawResult = rawResult;
			ResultDictionary = resultDictionary;
		}

		internal static StandInResult MakeCancelled()
		{
			return new StandInResult(null, true, "{\"cancelled\":true}", new Dictionary<string, object> { { "cancelled", true } });
		}

		internal static StandInResult MakeError()
		{
			return new StandInResult(NotAvailable, false, "{\"error\":\"" + NotAvailable + "\"}", new Dictionary<string, object> { { "error", NotAvailable } });
		}

		public string Error { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }

		public string RawResult { get; private set; }

		public bool Cancelled { get; private set; }

		public Texture2D Texture
		{
			get { return null; }
		}

		public AccessToken AccessToken
		{
			get { return null; }
		}
	}
}
