/*
 * Receives a user id created by the server and makes it the current user id. It also sets a
 * default name by prefixing "K", so UDID 1024 gives the name "K1024". A failure logs the command
 * id and code as an error.
 */
using PelviRio;
using SimpleJson;

public class FetchUDIDHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new FetchUDIDCmd();

    public FetchUDIDHandler()
        : base()
    {
    }

    public void Execute(JsonObject param)
    {
        FetchUDIDCmd cmd = new FetchUDIDCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
        if (cmd.code == CmdCode.RespondSuccess)
        {
            GameDebug.Log("uid", "UserLog", "Uid created from server: " + cmd.UDID);
            UserStatusManager.Instance.SetCurrentUserId(cmd.UDID);
            UserStatusManager.Instance.SetName("K" + cmd.UDID);
        }
        else
        {
            GameDebug.LogError("cmd:" + cmd.GetId() + ",receive error:" + cmd.code);
        }
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
