/*
 * Handles the reply to uploading ally skill indexes. The reply is read into a fresh command and
 * HandlerLog reports completion or the error code; nothing else happens.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadUserAllySkillIndexesHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadUserAllySkillIndexesCmd();

    public void Execute(JsonObject param)
    {
        UploadUserAllySkillIndexesCmd cmd = new UploadUserAllySkillIndexesCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
