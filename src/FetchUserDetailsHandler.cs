/*
 * On success, merges the returned users into FriendInfoDic keyed by UDID and raises
 * FetchUserDetailCompleteEvent. A failure does neither.
 */
using PelviRio;
using SimpleJson;

public class FetchUserDetailsHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new FetchUserDetailsCmd();

    public FetchUserDetailsHandler()
        : base()
    {
    }

    public void Execute(JsonObject param)
    {
        FetchUserDetailsCmd cmd = new FetchUserDetailsCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
        HandlerLog.ShowFetchExecuteLog(cmd);

        if (cmd.code == CmdCode.RespondSuccess)
        {
            foreach (FriendInfo fInfo in cmd.Users)
            {
                // Existing entries are kept rather than replaced, and a UDID repeated within
                // cmd.Users is added only once, with the first occurrence kept.
                if (!UserSocialManager.Instance.SocialSave.FriendInfoDic.ContainsKey(fInfo.UDID))
                {
                    UserSocialManager.Instance.SocialSave.FriendInfoDic.Add(fInfo.UDID, fInfo);
                }
            }

            // Raised once per reply after all users are merged, even if none were new.
            CitrusEventManager.instance.Raise(new FetchUserDetailCompleteEvent());
        }
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
