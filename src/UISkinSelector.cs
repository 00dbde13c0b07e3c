/*
 * Drives one character entry on the level load view: its icon, its lock state, a highlight tied to
 * the centered position, and the first-unlock animation. UpdateInformation binds a 1-based ally id
 * and the view. UpdateLock then picks the icon and decides whether the unlock animation is
 * waiting, and UpdateHighlight shows a highlight that depends on the offset from the centered
 * position. CenterFinishEvent moves the highlight and MapRewardCollectFinishEvent re-checks the
 * lock. PlayUnlockAnimation sets the animator flag, and IsUnlocking reports true until
 * AnimationComplete. FinalizeAnimation fades the icon back in and clears the stored unlock flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using I2.Loc;
using PelviRio;

using System.Collections.Generic;

public class UISkinSelector : MonoBehaviour {
	string CharaPrefeb;

	int allyId;
	GameDataCharacterAlly ally;

	UILoadLevelView loadLevelView;

	[SerializeField] public Text price;
	[SerializeField] public Image currency;
	[SerializeField] public Sprite spriteGold;
	[SerializeField] public Sprite spriteDiamond;
	[SerializeField] public Image free;

	[SerializeField] public List<Vector3> iconPositions;
	[SerializeField] public List<Sprite> iconSprites;
	[SerializeField] public Image icon;

	[SerializeField] public Image highlight;
	[SerializeField] public List<Sprite> highlightSprites;
	[SerializeField] public List<Vector3> highlightLocations;

	[SerializeField] public Sprite unlockSprite;
	[SerializeField] public Vector3 unlockLocation;

	[SerializeField] public GameObject mainGroup;

	bool bAllyAvailable = false;

	/// <summary>
	/// Grid position most recently centered, starting at 1; a click raises CenterFinishEvent again
	/// with it.
	/// </summary>
	int currentHighlight;
	/// <summary>
	/// True when this ally's stored unlock flag is 1, which activates the unlock animation group.
	/// </summary>
	bool firstUnlock;

	// Animation
	[SerializeField] public GameObject animationGroup;
	Animator anim;
	bool bUnlocking;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();

		CitrusEventManager.instance.AddListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
		CitrusEventManager.instance.AddListener<FreeSkinVideoEvent>(OnFreeSkinVideoEvent);
		CitrusEventManager.instance.AddListener<CenterFinishEvent>(OnCenterFinishEvent);
        CitrusEventManager.instance.AddListener<MapRewardCollectFinishEvent>(OnMapRewardCollectFinishEvent);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

	public void UpdateInformation(int index, UILoadLevelView view)
	{
		allyId = index;
		loadLevelView = view;

		ally = GameSkillManager.Instance.LoadAlly(allyId);

		CharaPrefeb = ally.Info;

        free.gameObject.SetActive(false);

        currentHighlight = 1;

        mainGroup.GetComponent<Button>().onClick.AddListener(() =>
            {
                // While the unlock animation group is showing, a click shows the ally's warning
                // instead of centering.
                if (!animationGroup.activeInHierarchy)
                {
                    CitrusEventManager.instance.Raise(new CenterFinishEvent(currentHighlight));
                    GameTutorialMain.Instance.CheckIsTutorialBtn(1);
                }
                else
                {
                    CitrusEventManager.instance.Raise(new ShowMessageEvent(ally.Warning, null));
                }
            });

		highlight.gameObject.SetActive(false);
		UpdateLock();
		ResetPrice();
        UpdateHighlight(1);
	}

	void UpdateLock()
	{
		bAllyAvailable = GameSkillManager.Instance.AllyAvailable(allyId);
		// allyId is 1-based, so ally 1 reads unlocks[0].
		firstUnlock = (UserStatusManager.Instance.GetUnlocks() [allyId - 1] == 1);

		// For Tutorial
		if (ally.TutorialChapter >= 1)
		{
			// When the ally's tutorial chapter is unfinished and the cleared level equals its last
			// collect level, the unlock is forced to follow availability and the start button is
			// disabled.
			if (UserStatusManager.Instance.GetTutorials()[ally.TutorialChapter - 1] != 1
                && UserStatusManager.Instance.GetClearedLevel() == ally.CollectLevels[ally.CollectLevels.Count - 1])
			{
				firstUnlock = bAllyAvailable;
                loadLevelView.startLevleBtn.enabled = false;
			}
		}

		// Locked allies show the shared unlock sprite; available ones show their own icon and
		// position from lists indexed by allyId - 1.
		if (!bAllyAvailable)
		{
			icon.sprite = unlockSprite;
			icon.rectTransform.localPosition = unlockLocation;
			icon.SetNativeSize();
        }
        else
        {
			icon.sprite = iconSprites[allyId - 1];
            icon.rectTransform.localPosition = iconPositions[allyId - 1];
			icon.SetNativeSize();
        }

		currency.gameObject.SetActive(false);
		price.gameObject.SetActive(false);

        // The icon fades out at once, so the animation group shows alone until FinalizeAnimation
        // fades the icon back in.
        if (bAllyAvailable && firstUnlock)
		{
		    DG.Tweening.ShortcutExtensions46.DOFade(icon, 0f, 0f);
			animationGroup.SetActive(true);
        }
	}

	public void UpdateHighlight(int position)
	{
		// Only the ally whose prefab matches the level's PetPrefeb can be highlighted.
		bool bCurrent = (!string.IsNullOrEmpty(GameLevelManager.Instance.PetPrefeb) && GameLevelManager.Instance.PetPrefeb == CharaPrefeb);
		currentHighlight = position;

		// The offset allyId - position must be 0 to 2 and selects the sprite and location: ally 3
		// at position 2 uses index 1, while position 4 gives -1 and hides the highlight.
		if(allyId - position >= 0 && allyId - position <= 2 && bAllyAvailable && bCurrent != false)
		{
			highlight.gameObject.SetActive(true);
			highlight.sprite = highlightSprites[allyId - position];
            highlight.gameObject.GetComponent<RectTransform>().localPosition = highlightLocations[allyId - position];
			highlight.SetNativeSize();
		}
		else
		{
			highlight.gameObject.SetActive(false);
		}
	}

	void OnDestroy ()
	{
		CitrusEventManager.instance.RemoveListener<ResourceUpdateEvent>(OnResourceUpdateEvent);
		CitrusEventManager.instance.RemoveListener<FreeSkinVideoEvent>(OnFreeSkinVideoEvent);
		CitrusEventManager.instance.RemoveListener<CenterFinishEvent>(OnCenterFinishEvent);
        CitrusEventManager.instance.RemoveListener<MapRewardCollectFinishEvent>(OnMapRewardCollectFinishEvent);
    }

	void OnCenterFinishEvent(CenterFinishEvent e)
	{
		UpdateHighlight(e.childIndex);
	}

	void OnFreeSkinVideoEvent(FreeSkinVideoEvent e)
	{
		// The free tag appears only on available allies, and UpdateInformation hides it again.
		if (bAllyAvailable)
		{
            free.gameObject.SetActive(true);
		}
	}

	void OnResourceUpdateEvent(ResourceUpdateEvent e)
	{
		ResetPrice();
	}

    void OnMapRewardCollectFinishEvent(MapRewardCollectFinishEvent e)
    {
        UpdateLock();
        UpdateHighlight(currentHighlight);
    }

    public bool PlayUnlockAnimation()
	{
		// Starts only when the animation group is active, reports whether it did, and centers the
		// grandparent's CenterOnChild on index allyId - 1.
		bool ret = animationGroup.activeInHierarchy;
		if (ret)
		{
			bUnlocking = true;

			transform.parent.parent.GetComponent<CenterOnChild>().SetCenterPosition(allyId - 1, -1f);
			anim.SetBool ("bUnlock", true);
		}
		return ret;
	}

	public bool ShouldPlayUnlockAnimation()
	{
		return animationGroup.activeInHierarchy;
	}

	void ResetPrice()
	{
    }

	public void AnimationComplete()
	{
		bUnlocking = false;
	}

	public bool IsUnlocking()
	{
		return bUnlocking;
	}

	/// <summary>
	/// Both branches clear firstUnlock, stop the animator, fade the icon in over 0.5 seconds and
	/// reset the stored unlock flag; the last one also re-enables the view's buttons.
	/// </summary>
	public void FinalizeAnimation(bool IsLast)
	{
		if (!IsLast)
		{
			firstUnlock = false;
			animationGroup.SetActive(false);
			anim.SetBool ("bUnlock", false);
			DG.Tweening.ShortcutExtensions46.DOFade(icon, 1.0f, 0.5f);
			UserStatusManager.Instance.SetUnlocks(allyId - 1, 0);
		}
		else
		{
			firstUnlock = false;
			animationGroup.SetActive(false);
			anim.SetBool ("bUnlock", false);

			// If tutorial delay 3 is pending, it is marked done and the level manager's FreeSkin
			// is set.
			bool bDelayed = GameTutorialMain.Instance.CheckDelayMatch(3);
			
			DG.Tweening.ShortcutExtensions46.DOFade(icon, 1.0f, 0.5f);

			if (!bDelayed)
			{
				loadLevelView.ToggleButtonActive(true);
			}
			else
			{
				loadLevelView.ToggleButtonActive(true);
				GameTutorialMain.Instance.CheckIsDeleyDone(3);

				GameLevelManager.Instance.FreeSkin = true;
			}

			UserStatusManager.Instance.SetUnlocks(allyId - 1, 0);
		}
	}
}
