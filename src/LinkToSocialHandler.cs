/*
 * Reads a link-to-social reply and only logs it, with the social type and id on success or the
 * command id and error code otherwise; no local state is changed.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;
using Facebook.Unity;

public class LinkToSocialHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new LinkToSocialCmd();

	public void Execute(JsonObject param)
	{
		LinkToSocialCmd cmd = new LinkToSocialCmd ();
		ArchiveI archive = new ArchiveI (param);
		archive.DoSomething (cmd);
        if (cmd.code == CmdCode.RespondSuccess)
        {
            GameDebug.Log("social", "SocialLog", "update " + cmd.SocialType + " id" + cmd.SocialId + " successfully!");
		} else {
			GameDebug.LogError ("cmd:" + cmd.GetId () + ",receive error:" + cmd.code);
		}
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
