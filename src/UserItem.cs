/*
 * Keeps the user's item counts as an id-to-count dictionary saved under the tag UserItems_<user
 * id> in the UserItem file. Field initializers run before the UserData constructor calls Reset,
 * Load and Save, so UserItems and mDicName already exist when Read runs. A first load with no
 * saved tag seeds starting stamina, gold and diamonds; AddItem and TryRemoveItem call
 * TryToSetUpdateTicks after changing counts.
 */
using System.Collections.Generic;

public class UserItem : UserData
{
    private const int initialGold = 5000;
    private const int initialDiamond = 25;
    private const int initialStamina = 5;

    public Dictionary<int, int> UserItems = new Dictionary<int, int>();
    
    protected string mDicName = "UserItems";
    public static string SaveName = "UserItem";

    public UserItem(int id) 
        : base(id)
    {
    }

    #region Override Methods

    public override void Read(ES2Reader reader)
    {
        if (TagExists(mDicName))
        {
            // Replaces the whole dictionary with the saved one, dropping anything added before
            // loading.
            UserItems = reader.ReadDictionary<int, int>(TagWithId(mDicName));
        }
        else
        {
            ResetItems();
        }
    }

    public override void Write(ES2Writer writer)
    {
        writer.Write<int, int>(UserItems, TagWithId(mDicName));     
    }

    #endregion

    #region

    private void ResetItems()
    {
        UserItems.Clear();

        // Seeds id 4 with 5, id 0 with 5000 and id 1 with 25, following the initial* constants.
        AddItem(4, initialStamina);
        AddItem(0, initialGold);
        AddItem(1, initialDiamond);
    }

    public void RefreshItems()
    {
        // Returns early until game data is loaded; after that it adds a zero entry for each known
        // item id that is missing here and keeps existing counts.
        if (!GDEDataManagerEx.GotData())
        {
            return;
        }

        foreach (int id in GameItemManager.Instance.ItemDic.Keys)
        {
            if (!UserItems.ContainsKey(id))
            {
                AddItem(id, 0);
            }
        }
    }

    public void AddItem(int id, int count)
    {    
        if(UserItems.ContainsKey(id))
        {
            UserItems[id] = UserItems[id] + count;
        }            
        else
        {
            UserItems.Add(id, count);
        }

        UserStatusManager.Instance.TryToSetUpdateTicks();
    }

    public void SetItem(int id, int count)
    {
        // Overwrites the count and, unlike AddItem, does not call TryToSetUpdateTicks.
        if (UserItems.ContainsKey(id))
        {
            UserItems[id] = count;
        }
        else
        {
            UserItems.Add(id, count);
        }
    }

    public bool TryRemoveItem(int id, int count)
    {
        if(HasEnoughItem(id, count))
        {
            int prevCount = GetUserItemNumber(id);

            UserItems[id] = prevCount - count;

            int newCount = UserItems[id];

            // Hammer fires OutOfHammer only when going from exactly 1 to 0. Diamonds fire
            // OutOfCoins when dropping below 25: 30 minus 10 leaves 20 and fires, while 20 minus 5
            // does not.
            if (id == (int)EResourceType.Hammer && prevCount == 1 && newCount == 0)
            {
                PelviRio.Singleton<BIUtility>.Instance.OutOfHammer();
            }

            if (id == (int)EResourceType.Diamont && prevCount >= initialDiamond && newCount < initialDiamond)
            {
                PelviRio.Singleton<BIUtility>.Instance.OutOfCoins();
            }

            UserStatusManager.Instance.TryToSetUpdateTicks();

            return true;
        }

        return false;
    }

    public bool HasEnoughItem(int id, int count)
    {        
        // A missing id counts as 0, so asking for 0 of it succeeds, and TryRemoveItem then stores
        // that id with 0.
        return GetUserItemNumber(id) >= count;
    }

    public int GetUserItemNumber(int id)
    {
        if (UserItems.ContainsKey(id))
        {
            return UserItems[id];
        }

        return 0;
    }

    #endregion

    protected override string GetFileName()
    {
        return SaveName;
    }
}
