/*
 * Reads the kitchen unlock index from a fetch reply and logs the result through HandlerLog. Only
 * on a success code is the index set in UserStatusManager, directly and without a save.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class FetchKitchenUnlockIndexHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new FetchKitchenUnlockIndexCmd();

    public void Execute(JsonObject param)
    {
        FetchKitchenUnlockIndexCmd cmd = new FetchKitchenUnlockIndexCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowFetchExecuteLog(cmd);
        if (cmd.code == CmdCode.RespondSuccess)
        {
            UserStatusManager.Instance.SetKitchenUnlockIndex(cmd.KitchenUnlockIndex);
        }
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
