/*
 * Fetch command "fetchfriendsscore". LevelId travels in both directions, FriendIDs goes out with
 * the request, and the reply fills Scores with FriendScore records.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchFriendsScoreCmd : FetchCmd
{
    public string LevelId;
    public List<string> FriendIDs = new List<string>();
    public List<FriendScore> Scores = new List<FriendScore>();

    public FetchFriendsScoreCmd()
    {
        SetFetchCmd("fetchfriendsscore");
        // This must follow SetFetchCmd, which would otherwise reset CanSendMulti to false.
        CanSendMulti = true;
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        // This line sits outside the direction check, so LevelId is written on send and read back
        // on receipt.
        ar.DoSomething("LevelId", ref LevelId);

        if (ar.IsSending())
        {
            ar.DoSomething("FriendIDs", FriendIDs);
        }
        else if (ar.IsReceiving())
        {
            ar.DoSomething<FriendScore>("Scores", Scores);
        }
    }
}
