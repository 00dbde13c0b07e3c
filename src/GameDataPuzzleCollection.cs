/*
 * Read-only view over one puzzle collection row, exposing only its id and name.
 */
using UnityEngine;

public class GameDataPuzzleCollection : GDEDataWrapper<GameDataEditor.GDEPuzzleCollectionData>
{
    #region Functions

    public override int Id
    {
        get
        {
            return mGDEData.id;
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
