/*
 * Fetch command "fetchuserinfo". It sends only the base UDID and reads Name, IconData, Progress,
 * TotalStar and the FriendIDs list from the reply.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchUserInfoCmd : FetchCmd
{
    public string Name;
    public string IconData;
    public int Progress;
    public int TotalStar;
    public List<string> FriendIDs = new List<string>();

    public FetchUserInfoCmd()
    {
        SetFetchCmd("fetchuserinfo");
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsReceiving())
        {
            ar.DoSomething("Name", ref Name);
            ar.DoSomething("IconData", ref IconData);
            ar.DoSomething("Progress", ref Progress);
            ar.DoSomething("TotalStar", ref TotalStar);
            ar.DoSomething("FriendIDs", FriendIDs);
        }
    }
}
