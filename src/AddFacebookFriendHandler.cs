/*
 * Applies the reply to a Facebook friend add. On success each returned UDID is added as a local
 * friend; on failure only a log line is written. Social data is then saved, and friends are
 * fetched for any returned UDIDs whatever the result code.
 */
using PelviRio;
using SimpleJson;

public class AddFacebookFriendHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new AddFacebookFriendCmd();

    public AddFacebookFriendHandler()
        : base()
    {
    }

    public void Execute(JsonObject param)
    {
        AddFacebookFriendCmd cmd = new AddFacebookFriendCmd();
        ArchiveI ar = new ArchiveI(param);
        // Fills the fresh cmd from the JSON reply, so its code and fields can be read below.
        ar.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);

        if (cmd.code == CmdCode.RespondSuccess)
        {
            foreach (string fUDID in cmd.FriendUDID)
            {
                UserSocialManager.Instance.SocialSave.AddFriend(fUDID);
            }
        }
        else
        {
            GameDebug.Log("Network", string.Empty, "Adding friend has something wrong");
        }

        UserSocialManager.Instance.SaveData();
        if (cmd.FriendUDID.Count > 0)
        {
            Singleton<NetworkHost>.Instance.FetchFriends(cmd.FriendUDID);
        }
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
