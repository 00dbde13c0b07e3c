/*
 * Reads a server-time reply into a new FetchServerTimeCmd and only logs it, with cmd.TimeStamp on
 * success or the command id and code on failure; the timestamp is not stored here.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;
using Facebook.Unity;

public class FetchServerTimeHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new FetchServerTimeCmd();

	public void Execute(JsonObject param)
	{
		FetchServerTimeCmd cmd = new FetchServerTimeCmd ();
		ArchiveI archive = new ArchiveI (param);
		archive.DoSomething (cmd);
		if (cmd.code == CmdCode.RespondSuccess) {
			GameDebug.Log("get serverTime: " + cmd.TimeStamp);
		} else {
			GameDebug.LogError ("cmd:" + cmd.GetId () + ",receive error:" + cmd.code);
		}
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
