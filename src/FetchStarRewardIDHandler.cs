/*
 * Handles a star-reward fetch reply. HandlerLog reports the outcome first, and only a success code
 * hands cmd.StarRewardID to TryToGainStarReward on the shared UserStatusManager, with no save
 * afterwards.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class FetchStarRewardIDHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new FetchStarRewardIDCmd();

    public void Execute(JsonObject param)
    {
        FetchStarRewardIDCmd cmd = new FetchStarRewardIDCmd();
        ArchiveI archive = new ArchiveI(param);
        archive.DoSomething(cmd);
        HandlerLog.ShowFetchExecuteLog(cmd);
        if (cmd.code == CmdCode.RespondSuccess)
        {
            UserStatusManager.Instance.TryToGainStarReward(cmd.StarRewardID);
        }
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
