// Stand-in of the Facebook SDK's result types and delegates: an answer is either the Graph-style JSON of a success
// (RawResult, and ResultDictionary read from it) or an error message; a sign-in also carries the access token.
using System.Collections.Generic;
using MiniJSON;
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

	/// <summary>The signed-in user's token; null while nobody is signed in.</summary>
	public class AccessToken
	{
		internal AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }
	}

	/// <summary>One answer for every kind of call. Nobody cancels a dialog here; no picture is ever a texture.</summary>
	class StandInResult : IGraphResult, ILoginResult, IAppRequestResult, IPayResult, IShareResult, IAppInviteResult
	{
		StandInResult(string error, string rawResult, AccessToken accessToken)
		{
			Error = error;
			RawResult = rawResult;
			ResultDictionary = Json.Deserialize(rawResult) as Dictionary<string, object>;
			AccessToken = accessToken;
		}

		/// <summary>A success: RawResult is the answer's JSON, ResultDictionary a fresh copy read from it.</summary>
		internal static StandInResult MakeAnswer(Dictionary<string, object> answer, AccessToken accessToken = null)
		{
			return new StandInResult(null, Json.Serialize(answer), accessToken);
		}

		internal static StandInResult MakeError(string message)
		{
			Dictionary<string, object> error = new Dictionary<string, object> { { "message", message } };
			return new StandInResult(message, Json.Serialize(new Dictionary<string, object> { { "error", error } }), null);
		}

		public string Error { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }

		public string RawResult { get; private set; }

		public bool Cancelled
		{
			get { return false; }
		}

		public Texture2D Texture
		{
			get { return null; }
		}

		public AccessToken AccessToken { get; private set; }
	}
}
