/*
 * Handles the unlock-world upload reply. The command is read from the reply and logged by
 * HandlerLog, with no further action on either code.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadUnlockWorldHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadUnlockWorldCmd();

    public void Execute(JsonObject param)
    {
        UploadUnlockWorldCmd cmd = new UploadUnlockWorldCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
