/*
 * Drives one character slot of the skin chooser, and the same component also serves as the view's
 * larger info panel. The view binds a character id, sprite and element icons with UpdateWithId or
 * UpdateWithSelection. UpdateChar then works out whether the character exists (valid), whether it
 * can be picked now (usable), whether it is only a trial for the chosen level, and whether its
 * skin still has to be claimed for a price. These flags are shared state: SelectChar broadcasts
 * them in a SelectSkinEvent and every cell moves its mark, while TryToPurchaseSkin and
 * UpdateButtons rely on the currentCost left by the last UpdateChar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using I2.Loc;
using PelviRio;

public class UISkinChooseCell : MonoBehaviour
{
    [SerializeField] public RectTransform mainGroup;
	[SerializeField] public Image background;
	[SerializeField] public Image character;
	[SerializeField] public Image mark;

	[SerializeField] public Material greyMaterial;

	[SerializeField] public Text name;
	[SerializeField] public Text desc;
	[SerializeField] public Text textInvalid;

	[SerializeField] public GameObject linkButton;
	[SerializeField] public GameObject nameBg;
	[SerializeField] public GameObject skillBg;

	[SerializeField] public GameObject trialGroup;

	[SerializeField] public GameObject OneElementGroup;
	[SerializeField] public Image ElementImage;
    [SerializeField] public GameObject TwoElementGroup;
    [SerializeField] public Image ElementImage1;
    [SerializeField] public Image ElementImage2;

    [SerializeField] public RectTransform cornerGroup;

	[SerializeField] public GameObject CouponGroup;
	[SerializeField] public Text CouponCount;

	[SerializeField] public GameObject ClaimGroup;
	[SerializeField] public Text ClaimPrice;
	[SerializeField] public Text ClaimPrice2;

    [SerializeField] public GameObject ShakeGroup;
    [SerializeField] public GameObject NonShakeGroup;

	/// <summary>
	/// Character id shown by this cell, which can differ from its grid position; valid ids run from
	/// 1 up to the pet count.
	/// </summary>
	int cellId;
	/// <summary>
	/// Level id and data from the last UpdateChar, kept so OnSkinCollectEvent can repeat that
	/// refresh.
	/// </summary>
	int currentLevel = -1;

	LevelData currentData;

	/// <summary>
	/// False when the chosen level limits play to trial skins, so the view does not save the pick
	/// as the last used character.
	/// </summary>
	bool selectionPermanent = true;

    bool valid;
    bool usable;

	/// <summary>
	/// Claim price of the pending skin, or -1 when nothing is to be bought; it is only rewritten
	/// when ClaimGroup is assigned.
	/// </summary>
	int currentCost = -1;

	void Update () {
		
	}

	void Start()
	{
		// SelectSkinEvent stays registered for the whole lifetime, even while the object is
		// inactive.
		CitrusEventManager.instance.AddListener<SelectSkinEvent>(OnSelectSkinEvent);
	}

	void OnDestroy()
	{
		CitrusEventManager.instance.RemoveListener<SelectSkinEvent>(OnSelectSkinEvent);
	}

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<SkinCollectEvent>(OnSkinCollectEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<SkinCollectEvent>(OnSkinCollectEvent);
    }

    /// <summary>
    /// Repeats the last refresh with selection -1, which turns the mark off for any cell with a
    /// positive id.
    /// </summary>
    void OnSkinCollectEvent(SkinCollectEvent e)
    {
        UpdateChar(currentLevel, currentData, -1);
    }

    public void UpdateWithId(int id, Sprite sprite, int position, List<Sprite> elements)
	{
		cellId = id;
		if (background != null)
		{
			// Odd grid positions get an opaque background and even ones 40% alpha: position 3
			// gives alpha 1, position 4 gives 0.4.
			background.color = new Color (1f, 1f, 1f, (position % 2 == 1) ? 1f : 0.4f);
		}
		character.sprite = sprite;
		character.SetNativeSize ();

        SetupElements(elements);
	}

	public void SelectChar()
	{
		// Sends the flags from the last UpdateChar, so that call must come first; receivers use
		// them to decide whether the choice counts.
		CitrusEventManager.instance.Raise(new SelectSkinEvent(cellId, valid, usable, selectionPermanent));
		GameTutorialMain.Instance.CheckIsTutorialBtn(1);
	}

	void OnSelectSkinEvent(SelectSkinEvent e)
	{
		// Invalid or unusable picks leave every mark where it was.
		if (!e.valid || !e.usable)
			return;

		if (mark != null)
		{
			mark.gameObject.SetActive(cellId == e.selectId);
		}
	}

	public void UpdateChar(int levelId, LevelData mLevelData, int currentSelection, bool bOnlyImage = false)
	{
        // Ids above the pet count are placeholders: with 5 pets, id 6 is invalid.
        valid = cellId <= GameSkillManager.Instance.GetPetCount();

		int coupons = 0;
		if (valid)
		{
			coupons = GameSkillManager.Instance.AllyCouponCount(cellId);
		}
        // A character is usable when it is already available or at least one coupon for it
        // remains.
        usable = valid && (GameSkillManager.Instance.AllyAvailable(cellId) || coupons > 0);

		if (CouponGroup != null)
		{
			CouponGroup.SetActive(coupons > 0 && !GameSkillManager.Instance.AllyAvailable(cellId));
			CouponCount.text = coupons.ToString();
		}

		bool skinPending = SkinPending();

		if (ClaimGroup != null)
		{
			ClaimGroup.SetActive(skinPending);
			if (skinPending)
			{
				// The price is the BuyValue of the item for the ally's first piece id.
				currentCost = GameItemManager.Instance.GetItem(GameSkillManager.Instance.LoadAlly(cellId).PieceId[0]).BuyValue;

				ClaimPrice.text = currentCost.ToString();

				if (ClaimPrice2 != null)
				{
					ClaimPrice2.text = currentCost.ToString();
				}

                UpdateButtons();
			}
			else
			{
				currentCost = -1;
			}
		}

		currentLevel = levelId;
		currentData = mLevelData;

		bool trial = false;

		// A level whose first TempSkin entry is 0 or more lists the only characters allowed,
		// overriding ownership and coupons; TempSkin [2,4] makes only cells 2 and 4 usable, both
		// marked as trial.
		if (mLevelData != null && mLevelData.TempSkin.Count > 0 && mLevelData.TempSkin[0] >= 0)
		{
			usable = mLevelData.TempSkin.Contains(cellId);
			trial = usable;
		}

		if (trialGroup != null)
		{
			trialGroup.SetActive(trial);
		}

		// Choices count as permanent when there is no level, or when TempSkin starts with -1; a
		// level with an empty TempSkin list yields false.
		selectionPermanent = (currentData == null) || (currentData.TempSkin.Count > 0 && currentData.TempSkin[0] == -1) ;

        // Valid characters are drawn at half scale and greyed out when unusable; placeholders keep
        // full scale and their current material.
        if (valid)
		{
            character.transform.localScale = Vector3.one * .5f;
			if (!usable)
				character.material = greyMaterial;
			else
				character.material = null;
		}
        else
        {
            character.transform.localScale = Vector3.one;
        }

        UpdateText();

		if (mark != null && !bOnlyImage)
		{
			mark.gameObject.SetActive(cellId == currentSelection);
		}
	}

	void UpdateText()
	{
		// Cells without a description text skip every text and link update, so nameBg, skillBg,
		// textInvalid and linkButton are only needed when desc is set.
		if (desc == null)
			return;

        nameBg.SetActive(valid);
        skillBg.SetActive(valid);

        desc.gameObject.SetActive(valid);
        textInvalid.gameObject.SetActive(!valid);

        linkButton.SetActive(SkinPending());

        // The name comes from the ally and the description from its first skill, both localized by
        // key.
        if (valid && cellId >= 1)
        {
            var ally = GameSkillManager.Instance.LoadAlly(cellId);
            var skill = GameSkillManager.Instance.LoadSkill(ally.SkillId[0]);

            name.text = ScriptLocalization.Get(ally.Name);
            desc.text = ScriptLocalization.Get(skill.Desc);
        }
	}

	public void UpdateWithSelection(int id, Sprite sprite, int levelId, LevelData levelData, List<Sprite> elements)
	{
		cellId = id;

		// A null sprite hides the whole panel; the view passes null for selections below 1.
		if (sprite == null)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			this.gameObject.SetActive(true);

			character.sprite = sprite;
			character.SetNativeSize ();
	        // Passing id as the selection makes the panel show its own mark.
	        UpdateChar(levelId, levelData, id);

			SetupElements(elements);
		}
	}

	public void ShowSkinSourceLink()
	{
		// Only pending skins have a source; LinkSource picks the destination, and values other
		// than 0, 1 and 2 do nothing.
		if (SkinPending())
		{
			var ally = GameSkillManager.Instance.LoadAlly(cellId);
			if (ally.LinkSource == 0)
			{
				// Achievement
				CitrusEventManager.instance.Raise(new ShowAchievementEvent());
			}
			else if (ally.LinkSource == 1)
			{
				// Diamond shop
				UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.link_source;
				CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
			}
			else if (ally.LinkSource == 2)
			{
				// Show Lottory
                var max_level = GameValueManager.Instance.GetValue(66).Value;
                // The lottery opens only once the cleared level reaches game value 66; otherwise
                // the message shows that level.
                var finished = UserStatusManager.Instance.GetClearedLevel() >= max_level;
                if (finished)
                {
                    UnityScene.GetCurrentSceneWithCommonPopups().ShowLottoryView(true);
                } else
                {
                    // show message
                    CitrusEventManager.instance.Raise(new ShowMessageEvent("Wait_For_Lottory", max_level.ToString()));
                }
			}
		}
	}

    public void TryToPurchaseSkin()
    {
        // A cost of -1 means no skin is pending, so the call does nothing.
        if (currentCost >= 0)
        {
            int costOfStuff = UserItemManager.Instance.GetCount(5);
            // Equal funds are enough: a cost of 30 buys with 30 of item 5, while 25 highlights the
            // coin group instead.
            if (currentCost <= costOfStuff)
            {
                UserItemManager.Instance.TryRemoveItem(5, currentCost);
                // The view's coin counter and buttons refresh from this event.
                CitrusEventManager.instance.Raise(new ResourceUpdateEvent());

                GameSkillManager.Instance.GrantSkinForChar(cellId);
                // Broadcasts the new selection with valid and usable from the last UpdateChar;
                // they are not rechecked after the grant.
                SelectChar();

                UserStatusManager.Instance.SetHaveNewSkin(0);
                UnityScene.GetCurrentSceneWithCommonPopups().StartCoroutine(
                    UnityScene.GetCurrentSceneWithCommonPopups().crProcessSkinGain(cellId));
            }
            else
            {
                CitrusEventManager.instance.Raise(new HighlightSkinCoinGroupEvent());
            }
        }
    }

    bool SkinPending()
    {
        // Pending means the character exists but is not yet available; this drives the claim group
        // and the link button.
        return valid && !GameSkillManager.Instance.AllyAvailable(cellId);
    }

    public void UpdateButtons()
    {
        // Needs both groups assigned and a price set; a count equal to the cost counts as
        // affordable.
        if (ShakeGroup != null && NonShakeGroup != null && currentCost >= 0)
        {
            int costOfStuff = UserItemManager.Instance.GetCount(5);
            bool afford = costOfStuff >= currentCost;
            ShakeGroup.SetActive(afford);
            NonShakeGroup.SetActive(!afford);
        }
    }

    void SetupElements(List<Sprite> elements)
    {
        // One element shows the single-icon group, two or more show the double group, and zero
        // hides both; the list must not be null.
        OneElementGroup.SetActive(elements.Count == 1);
        TwoElementGroup.SetActive(elements.Count >= 2);

        if (elements.Count >= 1)
        {
            ElementImage.sprite = elements[0];
            // The first element goes to both groups, so whichever one is active is filled.
            ElementImage1.sprite = elements[0];
            ElementImage.SetNativeSize();
            ElementImage1.SetNativeSize();
        }

        if (elements.Count >= 2)
        {
            ElementImage2.sprite = elements[1];
            ElementImage2.SetNativeSize();
        }
    }
}
