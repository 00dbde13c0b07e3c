/*
 * Stores a level per recipe id, where 0 means locked and Unlock sets 1. Read first takes the
 * recipe table from GameFoodManager.Instance.RecipeDic. If the saved tag is missing, or its entry
 * count differs from the table's, Read rebuilds the levels with every id at 0. IsLocked indexes
 * the dictionary directly, so an id not present throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using PelviRio;

public class UserRecipe : UserData
{
    public Dictionary<int, int> RecipeLevels { get { return mRecipeLevels; } }
    /// <summary>
    /// Assigned only in Read, so ResetLevels before that runs over an empty dictionary.
    /// </summary>
    private Dictionary<int, GameDataManager.IDataWrapper> recipeDic = new Dictionary<int, GameDataManager.IDataWrapper>();
    protected Dictionary<int, int> mRecipeLevels = new Dictionary<int, int>();//配方ID,配方等级
    protected string mRecipeLevelName = "RecipeLevels";

    public static string SaveName = "UserRecipe";
    public UserRecipe(int id) : base(id) { }

    public override void Read(ES2Reader reader)
    {
        recipeDic = GameFoodManager.Instance.RecipeDic;
        if (TagExists(mRecipeLevelName))
        {
            mRecipeLevels = reader.ReadDictionary<int, int>(TagWithId(mRecipeLevelName));
            // Only counts are compared, so a save with the same number of entries but different
            // ids is kept.
            if (mRecipeLevels.Count != recipeDic.Count)
            {
                this.ResetLevels();
            }
        }
        else
        {
            this.ResetLevels();
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write<int, int>(RecipeLevels, TagWithId(mRecipeLevelName));
    }

    protected override string GetFileName()
    {
        return SaveName;
    }

    /// <summary>
    /// Sets level 1 whatever the current level, adding the id if it is missing.
    /// </summary>
    public void Unlock(int id)
    {
        mRecipeLevels[id] = 1;
        Save();
        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    public bool IsLocked(int id)
    {
        return mRecipeLevels[id] == 0;
    }

    protected void ResetLevels()
    {
        mRecipeLevels.Clear();
        foreach (var id in recipeDic.Keys)
        {
            mRecipeLevels.Add(id, 0);
        }
    }

    /// <summary>
    /// Cleared before the count check, so mismatched inputs leave no levels; elements must be boxed
    /// longs, and a duplicate key throws from Add.
    /// </summary>
    public void SetRecipeLevels(List<object> keys, List<object> values)
    {
        mRecipeLevels.Clear();
        if (keys.Count == values.Count)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                var key = (long)keys[i];
                var value = (long)values[i];
                mRecipeLevels.Add((int)key, (int)value);
            }
        }
        else
        {
            GameDebug.LogWarning("Fetch datas error!");
        }
    }

    /// <summary>
    /// Copies the levels in dictionary enumeration order, without their ids.
    /// </summary>
    public List<int> GetRecipeLevlesValues()
    {
        var list = new List<int>();
        foreach (var item in mRecipeLevels.Values)
        {
            list.Add(item);
        }
        return list;
    }
}
