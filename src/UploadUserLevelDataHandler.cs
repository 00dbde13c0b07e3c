/*
 * Reads the level-data upload reply into a new command and logs success or the error code via
 * HandlerLog; no level data is changed locally.
 */
using UnityEngine;
using MiniJSON;
using SimpleJson;
using PelviRio;


public class UploadUserLevelDataHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadUserLevelDataCmd();

    public void Execute(JsonObject param)
    {
        UploadUserLevelDataCmd cmd = new UploadUserLevelDataCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
