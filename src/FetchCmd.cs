/*
 * Base class for fetch commands. SetFetchCmd sets the message id and flags and stamps the current
 * user id. Serialize writes that id only when sending.
 */
using PelviRio;

public class FetchCmd : ProtocolMessage
{
    public string UDID;

    public FetchCmd()
    {
    }

    public void SetFetchCmd(string cmdId, bool isNormalRespond = false, bool canSendMulti = false)
    {
        SetMessage(cmdId, isNormalRespond);
        // This line overwrites CanSendMulti with the argument, which defaults to false. A subclass
        // that needs true must set it after calling SetFetchCmd.
        CanSendMulti = canSendMulti;
        // The user id is read at call time. Subclasses call SetFetchCmd in their constructors, so
        // the id stored is the one current when the command is created.
        UDID = UserStatusManager.Instance.GetCurrentUserId();
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("UDID", ref UDID);
        }
    }
}
