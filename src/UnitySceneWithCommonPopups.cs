/*
 * Scene base that adds popup hooks and reward coroutines. Here the virtual Show methods do nothing
 * and the Have methods return false; subclasses supply real popups. The coroutines poll the Have
 * methods each frame until a popup closes. Claw lottery and item rewards both end in
 * crProcessDuplicate, which shows skin coins from duplicates and then clears the stored duplicate
 * record.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;


public class UnitySceneWithCommonPopups : UnityScene {

	public virtual bool HaveMessage()
	{
		return false;
	}

	public virtual GameObject ShowChestView()
	{
		return null;
	}

	public virtual bool HaveChestView()
	{
		return false;
	}

	public virtual bool HaveCardRewardView()
	{
		return false;
	}

	public virtual void ShowSkinCollection(int id)
	{
		return;
	}

	public virtual bool HaveSkinCollection()
	{
		return false;
	}

	public virtual void ShowRewards(List<int> Items, List<int> Count,int tipIndex = 0)
	{
		return;
	}

	public virtual void ShowLottoryView(bool bShow)
	{
		return;
	}

	public virtual void ShowLottoryPreviewView()
	{
		return;
	}

	public virtual void ShowLottoryReward(GameDataLottory reward)
	{
		return;
	}

	public virtual bool HaveRewardView()
	{
		return false;
	}

	/// <summary>
	/// Looks up the unfinished claw reward by the stored id and passes the item Value of its first
	/// reward content as the skin id. After the skin gain sequence, it clears the claw record and
	/// notifies the tutorial.
	/// </summary>
	public IEnumerator crBigClaw()
	{
		yield return new WaitForSeconds(0.2f);
		GameDataLottory lottoryReward = GameLottoryManager.Instance.LottoryDic[UserStatusManager.Instance.GetUnfinishedClawRewardId()] as GameDataLottory;
		yield return StartCoroutine(crProcessSkinGain(GameItemManager.Instance.GetItem(lottoryReward.RewardContent[0]).Value));
		ResetLottory();
		GameTutorialMain.Instance.CheckIsDeleyDone(7);
	}

	/// <summary>
	/// Shows the reward popup, then plays the large package sound when RewardType is 5 and the
	/// small one otherwise. It waits for messages to close and runs the duplicate step before
	/// resetting the lottery.
	/// </summary>
	public IEnumerator crSmallClaw()
	{
		yield return new WaitForSeconds(0.2f);
		GameDataLottory lottoryReward = GameLottoryManager.Instance.LottoryDic[UserStatusManager.Instance.GetUnfinishedClawRewardId()] as GameDataLottory;
		ShowRewards(lottoryReward.RewardContent, lottoryReward.RewardNumber, 0);
		if (lottoryReward.RewardType == 5)
		{
			PelviRio.Singleton<GameSoundManager>.Instance.PlaySFX(PelviRio.Singleton<GameSoundManager>.Instance.lottoryPackageLargeName);
		}
		else
		{
			PelviRio.Singleton<GameSoundManager>.Instance.PlaySFX(PelviRio.Singleton<GameSoundManager>.Instance.lottoryPackageSmallName);
		}
		while(HaveMessage())
		{
			yield return null;
		}
		yield return StartCoroutine(crProcessDuplicate());
		ResetLottory();
		GameTutorialMain.Instance.CheckIsDeleyDone(7);
	}

	/// <summary>
	/// Shows skin coins from a duplicate exchange recorded earlier, then always resets the
	/// record, even when the count is zero.
	/// </summary>
	IEnumerator crProcessDuplicate()
	{
		yield return new WaitForSeconds(0.2f);
		int count = UserStatusManager.Instance.GetDuplicateItemExchange();
		if (count > 0)
		{
			List<int> items = new List<int>();
			List<int> counts = new List<int>();
			items.Add(UserItemManager.skinCoinId);
			counts.Add(count);
			ShowRewards(items, counts, UserStatusManager.Instance.GetDuplicateItemType());
			while(HaveMessage())
			{
				yield return null;
			}
		}
		ResetDuplicate();
	}

	/// <summary>
	/// Waits for the chest view to close, then the skin collection; with the base class's false
	/// Have methods each wait ends at once.
	/// </summary>
	public IEnumerator crProcessSkinGain(int skinId)
	{
		ShowChestView();
		while(HaveChestView())
		{
			yield return null;
		}
		ShowSkinCollection(skinId);
		while(HaveSkinCollection())
		{
			yield return null;
		}
		yield return StartCoroutine(crProcessDuplicate());
	}

	/// <summary>
	/// Duplicates are turned into skin coins and recorded so crProcessDuplicate can show them after
	/// the main reward popup.
	/// </summary>
	public IEnumerator crProcessReward(int rewardId, int count)
	{		
		int TypeId = 0;
		int exchangeCount = 0;
		exchangeCount = UserItemManager.Instance.TryToExchangeOrAdd(rewardId, count, out TypeId);
		// Records only a positive count with a nonzero type. For example, 3 duplicates of type 2
		// add 3 skin coins and store 3 and 2 for crProcessDuplicate.
		if (exchangeCount > 0 && TypeId != 0 )
		{
			UserItemManager.Instance.AddItem(UserItemManager.skinCoinId, exchangeCount);
			UserStatusManager.Instance.SetDuplicateItemExchange(exchangeCount);
			UserStatusManager.Instance.SetDuplicateItemType(TypeId);
		}
		// Both events are raised whether or not an exchange happened.
		PelviRio.CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
		PelviRio.CitrusEventManager.instance.Raise(new ShowRewardEvent(rewardId, count));
		while (HaveMessage())
		{
			yield return null;
		}			
		yield return StartCoroutine(crProcessDuplicate());
	}

	public void ResetDuplicate()
	{
		// Zero is the count that crProcessDuplicate treats as nothing to show.
		UserStatusManager.Instance.SetDuplicateItemExchange(0);
		UserStatusManager.Instance.SetDuplicateItemType(0);
	}

	public void ResetLottory()
	{
		// Stores -1 as the claw reward id, then raises ResetLottoryEvent for listeners.
		UserStatusManager.Instance.SetUnfinishedClawRewardId(-1);
		PelviRio.CitrusEventManager.instance.Raise(new ResetLottoryEvent());
	}


}
