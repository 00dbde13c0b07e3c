/*
 * Handles the reply to granting a friend's level unlock. On success the request for that friend
 * and level is removed, the sent-unlock counter grows by one and an achievement update is raised.
 * Social data is saved on any result.
 */
using PelviRio;
using SimpleJson;

public class ConfirmUnlockLevelHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new ConfirmUnlockLevelCmd();

    public ConfirmUnlockLevelHandler()
        : base()
    {
    }

    public void Execute(JsonObject param)
    {
        ConfirmUnlockLevelCmd cmd = new ConfirmUnlockLevelCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
        HandlerLog.ShowUploadExecuteLog(cmd);

        if (cmd.code == CmdCode.RespondSuccess)
        {
            UserSocialManager.Instance.SocialSave.RemoveRequestUnloakLevel(cmd.FriendUDID, cmd.LevelId);
            UserStatusManager.Instance.SetSendUnlock(UserStatusManager.Instance.GetSendUnlock() + 1);
            // Raised after the counter update, so listeners see the new count.
            CitrusEventManager.instance.Raise(new AchievementUpdateEvent());
        }

        UserSocialManager.Instance.SaveData();
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
