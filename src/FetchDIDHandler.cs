/*
 * Reads a device-id fetch reply and only logs it, with the UDID under the did tag on success or
 * the command id and error code otherwise; nothing is stored.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;

public class FetchDIDHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new FetchDIDCmd();

	public void Execute(JsonObject param)
	{
		FetchDIDCmd cmd = new FetchDIDCmd ();
		ArchiveI archive = new ArchiveI (param);
		archive.DoSomething (cmd);
		if (cmd.code == CmdCode.RespondSuccess) {
			GameDebug.Log ("did", "UserLog", "Uid : " + cmd.UDID);
		} else {
			GameDebug.LogError ("cmd:" + cmd.GetId () + ",receive error:" + cmd.code);
		}
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
