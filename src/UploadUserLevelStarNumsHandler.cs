/*
 * Handles the reply to uploading level star nums. The reply is read into a fresh command and
 * HandlerLog logs completion or the command id and code, with no other effect.
 */
using UnityEngine;
using MiniJSON;
using SimpleJson;
using PelviRio;


public class UploadUserLevelStarNumsHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadUserLevelStarNumsCmd();

    public void Execute(JsonObject param)
    {
        UploadUserLevelStarNumsCmd cmd = new UploadUserLevelStarNumsCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
