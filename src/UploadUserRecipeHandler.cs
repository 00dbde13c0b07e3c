/*
 * Reads the recipe upload reply into a new command and reports it through HandlerLog; this handler
 * changes no recipe or network state.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadUserRecipeHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadUserRecipeCmd();

    public void Execute(JsonObject param)
    {
        UploadUserRecipeCmd cmd = new UploadUserRecipeCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
