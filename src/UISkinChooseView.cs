/*
 * Builds and runs the skin chooser window: a grid with one UISkinChooseCell per character sprite,
 * plus a CharaInfo panel describing the current choice. For slots 2 to 4 the grid slot and the
 * character id differ, so two mapping methods convert between them. ShowWithSelection works out
 * the level being prepared, refreshes every cell and the panel, then shows the window. A
 * SelectSkinEvent from any cell updates the panel and, for permanent valid choices, saves the last
 * used character. The coin count and purchase buttons follow ResourceUpdateEvent, and
 * HighlightSkinCoinGroupEvent flashes the coin group with a warning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using PelviRio;

public class UISkinChooseView : UIMoveAnimationView {
	[SerializeField] public RectTransform closeButton;
	[SerializeField] public Transform grid;
	[SerializeField] public List<Sprite> charSprites;
    [SerializeField] public List<Sprite> elementSprites;
	[SerializeField] public GameObject cellPrefab;
    [SerializeField] UISkinChooseCell CharaInfo;

    [SerializeField] public GameObject SkinCoinGroup;
    [SerializeField] public Text SkinCoinCount;

	LevelData currentLevelData;

	/// <summary>
	/// Opening from the map ignores the selected level and skips the tutorial checks.
	/// </summary>
	bool bOpenFromMap;
	int currentLevel = -1;
	/// <summary>
	/// Selection override set by ShowWithSelection; -1 falls back to the saved last used character.
	/// </summary>
	int psudoSelection = -1;

	List<UISkinChooseCell> listOfCells = new List<UISkinChooseCell>();

	void Start()
	{
		int currentSelection = GetCurrentSkinSelection();

		bool fromMenuMain =
			(UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu);

        if (fromMenuMain)
        {
            // On the main menu the close button, and below it the first four cells' groups, are
            // added to locators, so at least four sprites are needed.
            GameMenuMain.Instance.LoadLevelView.locators.Add(closeButton);
        }

        List<UISkinChooseCell> cells = new List<UISkinChooseCell>();

		for (int i = 0; i < charSprites.Count; i++)
		{
			GameObject card = (GameObject)Instantiate (cellPrefab);
			card.transform.SetParent(grid, false);
			UISkinChooseCell cell = card.GetComponent<UISkinChooseCell>() as UISkinChooseCell;
            // Slot i+1 shows character UpdatePostionIdToCharacter(i+1), so slot 2 shows character
            // 3, while the background parity still follows the slot.
            int imageIndex = UpdatePostionIdToCharacter(i + 1);
            cell.UpdateWithId(imageIndex, charSprites[i], i + 1, GetElementsWithId(imageIndex));
			// buttons is not declared here and comes from the base view.
			buttons.Add(card.GetComponent<Button>());
			listOfCells.Add(cell);

			// Start uses whatever level state is held at that point: -1 and null unless
			// ShowWithSelection ran first.
			cell.UpdateChar(currentLevel, currentLevelData, currentSelection);
            cells.Add(cell);
		}

        if (fromMenuMain)
        {
            for (int ai = 0; ai < 4; ai++)
            {
                GameMenuMain.Instance.LoadLevelView.locators.Add(cells[ai].mainGroup);
            }

            for (int ai2 = 0; ai2 < 4; ai2++)
            {
                GameMenuMain.Instance.LoadLevelView.locators.Add(cells[ai2].cornerGroup);
            }
        }
    }

    List<Sprite> GetElementsWithId(int id)
    {
        List<Sprite> result = new List<Sprite>();

        // Ids outside 1 to the pet count get only the first element sprite.
        if (id <= 0 || id > GameSkillManager.Instance.GetPetCount())
        {
            result.Add(elementSprites[0]);
            return result;
        }

        var ally = GameSkillManager.Instance.LoadAlly(id);

        // EnergyFrom is a bit mask where bit k selects elementSprites[k+1]: 5 (binary 101) gives
        // sprites 1 and 3, and 0 gives an empty list.
        int elementId = ally.EnergyFrom;
        int ei = 1;
        while (elementId > 0)
        {
            if ((elementId & 0x01) == 1)
            {
                result.Add(elementSprites[ei]);
            }
            ei++;
            elementId >>= 1;
        }

        return result;
    }

    /// <summary>
    /// Maps slots 2, 3 and 4 to characters 3, 4 and 2, and passes other values through;
    /// UpdateCharacterIdToPosition is its exact inverse.
    /// </summary>
    int UpdatePostionIdToCharacter(int origin)
    {
        if (origin == 2)
        {
            return 3;
        }
        else if (origin == 3)
        {
            return 4;
        }
        else if (origin == 4)
        {
            return 2;
        }

        return origin;
    }

    int UpdateCharacterIdToPosition(int origin)
    {
        if (origin == 3)
        {
            return 2;
        }
        else if (origin == 4)
        {
            return 3;
        }
        else if (origin == 2)
        {
            return 4;
        }

        return origin;
    }

    void UpdateInfo(int selection)
    {
        if (selection >= 1)
        {
            // The sprite is looked up by slot: character 2 sits at slot 4 and so uses
            // charSprites[3].
            CharaInfo.UpdateWithSelection(selection,
            charSprites[UpdateCharacterIdToPosition(selection) - 1],
            currentLevel,
            currentLevelData,
            GetElementsWithId(selection));
        }
        else
        {
            CharaInfo.UpdateWithSelection(selection,
                null,
                currentLevel,
                currentLevelData,
                GetElementsWithId(selection));
        }
    }

	// Update is called once per frame
	void Update ()
	{
        
	}

	void OnEnable()
	{
		// Listeners exist only while the view is enabled, and the coin count is refreshed on every
		// enable.
		CitrusEventManager.instance.AddListener<SelectSkinEvent>(OnSelectSkinEvent);
        CitrusEventManager.instance.AddListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
        CitrusEventManager.instance.AddListener<HighlightSkinCoinGroupEvent>(OnHighlightSkinCoinGroupEvent);
        UpdateSkinCoin();
	}

	void OnDisable()
	{
		CitrusEventManager.instance.RemoveListener<SelectSkinEvent>(OnSelectSkinEvent);
        CitrusEventManager.instance.RemoveListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
        CitrusEventManager.instance.RemoveListener<HighlightSkinCoinGroupEvent>(OnHighlightSkinCoinGroupEvent);
    }

	void OnSelectSkinEvent(SelectSkinEvent e)
	{
		// The panel follows every selection, even invalid ones; saving it requires permanent,
		// valid and usable.
		UpdateInfo(e.selectId);
		if (e.perm && e.valid && e.usable)
		{
			UserStatusManager.Instance.SetLastUsedCharId(e.selectId);

			bool fromMenuMain =
				(UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu);

            if (fromMenuMain)
            {
                // update main menu character
                var icon = GameMenuMain.Instance.GetPlayerIcon();
                if (icon != null)
                {
                    icon.InitCharacter();
                }
            }
		}
	}

	public void ShowWithSelection(int selection, bool fromMap = false)
	{
		bOpenFromMap = fromMap;

		psudoSelection = selection;

		// Read after psudoSelection is set, so the override takes effect.
		int currentSelection = GetCurrentSkinSelection();

		bool fromMenuMain =
			(UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu);

		if (fromMenuMain)
		{
			// Scenes other than the main menu and the puzzle scene keep the previous currentLevel.
			currentLevel = GameMenuMain.Instance.LoadLevelView.GetSelectedLevel();
		}
		else if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain)
		{
			currentLevel = GameMain.Instance.LoadLevelView.GetSelectedLevel();
		}

		if (fromMap)
		{
			currentLevel = -1;
		}

		// Levels of 0 or below, including the map's -1, carry no level data, so the cells apply no
		// trial limits.
		if (currentLevel > 0)
		{
			currentLevelData = GameLevelManager.Instance.LoadLevel(currentLevel);
		}
		else
		{
			currentLevelData = null;
		}

		foreach (UISkinChooseCell cell in listOfCells)
		{

			cell.UpdateChar(currentLevel, currentLevelData, currentSelection);
		}

		UpdateInfo(currentSelection);

        Show();
	}

	public override void PostShow()
	{
		base.PostShow ();

        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu
            && !bOpenFromMap)
        {
            GameTutorialMain.Instance.CheckTutorialToggleSkinChoose(GameMenuMain.Instance.LoadLevelView.GetSelectedLevel());
        }
	}

    public override void PostClose()
    {
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu
            && !bOpenFromMap)
        {
            // Runs before base.PostClose; the later post-close coroutine runs on the main menu
            // even when the window was opened from the map.
            GameTutorialMain.Instance.CheckTutorialToggleAfterSkinChoose(GameMenuMain.Instance.LoadLevelView.GetSelectedLevel());
        }
        base.PostClose();

        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GameMainMenu)
        {
            GameMenuMain.Instance.StartCoroutine(GameMenuMain.Instance.crProcessWindowPostClose(false));
        }
    }

    public override void Close()
    {
        base.Close();

        GameTutorialMain.Instance.CheckIsTutorialBtn(1);
    }

	public int GetCurrentSkinSelection()
	{
		if (psudoSelection == -1)
		{
			return (int) UserStatusManager.Instance.GetLastUsedCharId();
		}
		else
		{
			return psudoSelection;
		}
	}

    public void ShowElementDetail()
    {
        CitrusEventManager.instance.Raise(new ShowElementDetailEvent());
    }

    void OnResourceUpdateEvent(ResourceUpdateEvent e)
    {
        UpdateSkinCoin();
        // Also lets the info panel switch between its affordable and unaffordable buttons.
        CharaInfo.UpdateButtons();
    }

    void UpdateSkinCoin()
    {
        SkinCoinCount.text = GameUtility.TransformToShorterForm(
            UserItemManager.Instance.GetCount(5));
    }

    void OnHighlightSkinCoinGroupEvent(HighlightSkinCoinGroupEvent e)
    {
        StartCoroutine(crNoSkinCoinWarning());
    }

    IEnumerator crNoSkinCoinWarning()
    {
        // Highlights the coin group and shows the shortage message, waits frame by frame until no
        // message remains, then clears every highlight in the scene, not only this one.
        UnityScene.GetCurrentScene().HiliteObject(SkinCoinGroup, true, 4000, false);
        CitrusEventManager.instance.Raise(new ShowMessageEvent("Outfit_Coins_NotEnough", null));
        // wait for click to end
        while (UnityScene.GetCurrentSceneWithCommonPopups().HaveMessage()) yield return null;
        UnityScene.GetCurrentScene().RemoveAllHilite();
    }
}
