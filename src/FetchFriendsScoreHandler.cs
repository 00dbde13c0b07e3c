/*
 * Stores friends' scores for the level named in the reply and saves them. A failed reply leaves
 * stored scores untouched and saves nothing.
 */
using PelviRio;
using SimpleJson;

public class FetchFriendsScoreHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new FetchFriendsScoreCmd();
	
	public FetchFriendsScoreHandler()
		: base()
	{
	}
	
	public void Execute(JsonObject param)
	{
        FetchFriendsScoreCmd cmd = new FetchFriendsScoreCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
		// Uses the fetch log, as the other fetch handlers do, rather than the upload log.
		HandlerLog.ShowFetchExecuteLog(cmd);
		
		if (cmd.code == CmdCode.RespondSuccess)
		{
			UserSocialManager.Instance.SocialSave.SetFriendScores(cmd.LevelId, cmd.Scores);
            UserSocialManager.Instance.SaveData();
		}
	}
	
	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
