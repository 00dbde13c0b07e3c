/*
 * On success, stores recommended friends with the same SetFriendInfos call that the friend fetch
 * uses, then saves. Unlike the friend fetch, it sets no waiting ids and starts no Facebook
 * requests.
 */
using PelviRio;
using SimpleJson;

public class FetchRecommendFriendsHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new FetchRecommendFriendsCmd();

	public FetchRecommendFriendsHandler()
		: base()
	{
	}

	public void Execute(JsonObject param)
	{
		FetchRecommendFriendsCmd cmd = new FetchRecommendFriendsCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
		HandlerLog.ShowFetchExecuteLog(cmd);

		if (cmd.code == CmdCode.RespondSuccess)
		{
			UserSocialManager.Instance.SocialSave.SetFriendInfos(cmd.Friends);
			UserSocialManager.Instance.SaveData();
		}
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
