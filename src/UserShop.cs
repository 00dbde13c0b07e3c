/*
 * Keeps a count per shop item id for one user, persisted under a single tag. SetShopItems replaces
 * all counts from parallel boxed-long lists. GetUserShopItemNumber reads 0 for unknown ids.
 * AddShopItem calls TryToSetUpdateTicks but not Save.
 */
using System;
using System.Collections.Generic;
using PelviRio;

public class UserShop : UserData
{
    private Dictionary<int, int> mUserShops = new Dictionary<int, int>();
    protected string mDicName = "mUserShops";

    public static string SaveName = "UserShop";
    public UserShop(int id) : base(id) { }

    public override void Read(ES2Reader reader)
    {
        if (TagExists(mDicName))
        {
            mUserShops = reader.ReadDictionary<int, int>(TagWithId(mDicName));
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write(mUserShops, TagWithId(mDicName));
    }

    /// <summary>
    /// Adds count to the existing entry, or creates it with count.
    /// </summary>
    public void AddShopItem(int id, int count)
    {
        if (mUserShops.ContainsKey(id))
        {
            mUserShops[id] += count;
        }
        else
        {
            mUserShops.Add(id, count);
        }
        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    /// <summary>
    /// Cleared before the count check, so mismatched inputs leave the shop empty; elements must be
    /// boxed longs, and a duplicate key throws ArgumentException.
    /// </summary>
    public void SetShopItems(List<object> keys, List<object> values)
    {
        mUserShops.Clear();
        if (keys.Count == values.Count)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                var key = (long)keys[i];
                var value = (long)values[i];
                mUserShops.Add((int)key, (int)value);
            }
        }
        else
        {
            GameDebug.LogWarning("Fetch datas error!");
        }
    }

    public int GetUserShopItemNumber(int id)
    {
        if (mUserShops.ContainsKey(id))
        {
            return mUserShops[id];
        }
        else
        {
            return 0;
        }
    }

    protected override string GetFileName()
    {
        return SaveName;
    }
    /// <summary>
    /// Exposes the live dictionary; changes made through it are not saved.
    /// </summary>
    public Dictionary<int, int> UserShops { get { return mUserShops; } }
}
