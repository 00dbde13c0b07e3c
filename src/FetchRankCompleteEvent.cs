/*
 * Carries a fetched world ranking and its level id to listeners. The list reference is stored, not
 * copied.
 */
using System;
using System.Collections.Generic;
using PelviRio;

public class FetchRankCompleteEvent : CitrusGameEvent
{
    public List<FriendScore> scores;
    public string levelID;

    public FetchRankCompleteEvent(List<FriendScore> scoreList, String level) : base()
    {
        this.scores = scoreList;
        levelID = level;
    }
}
