/*
 * Reads the reply to a cooking-begins upload into a new command and only reports it through
 * HandlerLog.ShowUploadExecuteLog; no state changes on success or failure.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadCookingBeginsHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadCookingBeginsCmd();

    public void Execute(JsonObject param)
    {
        UploadCookingBeginsCmd cmd = new UploadCookingBeginsCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
