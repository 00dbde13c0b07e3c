using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// The game's calls into the Facebook SDK: sign-in, Graph reads of the player and friends,
/// requests and sharing. Every answer goes to the given callback; ResultValid tells a success
/// from an error or a cancel.
/// </summary>
public class FacebookUtility
{
    static readonly List<string> DefaultPermissions = new List<string>() { "public_profile", "email", "user_friends" };

    // The fields the callers read: name, email and picture.data.url of a person.
    const string PersonFields = "id,name,email,picture";
    const string FriendFields = "id,name,picture";

    public static void InitSDK(InitDelegate onInitComplete)
    {
        FB.Init(onInitComplete);
    }

    public static bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    /// <summary>
    /// A result counts only when it has no error, was not cancelled and carries an answer.
    /// </summary>
    public static bool ResultValid(IResult result)
    {
        if (result == null)
        {
            return false;
        }
        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
        {
            return false;
        }
        return !string.IsNullOrEmpty(result.RawResult);
    }

    public static void LogInWithDefaultPermission(FacebookDelegate<ILoginResult> callback)
    {
        FB.LogInWithReadPermissions(DefaultPermissions, callback);
    }

    public static void LogInWithPublishPermission(List<string> permissions, FacebookDelegate<ILoginResult> callback)
    {
        FB.LogInWithPublishPermissions(permissions, callback);
    }

    public static void LogOut()
    {
        FB.LogOut();
    }

    public static void GetBasicSelfInfo(FacebookDelegate<IGraphResult> callback)
    {
        FB.API("/me?fields=" + PersonFields, HttpMethod.GET, callback);
    }

    public static void GetBasicFacebookInfo(string facebookId, FacebookDelegate<IGraphResult> callback)
    {
        FB.API("/" + facebookId + "?fields=" + FriendFields, HttpMethod.GET, callback);
    }

    /// <summary>
    /// Friends who also play; the answer's "data" lists id, name and picture.data.url.
    /// </summary>
    public static void GetFriendsInfo(FacebookDelegate<IGraphResult> callback)
    {
        FB.API("/me/friends?fields=" + FriendFields, HttpMethod.GET, callback);
    }

    public static void GetInvitableFriendsInfo(FacebookDelegate<IGraphResult> callback)
    {
        FB.API("/me/invitable_friends?fields=" + FriendFields, HttpMethod.GET, callback);
    }

    /// <summary>
    /// Shares a link. A photo given as a name rather than a full URL is left out.
    /// </summary>
    public static void ShareApp(string title, string content, string contentUrl, string photoUrl, FacebookDelegate<IShareResult> callback)
    {
        Uri photo;
        if (!Uri.TryCreate(photoUrl, UriKind.Absolute, out photo))
        {
            photo = null;
        }
        FB.ShareLink(new Uri(contentUrl), title, content, photo, callback);
    }

    public static void InviteFriends(List<string> ids, string title, string message, FacebookDelegate<IAppRequestResult> callback)
    {
        FB.AppRequest(message, ids, null, null, null, string.Empty, title, callback);
    }

    /// <summary>
    /// Sends a request to friends the player picks in Facebook's own dialog.
    /// </summary>
    public static void ShareInformation(string title, string content, FacebookDelegate<IAppRequestResult> callback)
    {
        FB.AppRequest(content, null, null, null, null, string.Empty, title, callback);
    }
}
