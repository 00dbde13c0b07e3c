/*
 * Fetch command "fetchrecommendfriends" that sends the base UDID and fills Friends with FriendInfo
 * records from the reply.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchRecommendFriendsCmd : FetchCmd
{
    public List<FriendInfo> Friends = new List<FriendInfo>();

    public FetchRecommendFriendsCmd()
    {
        SetFetchCmd("fetchrecommendfriends");
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsReceiving())
        {
            ar.DoSomething<FriendInfo>("Friends", Friends);
        }
    }
}
