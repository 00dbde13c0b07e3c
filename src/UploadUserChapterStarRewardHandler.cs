/*
 * Reads the chapter star reward upload reply into a new command and passes it to HandlerLog, which
 * logs done on success and the id and code otherwise.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadUserChapterStarRewardHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadUserChapterStarRewardCmd();

    public void Execute(JsonObject param)
    {
        UploadUserChapterStarRewardCmd cmd = new UploadUserChapterStarRewardCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
