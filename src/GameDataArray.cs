/*
 * Exposes an array row's id and integer list from the row SetData stored.
 */
using System.Collections.Generic;
using GameDataEditor;

public class GameDataArray : GDEDataWrapper<GDEArrayData>
{
    public override int Id
    {
        get { return mGDEData.id; }
    }

    public List<int> Value
    {
        get { return mGDEData.value; }
    }
}
