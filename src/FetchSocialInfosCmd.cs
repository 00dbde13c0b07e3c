/*
 * Fetch command "fetchsocialinfos". It sends only the base UDID, and on receipt it fills seven
 * string lists covering friend requests, stamina requests, level unlocks and ignored stamina
 * entries.
 */
using System.Collections.Generic;
using PelviRio;

public class FetchSocialInfosCmd : FetchCmd
{
    /// <summary>
    /// 対方にお願いしたい人達のリスト
    /// </summary>
    public List<string> RequestFriendUDIDs = new List<string>();
    public List<string> RequestFriendResultUDIDs = new List<string>();

    public List<string> RequestStaminaUDIDs = new List<string>();
    public List<string> RequestStaminaResultUDIDs = new List<string>();

    public List<string> UnlockLevels = new List<string>();
    public List<string> UnlockLevelResults = new List<string>();

    /// <summary>
    /// This list is filled from the wire key "IgnoreStaminaResultUDIDs", not from a key that
    /// matches the field's name.
    /// </summary>
    public List<string> IgnoreStaminaUDIDs = new List<string>();

    public FetchSocialInfosCmd()
    {
        SetFetchCmd("fetchsocialinfos");
    }

    public override void Serialize(IArchive ar)
    {
        base.Serialize(ar);

        if (ar.IsReceiving())
        {
            ar.DoSomething("RequestFriendUDIDs", RequestFriendUDIDs);
            ar.DoSomething("RequestFriendResultUDIDs", RequestFriendResultUDIDs);
            ar.DoSomething("RequestStaminaUDIDs", RequestStaminaUDIDs);
            ar.DoSomething("RequestStaminaResultUDIDs", RequestStaminaResultUDIDs);
            // The key and the field name differ on this line. The key must stay exactly as the
            // reply spells it, or the list stays empty.
            ar.DoSomething("IgnoreStaminaResultUDIDs", IgnoreStaminaUDIDs);
            ar.DoSomething("UnlockLevels", UnlockLevels);
            ar.DoSomething("UnlockLevelResults", UnlockLevelResults);
        }
    }
}
