/*
 * Victory screen for a chick-event level. Setup records completion stats, plays the win sound, and
 * shows the level number, package and mark states, the reward preview and the bar at the previous
 * level's fill. PostShow animates the bar to the current progress. When GameLevelManager reports a
 * newly reached stage in newChickStatus, it also plays that stage's package and reward animations,
 * with buttons[0] hidden for the whole sequence. Next closes the view and quits the level after a
 * short delay.
 */
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

public class UIChickWinView : UIMoveAnimationView
{
    public Text levelText;
    public Image progressBar;
    public RectTransform rewardBG;

    public GameObject rewardGroup;

    public List<Image> packageFullImages;
    public List<Image> packageEmptyImages;
    public List<Animator> packageAnims;
    public List<Animator> rewardAnims;
    public List<GameObject> marks;

    public List<UIChickReward> chickRewards;

    public List<Image> rewardImages;
    public List<Sprite> rewardSprites;
    public List<Text> rewardCount;

    /// <summary>
    /// levelNumber is the level Id minus 12000, so Id 12003 is shown as 3; status is the stored
    /// stage at Setup time.
    /// </summary>
    private int levelNumber;
    private int status;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Setup()
    {
        // 聚爆统计
        Singleton<BIUtility>.Instance.CompleteGame(
            GameMain.Instance.Level.GameScore,
            GameMain.Instance.Level.GetStarsNum(),
            GameMain.Instance.nPlusFiveCount,
            GameMain.Instance.nHammerUseCount,
            GameMain.Instance.Level.PlayerRoundCounter,
            GameMain.Instance.fTotalIAP,
            GameMain.Instance.fTotalCoinCost);

        Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.christmasWinName);

        levelNumber = GameMain.Instance.Level.Id - 12000;
        levelText.text = levelNumber.ToString();

        status = UserStatusManager.Instance.GetChickStatus();
        
        int number = 0;
        // A positive newChickStatus is one more than the stage just reached; that stage index
        // drives the reward preview and package images, otherwise the stored status does.
        if (GameLevelManager.Instance.newChickStatus > 0)
        {
            buttons[0].gameObject.SetActive(false);
            number = GameLevelManager.Instance.newChickStatus - 1;
        }
        else
        {
            number = status;
        }
        AutoResetRewards(number);

        // Packages at or after number stay full and those before it show empty, e.g. number 1
        // empties package 0 only.
        for (int i=0;i<packageFullImages.Count;i++)
        {
            packageFullImages[i].enabled = i >= number;
        }

        for (int i = 0; i < packageEmptyImages.Count; i++)
        {
            packageEmptyImages[i].gameObject.SetActive(i<number);
        }

        for (int i = 0; i < marks.Count; i++)
        {
            marks[i].SetActive(i >= status);
        }
        // The bar starts one level back so crIncreaseScores can animate the step up.
        progressBar.fillAmount = GetFillAmount(levelNumber - 1);

        // Reward images and counts are flattened as three slots per stage: slot i*3+count takes
        // the stage's count-th non-zero reward, reward kind j picks the sprite, and kind 3 is
        // shown in hours.
        for(int i=0;i<3;i++)
        {
            var reward = GameArrayManager.Instance.GetChickReward(i);
            int count = 0;
            for (int j = 0; j < reward.Count; j++)
            {
                if (reward[j] == 0) continue;
                rewardImages[i * 3 + count].sprite = rewardSprites[j];
                if (j==3)
                {
                    rewardCount[i * 3 + count].text = reward[j].ToString() + "h";
                }
                else
                {
                    rewardCount[i * 3 + count].text = "x" + reward[j].ToString();
                }
                
                count++;
            }
        }
    }

    public void OnPressNext()
    {
        // 聚爆统计
        Singleton<BIUtility>.Instance.StartGame(1);
        GameMain.Instance.ShowGlobalMask(true);
        Close();
        // Quit runs 0.4 seconds after Close, behind the global mask.
        UnityTimer.Start(GameMain.Instance, 0.4f, () =>
        {
            GameMain.Instance.Quit(true);
        });
    }

    public override void PostShow()
    {
        base.PostShow();

        StartCoroutine(crRewardAnimation());
    }

    IEnumerator crRewardAnimation()
    {
        ToggleButtonActive(false);
        var level = UserStatusManager.Instance.GetChickProgress();
        // Animates from stored progress minus one to stored progress.
        yield return StartCoroutine(crIncreaseScores(level - 1));
        
        if (GameLevelManager.Instance.newChickStatus > 0)
        {
            packageAnims[GameLevelManager.Instance.newChickStatus-1].enabled = true;
            yield return new WaitForSeconds(1.5f);
            rewardAnims[GameLevelManager.Instance.newChickStatus - 1].gameObject.SetActive(true);
            var rewards = GameArrayManager.Instance.GetChickReward(GameLevelManager.Instance.newChickStatus - 1);
            // The trigger is named by the stage's count of non-zero rewards, e.g. "reward2" for
            // two entries.
            rewardAnims[GameLevelManager.Instance.newChickStatus-1].SetTrigger("reward" + rewards.FindAll(r=>r!=0).Count.ToString());
            yield return new WaitForSeconds(4f);
        }
        buttons[0].gameObject.SetActive(true);
        ToggleButtonActive(true);
    }

    IEnumerator crIncreaseScores(int level)
    {
        // Fill moves over 51 frames (i from 0 to 50) and reaches finalValue exactly on the last
        // one; from level 2 to 3 it goes from 0.42 to 0.57 in steps of 0.003.
        int speed = 1;
        int total = 50;
        float initValue = GetFillAmount(level);
        float finalValue = GetFillAmount(level + 1);

        for (int i=0; i<=total; i+=speed)
        {
            progressBar.fillAmount = initValue + (finalValue - initValue) / total * i;
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Fill per level: 0.21 each up to 2, 0.15 each to 4, 0.14 each after, so 5 gives 0.86 and 6
    /// gives 1.0; values past 6 exceed 1.
    /// </summary>
    private float GetFillAmount(int i)
    {
        if (i <= 2)
        {
            return 0.21f*i;
        }
        else if (i <= 4)
        {
            return 0.42f + (i - 2) * 0.15f;
        }
        else
        {
            return 0.72f + (i - 4) * 0.14f;
        }
    }

    public void ResetRewards(int index)
    {
        int status = UserStatusManager.Instance.GetChickStatus();
        // Stages below the stored status hide the reward group instead of showing their rewards.
        if (status > index)
        {
            rewardGroup.SetActive(false);
            return;
        }
        else
        {
            AutoResetRewards(index);
        }
    }

    /// <summary>
    /// Fills the chickRewards slots in order with non-zero entries and hides the slots from the
    /// entry count up to 3. It then widens the background to 215, 358 or 510.4 for one, two or any
    /// other count.
    /// </summary>
    void AutoResetRewards(int index)
    {
        rewardGroup.SetActive(true);
        var rewards = GameArrayManager.Instance.GetChickReward(index);

        int entryCount = 0;
        for (int i = 0; i < rewards.Count; i++)
        {
            if (rewards[i] == 0) continue;
            chickRewards[entryCount].gameObject.SetActive(true);
            chickRewards[entryCount].Setup(i, rewards[i]);
            entryCount++;
        }

        for (int i=entryCount;i<3;i++)
        {
            chickRewards[i].gameObject.SetActive(false);
        }

        if (entryCount == 1)
        {
            rewardBG.sizeDelta = new Vector2(215, rewardBG.sizeDelta.y);
        }
        else if (entryCount == 2)
        {
            rewardBG.sizeDelta = new Vector2(358, rewardBG.sizeDelta.y);
        }
        else
        {
            rewardBG.sizeDelta = new Vector2(510.4f, rewardBG.sizeDelta.y);
        }
    }
}
