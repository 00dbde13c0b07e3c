/*
 * Fetch command "fetchrank". LevelId is written when sending and read on receipt, and the reply
 * fills Scores with FriendScore records.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchRankCmd : FetchCmd
{
    public string LevelId;
    public List<FriendScore> Scores = new List<FriendScore>();

    public FetchRankCmd()
    {
        SetFetchCmd("fetchrank");
        // This is set after SetFetchCmd, which resets CanSendMulti to false.
        CanSendMulti = true;
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        ar.DoSomething("LevelId", ref LevelId);

        if (ar.IsReceiving())
        {
            ar.DoSomething<FriendScore>("Scores", Scores);
        }
    }
}
