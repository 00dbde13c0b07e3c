/*
 * Handles the reply to linking from a social account. A returned user id switches the local
 * profile to that account, and an empty one links the current account instead. The Facebook friend
 * and profile requests are started afterwards, whatever the code.
 */
using UnityEngine;
using SimpleJson;
using PelviRio;
using Facebook.Unity;

public class LinkFromSocialHandler : INetworkHandlerBase
{
	static IProtocolMessageBase ProtocolMessage = new LinkFromSocialCmd();

	public void Execute(JsonObject param)
	{
		LinkFromSocialCmd cmd = new LinkFromSocialCmd ();
		ArchiveI archive = new ArchiveI (param);
		archive.DoSomething (cmd);
		if (cmd.code == CmdCode.RespondSuccess) {
			GameDebug.Log ("social", "SocialLog", "Receive uid: " + cmd.UDID);
			// A UDID such as "123" becomes the current user id and sets the name to "K123", after
			// which status is saved and the cached friend info is cleared.
			if (!string.IsNullOrEmpty (cmd.UDID)) {
				UserStatusManager.Instance.SetCurrentUserId (cmd.UDID);
				UserStatusManager.Instance.SetName ("K" + cmd.UDID);
				UserStatusManager.Instance.SaveData ();
				UserSocialManager.Instance.SocialSave.FriendInfoDic.Clear ();
			} else {
				NetworkHost.Instance.LinkToSocial ();
				if(UserStatusManager.Instance.GetFacebookReward() == 0)
				{
					UserStatusManager.Instance.ProcessFacebookReward();
				}
			}
		} else {
			GameDebug.LogError ("cmd:" + cmd.GetId () + ",receive error:" + cmd.code);
		}
		NetworkHost.Instance.SyncFacebookFriends();
		NetworkHost.Instance.GetInvitableFriends();
		NetworkHost.Instance.GetSelfInformation();
	}

	public IProtocolMessageBase GetProtocolMessage()
	{
		return ProtocolMessage;
	}
}
