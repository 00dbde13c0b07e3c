/*
 * Reads a portrait-change reply into a new ChangePortraitCmd, logs success or the error code, and
 * then ends the pending ChangePortrait call on NetworkHost.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;
using Facebook.Unity;

public class ChangePortraitHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new ChangePortraitCmd();

	public void Execute(JsonObject param)
	{ 
		ChangePortraitCmd cmd = new ChangePortraitCmd ();
		ArchiveI archive = new ArchiveI (param);
		archive.DoSomething (cmd);
		if (cmd.code == CmdCode.RespondSuccess)
		{
            GameDebug.Log("change portrait success!");
		} else 
		{
			GameDebug.LogError ("cmd:" + cmd.GetId () + ",receive error:" + cmd.code);
		}
		// This runs after both branches, so a failed reply also ends the pending ChangePortrait
		// call.
		NetworkHost.Instance.EndNeedCallCmd(CmdType.ChangePortrait);	
    }

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
