/*
 * Logs an all-data upload reply via HandlerLog. Only when the code is success does it end the
 * pending UploadData call on NetworkHost, so a failed reply does not end it.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class UploadAllUserDatasHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new UploadAllUserDatasCmd();

    public void Execute(JsonObject param)
    {
        UploadAllUserDatasCmd cmd = new UploadAllUserDatasCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);
        if (cmd.code == CmdCode.RespondSuccess)
        {
            NetworkHost.Instance.EndNeedCallCmd(CmdType.UploadData);
        }
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
