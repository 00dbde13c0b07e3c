/*
 * Handles the fetch reply for main-level progress. After HandlerLog reports the outcome, a success
 * code passes cmd.Progress to TryToSetClearedLevel, and a failure leaves the user status
 * untouched.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class FetchMainLevleHandler : INetworkHandlerBase
{

    static IProtocolMessageBase ProtocolMessage = new FetchMainLevleCmd();

    public void Execute(JsonObject param)
    {
        FetchMainLevleCmd cmd = new FetchMainLevleCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowFetchExecuteLog(cmd);
        if (cmd.code == CmdCode.RespondSuccess)
        {
            UserStatusManager.Instance.TryToSetClearedLevel(cmd.Progress);
        }
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }

}
