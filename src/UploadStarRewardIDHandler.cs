/*
 * Reads the star-reward upload reply into a fresh UploadStarRewardIDCmd and reports it through
 * HandlerLog.ShowUploadExecuteLog; the local reward state is left as it is.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadStarRewardIDHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadStarRewardIDCmd();

    public void Execute(JsonObject param)
    {
        UploadStarRewardIDCmd cmd = new UploadStarRewardIDCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
