/*
 * Reads the kitchen store unlock count from a fetch reply and logs the outcome through HandlerLog.
 * On success it writes the count straight into UserStatusManager without saving it.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;


public class FetchKitchenStoreUnlockTimesHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new FetchKitchenStoreUnlockTimesCmd();

	public void Execute(JsonObject param)
	{
		FetchKitchenStoreUnlockTimesCmd cmd = new FetchKitchenStoreUnlockTimesCmd();
		ArchiveI archive = new ArchiveI(param);
		archive.DoSomething(cmd);
		HandlerLog.ShowFetchExecuteLog(cmd);
		if (cmd.code == CmdCode.RespondSuccess)
		{
			UserStatusManager.Instance.SetKitchenStoreUnlockTimes(cmd.KitchenStoreUnlockTimes);
		}
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
