/*
 * Runs the chapter map menu: the star-total header, one chapter item per world, star reward
 * popups, the hidden-level panel and the level load view. Start counts the player's stars over all
 * levels and finds the next unclaimed star reward, then creates the chapter items. The all-stars
 * reward flow checks the threshold in ShowAllStarsRewardView, then grants it in GainAllStarsReward
 * on confirm. Both steps look up reward id lastStarReward + 1. LoadLevelView is created from a
 * prefab on first use and placed beside HiddenLevelView.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using PelviRio;
public class GameChapterMain : MonoBehaviourEx
{
    private static GameChapterMain sSelf;
    public static GameChapterMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = GameObject.FindObjectOfType(typeof(GameChapterMain)) as GameChapterMain;
            }
            return sSelf;
        }
    }

    public Transform mainStarNum;
    public Transform chapterItemGrid;
    public GameObject chapterItemPrefab;
    public UIPopupPanelEx popupPanel;

    public Transform itemGrid;
    public GameObject itemPrefab;
    public GameObject HiddenLevelView;
    public List<GameLevel> hiddenLevels;
    public List<Sprite> levelSprites;
    public List<Sprite> levelStars;

    /// <summary>
    /// Backing field for LoadLevelView; stays null until the view is first requested.
    /// </summary>
    private UILoadLevelView _loadLevelView;
    private UILoadLevelView LoadLevelView
    {
        get
        {
            if (_loadLevelView == null)
            {
                GameObject gameObj = GameAssetManager.LoadGameObject("UI/Menu/LoadLevelView");
                _loadLevelView = gameObj.GetComponent<UILoadLevelView>();
                // The view gets the same parent as HiddenLevelView, with worldPositionStays false
                // so it keeps its local layout.
                TransformUtility.SetParent(gameObj.transform, HiddenLevelView.transform.parent, false);
            }
            return _loadLevelView;
        }
    }
    /// <summary>
    /// Chapter id whose full-star popup was last opened; -1 before any.
    /// </summary>
    private int maxStarRewardId = -1;
    void Start()
    {
		int gainedLevelStars = UserDataManager.Instance.LevelDataSave.GetLevelStarCount(0, GameLevelManager.Instance.GetLevelCount());
		int lastStarReward = UserStatusManager.Instance.GetGainedStarReward();
		// The reward to claim next is the one after the last claimed id; a null result sends the
		// header to the "/Max" text.
		GameDataStarReward starReward = GameLevelManager.Instance.GetStarRewardData(lastStarReward + 1);
		if (starReward != null)
		{
			// Shows the gained star count against the reward's StarNum through the GetFractionText
			// extension.
			mainStarNum.SetText(gainedLevelStars.GetFractionText(starReward.StarNum));
		}
		else
		{
			mainStarNum.SetText(gainedLevelStars + "/Max");
		}

        // Creates one item fewer than the world count, with ids 0 to count - 2: 5 worlds give
        // items 0, 1, 2 and 3.
        for (int i = 0; i < GameLevelManager.Instance.GetWorldCount() - 1; i++)
        {
            GameObject gameObj = GameObject.Instantiate(chapterItemPrefab) as GameObject;
            UIChapterItem uiChapter = gameObj.GetComponent<UIChapterItem>();
            uiChapter.id = i;
            gameObj.transform.SetParent(chapterItemGrid, false);
        }
    }

    void Update()
    {

    }
    public void ShowAllStarsRewardView()
    {
		int gainedLevelStars = UserDataManager.Instance.LevelDataSave.GetLevelStarCount(0, GameLevelManager.Instance.GetLevelCount());
		int lastStarReward = UserStatusManager.Instance.GetGainedStarReward();
		GameDataStarReward starReward = GameLevelManager.Instance.GetStarRewardData(lastStarReward + 1);
		// The popup opens only when a next reward exists and the player's stars reach its StarNum;
		// otherwise the shortage message shows.
		if (starReward != null && gainedLevelStars >= starReward.StarNum)
		{
			popupPanel.ShowSelf (string.Empty, "星星奖励", string.Empty, "Get", GainAllStarsReward);
		}
		else
		{
			UIPopupPanel.Show ("You havn't enough stars!");
		}

    }
    public void ShowMaxStarsRewardView(int id)
    {
        if (!UserDataManager.Instance.LevelDataSave.IsGainedChapterStarReward(id))
        {
            popupPanel.ShowSelf(string.Empty, "满星奖励", "章节满星奖励", "Get", GainMaxStarsReward);
            // Records which chapter the popup just opened belongs to.
            maxStarRewardId = id;
        }
        else
        {
            UIPopupPanel.Show("You have obtained the rewards!");
        }
    }
    public void GainAllStarsReward()
    {
		int lastStarReward = UserStatusManager.Instance.GetGainedStarReward();
		GameDataStarReward starReward = GameLevelManager.Instance.GetStarRewardData(lastStarReward + 1);
		// Items are granted only when TryToGainStarReward accepts the id; RewardsId and
		// RewardsCount are paired by index.
		if (UserStatusManager.Instance.TryToGainStarReward(starReward.Id))
		{
			for (int i = 0; i < starReward.RewardsId.Count; i++)
			{
				UserItemManager.Instance.AddItem(starReward.RewardsId[i], starReward.RewardsCount[i]);
			}
		}
		else
		{
			UIPopupPanel.Show ("You have obtained these rewards!");
		}
    }
    public void GainMaxStarsReward()
    {
     
    }
    public void ShowHiddenLevelView(int chapterId)
    {
        HiddenLevelView.SetActive(true);
        // Init tree level for tree effect
        for (int i = 0; i < 3; i++)
        {
            // Each chapter owns three consecutive hidden levels from 10001: chapter 2 gives 10007,
            // 10008 and 10009, so hiddenLevels needs at least three entries.
            hiddenLevels[i].Refresh(10001 + (chapterId) * 3 + i);
         }
    }

    public void ShowLoadLevelView(GameLevel level)
    {
        LoadLevelView.Show(level.Id);
        // The tutorial check runs after the view is shown, with the same level id.
        GameTutorialMain.Instance.CheckTutorialToggleBeforeLevel(level.Id);
    }

    public void GotoMainMenu()
    {
        UILoadLevelManager.LoadMainMenu();
    }

    public Sprite GetLevelSprite(int levelId)
    {
        // Requires exactly four sprites; any other count logs an error and returns null.
        if (levelSprites.Count != 4)
        {
            GameDebug.LogError("Please check Level sprites.");
            return null;
        }
        int recommendLevel = UserStatusManager.Instance.GetLastVisitedLevel();
        int index = 0;
        // Sprite 1 is used when the cleared level + 1 is at least the last visited level,
        // otherwise sprite 0: cleared 9 with last visited 10 gives sprite 1.
        if (UserStatusManager.Instance.GetClearedLevel() + 1 >= recommendLevel)
        {
            index++;
            
        } 

        return levelSprites[index];
    }

    public Sprite GetlevelStarSprite(int starNum)
    {
        // Clamps starNum to 1..Count: 0 gives the first sprite, and 5 with three sprites gives the
        // third.
        if (starNum > levelStars.Count) starNum = levelStars.Count;
        else if (starNum < 1) starNum = 1;
        return levelStars[starNum - 1];
    }

}
