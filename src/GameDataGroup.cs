/*
 * Read-only view over one group row, passing its id, value and name through from GDEGroupData.
 */
using UnityEngine;

public class GameDataGroup : GDEDataWrapper<GameDataEditor.GDEGroupData>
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
            return mGDEData.value;
        }
    }

    public string Name
    {
        get
        {
            return mGDEData.name;
        }
    }		

    #endregion
}
