/*
 * Reads the reply to an ally exps upload into a new command and only logs it through HandlerLog,
 * either as success or as the command id and error code.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadUserAllyExpsHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadUserAllyExpsCmd();

    public void Execute(JsonObject param)
    {
        UploadUserAllyExpsCmd cmd = new UploadUserAllyExpsCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
