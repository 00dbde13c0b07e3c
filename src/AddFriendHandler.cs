/*
 * Settles a friend request the client sent. On success the target UDIDs are stored in the Request
 * state; otherwise they are removed from the pending add list. Social data is saved in both cases.
 */
using PelviRio;
using SimpleJson;

public class AddFriendHandler : INetworkHandlerBase
{
    /// <summary>
    /// One shared instance per class is returned by GetProtocolMessage, while Execute decodes each
    /// reply into its own new cmd.
    /// </summary>
    static IProtocolMessageBase ProtocolMessage = new AddFriendCmd();

    public AddFriendHandler()
        : base()
    {
    }

    public void Execute(JsonObject param)
    {
        AddFriendCmd cmd = new AddFriendCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);


        if (cmd.code == CmdCode.RespondSuccess)
        {
            UserSocialManager.Instance.SocialSave.SetAddFriends(cmd.FriendUDID, MessageData.MState.Request);
        }
        else
        {
            UserSocialManager.Instance.SocialSave.RemoveAddFriend(cmd.FriendUDID);
        }

        UserSocialManager.Instance.SaveData();
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
