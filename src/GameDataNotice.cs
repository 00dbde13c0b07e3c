/*
 * Read-only view over one notice row: its id, name, description and image name, each returned
 * unchanged from GDENoticeData.
 */
using UnityEngine;

public class GameDataNotice : GDEDataWrapper<GameDataEditor.GDENoticeData>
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
	
    public string Desc
    {
        get
        {
            return mGDEData.desc;
        }
    }
	
    public string Image
    {
        get
        {
            return mGDEData.image;
        }
    }

    #endregion
}
