/*
 * Wraps the current user's item inventory, a map of item ids to counts, behind a singleton that is
 * created lazily. The inventory is a UserItem built for the user who is current at first access.
 * Count queries read it directly. AddItem and TryRemoveItem save after every change, while the
 * bulk setters SetCurrentUserItems and SetAllItems make no save call, so persisting them is left
 * to SaveData. Capped additions read their limit from GameValueManager and are clamped by
 * AddItemWithLimit. Ally and ally-piece grants go through TryToExchangeOrAdd, which uses
 * GameSkillManager and GameItemManager to decide whether to store the item or turn it into a
 * returned sell value, and which can raise SkinCollectEvent.
 */
using System.Collections.Generic;
using PelviRio;

public class UserItemManager
{
    /// <summary>
    /// Created by the first access to Instance; no method here resets it, so one manager and its
    /// Items serve from then on.
    /// </summary>
    private static UserItemManager sSelf;

    public const int goldId = 0;
    public const int diamondId = 1;
    public const int loveId = 2;
    public const int magicId = 3;
    public const int staminaId = 4;
    public const int skinCoinId = 5;
    public const int crystalId = 601;
    public const int hammerId = 401;
    public const int infiniteId = 1001;
    // The booster item, and the map's gain-animation target slot for boosters.
    public const int BoosterXID = hammerId;
    public const int BoosterPageID = 6;
    
    /// <summary>
    /// Inventory for the user that was current when Init ran; every count read and write in this
    /// class goes through it.
    /// </summary>
    private UserItem Items;

    public static UserItemManager Instance
    {
        // The first access constructs the manager and runs Init, so UserStatusManager must already
        // report the right current user at that point.
        get { if (sSelf == null) { sSelf = new UserItemManager(); sSelf.Init(); } return sSelf; }
    }


    protected void Init()
    {
        Items = new UserItem(UserStatusManager.Instance.GetCurrentUser());
    }

	public void ForceRefresh() {
		Items.RefreshItems();
	}

    public void SaveData()
    {
        Items.Save();
    }

    public int GetCount(int id)
    {
        return Items.GetUserItemNumber(id);
    }

    public bool HasEnoughItem(int id, int count)
    {
        return Items.HasEnoughItem(id, count);
    }

    /// <summary>
    /// Each id needs a count of at least one; an empty list returns true.
    /// </summary>
    public bool HasAllItems(List<int> ids)
    {
        foreach (var id in ids)
        {
            if (Items.GetUserItemNumber(id) <= 0)
                return false;
        }
        return true;
    }

    public Dictionary<int, int> GetCurrentUserItems()
    {
        return Items.UserItems;
    }

    /// <summary>
    /// int.Parse throws on a key or value that is not a whole number, and the entries applied
    /// before it stay applied. No save is made here.
    /// </summary>
    public void SetCurrentUserItems(Dictionary<string, string> dict, bool bSyncStamina = false)
    {
        foreach (var d in dict)
        {
            int id = int.Parse(d.Key);
            int count = int.Parse(d.Value);

            // Stamina from dict is ignored unless bSyncStamina is set, so an ordinary sync keeps
            // the local stamina count.
            if (!bSyncStamina && id == staminaId)
                continue;

            if (Items.UserItems.ContainsKey(id))
                Items.UserItems[id] = count;
            else
                Items.UserItems.Add(id, count);
        }

        // Ids to zero are collected first, because writing to a Dictionary while enumerating it
        // throws InvalidOperationException.
        List<int> clearIds = new List<int>();

        foreach (var item in Items.UserItems)
        {
            int id = item.Key;
            if (!dict.ContainsKey(id.ToString()))
                clearIds.Add(id);
        }

        // An id absent from dict is set to 0 rather than removed, so its key stays in UserItems.
        for (int i = 0; i < clearIds.Count; ++i)
            Items.UserItems[clearIds[i]] = 0;
    }

    public void AddItem(int id, int count)
    {
        Items.AddItem(id, count);
        Items.Save();
    }

    /// <summary>
    /// Clamps the addition so the total does not pass limit. Example: 3 held, 4 granted, limit 5
    /// gives 3+4=7, which is over 5, so 5-3=2 is added.
    /// </summary>
    public void AddItemWithLimit(int id, int count, int limit)
    {
        int curCount = GetCount(id);
        int addCount = (curCount + count <= limit) ? count : limit - curCount;
        // Being at or over the limit already gives a negative difference; clamping to 0 keeps the
        // count from being lowered, though AddItem still saves.
        if (addCount < 0)
            addCount = 0;
        AddItem(id, addCount);
    }

    public bool TryRemoveItem(int id, int count)
    {
        // A failed removal changes and saves nothing. On success, removed diamonds are added to
        // the TotalCoins status as a running total, then the inventory is saved.
        bool ret = Items.TryRemoveItem(id, count);
        if (ret)
        {
            if (id == diamondId)
            {
                var userStatus = UserStatusManager.Instance;
                userStatus.SetTotalCoins(userStatus.GetTotalCoins() + count);
            }
            Items.Save();
        }
        return ret;
    }

    public bool TryToAddStamina(int count)
    {
        return TryToAddValue(count, UserStatus.StatusType.StaminaTicksUTC, GameValueManager.ValueID.StaminaLimit);
    }

    public bool TryToAddMagic(int count)
    {
        return TryToAddValue(count, UserStatus.StatusType.MagicTicks, GameValueManager.ValueID.Stamina);
    }

    /// <summary>
    /// Looks up the item id behind the status type. A negative id means there is none, and false is
    /// returned without adding. Otherwise it returns true even when the limit leaves nothing to
    /// add.
    /// </summary>
    public bool TryToAddValue(int count, UserStatus.StatusType type, GameValueManager.ValueID limiteID)
    {
        int id = UserStatusManager.Instance.GetItemIDByType(type);
        if (id < 0)
            return false;

        int limit = GameValueManager.Instance.GetValue((int)limiteID).Value;
        AddItemWithLimit(id, count, limit);
        return true;
    }

    /// <summary>
    /// Values must arrive as boxed long for the (int)(long) unboxing, and another boxed type throws
    /// InvalidCastException. A length mismatch only logs a warning and sets nothing.
    /// </summary>
    public void SetAllItems(List<object> keys, List<object> values)
    {
        if (keys.Count == values.Count)
        {
            for (int i = 0; i < keys.Count; ++i)
                Items.SetItem((int)(long)keys[i], (int)(long)values[i]);
        }
        else
            PelviRio.GameDebug.LogWarning("Fetch Items datas error!");
    }

    /// <summary>
    /// pieceIndex is compared only with PieceId.Count, so callers must pass a non-negative index.
    /// </summary>
    public bool HasAllyPiece(int petId, int pieceIndex)
    {
        var ally = GameSkillManager.Instance.LoadAlly(petId);
        if (ally != null && pieceIndex < ally.PieceId.Count && HasEnoughItem(ally.PieceId[pieceIndex], 1))
            return true;
        return false;
    }

    /// <summary>
    /// Each HasAllyPiece call loads the ally again. An ally with no pieces returns true.
    /// </summary>
    public bool HasAllAllyPieces(int petId)
    {
        var ally = GameSkillManager.Instance.LoadAlly(petId);
        if (ally == null)
            return false;
        for (int i = 0; i < ally.PieceId.Count; ++i)
        {
            if (!HasAllyPiece(petId, i))
                return false;
        }
        return true;
    }


    /// <summary>
    /// Returns the sell value paid instead of storing, or 0. typeId reports which path ran.
    /// </summary>
    public int TryToExchangeOrAdd(int itemId, int count, out int typeId)
    {
        var data = GameItemManager.Instance.GetItem(itemId);

        // Anything other than Ally or AllyPiece is stored as it is, with typeId 0 and a return of
        // 0.
        if (data.Type != GameDataTypes.ItemType.Ally && data.Type != GameDataTypes.ItemType.AllyPiece)
        {
            typeId = 0;
            Instance.AddItem(itemId, count);

            return 0;
        }

        int petId = data.Value;

        // If the ally is already available, nothing is stored. typeId is the item type's offset
        // from AllyStack, and the return is SellValue times count.
        if (GameSkillManager.Instance.AllyAvailable(petId))
        {
            typeId = data.Type - GameDataTypes.ItemType.AllyStack;
            return data.SellValue * count;
        }
        else
        {
            // Cap on the pieces kept for one ally, read from the SkinCouponMax game value.
            int removeCount = GameValueManager.Instance.GetValue((int)GameValueManager.ValueID.SkinCouponMax).Value;

            // Granting the ally itself stores it and converts every coupon held for it. All
            // coupons are removed, typeId is 2, and the return is their count times the coupon's
            // SellValue.
            if (data.Type == GameDataTypes.ItemType.Ally)
            {
                Instance.AddItem(itemId, count);
                // Show new skin coupon.
                UserStatusManager.Instance.SetHaveNewSkin((long)UserStatusManager.NewSkinStatus.ShowOnMap);
                var ally = GameSkillManager.Instance.LoadAlly(petId);

                var piece = GameItemManager.Instance.GetItem(ally.CouponId);
                typeId = 2;
                int couponCount = Instance.GetCount(ally.CouponId);
                UserItemManager.Instance.TryRemoveItem(ally.CouponId, couponCount);
                // Emit event.
                CitrusEventManager.instance.Raise(new SkinCollectEvent(petId));

                return couponCount * piece.SellValue;
            }
            else
            {
                // When held plus granted reaches the cap, only enough to fill it is stored and the
                // rest is returned. Example: cap 10, 8 held, 5 granted gives returnCount 3 and
                // upper 2, so 2 are added and 3 times SellValue is returned.
                if (data.Type == GameDataTypes.ItemType.AllyPiece
                    && (Instance.GetCount(itemId) + count >= removeCount))
                {
                    typeId = 3;
                    int oldCount = Instance.GetCount(itemId);
                    int returnCount = oldCount + count - removeCount;

                    int upper = removeCount - oldCount;
                    // If the cap was already met, upper is not positive, so nothing is added and
                    // no event is raised.
                    if (upper > 0)
                    {
                        Instance.AddItem(itemId, upper);
                        CitrusEventManager.instance.Raise(new SkinCollectEvent(petId));
                    }

                    return data.SellValue * returnCount;
                }
                else
                {
                    // Below the cap the whole grant is stored and 0 is returned.
                    typeId = 0;
                    Instance.AddItem(itemId, count);
                    CitrusEventManager.instance.Raise(new SkinCollectEvent(petId));

                    return 0;
                }
            }

        }
    }

    /// <summary>
    /// Handles only the Coins, Hammers, Lives and UnlimitedLive types, and any other type changes
    /// nothing. Coins go to the diamond id, and UnlimitedLive passes value times 60 to
    /// AddUnlimited.
    /// </summary>
    public void AddReward(MyReward reward)
    {
        if (reward.type == GiftType.Coins)
            Instance.AddItem(UserItemManager.diamondId, reward.value);
        else if (reward.type == GiftType.Hammers)
            Instance.AddItem(UserItemManager.hammerId, reward.value);
        else if (reward.type == GiftType.Lives)
            Instance.AddItem(UserItemManager.staminaId, reward.value);
        else if (reward.type == GiftType.UnlimitedLive)
            UserStatusManager.Instance.AddUnlimited(reward.value * 60);
    }

    /// <summary>
    /// Maps diamond, hammer, stamina and infinite to 0, 1, 2 and 3. An unknown id falls back to 0,
    /// the same as diamond.
    /// </summary>
    public static int ChangeRewardIdToIndex(int rewardId)
    {
        if (rewardId == UserItemManager.diamondId)
            return 0;
        if (rewardId == UserItemManager.hammerId)
            return 1;
        if (rewardId == UserItemManager.staminaId)
            return 2;
        if (rewardId == UserItemManager.infiniteId)
            return 3;

        return 0;
    }
}
