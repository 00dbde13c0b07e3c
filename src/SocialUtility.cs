/*
 * Reads the current Facebook access token; call FaccbookIdExsits before FacebookId, which
 * dereferences the token.
 */
using Facebook.Unity;
using UnityEngine;

public class SocialUtility {

    public static bool FaccbookIdExsits()
    {
        return AccessToken.CurrentAccessToken != null;
    }

    public static string FacebookId()
    {
        return AccessToken.CurrentAccessToken.UserId;
    }

}
