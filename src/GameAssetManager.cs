/*
 * Downloads the game's asset bundles, keeps them loaded, and loads assets from them or from
 * Resources. StartDownloading fetches the "gametable" bundle, from the network first and from
 * streaming assets if that fails. LoadGameTables reads the asset map and the bundle table from it,
 * and OnLoadBundleVersion starts one WWWWithTimeOut coroutine per listed bundle. BundleLoadCb
 * stores each finished bundle. Every coroutine holds mAssetLoadingCounter above zero while it
 * runs, so Update moves BundleState to Done only when all have finished. LoadAsset reads from
 * bundles only after Done and falls back to Resources before that.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PelviRio;

public class GameAssetManager : Singleton<GameAssetManager> 
{
    /// <summary>
    /// Moves forward in order: StartDownloading sets VersionMapLoaded, OnLoadBundleVersion sets
    /// BundleTableLoaded, and Update sets Done once no tracked load is still running.
    /// </summary>
    public enum BundleLoadingState
    {
        None = 0,
        VersionMapLoaded,
        BundleTableLoaded,
        Done,
        Count
    }

    public enum SceneType
    {
        MainMenu = 0,
        PuzzleGame,
        Kitchen,
        Pet,
        ChapterInfo,
        Bag,
        Quest,
        Friend,
    }

    /// <summary>
    /// Persists the highest version seen for each bundle name and for "bundleId", so a version in
    /// the bundle table that is lower than one already cached never wins.
    /// </summary>
    private UserCacheData cacheData = null;

    protected BundleLoadingState BundleState = BundleLoadingState.None;

    /// <summary>
    /// StartDownloading appends the bundle version to this base, and NameToNetworkPath then appends
    /// a platform folder and the bundle name.
    /// </summary>
    private string Url = "https://update.example:8443/game/LiteLiveUpdate";

    private string mBundleId = "0";
    private string mBundleVertion = "0";

    /// <summary>
    /// Holds the WWW requests started after BundleTableLoaded; GetBundleLoadingRate averages their
    /// progress, and Update disposes them at Done.
    /// </summary>
    protected List<WWW> mBundleLoadingThread = new List<WWW>();
    /// <summary>
    /// Set to true when the network gametable fails, or when the local GameBundleTable.txt id
    /// equals the downloaded one; bundle loads then read from streaming assets.
    /// </summary>
    private bool bLocalLoad = false;

    /// <summary>
    /// Seconds, measured by adding Time.deltaTime, so the timeout advances with frame time.
    /// </summary>
    private int LoadBundleTimeOut = 5;

    // Bundle 
    private Dictionary<string, AssetBundle> mAssetBundleDic = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Number of WWWWithTimeOut coroutines with needFinish set that have not yet finished.
    /// </summary>
    private int mAssetLoadingCounter = 0;
    /// <summary>
    /// Maps a lowercase asset path to the name of the bundle that holds it, parsed from the
    /// GameAssetTable JSON.
    /// </summary>
    private Dictionary<string, object> mAssetMap = new Dictionary<string, object>();

    /// <summary>
    /// For example version "3", id "12" and A/B test id 1 give "3.12.1".
    /// </summary>
    public string GetBundleVersionAndId()
    {
        return mBundleVertion + "." + mBundleId + "." + UserStatusManager.Instance.GetABTestId();
    }

    /// <summary>
    /// int.Parse throws FormatException if mBundleId is not numeric.
    /// </summary>
    public int GetBundleId()
    {
        return int.Parse(mBundleId);
    }

    /// <summary>
    /// Averages the progress of the tracked requests; two requests at 0.5 and 1.0 give 0.75. Before
    /// the bundle table is loaded, or while no request is tracked yet, it returns 0.
    /// </summary>
    public float GetBundleLoadingRate()
    {
        if(BundleState == BundleLoadingState.Done)
        {
            return 1.0f;
        }

        if(BundleState != BundleLoadingState.BundleTableLoaded ||
           mBundleLoadingThread.Count == 0)
        {
            return 0.0f;
        }

        float loadingProgress = 0.0f;
        foreach(WWW www in mBundleLoadingThread)
        {
            loadingProgress += www.progress;
        }

        return loadingProgress /(float)mBundleLoadingThread.Count;
    }

    /// <summary>
    /// Loads the version cache before any download can read it, and keeps this object alive across
    /// scene loads.
    /// </summary>
    protected void Awake()
    {
        cacheData = new UserCacheData();
        cacheData.Load();
        DontDestroyOnLoad(this.gameObject);
        string gameAssetVersion = UserStatusManager.Instance.GetVersion();
        string curGameVersion = Application.version;
        if (gameAssetVersion != curGameVersion)
        {
            UserStatusManager.Instance.SetVersion(Application.version);
        }
    }

    /// <summary>
    /// Must run before any bundle loading, because it sets the version folder in Url and starts the
    /// whole chain.
    /// </summary>
    public void StartDownloading()
    {
        string version = "Web";

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            version = "iOS";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            version = "Android";
        }
        mBundleVertion = Resources.Load<TextAsset>("AssetBundleVersion" + version).text;
        GameDebug.Log("Current Bundle Version: " + mBundleVertion);

        // With version "3", later network paths look like Url/3/Android/name.
        Url = Path.Combine(Url, mBundleVertion);

        BundleState = BundleLoadingState.VersionMapLoaded;
        // Version 0 means a plain WWW without caching. allowFail is true, so a single failure
        // calls the handler below instead of retrying.
        StartCoroutine(WWWWithTimeOut("gametable", LoadGameTables, (www) =>
        {
            bLocalLoad = true;
            // The handler passes no onFailed and leaves allowFail false, so WWWWithTimeOut retries
            // the local gametable every frame until it loads.
            StartCoroutine(WWWWithTimeOut("gametable", LoadGameTables, null, 0, LoadBundleTimeOut, bLocalLoad));//only try once
        },0, LoadBundleTimeOut, bLocalLoad, true));
    }

    /// <summary>
    /// Reads GameAssetTable into mAssetMap and GameBundleTable into a bundle id. It then either
    /// goes straight to OnLoadBundleVersion or first compares that id with the local copy.
    /// </summary>
    private void LoadGameTables(WWW www, string name)
    {
        AssetBundle assetBundle = www.assetBundle;
        var textAsset = assetBundle.LoadAsset<TextAsset>("GameAssetTable");
        string jsonText = textAsset.text;
        mAssetMap = MiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

        var bundleTextAsset = assetBundle.LoadAsset<TextAsset>("GameBundleTable");
        string bundleMap = bundleTextAsset.text;
        mBundleId = GetBundleId(bundleMap);
        // Only a network load with an id compares against streaming assets; the comparison decides
        // whether the bundles themselves come from local files.
        if(!bLocalLoad && !string.IsNullOrEmpty(mBundleId))//if bLocalLoad is true, It doesn't need to download. when bundle_id is not not match, redownload bundle table from server.
        {
            //compare local and net!
            StartCoroutine(WWWWithTimeOut("GameBundleTable.txt", (wwwLoacl, name2) =>
                {
                    // An equal id means the shipped bundles match the server table, so every
                    // LoadBundle call after this uses local paths.
                    bLocalLoad = mBundleId.Equals(wwwLoacl.text);
                    OnLoadBundleVersion(bundleMap, name);
                }
            , null, 0, LoadBundleTimeOut, true));
        }
        else
        {
            OnLoadBundleVersion(bundleMap, name);
        }
           
    }

    /// <summary>
    /// Returns the first line that has no space, stopping at the first empty line; "12\nmenu 0 3"
    /// gives "12". If no such line comes before an empty line or the end, it returns null.
    /// </summary>
    private string GetBundleId(string text)
    {
        string bundle_id = null;
        // Read every line of the text.
        using (StringReader reader = new StringReader(text))
        {
            string line = string.Empty;
            do
            {
                line = reader.ReadLine();

                if (line != null && !string.IsNullOrEmpty(line))
                {
                    string[] info = line.Split(' ');

                    if (info.Length == 1)
                    {
                        bundle_id = info[0];
                        break;
                    }
                }
                else
                {
                    break;
                }

            } while (line != null);

            reader.Close();
        }

        return bundle_id;
    }

    /// <summary>
    /// The counter can reach zero only after OnLoadBundleVersion has started every bundle
    /// coroutine, because each one increments it before its first yield.
    /// </summary>
    private void Update()
    { 
        if(BundleState == BundleLoadingState.BundleTableLoaded)
        {
            if(mAssetLoadingCounter == 0)
            {
                BundleState = BundleLoadingState.Done;
                foreach (WWW www in mBundleLoadingThread)
                {
                    www.Dispose();
                }

                mBundleLoadingThread.Clear();
            }
        }
    }

    // Change the name of the asset bundle to the URL path.
    protected string NameToNetworkPath(string name)
    {
        // Every platform other than iOS, the editor included, uses the Android folder. The folder
        // is spelled "IOS" here, while StartDownloading uses "iOS" for the version asset.
        string platformStr = string.Empty;
        RuntimePlatform platform = Application.platform;
        if (platform == RuntimePlatform.Android)
        {
            platformStr = "Android";
        }
        else if (platform == RuntimePlatform.IPhonePlayer)
        {
            platformStr = "IOS";
        }
        else
        {
            platformStr = "Android";
        }

        return Path.Combine(Path.Combine(this.Url, platformStr), name);
    }

    /// <summary>
    /// For example "menu.1" maps to streamingAssetsPath/AssetBundles/menu.1.
    /// </summary>
    protected string NameToLocalPath(string name)
    {
        return Path.Combine(Application.streamingAssetsPath, Path.Combine("AssetBundles", name));
    }

    /// <summary>
    /// Each line is either a bare bundle id or "name x version", with the version in the third
    /// field and the second field ignored. Reading stops at the first empty line.
    /// </summary>
    protected void OnLoadBundleVersion(string wwwText, string name)
    {
        // This is set before any LoadBundle call so that WWWWithTimeOut adds those requests to
        // mBundleLoadingThread and progress can be reported.
        BundleState = BundleLoadingState.BundleTableLoaded;
        // Read every line of the text.
        using (StringReader reader = new StringReader(wwwText))
        {
            string line = string.Empty;
            do
            {
				line = reader.ReadLine();

                if (line != null && !string.IsNullOrEmpty(line))
                {
                    string[] info = line.Split(' ');

                    if (info.Length == 1)
                    {
                        // Takes the larger of the table value and the cached value; if the cache
                        // has none it returns -1, so the table value is used.
                        mBundleId = Mathf.Max(int.Parse(info[0]), cacheData.GetMaxVersionNumber("bundleId")).ToString();
                        GameDebug.Log("Current Bundle id: " + mBundleId);
                        cacheData.SetMaxVersionNumber("bundleId", int.Parse(mBundleId));
                    }
                    else
                    {
                        string bundleName = info[0];
                        int version = int.Parse(info[2]);
                        int last = cacheData.GetMaxVersionNumber(bundleName);
                        GameDebug.Log(bundleName + " version " + version + " last " + last);
                        // With 3 in the table and 5 in the cache, version 5 is both requested and
                        // stored.
                        int maxVersion = Mathf.Max(last, version);
                        long abTestId = UserStatusManager.Instance.GetABTestId();
                        if (bundleName.Contains("."))
                        {
                            // Names with a dot are A/B variants. With test id 2, "menu.1" is
                            // skipped and "menu.2" loads; with test id 1 it is the other way
                            // round. Any other test id loads both.
                            if ((bundleName.EndsWith("1") && abTestId == 2) || (bundleName.EndsWith("2") && abTestId == 1))
                            {
                                // Inside the do-while, continue jumps to the loop condition, and
                                // line is non-null here, so reading goes on with the next line.
                                continue;
                            }
                        }
                        LoadBundle(bundleName, maxVersion);
                        cacheData.SetMaxVersionNumber(bundleName, maxVersion);
                    }
                }
                else
                {
                    break;
                }

            } while (line != null);
            // Saved once after all lines are read, so the cache records the versions requested
            // even if a download is still running.
            cacheData.Save();
            reader.Close();
        }
    }

    /// <summary>
    /// Reads bLocalLoad when it is called, and the loaded bundle reaches mAssetBundleDic through
    /// BundleLoadCb.
    /// </summary>
    protected void LoadBundle(string name,int version)
    {
        StartCoroutine(WWWWithTimeOut(name, (w, s) => { BundleLoadCb(w, s); }, null, version, LoadBundleTimeOut, bLocalLoad));
    }

    /// <summary>
    /// Loads one file by name, retrying until it succeeds unless allowFail is set. It then calls
    /// onComplete with the WWW and name, or calls onFailed if the last try failed.
    /// </summary>
    protected IEnumerator WWWWithTimeOut(string name, Callback<WWW,string> onComplete, Callback<WWW> onFailed, int cachingVersion, float timeOut = 10.0f, bool isLocal = false, 
        bool allowFail = false, bool needFinish = true)
    {
        if (needFinish)
        {
            // Incremented before the first yield, so a caller that starts several coroutines in
            // the same frame sees all of them counted at once.
            ++mAssetLoadingCounter;
        }
        // Check if the cache system is ready now.
        while (!Caching.ready)
        {
            yield return null;
        }

        bool failed = false;
        string path = string.Empty;
        WWW www;
		do
		{
			failed = false;
			path = isLocal ? NameToLocalPath(name) : NameToNetworkPath(name);
			GameDebug.Log("try loading " + path + " at version " + cachingVersion);
			// A positive version uses Unity's bundle cache keyed by path and version; zero
			// downloads plain data instead.
			if (cachingVersion > 0)
			{
				www = WWW.LoadFromCacheOrDownload(path, cachingVersion);
			}
			else
			{
				www = new WWW(path);
			}

			// It is necessary to do this! Add the www object to the loading thread. So that when we
			// Load an asset from this bundle later, we will search the right bundle.
			float timer = 0;
			if (needFinish && BundleState == BundleLoadingState.BundleTableLoaded)
			{
				mBundleLoadingThread.Add(www);
			}

			// A request still running after timeOut seconds is abandoned and counts as a failure.
			while (!www.isDone)
			{
				if (timer > timeOut)
				{
					failed = true;
					break;
				}
				timer += Time.deltaTime;
				yield return null;
			}

			if (failed)
			{
				GameDebug.LogError("loading " + path + " at version " + cachingVersion + "failed with time out!");
				// It is disposed and removed here, so a later failure callback receives a request
				// that is already disposed.
				www.Dispose();
				mBundleLoadingThread.Remove(www);


			}
			else
			{
				if(!string.IsNullOrEmpty(www.error))
				{
					GameDebug.LogError(www.error);
					failed = true;
				}

				// The empty-text check applies only to uncached data files; cached bundle loads
				// skip it.
				if(cachingVersion == 0 && string.IsNullOrEmpty(www.text))
				{
					GameDebug.LogError("www result is empty");
					failed = true;
				}

			}

			// Waits one frame and then starts a new request; without allowFail this repeats for as
			// long as it keeps failing.
			if (failed && !allowFail)
			{
				yield return null;
			}
			else
			{
				break;
			}

		} while(true);

        if (failed)
        {
            if (onFailed != null)
            {
                onFailed(www);
            }
        }
        else
        {
            onComplete(www, name);
            GameDebug.Log("Done loading " + path + " at version " + cachingVersion);
        }
        // Decremented only after the callback, so work started inside onComplete or onFailed is
        // counted before this load stops being counted.
        if (needFinish)
        {
            --mAssetLoadingCounter;
        }
    }

    /// <summary>
    /// Lowercases the path. It reads from a bundle only when loading is Done, the path is in
    /// mAssetMap and that bundle is held; otherwise it falls back to Resources.
    /// </summary>
    public T LoadAsset<T>(string path, bool fromBundle = false) where T : UnityEngine.Object
    {
        path = path.ToLower();

        if (IsDownloadEnd() && mAssetMap.ContainsKey(path.ToLower()) && mAssetBundleDic.ContainsKey(mAssetMap[path] as string))
        {
            string bundleName = mAssetMap[path] as string;
            // Get the bundle ref
            AssetBundle assetBundle = mAssetBundleDic[bundleName];
            // The asset is looked up by its last path segment; "assets/ab/ui/shop.prefab" looks up
            // "shop.prefab".
            string[] paths = path.Split('/');
            string assetName = paths[paths.Length - 1];
            return assetBundle.LoadAsset<T>(assetName);
        }
        else
        {
            // "assets/resources/ui/shop" becomes Resources.Load("ui/shop"). Other paths under
            // "assets/" give null, and paths without that prefix go to Resources unchanged.
            if (path.StartsWith("assets/resources/"))
            {
                path = path.Replace("assets/resources/", string.Empty);
                return Resources.Load<T>(path);
            }
            else if (path.StartsWith("assets/"))
            {
                return null;
            }
            else
            {
                return Resources.Load<T>(path);
            }
        }
    }

    /// <summary>
    /// Keys bundles by the text before the first dot, so the A/B variants "menu.1" and "menu.2"
    /// both become "menu". A later load replaces the earlier bundle.
    /// </summary>
    public void BundleLoadCb(WWW www, string name)
    {
        name = name.Split('.')[0];
        // Store the bundle data to the bundle dictionary
        if (!mAssetBundleDic.ContainsKey(name))
        {
            mAssetBundleDic.Add(name, www.assetBundle);
        }
        else
        {
            // Switch the old bundle data to the new one
            mAssetBundleDic[name] = www.assetBundle;
        }
    }

    /// <summary>
    /// return true if DOWNLOAD IS END
    /// </summary>
    /// <value><c>true</c> if this instance is download end; otherwise, <c>false</c>.</value>
    public bool IsDownloadEnd()
    {
        return BundleState == BundleLoadingState.Done;
    }

    public int AssetToLoad
    {
        get
        {
            return mAssetLoadingCounter;
        }
    }

    public BundleLoadingState GetBundleLoadingState()
    {
        return BundleState;
    }

    //------------------------ UI API --------------------------

    public static GameObject LoadUIPrefab(string name, bool fromBundle = false)
    {
        // "Shop" becomes "UI/Shop", lowercased to "ui/shop" inside LoadAsset.
        string fullName = "UI/" + name;
        return LoadPrefab(fullName, fromBundle);
    }

    // Launch an existing UI object from a given path
    public static GameObject LoadUIGameObject(string name, bool fromBundle = false)
    {
        string fullName = "UI/" + name;
        return LoadGameObject(fullName, fromBundle);
    }

    // ------------------ ASSET API -------------------
    public static Sprite LoadSprite(string path, bool fromBundle = false)
    {
        return Instance.LoadAsset<Sprite>(path, fromBundle);
    }

    public static Sprite LoadSpriteFromPrefab(string prefabPath, bool fromBundle = false)
    {
        GameObject gameObject = LoadPrefab(prefabPath, fromBundle);
        if(gameObject)
        {
            // The prefab must have a UI Image on its root, or GetComponent returns null and
            // reading sprite throws.
            return gameObject.GetComponent<UnityEngine.UI.Image>().sprite;
        }

        return null;
    }

    // This API will load the prefab and return it
    public static GameObject LoadPrefab(string path, bool fromBundle = false)
    {
        return Instance.LoadAsset<GameObject>(path, fromBundle);
    }

    // This API will create a new instance based on the loaded prefab
    public static GameObject LoadGameObject(string prefabPath, bool fromBundle = false)
    {
        // Creates a copy of the prefab; the prefab returned by LoadPrefab stays unchanged.
        GameObject go = Instantiate<GameObject>(LoadPrefab(prefabPath, fromBundle));
        return go;
    }

    /// <summary>
    /// Spawns a pooled object only to read its sprite, then returns it to the pool right away.
    /// Outside play mode it returns null.
    /// </summary>
    public static Sprite LoadSpriteFromPoolBoss(string picName)
    {
        GameObject go = LoadGameObjectFromPoolBoss(picName);
        Sprite image = null;
        if (go)
        {
            image = go.GetComponent<UnityEngine.UI.Image>().sprite;
            PoolManager.Despawn(go.transform);
        }

        return image;
    }

    private static GameObject LoadGameObjectFromPoolBoss(string picName)
    {
        if (Application.isPlaying)
        {
            return PoolManager.Spawn(picName, Vector3.zero, Quaternion.identity).gameObject;
        }
        else
        {
            return null;
        }
    }

    #region 切换场景时切换bundle
    /// <summary>
    /// Only MainMenu unloads bundles, namely "GameMainMenu" and "Friend"; every other scene type
    /// still frees unused assets.
    /// </summary>
    public void SwitchBundleByNewScene(SceneType type)
    {
        List<string> listNames = new List<string>();
        switch(type)
        {
            case SceneType.MainMenu:
                listNames.Add("GameMainMenu");
                listNames.Add("Friend");
                break;
            case SceneType.PuzzleGame:
            default:
                break;
        }

        UnloadAsset(listNames);
        Resources.UnloadUnusedAssets();
    }

    private void UnloadAsset(List<string>names)
    {
        foreach(var name in names)
        {
            if(mAssetBundleDic.ContainsKey(name))
            {
                // Unload(false) keeps assets already loaded; the entry is removed from the
                // dictionary, so later LoadAsset calls fall back to Resources.
                mAssetBundleDic[name].Unload(false);
                mAssetBundleDic.Remove(name);
            }
        }
    }
    #endregion

    /// <summary>
    /// Matches the stored key, which is the bundle name without its A/B suffix.
    /// </summary>
    public bool HaveBundle(string bundleName)
    {
        return this.mAssetBundleDic.ContainsKey(bundleName);
    }
}
