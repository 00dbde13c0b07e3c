/*
 * Handles the item upload reply by reading it into a new command and logging the outcome through
 * HandlerLog; local items are not touched.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadUserItemsHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadUserItemsCmd();

    public void Execute(JsonObject param)
    {
        UploadUserItemsCmd cmd = new UploadUserItemsCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
