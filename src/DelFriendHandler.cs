/*
 * Applies the reply to removing a friend. Success deletes the friend locally, and failure adds the
 * same UDID back as a friend. Social data is saved after either branch.
 */
using PelviRio;
using SimpleJson;

public class DelFriendHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new DelFriendCmd();
	
	public DelFriendHandler()
		: base()
	{
	}
	
	public void Execute(JsonObject param)
	{
        DelFriendCmd cmd = new DelFriendCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
		HandlerLog.ShowUploadExecuteLog(cmd);
		
		if (cmd.code == CmdCode.RespondSuccess)
		{
			UserSocialManager.Instance.SocialSave.DelFriend(cmd.FriendUDID);
		}
		else
		{
			UserSocialManager.Instance.SocialSave.AddFriend(cmd.FriendUDID);
		}

		UserSocialManager.Instance.SaveData();
	}
	
	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
