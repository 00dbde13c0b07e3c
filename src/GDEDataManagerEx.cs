/*
 * Loads game data from an asset-bundle text asset into GDEDataManager once and reports whether
 * that load has succeeded.
 */
using UnityEngine;
using System;

using GameDataEditor;
using PelviRio;

public class GDEDataManagerEx : GDEDataManager {
    private static bool bGetDataFromAssetBundle = false;
    /// <summary>
    /// After one success, later calls return true without reloading; an exception is logged,
    /// returns false and leaves the flag clear so the next call tries again.
    /// </summary>
    private static bool InitFromAssetBundle(string filePath)
    {
        bool init = true;

        if (bGetDataFromAssetBundle)
        {
            return init;
        }

        try
        {
			TextAsset asset = Singleton<GameAssetManager>.Instance.LoadAsset<TextAsset>(filePath);
            GDEDataManager.Init(asset, false);
            bGetDataFromAssetBundle = true;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
            init = false;
        }
        return init;
    }

    public static bool GotData()
    {
        return bGetDataFromAssetBundle;
    }

	public GDEDataManagerEx() : base()
	{
	}

    /// <summary>
    /// The success result is discarded here, so callers check GotData instead.
    /// </summary>
    public static void InitData( string fileName )
    {
        InitFromAssetBundle(fileName);
    }
}
