/*
 * Reads the ally upload reply into a new UploadUserAllyCmd and logs it through HandlerLog; the
 * handler changes no state on success or failure.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadUserAllyHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadUserAllyCmd();

    public void Execute(JsonObject param)
    {
        UploadUserAllyCmd cmd = new UploadUserAllyCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
