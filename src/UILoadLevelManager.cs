/*
 * Scene switching helper. Every static Load method passes a scene name to ShowLoading. ShowLoading
 * despawns pooled objects, unloads unused assets and raises a fade-in event. After one second on a
 * timer, it asks GameLoadMain to load the named scene. The lazily created singleton instance is
 * separate from these static methods.
 */
using UnityEngine;
using PelviRio;

public class UILoadLevelManager 
{
#region singleton
	private static UILoadLevelManager sSelf;

	public static UILoadLevelManager Instance
	{
		get
		{
			// Created on the first read of Instance and reused afterwards.
			if(sSelf == null)
				sSelf = new UILoadLevelManager();
			return sSelf;
		}
	}
	
	#endregion
	static void ShowLoading( bool show , string sceneName, Transform fadeLayer = null)
	{
		PoolManager.DespawnAll(); 		
		/**
		 *  If I don'y do the following, there will be a bug -
		 *  Sometimes some textures are not cleaned up.
		 * **/

		Resources.UnloadUnusedAssets();
		float waitTime = 1f;
		// The fade-in event is raised with 0, and the scene load is deferred waitTime seconds (1)
		// on a timer owned by GameUpdateMain.Instance.
		CitrusEventManager.instance.Raise(new SceneFader.SceneFaderEvent(SceneFader.SceneFaderEvent.Mode.FadeIn, 0f));
		Singleton<UnityTimer>.Instance.StartTimer(GameUpdateMain.Instance, waitTime, () => {
			GameLoadMain.Instance.SetLoadLevel(sceneName);
				});

	}

	/// <summary>
	/// Each Load method differs only in the scene name it passes; LoadLevle, LoadMainMenu and
	/// LoadLoading also forward fadeLayer.
	/// </summary>
	public static void LoadKitchen(bool show = true)
	{
		ShowLoading(show, "GameMenuKitchen");
	}
	
	public static void LoadItem(bool show = true)
	{
		ShowLoading(show, "GameMenuItemViewer");
	}
	
	public static void LoadLevle(Transform fadeLayer,bool show = true)
	{
		ShowLoading(show, "PuzzleGame", fadeLayer);
	}
	
	public static void LoadMainMenu(bool show = true, Transform  fadeLayer = null)
	{
		ShowLoading( show,"GameMainMenu",fadeLayer);
	}
	
	public static void LoadLoading(bool show = true, Transform fadeLayer = null )
	{
		ShowLoading(show, "GameLoading", fadeLayer);
	}
	
	public static void LoadQuest(bool show = true)
	{
		ShowLoading(show, "GameMenuQuest");
	}

	public static void LoadPetView(bool show = true)
	{
		ShowLoading(show, "GameMenuPet");
	}

	public static void LoadChallengeView(bool show = true)
	{
		ShowLoading(show, "GameMenuChallenge");
	}
	
	public static void LoadChapter(bool show = true)
	{
		ShowLoading(show, "GameMenuChapter");
	}
	
	public static void LoadFriend(bool show = true)
	{
		ShowLoading(show, "GameMenuFriend");
	}
	
	public static void LoadEmail(bool show = true)
	{
		ShowLoading(show, "GameMenuMail");
	}
	
	public static void LoadShop(bool show = true)
	{
		ShowLoading(show, "GameMenuShop");
	}
	



}
