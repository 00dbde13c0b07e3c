/*
 * Handles the reply to uploading kitchen store unlock times. The reply is read into a fresh
 * command and HandlerLog logs success or the error code, with nothing else done.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadKitchenStoreUnlockTimesHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadKitchenStoreUnlockTimesCmd();

    public void Execute(JsonObject param)
    {
        UploadKitchenStoreUnlockTimesCmd cmd = new UploadKitchenStoreUnlockTimesCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
