/*
 * Handles the reply to asking friends for stamina. On success it logs, stores the asked UDIDs in
 * the Request state and saves. A failed reply leaves the social save untouched and unsaved.
 */
using PelviRio;
using SimpleJson;

/// <summary>
/// 請求體力回應處理
/// </summary>
public class RequestStaminaHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new RequestStaminaCmd();

	public RequestStaminaHandler()
		: base()
	{
	}

	public void Execute(JsonObject param)
	{
        RequestStaminaCmd cmd = new RequestStaminaCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
		HandlerLog.ShowUploadExecuteLog(cmd);

		if (cmd.code == CmdCode.RespondSuccess)
		{
			GameDebug.Log("Network", string.Empty, "Sending stamina request finished");
			UserSocialManager.Instance.SocialSave.SetAddStaminas(cmd.FriendUDID, MessageData.MState.Request);
			UserSocialManager.Instance.SaveData();
		}
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
