/*
 * Runs a reward wheel popup. StartSpin or a FreeSpinEvent picks a slot, sets the reward image and
 * triggers Appear, and half a second later lets Update rotate the wheel part from startAngleOffset
 * to finalAngleOffset over three seconds. StartSpin takes its slot from SetupRewardIndex, while
 * the free-spin path asks GameTurnTableManager for an ad reward and grants it at once.
 * OnFinishSpin then either offers one ad-funded spin through FreeSpin or hides the popup.
 * Listeners exist only while the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using PelviRio;
using PrideTro.Utils;
using UnityEngine.UI;

public class UISpinGame : MonoBehaviour
{
    public Animator anim;
    public Button spinButton;
    public Button freeButton;
    public Button quitButton;
    public GameObject manualSpinPart;
    public Image rewardImage;
    public List<Sprite> rewardSprites;

    /// <summary>
    /// Chosen by SetupRewardIndex or taken from the turntable data Id, it must be a valid index
    /// into rewardSprites and selects the angle from CalculateOffsetAngle.
    /// </summary>
    private int rewardIndex;
    UIPuzzleGameEnd winBoard;

    /// <summary>
    /// Z rotation in degrees at the start and end of a spin; a free spin starts from the previous
    /// finalAngleOffset, so the wheel continues from where it stopped.
    /// </summary>
    float startAngleOffset, finalAngleOffset;
    bool bSpinning;
    float totalSpinningTime;

    /// <summary>
    /// Set by FreeSpin and cleared by StartSpin, so OnFinishSpin offers the free spin at most once
    /// per StartSpin.
    /// </summary>
    bool bHaveWatchFree;

    // Use this for initialization
    void Start()
    {

    }

    private void OnEnable()
    {
        CitrusEventManager.instance.AddListener<FreeSpinEvent>(OnFreeSpinEvent);
        CitrusEventManager.instance.AddListener<FreeSpinCloseEvent>(OnFreeSpinCloseEvent);
    }

    private void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<FreeSpinEvent>(OnFreeSpinEvent);
        CitrusEventManager.instance.RemoveListener<FreeSpinCloseEvent>(OnFreeSpinCloseEvent);
    }

    void OnFreeSpinEvent(FreeSpinEvent e)
    {
        startAngleOffset = finalAngleOffset;

        GameDataTurnTable turnTableData = GameTurnTableManager.Instance.findReward(GameTurnTableManager.SpinMode.Ads);
        int rewardAmount = turnTableData.Number;
        Singleton<BIUtility>.Instance.GetSpinRewards(turnTableData.Reward, turnTableData.Number, "video_table");

		// Reward id 1001 is not added as an item: its Number, multiplied by 60, goes to
		// AddUnlimited instead.
		if (turnTableData.Reward != 1001) {
			UserItemManager.Instance.AddItem(turnTableData.Reward, rewardAmount);
		} else {
			UserStatusManager.Instance.AddUnlimited(rewardAmount * 60);
		}

        rewardIndex = turnTableData.Id;

        finalAngleOffset = CalculateOffsetAngle(rewardIndex);

        // Wraps the end angle so the spin turns at most 180 degrees either way: from 90 (slot 0)
        // to -135 (slot 2) the difference is -225, so 360 is added and the wheel turns +135 to
        // 225.
        if (finalAngleOffset-startAngleOffset > 180)
        {
            finalAngleOffset -= 360;
        }

        if (finalAngleOffset - startAngleOffset <= -180)
        {
            finalAngleOffset += 360;
        }

        rewardImage.sprite = rewardSprites[rewardIndex];
        rewardImage.SetNativeSize();

        anim.SetTrigger("Appear");
        Singleton<GameSoundManager>.Instance.PlaySFX("Turntable_Spin");
        anim.ResetTrigger("RewardHide");

        spinButton.gameObject.SetActive(false);

        Singleton<GameSoundManager>.Instance.PlaySFX("sfx_treasurebox_open");

        if (winBoard != null)
        {
            winBoard.StartSpin();
        }

        Singleton<UnityTimer>.Instance.StartTimer(0.5f, delegate() {
            bSpinning = true;
        });

    }

    void OnFreeSpinCloseEvent(FreeSpinCloseEvent e)
    {
        Quit();
    }

	// Update is called once per frame
	void Update () {
		if (bSpinning) {
            totalSpinningTime += Time.deltaTime;

            // Clamps elapsed time at three seconds so the last frame lands exactly on
            // finalAngleOffset.
            if (totalSpinningTime > 3.0f) {
                totalSpinningTime = 3.0f;
                bSpinning = false;
            }

            float ratio = totalSpinningTime / 3.0f;
            manualSpinPart.transform.localEulerAngles = Vector3.Lerp(new Vector3(0, 0, startAngleOffset), new Vector3(0, 0, finalAngleOffset), ratio);
            
            // Resets the timer once the spin ends so the next spin starts again at ratio 0.
            if (!bSpinning) {
                totalSpinningTime = 0.0f;
            }
		}
	}

    public void SetupRewardIndex(int index, UIPuzzleGameEnd board)
    {
        rewardIndex = index;
        winBoard = board;
    }

    public void StartSpin()
    {
        // This spin always starts from 0 degrees and is not wrapped, so slot 2 turns straight to
        // -135.
        startAngleOffset = 0.0f;
        bHaveWatchFree = false;
        finalAngleOffset = CalculateOffsetAngle(rewardIndex);
        rewardImage.sprite = rewardSprites[rewardIndex];
        rewardImage.SetNativeSize();

        anim.SetTrigger("Appear");
        Singleton<GameSoundManager>.Instance.PlaySFX("Turntable_Spin");

        anim.ResetTrigger("RewardHide");

        spinButton.gameObject.SetActive(false);

        if (winBoard != null)
        {
            winBoard.StartSpin();
        }

        Singleton<UnityTimer>.Instance.StartTimer(0.5f, delegate () {
            bSpinning = true;
        });

    }


    public void FreeSpin()
    {
        freeButton.gameObject.SetActive(false);
        quitButton.gameObject.SetActive(false);

        bHaveWatchFree = true;

        Singleton<AdsUtility>.Instance.ShowRewarded(AdsUtility.AdLocation.FreeSpin);
    }

	public void Quit()
    {
        freeButton.enabled = false;
        quitButton.enabled = false;
        anim.SetTrigger("Hide");
    }

    public void OnFinishQuit()
    {
        gameObject.SetActive(false);
    }

    public void OnFinishSpin()
    {
        // Offers Free and Quit only while a rewarded ad is available and none was watched since
        // StartSpin; otherwise the popup hides directly.
        if (Singleton<AdsUtility>.Instance.HaveRewarded() && bHaveWatchFree == false)
        {
            freeButton.enabled = true;
            quitButton.enabled = true;
            freeButton.gameObject.SetActive(true);
            quitButton.gameObject.SetActive(true);
        }
        else
        {
            anim.SetTrigger("Hide");
        }
    }

    public void HideReward()
    {
        anim.SetTrigger("HideReward");
    }

    /// <summary>
    /// Maps a slot to its wheel angle in 45-degree steps; any index other than 0 to 6, including a
    /// negative one, gives -90.
    /// </summary>
    float CalculateOffsetAngle(int index)
    {
        if (index == 0)
        {
            return 90;
        }
        else if (index == 1)
        {
            return 135;
        }
        else if (index == 2)
        {
            return -135;
        }
        else if (index == 3)
        {
           return 180;
        }
        else if (index == 4)
        {
            return 0;
        }
        else if (index == 5)
        {
            return 45;
        }
        else if (index == 6)
        {
            return -45;
        }
        else
        {
            return -90;
        }
    }

    public void ShowRewardSound()
    {
        Singleton<GameSoundManager>.Instance.PlaySFX("Turntable_Reward");
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
    }

    public void HideRewardSound()
    {
        Singleton<GameSoundManager>.Instance.PlaySFX("Turntable_Reward_Disappear");
    }
}
