/*
 * Keeps one user's kitchen state: seven cooking slots, each with a queued recipe id and a start
 * time in ticks, plus counts of finished food by id. A slot with recipe id -1 is empty, and a
 * start of DateTime.MinValue.Ticks (0) means the slot is idle. The constructor calls Reset, Load
 * and Save in that order. Read replaces either slot list with defaults unless it holds exactly
 * seven entries. Most mutators call Save and then UserStatusManager.Instance.TryToSetUpdateTicks.
 * EndCooking clears a slot, shifts the queued recipes forward and then tries to start slot 0.
 */
using System;
using System.Collections.Generic;
using PelviRio;

public class UserKitchen : UserData
{
    /// <summary>
    /// Start time in ticks for each of the seven slots; DateTime.MinValue.Ticks marks an idle slot.
    /// </summary>
    protected List<long> mCookingBegins = new List<long>();//进度开始时间

    /// <summary>
    /// Recipe id queued in each slot, with -1 meaning empty.
    /// </summary>
    protected List<int> mRecipeIds = new List<int>();
    /// <summary>
    /// TryToDecReadyFood removes an entry once its count reaches zero.
    /// </summary>
    protected Dictionary<int, int> mReadyFood = new Dictionary<int, int>();//Id,num
    //TagName
    protected string mCookingBeginName = "CookingBegin";
    protected string mRecipeName = "Recipe";
    protected string mReadyFoodName = "ReadyFood";
    public static string SaveName = "UserKitchen";

    /// <summary>
    /// Reset runs first so that ready food starts empty and both slot lists hold seven defaults
    /// before Load runs.
    /// </summary>
    public UserKitchen(int uid)
    {
        this.mUserId = uid;
        Reset();
        Load();
        Save();
    }

    public override void Reset()
    {
        base.Reset();
        ResetCookingBegins();
        ResetCurrentRecipes();
        ResetReadyFood();
    }

    /// <summary>
    /// If the ReadyFood tag is absent, the dictionary keeps its current contents; unlike the slot
    /// lists, it has no size check.
    /// </summary>
    public override void Read(ES2Reader reader)
    {
        if (TagExists(mCookingBeginName))
        {
            mCookingBegins = reader.ReadList<long>(this.TagWithId(mCookingBeginName));
            if (mCookingBegins.Count != 7)
            {
                ResetCookingBegins();
            }
        }
        else
        {
            this.ResetCookingBegins();
        }
        if (TagExists(mRecipeName))
        {
            mRecipeIds = reader.ReadList<int>(this.TagWithId(mRecipeName));
            if (mRecipeIds.Count != 7)
            {
                this.ResetCurrentRecipes();
            }
        }
        else
        {
            this.ResetCurrentRecipes();
        }

        if (TagExists(mReadyFoodName))
        {
            mReadyFood = reader.ReadDictionary<int, int>(this.TagWithId(mReadyFoodName));
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write<long>(mCookingBegins, this.TagWithId(mCookingBeginName));
        writer.Write<int>(mRecipeIds, this.TagWithId(mRecipeName));
        writer.Write<int, int>(mReadyFood, this.TagWithId(mReadyFoodName));
    }
    #region ResetFields

    /// <summary>
    /// 重置计时器
    /// </summary>
    void ResetCookingBegins()
    {
        mCookingBegins.Clear();
        for (int i = 0; i < 7; i++)
        {
            mCookingBegins.Add(DateTime.MinValue.Ticks);
        }
    }

    void ResetCurrentRecipes()
    {
        mRecipeIds.Clear();
        for (int i = 0; i < 7; i++)
        {
            mRecipeIds.Add(-1);
        }
    }

    /// <summary>
    /// Moves the non-empty recipe ids to the front and keeps their order, e.g. [-1,5,-1,8,-1,-1,-1]
    /// becomes [5,8,-1,-1,-1,-1,-1]; start times are not moved with them.
    /// </summary>
    public void RefreshRecipes(){
        List<int> list= new List<int>();
        for (int i = 0; i < mRecipeIds.Count; i++)
        {
            if (mRecipeIds[i] != -1)
            {
                list.Add(mRecipeIds[i]);
            }
        }
        ResetCurrentRecipes();
        for (int i = 0; i < list.Count; i++)
        {
            mRecipeIds[i] = list[i];
        }
    }
    protected override string GetFileName()
    {
        return SaveName;
    }
    #endregion ResetFields

    /// <summary>
    /// 增加厨房中已完成食物的数量
    /// </summary>
    public void AddReadyFood(int id, int count)
    {
        if (mReadyFood.ContainsKey(id))
        {
            mReadyFood[id] += count;
        }
        else
        {
            mReadyFood.Add(id, count);
        }
        Save();
        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    /// <summary>
    /// Succeeds only if at least count is held, e.g. holding 3 and taking 3 removes the entry and
    /// returns true, while taking 4 returns false and changes nothing.
    /// </summary>
    public bool TryToDecReadyFood(int id, int count)
    {
        if (mReadyFood.ContainsKey(id) && mReadyFood[id] >= count)
        {
            mReadyFood[id] -= count;
            if (mReadyFood[id] == 0)
            {
                mReadyFood.Remove(id);
            }
            else if (mReadyFood[id] < 0)
            {
                GameDebug.LogError("Don't cheating!!!");
            }
            Save();
            UserStatusManager.Instance.TryToSetUpdateTicks();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ResetReadyFood()
    {
        mReadyFood.Clear();
    }

    /// <summary>
    /// Fills the first empty slot whose index is no greater than GetKitchenUnlockIndex; if no such
    /// slot exists, it returns false without saving.
    /// </summary>
    public bool TryToAddRecipeIds(int recipeId)
    {
        for (int i = 0; i < mRecipeIds.Count; i++)
        {
            if (mRecipeIds[i] == -1 && i <= UserStatusManager.Instance.GetKitchenUnlockIndex())
            {
                mRecipeIds[i] = recipeId;
                Save();
                UserStatusManager.Instance.TryToSetUpdateTicks();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 尝试开始烹饪，返回是否成功开始
    /// </summary>
    /// <param name="roomId"></param>
    /// <returns></returns>
    public bool TryToStartCooking(int roomId = 0)
    {
        // Starts only if the slot has a recipe (id of 0 or more) and is idle (start not after
        // DateTime.MinValue.Ticks).
        if (mRecipeIds[roomId] >= 0 && mCookingBegins[roomId] <= DateTime.MinValue.Ticks)
        {
            StartCooking(roomId);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stamps the local current time without checking the slot's recipe or state.
    /// </summary>
    public void StartCooking(int roomId = 0)
    {
        mCookingBegins[roomId] = DateTime.Now.Ticks;
        Save();
        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    /// <summary>
    /// Compaction runs before the timer reset, so the reset applies to the index roomId after the
    /// recipes have shifted; the final call tries to start slot 0 with whatever recipe now sits
    /// there.
    /// </summary>
    public void EndCooking(int roomId = 0)
    {
        mRecipeIds[roomId] = -1;
        RefreshRecipes();
        mCookingBegins[roomId] = DateTime.MinValue.Ticks;
        Save();
        UserStatusManager.Instance.TryToSetUpdateTicks();
        TryToStartCooking();
    }

    public bool CanCook(GameDataFoodRecipe recipe)
    {
        return true;
    }

    /// <summary>
    /// Writes slot 0 only and does not save.
    /// </summary>
    public void SetCookingBegin(long cookingBegin)
    {
        mCookingBegins[0] = cookingBegin;
    }

    /// <summary>
    /// Each element must be a boxed long, since any other type throws InvalidCastException; the
    /// result can have any length and is not saved.
    /// </summary>
    public void SetRecipeIds(List<object> list)
    {
        mRecipeIds.Clear();
        foreach (long item in list)
        {
            mRecipeIds.Add((int)item);
        }
    }

    /// <summary>
    /// Returns the live list, so callers' changes bypass Save.
    /// </summary>
    public List<int> GetRicipeIds()
    {
        return mRecipeIds;
    }
    /// <summary>
    /// The dictionary is cleared first, so mismatched key and value counts leave it empty; elements
    /// must be boxed longs, and a duplicate key throws ArgumentException from Add.
    /// </summary>
    public void SetReadyFood(List<object> keys, List<object> values)
    {
        mReadyFood.Clear();
        if (keys.Count == values.Count)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                var key = (long)keys[i];
                var value = (long)values[i];
                mReadyFood.Add((int)key, (int)value);
            }
        }
        else
        {
            GameDebug.LogWarning("Fetch datas error!");
        }

    }

    /// <summary>
    /// Adding the stored ticks to DateTime.MinValue gives the start as a DateTime; an idle slot
    /// yields DateTime.MinValue.
    /// </summary>
    public DateTime GetCookingBeginDateTime(int roomId = 0)
    {
        return DateTime.MinValue.AddTicks(GetCookingBegin(roomId));
    }

    public long GetCookingBegin(int roomId = 0)
    {
        return mCookingBegins[roomId];
    }

    /// <summary>
    /// Exposes the live dictionary; changes made through it are not saved.
    /// </summary>
    public Dictionary<int, int> ReadyFood
    {
        get
        {
            return mReadyFood;
        }
    }
    public int CurrentRecipe(int roomId)
    {
        return mRecipeIds[roomId];
    }
}
