/*
 * Fetch command "fetchfriends". It sends the list of friend UDIDs to query, and on receipt it
 * fills Friends with FriendInfo records.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchFriendsCmd : FetchCmd
{
    public List<string> FriendUDIDs = new List<string>();
    public List<FriendInfo> Friends = new List<FriendInfo>();

    public FetchFriendsCmd()
    {
        SetFetchCmd("fetchfriends");
        // This must come after SetFetchCmd, because that call resets CanSendMulti to false.
        CanSendMulti = true;
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("FriendUDIDs", FriendUDIDs);
        }
        else if (ar.IsReceiving())
        {
            ar.DoSomething<FriendInfo>("Friends", Friends);
        }
    }
}
