/*
 * Wraps one tunable value row whose Value can be overridden per user group.
 */
using UnityEngine;

public class GameDataValue : GDEDataWrapper<GameDataEditor.GDEvalueData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public int Value
    {
        get
        {
            // Asks GameValueGroupManager for an override keyed by this Id and the user's group;
            // only when that fails is the row's own value returned.
            int value;
            string group = UserGroup.Instance.Group();
            if (GameValueGroupManager.Instance.TryGetIntValue(Id, group, out value))
            {
                return value;
            }

            return mGDEData.value;
        }
    }

    #endregion
}
