/*
 * Displays one event milestone: whether the player's total sunflowers reach its target, the first
 * reward's icon and count, and a progress bar. Setup loads the event data and OnEnable refreshes
 * it, so the cell is current each time it reappears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PelviRio;

public class UIEventRewardCell : MonoBehaviour
{
    public GameObject finishGroup;
    public GameObject unfinishGroup;

    public List<GameObject> finishRewards;
    public List<GameObject> unfinishRewards;
    
    public Text finishRewardCount;
    public Text unfinishRewardCount;

    public Image progress;
    public Text progressText;

    private GameDataEvent eventData;

    // Use this for initialization
    void Start ()
    {
        
    }
    
    // Update is called once per frame
    void Update ()
    {
        
    }

    void OnEnable()
    {
        Refresh();
    }
    
    public void Setup(int index)
    {
        eventData = GameEventManager.Instance.GetEventData(index);
        Refresh();
    }
    
    private void Refresh()
    {
        // Returns early until Setup has supplied data, since OnEnable can run first.
        if(eventData == null)
        {
            return;
        }

        int haveFlower = UserStatusManager.Instance.GetTotalSunflower();

        bool haveFinish = eventData.Flower <= haveFlower;
        finishGroup.SetActive(haveFinish);
        unfinishGroup.SetActive(!haveFinish);

        // Only the first reward and count are shown; the index selects one of four icons in both
        // groups.
        int rewardId = eventData.Reward[0];
        int rewardCount = eventData.Count[0];

        int rewardIndex = UserItemManager.ChangeRewardIdToIndex(rewardId);

        for (int i = 0; i < 4; ++i)
        {
            finishRewards[i].SetActive(i == rewardIndex);
            unfinishRewards[i].SetActive(i == rewardIndex);
        }

        string rewardCountString;

        // Index 3 shows a count of 2 as 2h, and every other index shows x2.
        if(rewardIndex == 3)
        {
            rewardCountString = rewardCount + "h";
        }
        else
        {
            rewardCountString = "x" + rewardCount;
        }
        
        finishRewardCount.text = rewardCountString;
        unfinishRewardCount.text = rewardCountString;

        // The fill is capped at 1 once the target is passed. Example: 30 of 20 fills fully while
        // the text reads 30/20.
        progress.fillAmount = Mathf.Min((float)haveFlower / (float)eventData.Flower, 1.0f);
        progressText.text = haveFlower + "/" + eventData.Flower;
    }
}
