/*
 * On success, adds the notices from the server to the social save and saves. A failed reply adds
 * nothing.
 */
using PelviRio;
using SimpleJson;

public class FetchNoticeHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new FetchNoticeCmd();

    public FetchNoticeHandler()
        : base()
    {
    }

    public void Execute(JsonObject param)
    {
        FetchNoticeCmd cmd = new FetchNoticeCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
        HandlerLog.ShowFetchExecuteLog(cmd);

        if (cmd.code == CmdCode.RespondSuccess)
        {
            UserSocialManager.Instance.SocialSave.AddNotices(cmd.Datas);
            UserSocialManager.Instance.SaveData();
        }

        // Raised after success or failure alike, so notice listeners learn that the fetch ended
        // even when nothing was added.
        CitrusEventManager.instance.Raise(new SetNoticeEvent());
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
