/*
 * Handles the reply to granting friends' stamina requests. On success the requests are dropped,
 * the sent-life counter rises by one and an achievement update is raised. Social data is saved
 * whatever the code.
 */
using PelviRio;
using SimpleJson;

public class ConfirmRequestStaminaHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new ConfirmRequestStaminaCmd();

	public ConfirmRequestStaminaHandler()
		: base()
	{
	}

	public void Execute(JsonObject param)
	{
        ConfirmRequestStaminaCmd cmd = new ConfirmRequestStaminaCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
		HandlerLog.ShowUploadExecuteLog(cmd);

		if (cmd.code == CmdCode.RespondSuccess)
		{
            UserSocialManager.Instance.SocialSave.RemoveRequestStaminas(cmd.FriendUDID);
            // Adds one per successful reply, so a count of 4 becomes 5. The event below is raised
            // after this, so listeners read the new count.
            UserStatusManager.Instance.SetSendLife(UserStatusManager.Instance.GetSendLife() + 1);
            CitrusEventManager.instance.Raise(new AchievementUpdateEvent());
		}

		UserSocialManager.Instance.SaveData();
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
