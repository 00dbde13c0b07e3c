/*
 * Wraps one value group row and reads its numbered value_N properties by reflection.
 */
using UnityEngine;
using System.Reflection;

public class GameDataValueGroup : GDEDataWrapper<GameDataEditor.GDEValueGroupData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.id;
        }
    }

    public bool TryGetValue(int id, out int value)
    {
        // e.g. id 3 looks for a public property named value_3; without one, the method returns
        // false with value 0. The cast requires the property to be an int.
        PropertyInfo property = typeof(GameDataEditor.GDEValueGroupData).GetProperty(string.Format("value_{0}", id));
        if (property == null)
        {
            value = 0;
            return false;
        }

        value = (int)property.GetValue(mGDEData, null);
        return true;
    }

    #endregion
}
