/*
 * Handles the reply to asking friends to unlock a level. On success it logs, records the request
 * for those UDIDs and cmd.LevelId in the Request state, then saves. On failure nothing is stored
 * or saved.
 */
using PelviRio;
using SimpleJson;

/// <summary>
/// 解除關卡請求回應處理
/// </summary>
public class UnlockLevelHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new UnlockLevelCmd();

	public UnlockLevelHandler()
		: base()
	{
	}

	public void Execute(JsonObject param)
	{
        UnlockLevelCmd cmd = new UnlockLevelCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
		HandlerLog.ShowUploadExecuteLog(cmd);

		if (cmd.code == CmdCode.RespondSuccess)
		{
            GameDebug.Log("Network", string.Empty, "Sending unlock level request finished");
            UserSocialManager.Instance.SocialSave.SetAddUnloakLevels(cmd.FriendUDID, cmd.LevelId, MessageData.MState.Request);
			UserSocialManager.Instance.SaveData();
		}
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
