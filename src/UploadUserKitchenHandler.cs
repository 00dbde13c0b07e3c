/*
 * Reads the kitchen upload reply into a new UploadUserKitchenCmd and only logs it through
 * HandlerLog, leaving kitchen state unchanged either way.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadUserKitchenHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadUserKitchenCmd();

    public void Execute(JsonObject param)
    {
        UploadUserKitchenCmd cmd = new UploadUserKitchenCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
