/*
 * Event carrying a RewardList, the type that UIRewardView.Setup lays out.
 */
using UnityEngine;


public class ShowRewardViewEvent : PelviRio.CitrusGameEvent
{
    public RewardList rewardList;
    public ShowRewardViewEvent(RewardList list) : base() { rewardList = list;}
}
