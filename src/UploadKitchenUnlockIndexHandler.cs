/*
 * Reads the kitchen unlock index upload reply into a new command and passes it to HandlerLog,
 * which logs either completion or the command id and code.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadKitchenUnlockIndexHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadKitchenUnlockIndexCmd();

    public void Execute(JsonObject param)
    {
        UploadKitchenUnlockIndexCmd cmd = new UploadKitchenUnlockIndexCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
