using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

/// <summary>
/// Fail screen of the flower event. It shows the next reward and offers a retry that costs a
/// ticket.
/// </summary>
public class UISunflowerFailView : UIMoveAnimationView {

    public GameObject packPrefab;       // prefab for inpack

    public Transform bottomAnchor;      // transform for instantiate
    public List<Image> rewardImages;
    public Text flowerText;             // flower number to collect
    public Text rewardText;             // rewards number text
    public Text progressText;           // current flowers / total flowers
    public Image progressBar;           // progress bar

    GameDataEvent dataEvent;            // data from GameEventManager
    int lastThreshold;                  // next level(in level) - last level(in level)
    bool bPendingStart;                 // start the next level after tickets update

    // Use this for initialization
    void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
    }

    void OnRestoreTicketPostCloseEvent(RestoreTicketPostCloseEvent e)
    {
        // Retry only if this view asked for more tickets, so a restore triggered from elsewhere
        // does not start a level.
        if(bPendingStart)
        {
            TryStartLevel();
        }

        bPendingStart = false;
    }

    public override void Show()
    {
        base.Show();

        // create star pack
        int packIndex = UserStatusManager.Instance.FindNextValidPack();
        GameObject item = Instantiate(packPrefab, bottomAnchor, false);
        UIPackCell packCell = item.GetComponent<UIPackCell>();
        packCell.Setup(packIndex, true, null);
        UIImageUpdate imageHandler = packCell.GetComponent<UIImageUpdate>();
        // Pack indexes below 6 use the special image.
        if(packCell != null && packCell.GetPackIndex() < 6)
            imageHandler.UpdateSpecialImage(0);
        else
            imageHandler.UpdateImage(0);
    }

    public override void PostShow()
    {
        base.PostShow();
        GameMain.Instance.PlayLoseSound();
    }

    public void Setup()
    {
        // get the reward to collect
        int nextRewardLevel = GameEventManager.Instance.GetCurrentRewardLevel();

        // flowers collected in total
        int totalFlower = UserStatusManager.Instance.GetTotalSunflower();

        // set reward display
        SetReward(nextRewardLevel);

        // set texts
        progressText.text = totalFlower.ToString() + "/" + dataEvent.Flower;
        // Fill covers only the span since the previous reward. For example, thresholds 100 and 200
        // with 150 collected give 0.5.
        progressBar.fillAmount = Mathf.Min((float)(totalFlower - lastThreshold) / (dataEvent.Flower - lastThreshold), 1.0f);
        flowerText.text = Mathf.Max(0, dataEvent.Flower - totalFlower).ToString();
    }

    public void SetReward(int rewardLevel)
    {
        dataEvent = GameEventManager.Instance.GetEventData(rewardLevel);

        // set reward, only 1 reward one level
        int rewardId = dataEvent.Reward[0];
        int rewardCount = dataEvent.Count[0];
        int rewardIndex = UserItemManager.ChangeRewardIdToIndex(rewardId);

        // Beyond the last reward slot nothing is shown: index 4 hides all four images.
        if(rewardLevel >= GameEventManager.Instance.GetTotalRewardCount())
            rewardIndex = 4;

        for(int i = 0; i < 4; ++i)
        {
            rewardImages[i].gameObject.SetActive(i == rewardIndex);
        }

        // Index 3 is a duration in hours, indexes 0 to 2 are counts, anything else shows no text.
        if(rewardIndex == 3)
            rewardText.text = rewardCount.ToString() + "h";
        else if(rewardIndex < 3)
            rewardText.text = "x" + rewardCount;
        else
            rewardText.text = string.Empty;

        // find last score threshold
        if(rewardLevel > 0)
            lastThreshold = GameEventManager.Instance.GetEventData(rewardLevel - 1).Flower;
    }

    public override void Close()
    {
        base.Close();

        CitrusEventManager.instance.Raise(new PuzzleOverlayShowEvent(false, true, true, false));
        UILoadLevelManager.LoadLoading(true, GameMain.Instance.FaderLayer);
    }

    public void Retry()
    {
        // start directly or pop up not enough window
        bool started = TryStartLevel();

        // start the level when tickets updated
        if(started == false)
        {
            bPendingStart = true;
            // Remember the retry so it can resume once tickets are restored.
            GameMain.Instance.ShowRestoreTicketView();
        }
    }

    /// <summary>
    /// try to start level, return false if no enough ticket
    /// </summary>
    bool TryStartLevel()
    {
        bool started = UserStatusManager.Instance.GetSunflowerTicket() > 0;
        if(started)
        {
            Singleton<BIUtility>.Instance.StartGame(2);// to BI
            Close();
            UILoadLevelManager.LoadLevle(GameMain.Instance.FaderLayer);
        }

        return started;
    }
}
