/*
 * Requests a bonus through BonusUtility and records the outcome in status, which starts as
 * Confirming.
 */
using UnityEngine;

public class RewardUtility : PelviRio.Singleton<RewardUtility>
{
	Status _status;
	
	public RewardUtility()
	{
		
	}

	public enum Status
	{
		Confirming,
		NoGift,
		HasGift,
	}

	public Status status
	{
		get{ return _status; }
	}
	
	public void GetReward()
	{
		BonusUtility.GetBonus (this, (obj) =>
		                          {
		                          	// 보상 획득
			                          		UserStatusManager.Instance.AddRewardList(obj);
			                                // Set on success after the reward is added to the
			                                // user's list; the failure callback sets NoGift
			                                // instead.
			                                _status = Status.HasGift;
		                          }, 
		                          () => 
									{
		                                _status = Status.NoGift;
		                          });
		
		
	}
	
}
