/*
 * Declares two events: SelectSkinEvent carries a chosen skin id with valid, usable and perm flags,
 * perm defaulting to true, and SkinCollectEvent carries a collected id.
 */
using UnityEngine;
using PelviRio;
using UnityEngine.UI;

public class SelectSkinEvent : CitrusGameEvent
{
    public int selectId;
    public bool valid;
    public bool usable;
    public bool perm;

    public SelectSkinEvent(int id, bool bValid, bool bUsable, bool bPerm = true)
    {
        this.selectId = id;
        this.valid = bValid;
        this.usable = bUsable;
        this.perm = bPerm;
    }
}

public  class SkinCollectEvent : CitrusGameEvent
{
    public int Id;

    public SkinCollectEvent(int charId)
    {
        this.Id = charId;
    }
}
