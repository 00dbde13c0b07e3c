/*
 * Handles the user-status upload reply by reading it into a new command and logging the result via
 * HandlerLog, with no follow-up on either code.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadUserStatusHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadUserStatusCmd();

    public void Execute(JsonObject param)
    {
        UploadUserStatusCmd cmd = new UploadUserStatusCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
