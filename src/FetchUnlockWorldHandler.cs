/*
 * Handles an unlock-world fetch reply. HandlerLog reports the outcome first, and only a success
 * code passes cmd.UnlockWorld to TryToSetUnlockWorld on UserStatusManager; nothing is saved here.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class FetchUnlockWorldHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new FetchUnlockWorldCmd();

    public void Execute(JsonObject param)
    {
        FetchUnlockWorldCmd cmd = new FetchUnlockWorldCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowFetchExecuteLog(cmd);
        if (cmd.code == CmdCode.RespondSuccess)
        {
            UserStatusManager.Instance.TryToSetUnlockWorld(cmd.UnlockWorld);
        }
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
