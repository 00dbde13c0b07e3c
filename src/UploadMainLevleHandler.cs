/*
 * Reads the reply to a main-level upload and only logs it through HandlerLog; a failure code is
 * reported but not retried or stored.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadMainLevleHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadMainLevleCmd();

    public void Execute(JsonObject param)
    {
        UploadMainLevleCmd cmd = new UploadMainLevleCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
