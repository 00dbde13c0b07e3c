/*
 * Signals that fetched user details were merged into FriendInfoDic; it carries no data.
 */
using PelviRio;

public class FetchUserDetailCompleteEvent : CitrusGameEvent
{
    public FetchUserDetailCompleteEvent() : base()
    {

    }
}
