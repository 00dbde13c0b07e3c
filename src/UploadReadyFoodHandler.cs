/*
 * Reads the ready-food upload reply into a new command and logs the result through HandlerLog;
 * neither outcome changes any manager or NetworkHost state.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadReadyFoodHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadReadyFoodCmd();

    public void Execute(JsonObject param)
    {
        UploadReadyFoodCmd cmd = new UploadReadyFoodCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
