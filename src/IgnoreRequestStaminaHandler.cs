/*
 * Handles the reply to declining stamina requests. Success removes them from the social save, as
 * confirming does, but without raising the sent-life counter or an achievement event. Data is
 * saved either way.
 */
using PelviRio;
using SimpleJson;

public class IgnoreRequestStaminaHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new IgnoreRequestStaminaCmd();

	public IgnoreRequestStaminaHandler()
		: base()
	{
	}

	public void Execute(JsonObject param)
	{
        IgnoreRequestStaminaCmd cmd = new IgnoreRequestStaminaCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
		HandlerLog.ShowUploadExecuteLog(cmd);

		if (cmd.code == CmdCode.RespondSuccess)
		{
            UserSocialManager.Instance.SocialSave.RemoveRequestStaminas(cmd.FriendUDID);
		}

		UserSocialManager.Instance.SaveData();
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
