/*
 * Applies a user-status fetch reply to UserStatusManager on success. Progress, world and star
 * reward go through its TryTo methods, and the two kitchen values go through plain setters.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class FetchUserStatusHandler : INetworkHandlerBase
{

	static IProtocolMessageBase ProtocolMessage = new FetchUserStatusCmd();

	public void Execute(JsonObject param)
	{
		FetchUserStatusCmd cmd = new FetchUserStatusCmd ();
		ArchiveI archive = new ArchiveI (param);
		archive.DoSomething (cmd);
        HandlerLog.ShowFetchExecuteLog(cmd);
        // Unlike the full-data fetch, nothing here calls SaveData after these updates.
        if (cmd.code == CmdCode.RespondSuccess)
        {
			UserStatusManager.Instance.TryToSetClearedLevel(cmd.Progress);
			UserStatusManager.Instance.TryToSetUnlockWorld(cmd.UnlockWorld);
			UserStatusManager.Instance.TryToGainStarReward(cmd.StarRewardID);
			UserStatusManager.Instance.SetKitchenUnlockIndex(cmd.KitchenUnlockIndex);
			UserStatusManager.Instance.SetKitchenStoreUnlockTimes (cmd.KitchenStoreUnlockTimes);
        }
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
