/*
 * Runs the in-game tutorial overlay. Screens call the CheckTutorial* methods with a level, planet
 * or item id. Chapters whose status is -1 or 0 and whose first step matches that scene and level
 * are queued on GameTutorialManager.WaitQueue, and StartTutorial then begins one. For each step,
 * ShowNowStep resets the overlay, then either finishes the delay at once (DeleyId 0) or waits
 * until CheckIsDeleyDone receives the step's delay id. DeleyFinished then grants items, highlights
 * board cells and HUD locators, shows the typed dialog and the arrow, and records the ids of the
 * buttons that advance. CheckIsTutorialBtn moves on through StartNextStep, or through EndTutorial
 * after the last step. Masks, arrows and text boxes are built once per prefab name and kept in
 * three caches.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using System;
public class GameTutorialMain : MonoBehaviourEx
{
    /// <summary>
    /// Keys are matched by their ToString text against a step's TextBgPos in GetDialogPosition. The
    /// position for each key comes from DialogPositionList.
    /// </summary>
    public enum DialogPositionKey
    {
        UpMost,
        Up,
        Middle,
        Down,
        DownMost
    }

    #region constant
    // Delay ids that callers pass to CheckIsDeleyDone; a step waits on the id in its data.
    public const int Tutorial_Delay_1 = 1;
    public const int Tutorial_Delay_6 = 6;

    /// <summary>
    /// Another delay id. CheckIsDeleyDone compares it, like the other delay ids, against the
    /// current step's DeleyId.
    /// </summary>
    public static class DeleyType
    {
        public const int StartTurn = 4;
    }

    // Button ids that callers pass to CheckIsTutorialBtn; 1 is the highlighted button of a step.
    public enum TutorPageSysBtn
    {
        Kitchen = 1,
    }

    public static class TutorButtonType
    {
        public const int EventTable = 1;
    }

    // Level ids passed to CheckTutorialToggleEnterLevel; a negative id matches no tutorial.
    public static class TutorPageLevel
    {
        public const int LevelMax = -1;
    }

    /// <summary>
    /// Picks which of the three per-prefab-name caches GetTutorDict returns, so the same prefab
    /// name can be cached separately as a mask, an arrow and a text box.
    /// </summary>
    private enum TutorType
    {
        Mask,
        Arrow,
        TextBg,
    }

    /// <summary>
    /// One value per public toggle entry point. CheckTutorialToggle switches on it to pick which
    /// scene name a chapter's first step must carry.
    /// </summary>
    private enum TutorialCondition
    {
        BeforeLevel = 1,
        EnterLevel,
        FinishLevel,
        CompleteLevel,
        GainItem,
        SkinScene,
        SkinChoose,
        AfterSkinChoose,
        Planet,
        MapPlanet,
        Lottory,
        Booster,
    }

    /// <summary>
    /// Member names are compared as strings with StepData.CurrentScene. Renaming a member changes
    /// which tutorial data rows match.
    /// </summary>
    private enum TutorialScene
    {
        Map,
        Puzzle,
        Load,
        Finish,
        PuzzleHud,
        Skin,
        SkinChoose,
        AfterSkinChoose,
        Planet,
        MapPlanet,
        Lottory,
        Booster,
    }
    #endregion

    #region Singleton
    private static GameTutorialMain sSelf = null;

    /// <summary>
    /// The instance is found with FindObjectOfType on first access and cached in sSelf. When none
    /// exists the getter returns null and searches again on the next access.
    /// </summary>
    public static GameTutorialMain Instance
    {
        get
        {
            if (sSelf == null)
            {
                sSelf = FindObjectOfType<GameTutorialMain>();
            }
            return sSelf;
        }
    }
    #endregion

    public Transform components;
    private GameObject highlightObject = null;
    /// <summary>
    /// Set from the result of UserStatusManager.TryToStartTutorial in StartTutorial and cleared in
    /// EndTutorial.
    /// </summary>
    private bool mIsPlaying = false;
    public bool isPlaying { get { return mIsPlaying; } }

    private void Awake()
    {
        // Clears GameTutorialManager's tutorial state each time this component wakes.
        GameTutorialManager.Instance.ResetTutorial();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Each cache maps a prefab name to the object that GetTutorialComponent built for it.
    /// ResetAllTutorDict drops only the references, so the objects stay under components.
    /// </summary>
    private Dictionary<string, GameObject> arrowDict = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> maskDict = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> textBgDict = new Dictionary<string, GameObject>();

    /// <summary>
    /// True while the dialog typewriter effect runs. CheckIsTutorialBtn ignores button presses
    /// until TutorialTextFinished clears it.
    /// </summary>
    private bool bTutorialTextTypeProgressing = false;

    /// <summary>
    /// Added to the arrow child's local position in SetTutorialComponentsWorldPosition. The
    /// ForBlock offset is added on top only when the arrow points at a board cell.
    /// </summary>
    public Vector2 DefaultArrowOffset;
    public Vector2 DefaultArrowOffsetForBlock;
    /// <summary>
    /// Switched on while dialog text types and during the one-second wait of the ShowLevel command.
    /// </summary>
    public GameObject shield;
    public List<RectTransform> charLocators;

    #region Sound
    /// <summary>
    /// Played when a dialog box appears: bgClip1Name for DialogMode 1, bgClip2Name for any other
    /// mode.
    /// </summary>
    public string bgClip1Name;
    public string bgClip2Name;
    #endregion

    #region Public API
    public bool CheckTutorialToggleBeforeLevel(int levelId)
    {
        bool checkResult = CheckTutorialToggle(TutorialCondition.BeforeLevel, levelId);
        return checkResult;
    }

    /// <summary>
    /// The banner ad is hidden when this call starts a tutorial and shown when it does not.
    /// </summary>
    public bool CheckTutorialToggleEnterLevel(int levelId)
    {
        bool checkResult = CheckTutorialToggle(TutorialCondition.EnterLevel, levelId);
        if (!checkResult)
        {
            AdsUtility.Instance.ShowBanner();
        }
        else
        {
            AdsUtility.Instance.HideBanner();
        }

        return checkResult;
    }

    public void CheckTutorialToggleGainItem(int itemId)
    {
        bool checkResult = CheckTutorialToggle(TutorialCondition.GainItem, itemId);
    }

    public bool CheckTutorialToggleCompleteLevel(int levelId)
    {
        bool checkResult = CheckTutorialToggle(TutorialCondition.CompleteLevel, levelId);
        return checkResult;
    }

    public bool CheckTutorialToggleSkin(int levelId)
    {
        bool checkResult = CheckTutorialToggle(TutorialCondition.SkinScene, levelId);
        return checkResult;
    }

    public void CheckTutorialToggleFinishLevel(int levelId)
    {
        bool checkResult = CheckTutorialToggle(TutorialCondition.FinishLevel, levelId);
    }
    public bool CheckTutorialToggleSkinChoose(int levelId)
    {
        bool checkResult = CheckTutorialToggle(TutorialCondition.SkinChoose, levelId);
        return checkResult;
    }

    public void CheckTutorialToggleAfterSkinChoose(int levelId)
    {
        bool checkResult = CheckTutorialToggle(TutorialCondition.AfterSkinChoose, levelId);
    }

    public bool CheckTutorialTogglePlanet(int levelId)
    {
        bool checkResult = CheckTutorialToggle(TutorialCondition.Planet, levelId);
        return checkResult;
    }

    /// <summary>
    /// MapPlanet is the only condition that also compares the planet, so it needs a second
    /// argument.
    /// </summary>
    public bool CheckTutorialToggleMapPlanet(int levelId, int planet)
    {
        bool checkResult = CheckTutorialToggle(TutorialCondition.MapPlanet, levelId, planet);
        return checkResult;
    }
    public bool CheckTutorialLottory(int levelId)
    {
        bool checkResult = CheckTutorialToggle(TutorialCondition.Lottory, levelId);
        return checkResult;
    }

    public bool CheckTutorialBooster(int levelId)
    {
        bool checkResult = CheckTutorialToggle(TutorialCondition.Booster, levelId);
        return checkResult;
    }

    /// <summary>
    /// Checks every chapter whose status is -1 or 0, using step 1 of each as its trigger. Status
    /// index i is chapter number i+1. ShouldFinishChapter n (&gt;0) requires status entry n-1 to
    /// equal 1, and ShouldNotFinishChapter n requires it not to. Matches are appended to WaitQueue
    /// as zero-based indices. StartTutorial runs even when nothing matched, and its result is
    /// returned.
    /// </summary>
    private bool CheckTutorialToggle(TutorialCondition type, params int[] args)
    {
        List<int> chapters = GetInactiveTutorial();

        foreach (var element in chapters)
        {
            // Example: status list [1, 0, -1] yields indices [2, 1], so chapter 3's step 1 is
            // checked before chapter 2's.
            int nowChapter = element + 1;
            GameDataTutorial nowTutorial = GameTutorialManager.Instance.GetTutorial(nowChapter, 1);

            if (nowTutorial == null)
            {
                continue;
            }

            GameDataTutorial.TutorialStepToggle toggle = nowTutorial.StepToggle;
            bool bPassed = false;

            if (nowTutorial.StepData.ShouldFinishChapter > 0 && UserStatusManager.Instance.GetTutorials()[nowTutorial.StepData.ShouldFinishChapter - 1] != 1)
            {
                continue;
            }

            if (nowTutorial.StepData.ShouldNotFinishChapter > 0 && UserStatusManager.Instance.GetTutorials()[nowTutorial.StepData.ShouldNotFinishChapter - 1] == 1)
            {
                continue;
            }

            switch (type)
            {
                case TutorialCondition.BeforeLevel:
                    // Requiring args[0] > -1 means a negative level id never matches, whatever
                    // toggle.Level holds.
                    bPassed = toggle.Level == args[0] && args[0] > -1 && nowTutorial.StepData.CurrentScene == TutorialScene.Load.ToString();
                    break;
                case TutorialCondition.EnterLevel:
                    bPassed = toggle.Level == args[0] && args[0] > -1 && (nowTutorial.StepData.CurrentScene == TutorialScene.Puzzle.ToString() || nowTutorial.StepData.CurrentScene == TutorialScene.PuzzleHud.ToString());
                    break;
                case TutorialCondition.FinishLevel:
                    bPassed = toggle.Level == args[0] && args[0] > -1 && nowTutorial.StepData.CurrentScene == TutorialScene.Finish.ToString();
                    break;
                case TutorialCondition.CompleteLevel:
                    bPassed = toggle.Level == args[0] && args[0] > -1 && nowTutorial.StepData.CurrentScene == TutorialScene.Map.ToString();
                    break;
                case TutorialCondition.SkinScene:
                    bPassed = toggle.Level == args[0] && args[0] > -1 && nowTutorial.StepData.CurrentScene == TutorialScene.Skin.ToString();
                    break;
                case TutorialCondition.SkinChoose:
                    bPassed = toggle.Level == args[0] && args[0] > -1 && nowTutorial.StepData.CurrentScene == TutorialScene.SkinChoose.ToString();
                    break;
                case TutorialCondition.AfterSkinChoose:
                    bPassed = toggle.Level == args[0] && args[0] > -1 && nowTutorial.StepData.CurrentScene == TutorialScene.AfterSkinChoose.ToString();
                    break;
                case TutorialCondition.Planet:
                    bPassed = toggle.Level == args[0] && args[0] > -1 && nowTutorial.StepData.CurrentScene == TutorialScene.Planet.ToString();
                    break;
                // Booster ignores the level argument and matches on the step's scene alone.
                case TutorialCondition.Booster:
                    bPassed = nowTutorial.StepData.CurrentScene == TutorialScene.Booster.ToString();
                    break;
                case TutorialCondition.MapPlanet:
                    bPassed = toggle.Level == args[0] && toggle.Planet == args[1] && args[0] > -1 && nowTutorial.StepData.CurrentScene == TutorialScene.MapPlanet.ToString();
                    break;
                case TutorialCondition.Lottory:
                    // Lottory checks only that the id is non-negative and the scene matches;
                    // toggle.Level is not compared.
                    bPassed = args[0] > -1 && nowTutorial.StepData.CurrentScene == TutorialScene.Lottory.ToString();
                    break;
                case TutorialCondition.GainItem:
                    break;
            }

            if (bPassed)
            {
                // The zero-based status index is queued, not the one-based chapter number.
                GameTutorialManager.Instance.WaitQueue.Add(element);
            }
        }

        return StartTutorial();
    }
    #endregion

    #region Unity Calls
    /// <summary>
    /// The text-end event triggers the arrow that was held back while dialog typed. The tracking
    /// event records the node that steps with position [-1] point at.
    /// </summary>
    private void OnEnable()
    {
        CitrusEventManager.instance.AddListener<TutorialTextEndEvent>(OnTutorialTextEndEvent, false);
        CitrusEventManager.instance.AddListener<UpdateTutorialTrackingEvent>(OnUpdateTutorialTrackingEvent, false);
    }

    private void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<TutorialTextEndEvent>(OnTutorialTextEndEvent);
        CitrusEventManager.instance.RemoveListener<UpdateTutorialTrackingEvent>(OnUpdateTutorialTrackingEvent);
    }

    private void OnTutorialTextEndEvent(TutorialTextEndEvent e)
    {
        ShowArrow();
    }

    private void OnUpdateTutorialTrackingEvent(UpdateTutorialTrackingEvent e)
    {
        lastGeneratedNode = e.trackingNode;
    }
    #endregion

    #region Private methods
    public void GainTutorialRewardsByProgressing()
    {
    }

    public void GainTutorialStartRewards(int chapter)
    {
    }

    public void GainTutorialEndRewards(int chapter)
    {
    }

    /// <summary>
    /// Indices of chapters whose status is 0.
    /// </summary>
    private List<int> GetProgressingTutorial()
    {
        return GetTutorialByState(0);
    }

    /// <summary>
    /// All status -1 indices come first, then all status 0 indices. Example: [0, -1, 1, -1] gives
    /// [1, 3, 0].
    /// </summary>
    private List<int> GetInactiveTutorial()
    {
        List<int> result = GetTutorialByState(-1);

        result.AddRange(GetTutorialByState(0));
        return result;
    }

    /// <summary>
    /// Returns the zero-based indices whose stored long status equals state, in list order. An
    /// empty status list gives an empty result.
    /// </summary>
    private List<int> GetTutorialByState(int state)
    {
        List<int> result = new List<int>();

        List<long> tutorial = UserStatusManager.Instance.GetTutorials();

        for (int i = 0; i < tutorial.Count; i++)
        {
            long singleTut = tutorial[i];

            if (singleTut == state)
            {
                result.Add(i);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns every index from 0 to Count-1, whatever each chapter's status is.
    /// </summary>
    private List<int> GetAllTutorial()
    {
        List<int> result = new List<int>();

        List<long> tutorial = UserStatusManager.Instance.GetTutorials();

        for (int i = 0; i < tutorial.Count; i++)
        {
            result.Add(i);
        }

        return result;
    }

    /// <summary>
    /// Button ids that advance the current step. DeleyFinished fills them from NextButtonIndex, and
    /// advancing or ending the tutorial clears them.
    /// </summary>
    private List<int> nextStepBtnIds = new List<int>();
    /// <summary>
    /// -1 when no tutorial runs. 0 makes ShowNowStep finish the step's delay at once. Any other
    /// value waits for a matching CheckIsDeleyDone call.
    /// </summary>
    private int deleyDoneId = -1;
    /// <summary>
    /// Command of the last step that DeleyFinished showed. ExecuteCommmand uses it at the start of
    /// the following step or at EndTutorial, so a command's effect lands one step later.
    /// </summary>
    private string nNextCommand = string.Empty;
    public List<DialogPositionLocator> DialogPositionList = new List<DialogPositionLocator>();
    /// <summary>
    /// AnimationMode[1] of the last shown dialog step, or 0 when the step had fewer than two
    /// values. Starts at -1. HiddenTutorial uses it as the box location, and a negative value
    /// leaves boxes untouched.
    /// </summary>
    private int nNextHideMode = -1;
    /// <summary>
    /// Order matters. The previous step's stored command runs first, and StartCoroutine executes it
    /// up to its first yield before returning. Then highlights are cleared, this step's special
    /// behavior runs, and the overlay is reset. The text box stays visible only when the step has a
    /// text position and no hide mode is pending. The mask is shown unless DeleyId is 1, 5 or 7.
    /// Example: DeleyId 5 hides the mask and waits for CheckIsDeleyDone(5).
    /// </summary>
    public void ShowNowStep()
    {
        StartCoroutine(ExecuteCommmand());
        RemoveAllOveride();
        GameDataTutorial.TutorialStep nowStep = GameTutorialManager.Instance.GetNowTutorial().StepData;

        deleyDoneId = nowStep.DeleyId;
        string command = nowStep.Command;
        ExecuteSpecialBehavior(command);

        HiddenTutorial(nowStep.TextBgPos != "None" && nNextHideMode == -1, deleyDoneId != 1 && deleyDoneId != 5 && deleyDoneId != 7, nNextHideMode);

        if (deleyDoneId == 0)
        {
            if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
            {
                GameMain.Instance.LockGame(false);
            }
            DeleyFinished();
        }
    }

    /// <summary>
    /// Each command acts only in its own scene type. When the scene does not match, the command
    /// stays stored and is tried again at the next step change or at EndTutorial.
    /// </summary>
    private IEnumerator ExecuteCommmand()
    {
        if (nNextCommand == "ShowLevel" && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            nNextCommand = string.Empty;
            // ShowLevel acts only when GetLevelTarget() is 0 or less. It shows the shield and
            // raises BlockUserInput for one second, then opens the next load-level view.
            if (GameMenuMain.Instance.GetLevelTarget() <= 0)
            {
                shield.SetActive(true);
                CitrusEventManager.instance.Raise(new BlockUserInput(true, false));
                yield return new WaitForSeconds(1.0f);
                    shield.SetActive(false);
                GameMenuMain.Instance.ShowNextLoadLevelView(true);
            }
        }
        else if (nNextCommand == "MaxMP" && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {
            nNextCommand = string.Empty;
            // Forces the first ally of scene 0 to full MP.
            GameMain.Instance.GetScene(0).GetAlly(0).ForceMaxMP();
        }
        else if (nNextCommand == "MoveChar" && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            nNextCommand = string.Empty;
			// Sets the last visited level to one past the cleared level and asks GameLevelManager
			// to pop it up.
			UserStatusManager.Instance.SetLastVisitedLevel(UserStatusManager.Instance.GetClearedLevel() + 1);
            GameLevelManager.Instance.ForcePopup = true;
        }
        else if (nNextCommand == "ChangeText" && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {
            nNextCommand = string.Empty;
            // Sets this color when the step after a ChangeText step starts. ExecuteInTutorBehavior
            // sets the other color while the ChangeText step itself is shown.
            GameMain.Instance.AllyCD.CDValue.color = new Color(0.2f, 0.325f, 0.537f, 1.0f);
        }
		else if (nNextCommand == "GetArcher" && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
		{
			nNextCommand = string.Empty;

			// The archer animation runs on GameMenuMain after a 0.6 second timer, so it does not
			// depend on this object staying active.
			UnityTimer.Start(GameMenuMain.Instance, 0.6f, () =>
			{
				GameMenuMain.Instance.StartCoroutine(GameMenuMain.Instance.crGetArcherAnimation());
			});
		}
        yield return null;
    }

    /// <summary>
    /// Runs as soon as a step is shown, before its delay ends, and only in the main menu. The
    /// temporary unlock flags let the map HUD show the achievement, planet or lottery buttons
    /// during the tutorial.
    /// </summary>
    private void ExecuteSpecialBehavior(string command)
    {
        if (command == "EnableAchievement" && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            GameMenuMain.Instance.bTempUnlockAchievementButton = true;
            GameMenuMain.Instance.mapHud.ShowDownGroup();
        }
        else if (command == "EnablePlanet" && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            GameMenuMain.Instance.bTempUnlockPlanetButton = true;
            GameMenuMain.Instance.mapHud.ShowDownGroup();
        }
        else if (command == "HideBottom" && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            GameMenuMain.Instance.mapHud.HideDownGroup();
        }
        else if (command == "ShowBottom" && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            GameMenuMain.Instance.mapHud.ShowDownGroup();
        }else if (command == "EnableLottory" && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            GameMenuMain.Instance.bTempUnlockLottoryButton = true;
        }
    }

    /// <summary>
    /// Runs when the step's delay finishes. It pairs with the ChangeText branch of ExecuteCommmand,
    /// which sets the other color one step later.
    /// </summary>
    private void ExecuteInTutorBehavior(string command)
    {
        if (command == "ChangeText" && UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {
            GameMain.Instance.AllyCD.CDValue.color = new Color(1.0f, 0.976f, 0.914f, 1.0f);
        }
    }

    /// <summary>
    /// Set by UpdateTutorialTrackingEvent. Steps whose MaskPos or ArrowPos is the single value -1
    /// read its node and cell.
    /// </summary>
    private PuzzleNode lastGeneratedNode = null;
    /// <summary>
    /// Shows the current step once its delay is met. It reports the FTUE start, grants items,
    /// finishes linked chapters, shows the mask, highlights targets, shows the dialog and arrow,
    /// and finally stores the command and advancing buttons. When the text box object has no
    /// UITutorialBox, the method returns before that final storing, so no button id is recorded for
    /// the step.
    /// </summary>
    private void DeleyFinished()
    {
        GameDataTutorial.TutorialStep nowStep = GameTutorialManager.Instance.GetNowTutorial().StepData;
        GameDataTutorial nowTutor = GameTutorialManager.Instance.GetNowTutorial();

        BIUtility.Instance.StartFTUE(nowTutor.Chapter, nowTutor.Step, false);
        ExecuteInTutorBehavior(nowStep.Command);
        // A negative ItemId means the step grants nothing. Otherwise ItemCount is added, and the
        // battle item UI is told which id changed.
        if(nowStep.ItemId >= 0)
        {
            UserItemManager.Instance.AddItem(nowStep.ItemId, nowStep.ItemCount);
            CitrusEventManager.instance.Raise(new UpdateBattleItemEvent(nowStep.ItemId));
        }

        // A first entry of -1 means no linked chapters. Each value is a one-based chapter number,
        // so [3, 5] finishes status indices 2 and 4 and reports chapters 3 and 5.
        if (nowStep.EffectLevels.Count > 0 && nowStep.EffectLevels[0] != -1)
        {
            foreach (var element in nowStep.EffectLevels)
            {
                UserStatusManager.Instance.TryToFinishTutorial(element - 1);
                BIUtility.Instance.StartFTUE(element, 0, true);
            }
        }

        #region Reset Mask
        GameObject maskObj = GetTutorialComponent(TutorType.Mask, nowStep.MaskName);

        // The mask object is activated if needed, placed at local (0,0) and shown, whatever the
        // step's mask position says.
        SetTutorialComponentsPosition(0, 0, maskObj);
        UITutorialMask mask = maskObj.GetComponent<UITutorialMask>();

        mask.ShowMask(true);
        #endregion
        highlightObject = null;

        #region Icon Highlight
        if (nowStep.CurrentScene == TutorialScene.Puzzle.ToString() || nowStep.CurrentScene == TutorialScene.PuzzleHud.ToString())
        {
            PuzzleScene scene = GameMain.Instance.GetScene(0);

            // MaskPos holds (x, y) pairs, and a trailing odd value is skipped. A cell is found at
            // y * Width + x, so with Width 9 the pair (2, 3) is block 29. When that cell has no
            // node and no teleport, the cell one row further, (2, 4) = block 38, is checked for a
            // drop-out mark.
            if (nowStep.MaskPos.Count >= 2)
            {
                for (int i = 0; i + 2 <= nowStep.MaskPos.Count; i += 2)
                {
                    PuzzleBlock block = scene.PuzzleBlocks[nowStep.MaskPos[i + 1] * scene.Width + nowStep.MaskPos[i]];
                    if (block.StayingNode != null && block.StayingNode.SceneNode != null)
                    {
                        GamePuzzleNode node = block.StayingNode.SceneNode;
                        UnityScene.GetCurrentScene().HiliteObject(node.gameObject);

                        GamePuzzleBlock gamePuzzleBlock = node.NodeInstance.StayingBlock.SceneBlock;

                        // A dirty node's cell also gets its HP node highlighted.
                        if (gamePuzzleBlock.isDirtyNode())
                        {
                            UnityScene.GetCurrentScene().HiliteObject(gamePuzzleBlock.GetHPNode().gameObject);
                        }
                    }else if(block.SceneBlock.GetTelepot() != null)
                    {
                        UnityScene.GetCurrentScene().HiliteObject(block.SceneBlock.GetTelepot(), false, 0, true);
                    }
                    else
                    {
                        block = scene.PuzzleBlocks[(nowStep.MaskPos[i + 1]+1) * scene.Width + nowStep.MaskPos[i]];
                        if (block.SceneBlock.GetDropOutMark() != null)
                        {
                            UnityScene.GetCurrentScene().HiliteObject(block.SceneBlock.GetDropOutMark());
                        }
                    }
                }
            }
            else if (nowStep.MaskPos.Count == 1 && nowStep.MaskPos[0] == -1)
            {
                GamePuzzleNode node = lastGeneratedNode.SceneNode;
                UnityScene.GetCurrentScene().HiliteObject(node.gameObject);
            }
        }
        #endregion

        #region Button Highlight
        // Locators stay null for the Puzzle scene. Its buttons are handled by the puzzleHub block
        // further down.
        List<RectTransform> locators = null;

        if (nowStep.CurrentScene == TutorialScene.Map.ToString() || nowStep.CurrentScene == TutorialScene.Skin.ToString() || nowStep.CurrentScene == TutorialScene.Planet.ToString() || nowStep.CurrentScene == TutorialScene.MapPlanet.ToString())
        {
            locators = GameMenuMain.Instance.mapHud.locators;
        }
        else if (nowStep.CurrentScene == TutorialScene.Load.ToString() || nowStep.CurrentScene == TutorialScene.SkinChoose.ToString() || nowStep.CurrentScene == TutorialScene.AfterSkinChoose.ToString())
        {
            locators = GameMenuMain.Instance.LoadLevelView.locators;
        }
        else if (nowStep.CurrentScene == TutorialScene.PuzzleHud.ToString() || nowStep.CurrentScene == TutorialScene.Booster.ToString())
        {
            locators = GameMain.Instance.puzzleHub.locators;
        }
        else if (nowStep.CurrentScene == TutorialScene.Finish.ToString())
        {
            locators = GameMain.Instance.PuzzleGameEndUI.locators;
        }
        else if (nowStep.CurrentScene == TutorialScene.Lottory.ToString())
        {
            if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
                locators = GameMenuMain.Instance.LottoryView.locators;
            else
                locators = GameMain.Instance.LottoryView.locators;
        }

        //Show Normal Tutorial Highlight Object
        int firstButtonIndex = nowStep.ButtonIndex[0];
        // Only the first ButtonIndex becomes highlightObject, which ShowArrow aims at. A negative
        // or out-of-range index leaves it null.
        if (locators != null && firstButtonIndex >= 0 && firstButtonIndex < locators.Count)
        {
            highlightObject = locators[firstButtonIndex].gameObject;
        }

        if (highlightObject != null)
        {
            UnityScene.GetCurrentScene().HiliteObject(highlightObject);
        }

        if (locators != null)
        {
            // Indices after the first are highlighted too, but they never become the arrow target.
            for (int i = 1; i < nowStep.ButtonIndex.Count; i++)
            {
                UnityScene.GetCurrentScene().HiliteObject(locators[nowStep.ButtonIndex[i]].gameObject);
            }
        }

        if (nowStep.SpecialHighlight[0] >= 0)
        {
        }

        //Show Subscene Tutorial Highlight Button
        if (nowStep.CurrentScene == TutorialScene.Puzzle.ToString() && nowStep.ButtonIndex[0] >= 0)
        {
            for (int i = 0; i < nowStep.ButtonIndex.Count; i++)
            {
                UnityScene.GetCurrentScene().HiliteObject(GameMain.Instance.puzzleHub.locators[nowStep.ButtonIndex[i]].gameObject);
            }
        }

        //Show subscene Bottom highlight button
        if ((nowStep.CurrentScene == TutorialScene.PuzzleHud.ToString()
            || nowStep.CurrentScene == TutorialScene.Puzzle.ToString())
            && nowStep.ButtonIndex[0] >= 0
            && GameMain.Instance.puzzleHub.coLocators[nowStep.ButtonIndex[0]] != null)
        {
            UnityScene.GetCurrentScene().HiliteObject(GameMain.Instance.puzzleHub.coLocators[nowStep.ButtonIndex[0]].gameObject);
        }
        #endregion

        // Stays false unless text starts typing. When typing starts, the arrow waits for
        // TutorialTextEndEvent.
        bool arrowShowing = false;

        if (nowStep.TextBgPos != null && nowStep.TextBgPos != "None")
        {
            GameObject boxObj = GetTutorialComponent(TutorType.TextBg, nowStep.TextBgName);

            UITutorialBox box = boxObj.GetComponent<UITutorialBox>();

            if (box == null)
                return;

            box.gameObject.SetActive(true);

            // Update Tutorial Style
            box.SetMode(nowStep.DialogMode);

            bool bReloadText = false;

            // Animation Action
            if (nowStep.AnimationMode.Count >= 2)
            {
                if (nowStep.AnimationMode[0] >= 0)
                {
                    bReloadText = true;
                    box.SetLocation(nowStep.AnimationMode[0]);
                    box.UpdateImage(nowStep.FaceImage, nowStep.ImageIndex);
                }
                else
                {
                    box.CharAnimation();
                    UnityTimer.Start(this, 0.07f, () =>
                        {
                            box.UpdateImage(nowStep.FaceImage, nowStep.ImageIndex);
                        });
                }

                nNextHideMode = nowStep.AnimationMode[1];
            }
            else
            {
                box.SetLocation(0);
                nNextHideMode = 0;
            }

            box.ShowBox(true);

            // Play sound effects
            if (nowStep.DialogMode == 1)
                GameSoundManager.Instance.PlaySFX(bgClip1Name);
            else
                GameSoundManager.Instance.PlaySFX(bgClip2Name);

            // A TextBgPos that matches no DialogPositionList key places the box at (0,0).
            var dialogPositionVals = GetDialogPosition(nowStep.TextBgPos);

            SetTutorialComponentsPosition(dialogPositionVals.x, dialogPositionVals.y, boxObj);

            box.UpdateText(nowStep);

            TypeEffect textType = boxObj.GetComponentInChildren<TypeEffect>();
            // While the text types, the shield blocks input and button advances are ignored.
            // TutorialTextFinished is registered on the effect's event to clear both.
            if (textType)
            {
                shield.SetActive(true);
                bTutorialTextTypeProgressing = true;
                textType.myEvent.AddListener(TutorialTextFinished);
                if (bReloadText)
                    textType.ReloadText();
                else
                    textType.StartType();

                arrowShowing = true;
            }

            CitrusEventManager.instance.Raise(new TutorialShowEvent());
        }

        if (!arrowShowing)
        {
            ShowArrow();
        }

        // Stored last so that the next ShowNowStep or EndTutorial runs this step's command.
        nNextCommand = nowStep.Command;
        nextStepBtnIds.Clear();
        nextStepBtnIds.AddRange(nowStep.NextButtonIndex);
    }

    /// <summary>
    /// Restarts typing on the current step's text box without reloading its text. Nothing happens
    /// when the box has no TypeEffect child.
    /// </summary>
    public void StartType()
    {
        GameDataTutorial.TutorialStep nowStep = GameTutorialManager.Instance.GetNowTutorial().StepData;
        GameObject boxObj = GetTutorialComponent(TutorType.TextBg, nowStep.TextBgName);
        TypeEffect textType = boxObj.GetComponentInChildren<TypeEffect>();

        if (textType)
        {
            textType.StartTypeNoReload();
        }
    }

    private const float CharInitialZ = -200;
    private const float CharLiftedZ = -40000;
    /// <summary>
    /// Arrows of PuzzleHud steps get this z; other arrows get z 0.
    /// </summary>
    private const float ArrowLiftedZ = -2500;

    /// <summary>
    /// ArrowPos picks the target. [0] shows no arrow. Two values point at board cell (x, y) with
    /// the block offset. [-1] points at the cell of the last generated node. In any other
    /// non-Puzzle scene the arrow points at highlightObject, or at the origin when that is null,
    /// and is mirrored when ArrowPos[0] is 0 or less.
    /// </summary>
    private void ShowArrow()
    {
        var selected = GameTutorialManager.Instance.GetNowTutorial();

        // The game is unlocked before the null check below. A HUD step that has an arrow
        // coordinate pair allows picking; every other step, or no tutorial, resumes normal running.
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
        {            
            if (selected != null && selected.StepData.CurrentScene == TutorialScene.PuzzleHud.ToString() && selected.StepData.ArrowPos.Count >= 2)
            {
                GameMain.Instance.UnLockGame(GameMain.GameState.Picking);
            }
            else
            {
                GameMain.Instance.UnLockGame(GameMain.GameState.Running);
            }
        }
        if (selected==null)
        {
            return;
        }
        GameDataTutorial.TutorialStep nowStep = selected.StepData;

        // True only for exactly one value equal to 0, the case in which no arrow is placed.
        bool toto = nowStep.ArrowPos.Count == 1 && nowStep.ArrowPos[0] == 0;

        if (!toto)
        {
            GameObject arrow = GetTutorialComponent(TutorType.Arrow, nowStep.ArrowName);

            if (nowStep.ArrowPos.Count == 2)
            {
                Vector3 blockPos = GetBlockPosition(nowStep.ArrowPos[0], nowStep.ArrowPos[1]);

                SetTutorialComponentsWorldPosition(blockPos.x, blockPos.y, arrow, true);
            }
            else if (nowStep.ArrowPos.Count == 1 && nowStep.ArrowPos[0] == -1)//new node for free action
            {
                Vector3 newNodePos = lastGeneratedNode.StayingBlock.SceneBlock.GetComponent<RectTransform>().position;

                SetTutorialComponentsWorldPosition(newNodePos.x, newNodePos.y, arrow, true);
            }
            else if (nowStep.CurrentScene != TutorialScene.Puzzle.ToString()) // Is not on board
            {
                Vector3 buttonPos;
                if (highlightObject)
                {
                    buttonPos = highlightObject.GetComponent<RectTransform>().position;
                }
                else
                {
                    buttonPos = new Vector3(0.0f, 0.0f, 0.0f);
                }
                if (nowStep.ArrowPos[0] > 0)
                    SetTutorialComponentsWorldPosition(buttonPos.x, buttonPos.y, arrow, false);
                else
                    SetTutorialComponentsWorldPosition(buttonPos.x, buttonPos.y, arrow, false, true);
            }
            RectTransform transArrow = arrow.GetComponent<RectTransform>();
            if (nowStep.CurrentScene == TutorialScene.PuzzleHud.ToString())
            {
                transArrow.localPosition = new Vector3(transArrow.localPosition.x, transArrow.localPosition.y, ArrowLiftedZ);
            }
            else
            {
                transArrow.localPosition = new Vector3(transArrow.localPosition.x, transArrow.localPosition.y, 0);
            }
        }
    }

    /// <summary>
    /// Clears every highlight of the current scene, including those of earlier steps.
    /// </summary>
    public void RemoveAllOveride()
    {
        UnityScene.GetCurrentScene().RemoveAllHilite();
    }

    /// <summary>
    /// Walks the children of this object's first child. Text boxes are relocated and shown or
    /// hidden only when nAnimationMode is 0 or more, so -1 leaves them as they are. Masks follow
    /// bHaveMask, and any other child is deactivated.
    /// </summary>
    public void HiddenTutorial(bool bHaveTextBox = false,bool bHaveMask = false, int nAnimationMode = 0)
    {
        Transform childs = transform.GetChild(0);

        for (int i = 0; i < childs.childCount; ++i)
        {
            UITutorialBox box = childs.GetChild(i).gameObject.GetComponent<UITutorialBox>();

            if (box != null)
            {
                if (nAnimationMode >= 0)
                {
                    box.SetLocation(nAnimationMode);
                    box.ShowBox(bHaveTextBox);
                }
            }
            else
            {
                UITutorialMask mask = childs.GetChild(i).gameObject.GetComponent<UITutorialMask>();

                if (mask != null)
                {
                    mask.ShowMask(bHaveMask);
                }
                else
                {
                    childs.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The first request for a name loads the prefab and caches it. Later requests return the same
    /// object. A type without a cache gives null.
    /// </summary>
    private GameObject GetTutorialComponent(TutorType type, string prefabName)
    {
        Dictionary<string, GameObject> dict = GetTutorDict(type);

        if (dict != null)
        {
            if (dict.ContainsKey(prefabName))
            {
                return dict[prefabName];
            }
            else
            {
                GameObject newTutorial = LoadTutorialComponent(prefabName, type);
                dict.Add(prefabName, newTutorial);
                return newTutorial;
            }
        }
        else
        {
            return null;
        }
    }

    private Dictionary<string, GameObject> GetTutorDict(TutorType type)
    {
        switch (type)
        {
            case TutorType.Mask:
                return maskDict;
            case TutorType.Arrow:
                return arrowDict;
            case TutorType.TextBg:
                return textBgDict;
            default:
                return null;
        }
    }

    /// <summary>
    /// Only the references are dropped. Existing objects stay under components, and the next
    /// request for a name loads a new one.
    /// </summary>
    public void ResetAllTutorDict()
    {
        maskDict.Clear();
        arrowDict.Clear();
        textBgDict.Clear();
    }

    /// <summary>
    /// Every name starting with "Comic" instantiates the same Resources prefab. Other names are
    /// spawned from PoolManager and parented to components with worldPositionStays false, so their
    /// local values are kept.
    /// </summary>
    private GameObject LoadTutorialComponent(string prefabName, TutorType type)
    {
        if (prefabName.StartsWith("Comic"))
        {
            UnityEngine.Object templodaer = Resources.Load("UI/Tutorial/Comic");
            GameObject objGame = Instantiate(templodaer, components) as GameObject;
            return objGame;
        }
        else
        {
            GameObject tutorCom = PoolManager.Spawn(prefabName, Vector3.zero, Quaternion.identity).gameObject;
            tutorCom.transform.localScale = Vector3.one;
            if (tutorCom)
                tutorCom.transform.SetParent(components, false);
            return tutorCom;
        }
    }

    /// <summary>
    /// Activates the object when it is inactive in the hierarchy, then sets its local position with
    /// z 0.
    /// </summary>
    private void SetTutorialComponentsPosition(float x, float y, GameObject o)
    {
        if (!o.activeInHierarchy)
        {
            o.SetActive(true);
        }

        o.transform.localPosition = new Vector3(x, y, 0);
    }

    /// <summary>
    /// Places child 0 at world (x, y), then shifts it in local space by the default offset. Reverse
    /// mirrors the whole object with a -1 x scale, triples the horizontal default shift and drops
    /// the vertical default shift. onBoard adds DefaultArrowOffsetForBlock on both axes.
    /// </summary>
    private void SetTutorialComponentsWorldPosition(float x, float y, GameObject o, bool onBoard, bool bReverse = false)
    {
        o.SetActive(true);
        if (bReverse)
        {
            o.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            o.transform.localScale = Vector3.one;
        }

        o.transform.GetChild(0).position = new Vector3(x, y, 0);
        Vector3 vec = o.transform.GetChild(0).localPosition;

        Vector2 factor = new Vector2(0, 0);
        if (onBoard)
        {
            factor = DefaultArrowOffsetForBlock;
        }

        int higherWhenReverse = 1;
        int directionForRevercse = 1;
        if (bReverse)
        {
            higherWhenReverse = 3;
            directionForRevercse = 0;
        }
        o.transform.GetChild(0).localPosition = new Vector3(vec.x + DefaultArrowOffset.x * higherWhenReverse + factor.x, vec.y + DefaultArrowOffset.x * directionForRevercse + factor.y, 0);
    }

    /// <summary>
    /// Uses the same y * Width + x indexing as the mask cells. Returns the origin when no GameMain
    /// exists.
    /// </summary>
    private Vector3 GetBlockPosition(int x, int y)
    {
        if (GameMain.Instance != null)
        {
            PuzzleScene scene = GameMain.Instance.GetScene(0);
            return scene.PuzzleBlocks[y * scene.Width + x].SceneBlock.GetComponent<RectTransform>().position;
        }

        return new Vector3(0.0f, 0.0f, 0.0f);
    }

    [System.Serializable]
    public class DialogPositionLocator
    {
        public DialogPositionKey key;
        public Vector2 position;
    }

    /// <summary>
    /// Returns the first entry whose key name equals the string. Example: "Up" gives that entry's
    /// position, and an unknown name gives (0,0).
    /// </summary>
    private Vector2 GetDialogPosition(string positionString)
    {
        foreach (var element in DialogPositionList)
        {
            if (element.key.ToString() == positionString)
            {
                return element.position;
            }
        }

        return new Vector2(0, 0);
    }



    /// <summary>
    /// StartNewTutorial returns a zero-based chapter index, or a negative value when nothing
    /// starts. Rewards use the one-based number, and music volume drops to 0.5 while the tutorial
    /// runs.
    /// </summary>
    private bool StartTutorial()
    {
        int chapter = GameTutorialManager.Instance.StartNewTutorial();
        if (chapter < 0)
        {
            return false;
        }
        int nowChapter = chapter + 1;
        GainTutorialStartRewards(nowChapter);
        mIsPlaying = UserStatusManager.Instance.TryToStartTutorial(chapter);
        CitrusEventManager.instance.Raise(new MusicVolumeEvent(0.5f, 0.5f));

        ShowNowStep();
        return true;
    }

    /// <summary>
    /// Shows the next step when the manager has one. Otherwise the tutorial ends.
    /// </summary>
    private void StartNextStep()
    {
        if (GameTutorialManager.Instance.StartNextStep())
        {
            ShowNowStep();
        }
        else
        {
            EndTutorial();
        }
    }

    /// <summary>
    /// Restores music volume and runs the last step's pending command. It resets the manager, the
    /// button ids and the delay id, hides the overlay with the last hide mode and clears
    /// highlights. The banner ad returns after two seconds.
    /// </summary>
    private void EndTutorial()
    {
        CitrusEventManager.instance.Raise(new MusicVolumeEvent(1.0f, 0.5f));
        StartCoroutine(ExecuteCommmand());
        int chapter = GameTutorialManager.Instance.CurrentChapter;
        int step = GameTutorialManager.Instance.CurrentStep;
        GameTutorialManager.Instance.ResetTutorial();
        nextStepBtnIds.Clear();
        deleyDoneId = -1;
        mIsPlaying = false;
        HiddenTutorial(false,false, nNextHideMode);
        RemoveAllOveride();
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            GameMenuMain.Instance.mapHud.ShowDownGroup();
        }
        UnityTimer.Instance.StartTimer(2.0f, ()=> { AdsUtility.Instance.ShowBanner(); });
   
    }

    /// <summary>
    /// Deactivates every direct child of components; the caches keep their references.
    /// </summary>
    public void HideAllComponents()
    {
        for (int i = 0; i < components.childCount; ++i)
        {
            components.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the shield and the typing flag, which lets CheckIsTutorialBtn advance again.
    /// </summary>
    public void TutorialTextFinished()
    {
        shield.SetActive(false);
        bTutorialTextTypeProgressing = false;

        TypeEffect temp = GetComponent<TypeEffect>();
        if (temp)
        {
            temp.myEvent.RemoveAllListeners();
        }
    }

    /// <summary>
    /// Advances only when btnId is listed for the step and no text is typing. Example:
    /// NextButtonIndex [1] with Kitchen (1) moves to the next step. The list is cleared first, so a
    /// second press of the same button does nothing.
    /// </summary>
    public void CheckIsTutorialBtn(int btnId)
    {
        if (nextStepBtnIds.Contains(btnId) && !bTutorialTextTypeProgressing)
        {
            nextStepBtnIds.Clear();
            StartNextStep();
        }
    }

    /// <summary>
    /// Ignored unless deleyId matches the current step's delay. A match calls LockGame(false) in
    /// the puzzle scene, then waits in CheckDelay before showing the step.
    /// </summary>
    public void CheckIsDeleyDone(int deleyId)
    {
        if (deleyDoneId == deleyId)
        {
            if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
            {
                GameMain.Instance.LockGame(false);
            }
            StartCoroutine(CheckDelay(deleyId));
        }
    }

    /// <summary>
    /// Lets callers test a delay id without starting the step.
    /// </summary>
    public bool CheckDelayMatch(int delayId)
    {
        return deleyDoneId == delayId;
    }

    /// <summary>
    /// Delay id 2 waits an extra 0.5 seconds. In the puzzle scene it then waits while the admire
    /// animation plays, and then until no text box captured at the start reports itself shown. Only
    /// then does DeleyFinished run.
    /// </summary>
    private IEnumerator CheckDelay(int deleyId)
    {
        if (deleyId == 2)
        {
            yield return new WaitForSeconds(0.5f);
        }

        bool InPuzzle = UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain;
        UITutorialBox[] boxes = components.GetComponentsInChildren<UITutorialBox>();
        while (InPuzzle && GameMain.Instance.PlayerAdmire.PlayerAdmirePlaying())
        {
            yield return null;
        }
        while (true)
        {
            bool willBreak = true;
            foreach (var element in boxes)
            {
                if (element.IsTutorialShow())
                {
                    willBreak = false;
                    break;
                }
            }

            if (willBreak)
            {
                DeleyFinished();
                break;
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Only logs and raises TutorialSkipEvent; nothing in this class changes here.
    /// </summary>
    public void SkipTutorial()
    {
        GameDebug.Log("You are going to skip the tutorial");
        CitrusEventManager.instance.Raise( new TutorialSkipEvent() );
    }
    #endregion
}
