/*
 * Handles the reply to accepting friend requests. Success moves the listed UDIDs to Confirm, and
 * failure sets them back to Request. Social data is saved after either outcome.
 */
using PelviRio;
using SimpleJson;

public class ConfirmAddFriendsHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new ConfirmAddFriendCmd();

	public ConfirmAddFriendsHandler()
		: base()
	{
	}

	public void Execute(JsonObject param)
	{
		ConfirmAddFriendCmd cmd = new ConfirmAddFriendCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
		HandlerLog.ShowUploadExecuteLog(cmd);

		if (cmd.code == CmdCode.RespondSuccess)
		{
			UserSocialManager.Instance.SocialSave.SetRequestFriends(cmd.FriendUDID, MessageData.MState.Confirm);
		}
		else
		{
			UserSocialManager.Instance.SocialSave.SetRequestFriends(cmd.FriendUDID, MessageData.MState.Request);
		}

		UserSocialManager.Instance.SaveData();
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
