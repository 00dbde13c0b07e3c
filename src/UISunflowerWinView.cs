/*
 * Shows the result after a sunflower event level is won. Setup stores the new level and flower
 * total, grants every reward level crossed and uploads user data, then PostShow starts the
 * progress animation. The animation fills the bar to each crossed threshold, replays the reward
 * group for four seconds, moves SetReward to the next level and finally fills to the new total,
 * with buttons disabled throughout. OnPressNext closes the view and quits 0.4 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class UISunflowerWinView : UIMoveAnimationView {

    /// <summary>
    /// Reward levels read before and after this win's flowers are stored; crRewardAnimation steps
    /// from the first to the second.
    /// </summary>
    int previousRewardLevel;
    int currentRewardLevel;
    int levelNumber;
    int previousFlowerCount;
    int currentFlowerCount;

    /// <summary>
    /// Flower count of the previous reward level, used as the empty end of the progress bar; it is
    /// updated only for reward levels above 0.
    /// </summary>
    int lastThreshold;
    GameDataEvent dataEvent;
    public List<Image> rewardImages;
    public Text levelText;              // level completed: 12
    public Text rewardText;             // total reward: x3, 5h
    public Text progressText;           // current flowros / total flowers
    public Image progressBar;           // process bar

    // reward
    public Image rewardImage;
    public Text rewardNumber;
    public List<Sprite> rewardSprites;
    public GameObject rewardBG;
    public GameObject rewardCountBG;
    public GameObject rewardGroup;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Setup()
    {
        rewardGroup.SetActive(false);

        Singleton<BIUtility>.Instance.CompleteGame(
            GameMain.Instance.Level.GameScore, 
            GameMain.Instance.Level.GetStarsNum(),
            GameMain.Instance.nPlusFiveCount,
            GameMain.Instance.nHammerUseCount,
            GameMain.Instance.Level.PlayerRoundCounter,
            GameMain.Instance.fTotalIAP, 
            GameMain.Instance.fTotalCoinCost,
            false);

        Singleton<GameSoundManager>.Instance.PlaySFX(Singleton<GameSoundManager>.Instance.christmasWinName);
        previousRewardLevel = GameEventManager.Instance.GetCurrentRewardLevel();

        previousFlowerCount = UserStatusManager.Instance.GetTotalSunflower();

        currentFlowerCount = previousFlowerCount + GameMain.Instance.Level.GameScore;

        // Level number is the level Id minus 11000, so Id 11003 is stored as progress 3.
        levelNumber = GameMain.Instance.Level.Id - 11000;

        // update progress
        UserStatusManager.Instance.SetSunflowerProgress(levelNumber);
        UserStatusManager.Instance.SetTotalSunflower(currentFlowerCount);

        currentRewardLevel = GameEventManager.Instance.GetCurrentRewardLevel();

        levelText.text = levelNumber.ToString();

        // pre set
        SetReward(previousRewardLevel);

        progressText.text = previousFlowerCount.ToString() + "/" + dataEvent.Flower;
        progressBar.fillAmount = Mathf.Min((float)(previousFlowerCount - lastThreshold) / (dataEvent.Flower - lastThreshold), 1.0f);

        // give out rewards
        for(int i = previousRewardLevel; i < currentRewardLevel; ++i)
        {
            // fit in
            if(i >= GameEventManager.Instance.GetTotalRewardCount())
                continue;
            
            // Each reward level from previousRewardLevel up to, but not including,
            // currentRewardLevel is granted once; levels past GetTotalRewardCount are skipped.
            GameDataEvent currentDataEvent = GameEventManager.Instance.GetEventData(i);

            // Id 1001 is granted through AddUnlimited at 60 times its count rather than as an
            // item.
            if(currentDataEvent.Reward[0] != 1001)
            {
                UserItemManager.Instance.AddItem(currentDataEvent.Reward[0], currentDataEvent.Count[0]);
            }
			else
			{
				UserStatusManager.Instance.AddUnlimited (currentDataEvent.Count [0] * 60);
			}
        }

        NetworkHost.Instance.UploadAllUserData();
    }

    public void OnPressNext()
    {
        Singleton<BIUtility>.Instance.StartGame(1);
        
        GameMain.Instance.ShowGlobalMask(true);
        Close();

        UnityTimer.Start(GameMain.Instance, 0.4f, 
            () => 
            {
                GameMain.Instance.Quit();
            });
    }


    public void SetReward(int rewardLevel)
    {
        dataEvent = GameEventManager.Instance.GetEventData(rewardLevel);

        // set reward, only 1 reward one level
        int rewardId = dataEvent.Reward[0];
        int rewardCount = dataEvent.Count[0];
        int rewardIndex = UserItemManager.ChangeRewardIdToIndex(rewardId);

        // Levels beyond the last reward get index 4, which hides all four reward images, empties
        // the texts and keeps the previous rewardImage sprite.
        if(rewardLevel >= GameEventManager.Instance.GetTotalRewardCount())
            rewardIndex = 4;

        for(int i = 0; i < 4; ++i)
        {
            rewardImages[i].gameObject.SetActive(i == rewardIndex);
        }

        // Index 3 shows the count with an h suffix and lower indexes with an x prefix, so a count
        // of 5 shows 5h or x5.
        if(rewardIndex == 3)
            rewardText.text = rewardCount.ToString() + "h";
        else if(rewardIndex < 3)
            rewardText.text = "x" + rewardCount;
        else
            rewardText.text = string.Empty;

        rewardNumber.text = rewardText.text;

        // find last score threshold
        if(rewardLevel > 0)
            lastThreshold = GameEventManager.Instance.GetEventData(rewardLevel - 1).Flower;

        // set progress
        if (rewardIndex < 4)
            rewardImage.sprite = rewardSprites[rewardIndex];
    }

    public override void PostShow()
    {
        base.PostShow();
        StartCoroutine(crRewardAnimation());
    }

    IEnumerator crRewardAnimation()
    {
        ToggleButtonActive(false);

        int current = previousRewardLevel;

        // When no reward level was crossed, the bar just fills from the old total to the new one
        // against the current threshold.
        if(current == currentRewardLevel)
        {
            yield return StartCoroutine(crIncreaseScores(previousFlowerCount, currentFlowerCount, lastThreshold, dataEvent.Flower));
        }
        else
        {
            // 1 reach the first level
            yield return StartCoroutine(crIncreaseScores(previousFlowerCount, dataEvent.Flower, lastThreshold, dataEvent.Flower));

            // play reward animation instead
            rewardGroup.SetActive(false);
            // Turning the group off and on again re-enables it, so each crossed level shows the
            // reward group anew before the four-second wait.
            rewardGroup.SetActive(true);

            yield return new WaitForSeconds(4);

            current++;

            // Moves dataEvent and lastThreshold to the next level, so the following fill starts at
            // the previous threshold.
            SetReward(current);

            while(current < currentRewardLevel)
            {
                // 2 sets from the end to the beginning
                yield return StartCoroutine(crIncreaseScores(lastThreshold, dataEvent.Flower, lastThreshold, dataEvent.Flower));
                
                // 3 play reward animation
                rewardGroup.SetActive(false);
                rewardGroup.SetActive(true);

                yield return new WaitForSeconds(4);

                current++;

                SetReward(current);
            }

            // 4 sets from to total flowers
            yield return StartCoroutine(crIncreaseScores(lastThreshold, currentFlowerCount, lastThreshold, dataEvent.Flower));
        }

        ToggleButtonActive(true);
    }

    IEnumerator crIncreaseScores(int fromScore, int toScore, int startPoint, int endPoint)
    {
        // The step size aims at about 100 frames: from 0 to 250 the step is 3, and i runs 0, 3,
        // ... 249, then 252 is clamped to 250 and the loop ends. When toScore is below fromScore,
        // no frame is drawn.
        int speed = (toScore - fromScore) / 100 + 1;
        for(int i = fromScore; i < toScore + speed; i += speed)
        {
            if(i > toScore)
                i = toScore;
            
            progressText.text = i.ToString() + "/" + endPoint;
            progressBar.fillAmount = Mathf.Min((float)(i - startPoint) / (endPoint - startPoint), 1.0f);

            yield return null;
        }

        yield return null;
    }
}
