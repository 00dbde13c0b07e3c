/*
 * Stores the highest cached version number for each name, saved and read through the base UserData
 * save under the "UserCache" name. GameAssetManager reads and raises these values as it loads
 * bundles, then calls Save once per bundle table.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserCacheData : UserData
{
    public override void Read(ES2Reader reader)
    {
        // If the tag is missing, the empty dictionary created by the field initializer is kept.
        if (TagExists(mCacheVersionName))
        {
            this.cacheVersionDic = reader.ReadDictionary<string, int>(TagWithId(mCacheVersionName));
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write<string, int>(this.cacheVersionDic, TagWithId(mCacheVersionName));
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    public int GetMaxVersionNumber(string name)
    {
		if(this.cacheVersionDic != null && this.cacheVersionDic.ContainsKey(name))
        {
            return this.cacheVersionDic[name];
        }

        // -1 means the name has no version yet, so any table version of 0 or more is larger.
        return -1;
    }

    /// <summary>
    /// Overwrites without comparing; a caller that wants the maximum must pass the larger value
    /// itself.
    /// </summary>
    public void SetMaxVersionNumber(string name, int number)
    {
        if(this.cacheVersionDic.ContainsKey(name))
        {
            this.cacheVersionDic[name] = number;
        }
        else
        {
            this.cacheVersionDic.Add(name, number);
        }
    }

    private Dictionary<string, int> cacheVersionDic = new Dictionary<string, int>();
    protected string mCacheVersionName = "CacheVersionName";
    public static string SaveName = "UserCache";
}
