/*
 * Reads a name-change reply into a fresh ChangeNameCmd and only logs the outcome, with the new
 * name on success or the command id and code otherwise; no user state changes here.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;
using Facebook.Unity;

public class ChangeNameHandler : INetworkHandlerBase
{

	static IProtocolMessageBase ProtocolMessage = new ChangeNameCmd();

	public void Execute(JsonObject param)
	{
		ChangeNameCmd cmd = new ChangeNameCmd ();
		ArchiveI archive = new ArchiveI (param);
		archive.DoSomething (cmd);
		if (cmd.code == CmdCode.RespondSuccess) {
			GameDebug.Log ("fbid", "UserLog", "update fb id" + cmd.NewName + " success!");
		} else {
			GameDebug.LogError ("cmd:" + cmd.GetId () + ",receive error:" + cmd.code);
		}
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
