/*
 * Drives the level-start popup: it shows the level number, goal icons, a friend leaderboard and
 * the chosen character, and starts or retries the level when stamina allows. Show runs SetUpLevel,
 * which loads the level data and collects the colors the level can drop, then raises a
 * SelectSkinEvent; this view handles that event to draw the character, graying it out when none of
 * its energy colors appear in the level. Event handlers are subscribed in OnEnable and removed in
 * OnDisable, so rank, Facebook, video and skin results only reach the view while it is active.
 * Starting goes through a stamina check, then a timed sound and a delayed LoadLevel.
 */
using System;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using PelviRio;



public class UILoadLevelView : UIMoveAnimationView 
{
    

    //layout setup======
	public Text levelNum;
    public Button startLevleBtn;
    [SerializeField]
    private float StaminaAnimDelay = 0.5f;
    public Image staminaIcon;

    public RectTransform levelTargets;
    public GameObject hard;

    public RectTransform rankGrid;
    public GameObject userRankPrefab;

    public Image background;
    public Sprite normalBg;
    public Sprite hardBg;

    public GameObject facebookGroup;
    public GameObject nonFacebookGroup;

    public string defaultChar;
    /// <summary>
    /// Prefab name of the character last attached under CharaRoot.
    /// </summary>
    string currentPrefabName;

    public GameObject goalBackground;
    public Image petBackground;
    public Sprite petBgNormal;
    public Sprite petBgHard;

    public GameObject itemBackground;
    public Image goalImage;
    public Sprite normalGoal;
    public Sprite hardGoal;

    public GameObject targetGroup;
    public GameObject itemAnchor;
    public GameObject skinItem;
    public GameObject topMask;

    public Text earning;

    public GameObject circle;

    public GameObject arrow;

    public GameObject rankTitle;

    /// <summary>
    /// Set by attachCharacter; when true, OnRetryLevel rebuilds the pet prefab name from the last
    /// used character id.
    /// </summary>
    bool bCharCrying;
    [HideInInspector]
    public static UICharacter activeCharacter;

    [SerializeField]
    private Text CharaSkillInfo;
    [SerializeField]
    private Transform CharaRoot;

    //==================

    [SerializeField]
    private string StartLevelSFXName;


	private int mLevelId = 1;

    /// <summary>
    /// Indexed by character id, with entry 0 used for the default character, so it needs at least
    /// as many entries as the highest id plus one.
    /// </summary>
    public List<RectTransform> locators;
    /// <summary>
    /// Indexed by a target's Type cast to int in SetUpLevel.
    /// </summary>
    public List<Sprite> targetSprites;
    public List<Sprite> charSprites;
    //For Skin
    public Image charImage;
    public Text charName;
    bool bFailGame = false;
    /// <summary>
    /// Colors that any drop set of the current level can produce; rebuilt by SetUpLevel and read by
    /// CanUseSkillWithCharId.
    /// </summary>
    HashSet<PuzzleNodeInstance.NodeValue> availableColors = new HashSet<PuzzleNodeInstance.NodeValue>();

    private LevelData mLevelData;
    public Material grayScale;

    /// <summary>
    /// Prefab name waiting for a gold check; TryToAutoSelect consumes it and always resets it to
    /// null.
    /// </summary>
    string pendingSelected = null;
    /// <summary>
    /// Skin id forced by the level's TempSkin, or -1 when the level forces none; passed to the skin
    /// chooser.
    /// </summary>
    int psudoSelection = -1;

    void Start()
    {
        startLevleBtn.onClick.AddListener(() =>
        {		
			OnStartLevel();	
        });

        // Shows the configured reward amount with a leading plus sign, for example "+20" for a
        // value of 20.
        earning.text = "+" + GameValueManager.Instance.GetValue(50).Value;
    }

    public void ChangeChar()
    {
        arrow.SetActive(false);
        UserStatusManager.Instance.SetHaveNewSkin(0);
        // The skin chooser is opened through whichever scene controller owns the current scene.
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            GameMenuMain.Instance.ShowSkinChooseView(psudoSelection);
        }
        else
        {
            GameMain.Instance.ShowSkinChooseView(psudoSelection);
        }

        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
    }

    void OnSelectSkinEvent(SelectSkinEvent e)
    {
        if (e.valid && e.usable)
        {
           
            UpdateChar(e.selectId);
        }
    }

    /// <summary>
    /// Ids above zero load the ally data for name, skill text and prefab; zero or below falls back
    /// to the default character and its built-in text.
    /// </summary>
    public void UpdateChar(int lastId)
    {
        bool bCanUse = CanUseSkillWithCharId(lastId);
        charImage.sprite = charSprites[lastId];
        // A null material restores the image's default rendering; otherwise the grayscale material
        // marks a character whose skill this level cannot power.
        charImage.material = bCanUse? null : grayScale;
        charImage.SetNativeSize();


        if (lastId > 0)
        {
            GameDataCharacterAlly skin = GameSkillManager.Instance.LoadAlly(lastId);
            charName.text = ScriptLocalization.Get(skin.Name);
            // Only the first skill id of the ally is described.
            GameDataSkill skill = GameSkillManager.Instance.LoadSkill(skin.SkillId[0]);
            CharaSkillInfo.text =  bCanUse ? ScriptLocalization.Get(skill.Desc) : ScriptLocalization.Get("Outfit_Disable_Desc");

            GameLevelManager.Instance.PetPrefeb = skin.Info;


        }
        else
        {
            charName.text = "Nova" ;
            CharaSkillInfo.text = "No special ability";
            GameLevelManager.Instance.PetPrefeb = defaultChar;
        }
    }

    /// <summary>
    /// Reads EnergyFrom as a bit mask where bit 0 stands for color index 1, bit 1 for index 2, and
    /// so on; returns true as soon as one flagged color is in availableColors. For example, 5
    /// (binary 101) checks indices 1 and 3, and a mask of 0 returns false.
    /// </summary>
    bool CanUseSkillWithCharId(int charId)
    {
        if (charId <= 0)
        {
            return true;
        }

        GameDataCharacterAlly currentAlly = GameSkillManager.Instance.LoadAlly(charId);
        int energyFrom = currentAlly.EnergyFrom;
        int currentIndex = 1;
        while (energyFrom > 0)
        {
            if ((energyFrom & 0x1) == 0x1)
            {
                if (availableColors.Contains(PuzzleNodeInstance.ChangeFromIntToNodeValue(currentIndex)))
                {
                    return true;
                }
            }
            
            ++currentIndex;
            // Shifting right drops the bit just checked, so the loop ends once no higher flags
            // remain.
            energyFrom = energyFrom >> 1;
        }

        return false;
    }

    void ResetInfoText()
    {
        CharaSkillInfo.text = " Nova : No special ability";
    }

    void OnGoldViewPostCloseEvent(GoldViewPostCloseEvent e)
    {
        TryToAutoSelect();
    }

    /// <summary>
    /// Spawns the pending character first so its ally id and cost can be read; it replaces the
    /// current character only when the gold count covers the cost, and otherwise the spawned copy
    /// is returned to the pool. Needs CharaRoot to have at least one child.
    /// </summary>
    void TryToAutoSelect()
    {
        if (!string.IsNullOrEmpty(pendingSelected))
        {
            GameObject oldChar = CharaRoot.GetChild(0).gameObject;
            GameObject newChar = ((Transform)PoolManager.Spawn(pendingSelected, Vector3.zero, Quaternion.identity)).gameObject;
            CharacterAnimControll newCharAnimControl = newChar.GetComponent<CharacterAnimControll>();
            GameDataCharacterAlly data = GameSkillManager.Instance.LoadAlly(newCharAnimControl.AllyId);
            if (data.Cost <= UserItemManager.Instance.GetCount(UserItemManager.goldId))
            {
                PoolManager.Despawn(oldChar.transform);
                attachCharacter(newChar, pendingSelected);

                if (newCharAnimControl.SkillInfoText != null)
                {
                    CharaSkillInfo.text = ScriptLocalization.Get(data.Name) + " : " + ScriptLocalization.Get(newCharAnimControl.SkillInfoText);
                }
                else
                {
                    ResetInfoText();
                }
            }
            else
            {                
                PoolManager.Despawn(newChar.transform);
            }
        }

        pendingSelected = null;
    }

    GameObject createCharacter(string prefabName, bool isCry = false)
    {
        var character = ((Transform)PoolManager.Spawn(prefabName, Vector3.zero, Quaternion.identity)).gameObject;
        attachCharacter(character, prefabName, isCry);
        return character;
    }

    /// <summary>
    /// Parents without keeping world position, then snaps to the root's position with unit scale
    /// and no rotation, so pooled objects lose any leftover transform.
    /// </summary>
    void attachCharacter(GameObject prefab, string prefabName, bool isCry = false)
    {
        prefab.transform.SetParent(CharaRoot, false);
        prefab.transform.position = CharaRoot.position;
        prefab.transform.localScale = Vector3.one;
        prefab.transform.localRotation = Quaternion.identity;
        bCharCrying = isCry;

        if (isCry)
        {
            prefab.GetComponent<CharacterAnimControll>().Cry();
        }
        else
        {
            prefab.GetComponent<CharacterAnimControll>().DoSelected();
        }

        // The attached prefab also becomes the pet used when the level loads.
        GameLevelManager.Instance.PetPrefeb = prefabName;
        currentPrefabName = prefabName;
    }

    /// <summary>
    /// Each listener added here has a matching removal in OnDisable, so events raised while the
    /// view is hidden are not handled.
    /// </summary>
    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<FacebookLogInEvent>(OnFacebookLogInEvent);
        CitrusEventManager.instance.AddListener<FetchRankCompleteEvent>(OnFetchRankCompleteEvent);
		CitrusEventManager.instance.AddListener<FetchUserDetailCompleteEvent>(OnFetchUserDetailCompleteEvent);
        CitrusEventManager.instance.AddListener<FreeSkinVideoEvent>(OnFreeSkinVideoEvent);
        CitrusEventManager.instance.AddListener<FreeBoosterVideoEvent>(OnFreeBoosterVideoEvent);
        CitrusEventManager.instance.AddListener<FreeSkinViewCloseEvent>(OnFreeSkinViewCloseEvent);
        CitrusEventManager.instance.AddListener<RestoreLifePostCloseEvent>(OnRestoreLifePostCloseEvent);
        CitrusEventManager.instance.AddListener<GoldViewPostCloseEvent>(OnGoldViewPostCloseEvent);
        CitrusEventManager.instance.AddListener<HighlightCharEvent>(OnHighlightCharEvent);
        CitrusEventManager.instance.AddListener<SelectSkinEvent>(OnSelectSkinEvent);
    }

    void SetUpLevel()
    {
        // Boost is cleared each time the level is set up; only OnFreeBoosterVideoEvent sets it
        // again.
        GameLevelManager.Instance.bBoosted = false;
        // The no-booster group appears only once the cleared level count reaches the configured
        // threshold.
        NoBoosterGroup.SetActive(UserStatusManager.Instance.GetClearedLevel() >= GameValueManager.Instance.GetValue(74).Value);
        BoostedGroup.SetActive(false);
        mLevelData = GameLevelManager.Instance.LoadLevel(mLevelId);
        // Cleared before refilling so colors from the previous level cannot make a character
        // usable here.
        availableColors.Clear();

        // When the level fails to load, the texts, targets and groups keep their previous state.
        if (mLevelData != null) {
            levelNum.text = "Level " + mLevelId.ToString();

            for (int pindex=0; pindex < mLevelData.DropSets.Count; ++pindex) {
				var dropSet = mLevelData.DropSets[pindex];
				for(int cindex = 0; cindex < dropSet.Drops.Count; ++cindex) {
					LevelData.DropProp prop = dropSet.Drops[cindex];
					availableColors.Add(prop.Prop.Value);
				}
			}

            List<Sprite> targetSpritesArray = new List<Sprite>();
            for (int index = 0; index < mLevelData.Targets.Count; ++index)
            {
                targetSpritesArray.Add(targetSprites[(int)mLevelData.Targets[index].Type]);
            }

            SetLevelTargets(targetSpritesArray);

            facebookGroup.SetActive(FB.IsLoggedIn);
            nonFacebookGroup.SetActive(!FB.IsLoggedIn);
            targetGroup.SetActive(true);
            startLevleBtn.gameObject.SetActive(true);

            // Scales the rank title to 90 percent of the font scale factor.
            rankTitle.transform.localScale = Vector3.one * 0.9f * GameUtility.GetFontScaleFactor();
        }
        activeCharacter = null;
    }

    void SetItemCallBack(UIItem item)
    {
        item.ShowCheckPic();
        GameLevelManager.Instance.SetGoLevelItem(item.Id);
    }

	/// <summary>
	/// Resets every rank row, which assumes each child of rankGrid carries a UIRankUser.
	/// </summary>
	void OnDisable()
    {        
        for (int i = 0, i_max = rankGrid.childCount; i < i_max; ++i)
        {
			UIRankUser rankUser = rankGrid.GetChild (i).GetComponent<UIRankUser> ();
			rankUser.ResetSprite ();
            rankUser.gameObject.SetActive(false);
        }

        staminaIcon.gameObject.SetActive (false);

        CitrusEventManager.instance.RemoveListener<FetchRankCompleteEvent>(OnFetchRankCompleteEvent);
		CitrusEventManager.instance.RemoveListener<FetchUserDetailCompleteEvent>(OnFetchUserDetailCompleteEvent);
        CitrusEventManager.instance.RemoveListener<FreeSkinVideoEvent>(OnFreeSkinVideoEvent);
        CitrusEventManager.instance.RemoveListener<FreeBoosterVideoEvent>(OnFreeBoosterVideoEvent);
        CitrusEventManager.instance.RemoveListener<FacebookLogInEvent>(OnFacebookLogInEvent);
        CitrusEventManager.instance.RemoveListener<FreeSkinViewCloseEvent>(OnFreeSkinViewCloseEvent);
        CitrusEventManager.instance.RemoveListener<RestoreLifePostCloseEvent>(OnRestoreLifePostCloseEvent);
        CitrusEventManager.instance.RemoveListener<GoldViewPostCloseEvent>(OnGoldViewPostCloseEvent);
        CitrusEventManager.instance.RemoveListener<HighlightCharEvent>(OnHighlightCharEvent);
        CitrusEventManager.instance.RemoveListener<SelectSkinEvent>(OnSelectSkinEvent);
    }

    /// <summary>
    /// Order matters: SetUpLevel must fill mLevelData and availableColors before TempSkin is read
    /// and before SelectSkinEvent is raised, because the skin handler checks skill use against
    /// those colors.
    /// </summary>
    public void Show(int levelId, bool failGame = false)
    {
        base.Show();       
        arrow.SetActive(false);

        mLevelId = levelId;
        bFailGame = failGame;

        // The interstitial check runs only for users with no purchases who have cleared more than
        // the configured level count.
        if (UserStatusManager.Instance.GetIAPCount() <= 0 && UserStatusManager.Instance.GetClearedLevel() > GameValueManager.Instance.GetValue(68).Value)
        {
            System.DateTime now = DateTime.Now;
            long ticks = UserStatusManager.Instance.GetLastInterstitialTicks();
            // Stored ticks count from the default DateTime, so this rebuilds the last ad time; for
            // example, with a last ad at 10:00 and a span of 30 minutes, an ad shows at or after
            // 10:30.
            DateTime lastPopDateTime = new DateTime().AddTicks(ticks);
            int span = GameValueManager.Instance.GetValue(69).Value;
            DateTime checkDateTime = lastPopDateTime.AddMinutes(span);


            if (checkDateTime.CompareTo(now) <= 0)
            {
                Singleton<AdsUtility>.Instance.ShowInterstitial(AdsUtility.AdInterLocation.LevelStart);
            }

        }


        SetUpLevel();
        psudoSelection = -1;

        // A non-negative first TempSkin entry forces that skin for this level.
        if (mLevelData.TempSkin.Count > 0 && mLevelData.TempSkin[0] >= 0)
        {
            psudoSelection = mLevelData.TempSkin[0];

        }
        int skillId = (int)UserStatusManager.Instance.GetLastUsedCharId();

        if (psudoSelection != -1)
        {
            // A forced skin is raised with the last flag false, while the saved character is
            // raised with it true.
            CitrusEventManager.instance.Raise(new SelectSkinEvent(psudoSelection, true, true, false));
        }
        else
        {
            CitrusEventManager.instance.Raise(new SelectSkinEvent(skillId, true, true, true));
        }

        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {
            CitrusEventManager.instance.Raise(new UnloadCharacterEvent());
        }

        List<FriendScore> friendScores = null;

        // Cached friend scores are drawn at once; otherwise rows are hidden, the loading circle
        // shows, and a fetch starts whose result arrives through OnFetchRankCompleteEvent.
        UserSocialManager.Instance.SocialSave.TrytoGetFriendScores(mLevelId.ToString(), out friendScores);

        if (friendScores != null)
        {
            UpdateRank(friendScores);
        }
        else
        {
            for (int i = 0, i_max = rankGrid.childCount; i < i_max; ++i)
            {
                rankGrid.GetChild(i).gameObject.SetActive(false);
            }
            circle.SetActive(true);

            Singleton<RankUtility>.Instance.ResetFetchCount();
            Singleton<RankUtility>.Instance.StartCoroutine(Singleton<RankUtility>.Instance.crGetFriendRank(mLevelId));
        }

        // Buttons stay off until MoveInComplete turns them back on after the move-in animation.
        ToggleButtonActive(false);
    }

    public override void Close()
    {   
        GameLevelManager.Instance.bBoosted = false;
        // After a failed game the view is not closed but the whole game quits via GameMain.
        if (!bFailGame)
        {
            base.Close();   

            if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
            {
                GameMenuMain.Instance.LoadLevelViewClosed();
            }

            GameTutorialMain.Instance.CheckIsTutorialBtn(1);
        }
        else
        {
            ToggleButtonActive(false);
            GameTutorialMain.Instance.RemoveAllOveride();

            GameMain.Instance.Quit(true);
        }
    }

    public override void PostClose()
    {
        base.PostClose();
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            GameMenuMain.Instance.StartCoroutine(GameMenuMain.Instance.crProcessWindowPostClose(true));
        }
    }

	/// <summary>
	/// Shows one child per sprite and hides the rest; each image takes the cell width and keeps the
	/// sprite's aspect ratio. For example, with a cell size of 100 and a 50 by 80 sprite, the image
	/// becomes 100 by 160. Children without an Image are left untouched.
	/// </summary>
	void SetLevelTargets(List<Sprite> sprites) {
        var grid = levelTargets.GetComponent<GridLayoutGroup>();
        float cellSize = grid.cellSize.x;
        for(int targetIndex = 0; targetIndex < levelTargets.childCount; ++targetIndex)
        {
            var child = levelTargets.GetChild(targetIndex);
            var image = child.GetComponentInChildren<Image>();
            if (image)
            {
                if(targetIndex < sprites.Count)
                {
                    child.gameObject.SetActive(true);
                    image.sprite = sprites[targetIndex];

                    image.rectTransform.sizeDelta = new Vector2(cellSize, ((float)sprites[targetIndex].rect.height / (float)sprites[targetIndex].rect.width) * cellSize);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
               
            }
           
        }
	}

    /// <summary>
    /// On a failed start the restore-life view opens through the current scene's controller; the
    /// tutorial check runs either way.
    /// </summary>
    public void OnStartLevel()
    {
        if (!TryStartLevel())
        {
            if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
            {
                GameMenuMain.Instance.ShowRestoreLifeView();
            }
            else
            {
                GameMain.Instance.ShowRestoreLifeView(null);
            }
        }

        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
    }

    /// <summary>
    /// Starting needs unlimited stamina or a stamina count at least the configured value; on
    /// success the level is recorded, the button's component is disabled so it cannot be pressed
    /// again, and the sound and LoadLevel are scheduled on timers.
    /// </summary>
    bool TryStartLevel()
    {
        int keepCount = GameValueManager.Instance.GetValue(34).Value;
        bool canStart = UserStatusManager.Instance.HaveUnlimitedStamina() || UserItemManager.Instance.GetCount(UserItemManager.staminaId) >= keepCount;
        if (canStart)
        {
            UserStatusManager.Instance.SetLastVisitedLevel(mLevelId);
            startLevleBtn.enabled = false;
            staminaIcon.gameObject.SetActive(true);
            UnityTimer.Start(this, StaminaAnimDelay - 0.2f, new Callback(() => Singleton<GameSoundManager>.Instance.PlaySFX(StartLevelSFXName)));
            UnityTimer.Start(this, StaminaAnimDelay, new Callback(LoadLevel));
        }

        return canStart;
    }

    public void OnRetryLevel()
    {
        // A crying character was attached after a failure, so the pet prefab is reset from the
        // last used character id before the retry.
        if (bCharCrying)
        {
            int charId = (int)UserStatusManager.Instance.GetLastUsedCharId();
            GameLevelManager.Instance.PetPrefeb = GameSkillManager.Instance.GetCharPrefabNameById(charId);
        }

        if (!TryRestartLevel())
        {
            CitrusEventManager.instance.Raise(new ShowNoStaminaEvent());
        }
    }

    /// <summary>
    /// Uses the same stamina rule as TryStartLevel but resets the running level in place.
    /// </summary>
    bool TryRestartLevel()
    {
        int keepCount = GameValueManager.Instance.GetValue(34).Value;
        bool canStart = UserStatusManager.Instance.HaveUnlimitedStamina() || UserItemManager.Instance.GetCount(UserItemManager.staminaId) >= keepCount;
        if (canStart)
        {
            GameTutorialMain.Instance.RemoveAllOveride();
            GameMain.Instance.ResetLevel();
        }

        return canStart;
    }


    void OnRestoreLifePostCloseEvent(RestoreLifePostCloseEvent e)
    {
        // Retries the start only while Mask is active in the hierarchy, so a closing restore-life
        // view does not start a level for a hidden popup.
        if (Mask.activeInHierarchy)
        {
            TryStartLevel();
        }
    }

    public void MoveInComplete()
    {
        bool bShowTutorial = false;
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            CitrusEventManager.instance.Raise(new BlockUserInput(false, false));
            GameMenuMain.Instance.bLockScreen = false;
            bShowTutorial = GameMenuMain.Instance.ShowTutorial();
        }

        // When a tutorial is shown the new-skin flag is cleared, so the arrow below stays hidden.
        if (bShowTutorial){
            UserStatusManager.Instance.SetHaveNewSkin(0);
        }
        arrow.SetActive(UserStatusManager.Instance.GetHaveNewSkin() > 0);

        ToggleButtonActive(true);
    }

    IEnumerator crCheckAutoScroll(CenterOnChild center)
    {
        // Waits 0.2 seconds, then each frame until centering ends, before re-enabling buttons and
        // telling the tutorial.
        yield return new WaitForSeconds(0.2f);
        while (center.IsCentering())
        {
            yield return null;
        }
        ToggleButtonActive(true);
        GameTutorialMain.Instance.CheckIsDeleyDone(3);
    }

    /// <summary>
    /// Plays unlock animations one at a time, waiting for each to finish; only the last selector is
    /// finalized with true.
    /// </summary>
    IEnumerator crUnlockSelectors(List<UISkinSelector> selectors)
    {
        int index = 0;

        while (index < selectors.Count)
        {
            UISkinSelector selector = selectors[index];
            selector.PlayUnlockAnimation();
            while (selector.IsUnlocking())
            {
                yield return null;
            }
            selector.FinalizeAnimation(index == selectors.Count - 1);
            ++index;
        }
    }

    public void LoadLevel()
    {
        // In the puzzle scene the game is reset in place; from the menu, worlds are turned off and
        // all pooled objects are despawned before the level loader runs.
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {
            GameMain.Instance.ResetGame();
        }
        else
        {
            GameMenuMain.Instance.TurnOffAllWorld();
            PoolManager.DespawnAll();
            UILoadLevelManager.LoadLevle(GameMenuMain.Instance.FaderRoot, true);

        }
    }

    /// <summary>
    /// Rows beyond the score count are hidden right away; existing rows are refilled and extra ones
    /// created by the coroutine.
    /// </summary>
    void UpdateRank(List<FriendScore> scoreList)
    {
        circle.SetActive(false);
        int childCount = rankGrid.childCount;
        for (int i = scoreList.Count; i < childCount; ++i)
        {
            rankGrid.GetChild(i).gameObject.SetActive(false);
        }

        StartCoroutine(crUpdateRank(scoreList, childCount));
    }

    /// <summary>
    /// After half a second, fills one row per frame: rows below currentCount are reused and later
    /// ones are instantiated. For example, with 3 rows and 5 scores, rows 0 to 2 are reused and 2
    /// are created. Ranks start at 1 and the last row is flagged.
    /// </summary>
    IEnumerator crUpdateRank(List<FriendScore> scoreList, int currentCount)
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < scoreList.Count; ++i)
        {
            UIRankUser rankUser = null;
            if (i < currentCount)
            {
                GameObject rankUserObject = rankGrid.GetChild(i).gameObject;
                rankUserObject.SetActive(true);
                rankUser = rankUserObject.GetComponent<UIRankUser>();
            }
            else
            {
                GameObject rankUserObject = UnityEngine.Object.Instantiate(userRankPrefab);

                rankUserObject.transform.SetParent(rankGrid.transform, false);

                rankUser = rankUserObject.GetComponent<UIRankUser>();

            }
            rankUser.UpdateInformation(scoreList[i], i + 1, i + 1 == scoreList.Count);

            yield return null;
        }

    }

    void OnFetchRankCompleteEvent(FetchRankCompleteEvent e)
    {
        // Fetches can finish after the user has moved to another level, so only results for the
        // shown level are drawn.
        if (e.levelID == mLevelId.ToString())
        {
            UpdateRank(e.scores);
        }
    }

    void OnFetchUserDetailCompleteEvent(FetchUserDetailCompleteEvent e)
    {
        // Inactive rows are skipped, so only displayed players refresh their details.
        for (int childIndex = 0; childIndex < rankGrid.childCount; ++childIndex)
        {
            var rank = rankGrid.GetChild(childIndex).gameObject;
            if (!rank.activeInHierarchy)
            {
                continue;
            }
            var rankUser = rank.GetComponent<UIRankUser>();
            rankUser.UpdateUserInformation();
        }
    }

    void OnHighlightCharEvent(HighlightCharEvent e)
    {
        // Keeps x and y and moves the character to a z of -8000.
        CharaRoot.transform.localPosition =
            new Vector3(CharaRoot.transform.localPosition.x, CharaRoot.transform.localPosition.y, -8000);
    }

    public void ConnectFacebook()
    {
        if (!FB.IsLoggedIn)
        {
            Singleton<NetworkHost>.Instance.LoginWithFB(FacebookLogInPlace.None);
        }
    }

    public void HighlightTarget()
    {
        GameMain.Instance.PlayLoseSound();
        UnityScene.GetCurrentScene().HiliteObject(GameMain.Instance.puzzleHub.locators[1].gameObject);
        UnityScene.GetCurrentScene().HiliteObject(GameMain.Instance.puzzleHub.puzzleCounter);
        // CanWatchAd returns false, so this takes the else branch and re-enables the buttons.
        if (bFailGame && CanWatchAd())
        {
            ToggleButtonActive(false);
            UnityTimer.Start(this, 1f, new Callback(() => { CitrusEventManager.instance.Raise(new ShowFreeSkinEvent()); }));
        }
        else
        {
            ToggleButtonActive(true);
        }
    }

    void OnFreeSkinVideoEvent(FreeSkinVideoEvent e)
    {
        GameLevelManager.Instance.FreeSkin = true;

        // The highlight runs half a second later and only when at least one ally is available.
        if (GameSkillManager.Instance.GetTotalAvailableAllies() > 0)
        {
            UnityTimer.Start(this, 0.5f, new Callback(() =>
            {
                topMask.SetActive(true);
                UnityScene.GetCurrentScene().HiliteObject(itemBackground);
                UnityScene.GetCurrentScene().HiliteObject(itemAnchor.transform.parent.parent.gameObject);
            }));
        }
    }

    void RemoveHighlightWhenFreeSkin()
    {
        UnityScene.GetCurrentScene().RemoveAllHilite();
        UnityScene.GetCurrentScene().HiliteObject(GameMain.Instance.puzzleHub.locators[1].gameObject);
        UnityScene.GetCurrentScene().HiliteObject(GameMain.Instance.puzzleHub.puzzleCounter);
        topMask.SetActive(false);
    }

    void OnFreeSkinViewCloseEvent(FreeSkinViewCloseEvent e)
    {
        UnityTimer.Start(this, 0.5f, new Callback(() => { ToggleButtonActive(true); }));
    }

    /// <summary>
    /// Increments the stored free-skin ad count and records the current time from UnbiasedTime in
    /// ticks.
    /// </summary>
    public void WatchAd()
    {
        int currentFreeSkinAdCount = UserStatusManager.Instance.GetFreeSkinAdCount();
        UserStatusManager.Instance.SetFreeSkinAdCount(currentFreeSkinAdCount + 1);

        long currentTimeTicks = UnbiasedTime.Instance.Now().Ticks;
        UserStatusManager.Instance.SetFreeSkinAdTicks(currentTimeTicks);
    }

    private bool CanWatchAd()
    {
        return false;
    }

    public int GetSelectedLevel()
    {
        return mLevelId;
    }

    public void LogInFacebook()
    {
        Singleton<NetworkHost>.Instance.LoginWithFB(FacebookLogInPlace.None);
    }
    private void OnFacebookLogInEvent(FacebookLogInEvent e)
    {

        // Draws the friend list for the shown level using the player's stored score, skipping the
        // update when the list is empty, then switches to the logged-in group.
        int levelID = mLevelId;
        int score = UserDataManager.Instance.LevelDataSave.GetLevelScores(levelID);

        List<FriendScore> list = Singleton<RankUtility>.Instance.GetCurrentFriendScoreList(levelID, score, false);
        if (list.Count > 0)
        {
            UpdateRank(list);
        }

        facebookGroup.SetActive(true);
        nonFacebookGroup.SetActive(false);

    }

    public override bool IfShowOpenSound()
    {
        // The opening sound plays only in the main menu scene.
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void PressBooster()
    {
        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
        // Without a rewarded ad a message is shown; when one is available nothing further happens
        // here.
        if (!Singleton<AdsUtility>.Instance.HaveRewarded())
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("No_Ads_Available"));
            return;
        }
    }

    void OnFreeBoosterVideoEvent(FreeBoosterVideoEvent e)
    {
        // Swaps to the boosted group and flags the level manager; SetUpLevel and Close clear the
        // flag again.
        NoBoosterGroup.SetActive(false);
        BoostedGroup.SetActive(true);
        GameLevelManager.Instance.bBoosted = true;
    }

    public GameObject NoBoosterGroup;
    public GameObject BoostedGroup;

    public void PressCloseButton()
    {
    }
}
