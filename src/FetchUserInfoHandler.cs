/*
 * Stores the fetched user name and saves status on success, or logs the code on failure, and then
 * starts the Facebook friend and profile requests.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;
using Facebook.Unity;

public class FetchUserInfoHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new FetchUserInfoCmd();

	public void Execute(JsonObject param)
	{
		FetchUserInfoCmd cmd = new FetchUserInfoCmd ();
		ArchiveI archive = new ArchiveI (param);
		archive.DoSomething (cmd);
		if (cmd.code == CmdCode.RespondSuccess) {
			UserStatusManager.Instance.SetName(cmd.Name);
			UserStatusManager.Instance.SaveData();
		} else {
			GameDebug.LogError ("cmd:" + cmd.GetId () + ",receive error:" + cmd.code);
		}
		// This check runs after either branch, so a failed fetch still triggers the three Facebook
		// requests when the SDK is initialised and logged in.
		if(FB.IsInitialized && FB.IsLoggedIn)
		{
			NetworkHost.Instance.SyncFacebookFriends();
			NetworkHost.Instance.GetInvitableFriends();
			NetworkHost.Instance.GetSelfInformation();
		}
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
