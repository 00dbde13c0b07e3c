/*
 * Lazily created singleton that maps a named group to a value-group row and reads an int column
 * from it. TryGetIntValue asks GameGroupManager for the group's row key and returns false with 0
 * if that key is -1 or is not in the table. Otherwise it reads the column for the requested id.
 */
using System.Collections.Generic;
using PelviRio;
using GameDataEditor;

public class GameValueGroupManager
{
    private static GameValueGroupManager sSelf;
    private static string SchemaValue = "ValueGroup";
    public Dictionary<int, GameDataManager.IDataWrapper> ValueDic;

    public static GameValueGroupManager Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = new GameValueGroupManager();
                sSelf.Init();
            }
            return sSelf;
        }
    }

    protected void Init()
    {
        GameDataManager.Instance.AddDataMap<GDEValueGroupData, GameDataValueGroup>(SchemaValue);
        // Uses TryGetDataMap, so TryGetIntValue checks ValueDic for null before indexing it.
        GameDataManager.Instance.TryGetDataMap(SchemaValue, out ValueDic);
    }

    public bool TryGetIntValue(int id, string groupName, out int value)
    {
        int group_value = GameGroupManager.Instance.TryGetGroupValue(groupName);

        if (group_value == -1)
        {
            // ... id group is not defined
            value = 0;
            return false;
        }

        // A group key that has no row in the table also yields false with a value of 0, the same
        // as an undefined group.
        if (ValueDic != null && ValueDic.ContainsKey(group_value))
        {
			GameDataValueGroup group = ValueDic[group_value] as GameDataValueGroup;
			// The group's columns are named after the value rows' keys, value_{id + 1}, so id 77
			// (AdCoinShopIAPValue) reads value_78.
			bool isValueExisted = group.TryGetValue(id + 1, out value);
			return isValueExisted;
        }

        value = 0;
        return false;
    }
}
