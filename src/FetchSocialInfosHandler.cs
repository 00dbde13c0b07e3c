/*
 * On success, stores seven lists of pending friend, stamina and unlock-level requests and their
 * results. It then asks the server to delete those social infos, raises UpdateMailEvent and saves.
 * A failed reply changes nothing.
 */
using PelviRio;
using SimpleJson;

public class FetchSocialInfosHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new FetchSocialInfosCmd();

	public FetchSocialInfosHandler()
		: base()
	{
	}

	public void Execute(JsonObject param)
	{
        FetchSocialInfosCmd cmd = new FetchSocialInfosCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
		HandlerLog.ShowFetchExecuteLog(cmd);

		if (cmd.code == CmdCode.RespondSuccess)
		{
			UserSocialManager.Instance.SocialSave.SetSocialInfos(cmd.RequestFriendUDIDs, cmd.RequestFriendResultUDIDs, cmd.RequestStaminaUDIDs, cmd.RequestStaminaResultUDIDs, cmd.UnlockLevels, cmd.UnlockLevelResults, cmd.IgnoreStaminaUDIDs);
			// The delete request is sent only after the lists are stored locally.
			NetworkHost.Instance.DelSocialInfos();
            CitrusEventManager.instance.Raise(new UpdateMailEvent());
            UserSocialManager.Instance.SaveData();
		}
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
