/*
 * Handles the recipe-id upload reply by reading it into a new command and logging success or the
 * error code via HandlerLog, and does nothing more.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadRecipeIdsHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadRecipeIdsCmd();

    public void Execute(JsonObject param)
    {
        UploadRecipeIdsCmd cmd = new UploadRecipeIdsCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
