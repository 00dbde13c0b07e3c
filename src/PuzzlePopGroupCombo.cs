/*
 * Pops a connected group that contains a combo node. After the flood fill, the trigger becomes the
 * first combo node in the list that can be popped. CanPop needs that trigger, more nodes than the
 * threshold, and every pop-list and extra node idle. Pop locks the poppable nodes and tweens them
 * onto the trigger. When the tween ends, it pops them and generates an item sized by ItemFromCount
 * at the trigger block. PopExtra and PostPop run immediately, not after the tween.
 */
using PelviRio;
using DG.Tweening;
using UnityEngine;

public class PuzzlePopGroupCombo : PuzzlePopGroup
{
	protected int mContinuousThreshold = 1;

	public PuzzlePopGroupCombo(PuzzleNodeInstance trigger, int continuousThreashold = 1) : base(trigger)
	{
		mContinuousThreshold = continuousThreashold;
		Setup();
		// Replaces the flood-fill trigger. If no node qualifies, mTrigger is null and CanPop
		// returns false.
		mTrigger = mPopList.Find(b => b != null && b.IsComboNode() && b.CanBePopped());
		if (mTrigger != null)
		{
			mTriggerBlock = mTrigger.StayingBlock;
		}
	}

	public override bool IsMergeToItem()
	{
		return PuzzlePopGroupClick.ItemFromCount(mPopList.Count) != PuzzleNodeInstance.ItemType.None;
	}

	public override void Pop(bool delay = true)
	{
		Sequence sequence = DOTween.Sequence();
		for (int i = 0; i < PopList.Count; i++)
		{
			PuzzleNodeInstance node = PopList[i];
			// Nodes that cannot be popped are popped at once with the normal method and take no
			// part in the animation.
			if (!node.CanBePopped())
			{
				node.Pop(GetPoppingMethod());
			}
			else
			{
				node.Lock();
				if (node == mTrigger)
				{
					continue;
				}
				sequence.Insert(0f, node.SceneNode.transform.DOMove(mTrigger.SceneNode.transform.position, GameMain.Instance.MergingItemDuration).SetEase(GameMain.Instance.MergingItem));
				// Reparented to NodeUpperLayer with its world position kept while it moves.
				node.SceneNode.transform.SetParent(GameMain.Instance.NodeUpperLayer, true);
			}
		}

		sequence.OnComplete(delegate
		{
			PuzzlePoppingMethod poppingMethod = CreatePoppingMethod();
			poppingMethod.DoPoppingEff = false;

			{
				PuzzleNodeInstance.ItemType item = PuzzlePopGroupClick.ItemFromCount(PopList.Count);
				foreach (var node in PopList)
				{
					// Only nodes reporting an FSM lock are unlocked and popped here.
					if (node.IsFSMLocked())
					{
						node.UnLock();
						if (node != mTrigger)
						{
							node.Pop(poppingMethod);
						}
						else
						{
							// The trigger keeps the normal popping method, with its effect, when
							// no item is generated. Otherwise it uses the effect-free method
							// because the new item takes its place.
							node.Pop(item == PuzzleNodeInstance.ItemType.None ? GetPoppingMethod() : poppingMethod);
						}
					}
				}
			}

			PuzzleNodeInstance.NodeKey itemToGen = new PuzzleNodeInstance.NodeKey();
			itemToGen.Prop.Value = mTrigger.Value;
			itemToGen.Prop.Type = PuzzleNodeInstance.NodeType.Item;
			itemToGen.Prop.Item = PuzzlePopGroupClick.ItemFromCount(PopList.Count);
			if (itemToGen.Prop.Item == PuzzleNodeInstance.ItemType.HV1)
			{
				// HV1 is never placed directly; it becomes H1 or V1 with equal odds.
				itemToGen.Prop.Item = UnityEngine.Random.Range(0, 2) == 0 ? PuzzleNodeInstance.ItemType.H1 : PuzzleNodeInstance.ItemType.V1;
			}
			itemToGen.Force = true;
			itemToGen.GeneratingEff = "LocalEff";
			if (itemToGen.Prop.Item != PuzzleNodeInstance.ItemType.None)
			{
				if (itemToGen.Prop.Item == PuzzleNodeInstance.ItemType.Combo)
				{
					GamePuzzleComboNode.RandomAComboNode(mTriggerBlock.SceneBlock, mTrigger.Value, mTrigger.Value, GamePuzzleComboNode.RandomType.Closest);
				}
				else
				{
					// The trigger is put back into its block before the forced key creates the
					// item there with a 0.001 auto-pop delay.
					itemToGen.AutoPopDelay = 0.001f;
					TriggerBlock.Stay(Trigger);
					TriggerBlock.ExecuteKey(itemToGen);
				}
			}
		});

		PopExtra();
		PostPop();
	}

	public override bool CanPop()
	{
		bool can = mTrigger != null && mPopList.Count > mContinuousThreshold;
		if (can)
		{
			foreach (var node in mPopList)
			{
				if (!node.CanPop(GetPoppingMethod()) || !node.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle))
				{
					can = false;
					break;
				}
			}
		}
		if (can)
		{
			foreach (var node in mExtraPopList)
			{
				// Extra nodes only need to be idle; they are not checked with CanPop.
				if (!node.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle))
				{
					can = false;
					break;
				}
			}
		}
		return can;
	}

	public override bool IsCombo()
	{
		return true;
	}

	protected override void Setup()
	{
		bool[,] visited = new bool[mTrigger.StayingBlock.PuzzleCoreScene.Width, mTrigger.StayingBlock.PuzzleCoreScene.Height];
		mTrigger.StayingBlock.PuzzleCoreScene.GetContinuousBlocks(mTrigger.StayingBlock, this, visited);
		InitExtraPopList();
	}

	protected override PuzzlePoppingMethod CreatePoppingMethod()
	{
		PuzzlePoppingMethod poppingMethod = mTrigger.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.Chain);
		poppingMethod.PoppingGroup = this;
		return poppingMethod;
	}
}
