/*
 * Handles a world ranking reply for one level. On success it saves the scores and raises
 * FetchRankCompleteEvent with them. It then requests user details for ranked UDIDs that have no
 * FriendInfoDic entry. A failed reply does nothing.
 */
using System.Collections.Generic;
using PelviRio;
using SimpleJson;

public class FetchRankHandler : INetworkHandlerBase
{
    static IProtocolMessageBase ProtocolMessage = new FetchRankCmd();

    public FetchRankHandler()
        : base()
    {
    }

    public void Execute(JsonObject param)
    {
        FetchRankCmd cmd = new FetchRankCmd();
        ArchiveI ar = new ArchiveI(param);
        ar.DoSomething(cmd);
        HandlerLog.ShowFetchExecuteLog(cmd);

        if (cmd.code == CmdCode.RespondSuccess)
        {
            UserSocialManager.Instance.SocialSave.SetWorldScores(cmd.LevelId, cmd.Scores);
            UserSocialManager.Instance.SaveData();

            // Collects only unknown UDIDs; a UDID that appears twice in the scores is added twice.
            List<string> fetchFriendInfoList = new List<string>();
            foreach (FriendScore fScore in cmd.Scores)
            {
                string fUDID = fScore.UDID;
                if (!UserSocialManager.Instance.SocialSave.FriendInfoDic.ContainsKey(fUDID))
                {
                    fetchFriendInfoList.Add(fUDID);
                }
            }

            // Raised before the details request, so listeners may get scores whose user info is
            // still missing. FetchUserDetailsHandler later adds that info and raises its own
            // event.
            CitrusEventManager.instance.Raise(new FetchRankCompleteEvent(cmd.Scores, cmd.LevelId));

            if (fetchFriendInfoList.Count > 0)
            {
                NetworkHost.Instance.FetchUserDetails(fetchFriendInfoList);
            }
        }
    }

    public IProtocolMessageBase GetProtocolMessage()
    {
        return ProtocolMessage;
    }
}
