/*
 * Fetch command "fetchuserdetails". It sends UserUDIDs to look up and fills Users with FriendInfo
 * records from the reply.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchUserDetailsCmd : FetchCmd
{
    public List<string> UserUDIDs = new List<string>();
    public List<FriendInfo> Users = new List<FriendInfo>();

    public FetchUserDetailsCmd()
    {
        SetFetchCmd("fetchuserdetails");
        // This is set after SetFetchCmd, which resets CanSendMulti to false.
        CanSendMulti = true;
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsSending())
        {
            ar.DoSomething("UserUDIDs", UserUDIDs);
        }
        else if (ar.IsReceiving())
        {
            ar.DoSomething<FriendInfo>("Users", Users);
        }
    }
}
