/*
 * Fills the fixed reward slots from a RewardList in order and then shows the view.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using DG.Tweening;

public class UIRewardView : UIMoveAnimationView
{
    public List<UIReward> rewardList;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Setup(RewardList reward)
    {
        for (int i = 0; i < rewardList.Count; ++i)
        {
            // Slots past the list length are hidden, and rewards past the slot count are dropped.
            // For example, 5 slots with 3 rewards shows slots 0 to 2.
            rewardList[i].gameObject.SetActive(i < reward.list.Count);
            if (i < reward.list.Count)
            {
                rewardList[i].Setup(reward.list[i]);
            }
        }

        Show();
    }
}
