/*
 * On success, stores the friend list from the server, passes the same list to
 * SetWaitingFriendInfoIds and saves. Then, whatever the result, if the Facebook SDK is initialized
 * and logged in, it starts three follow-up requests: a Facebook friend sync, invitable friends and
 * the player's own profile.
 */
using PelviRio;
using SimpleJson;

public class FetchFriendsHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new FetchFriendsCmd();
	
	public FetchFriendsHandler()
		: base()
	{
	}
	
	public void Execute(JsonObject param)
	{
        FetchFriendsCmd cmd = new FetchFriendsCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
		HandlerLog.ShowFetchExecuteLog(cmd);
		
		if (cmd.code == CmdCode.RespondSuccess)
		{
			UserSocialManager.Instance.SocialSave.SetFriendInfos(cmd.Friends);
            UserSocialManager.Instance.SetWaitingFriendInfoIds(cmd.Friends);
            UserSocialManager.Instance.SaveData();
		}

        if (Facebook.Unity.FB.IsInitialized && Facebook.Unity.FB.IsLoggedIn)
        {
            NetworkHost.Instance.SyncFacebookFriends();
            NetworkHost.Instance.GetInvitableFriends();
            NetworkHost.Instance.GetSelfInformation();
        }
	}
    
	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
