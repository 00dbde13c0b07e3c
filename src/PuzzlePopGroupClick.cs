/*
 * Handles a player tap on a node. The constructor flood-fills the tapped node's connected blocks
 * into the pop list through the scene's GetContinuousBlocks. CanPop then requires the group to be
 * larger than the threshold, or the trigger to be an item, and every node to accept a player-click
 * pop. Pop asks PuzzleItemMerged.TryMergeToItem whether the group merges existing items and stores
 * the answer in mMergeTo, which PostPop reads later. A merge pulls the nodes onto the trigger and
 * pops the resulting item. Otherwise the group size, through ItemFromCount, decides whether a new
 * item is generated at the trigger block once the merging tween ends.
 */
using System;
using System.Collections.Generic;
using PelviRio;
using DG.Tweening;
using UnityEngine;

public class PuzzlePopGroupClick : PuzzlePopGroup
{
	/// <summary>
	/// Hides the base field. Pop sets it and PostPop reads it; None means no existing items merge.
	/// </summary>
	protected new PuzzleNodeInstance.ItemType mMergeTo;
	/// <summary>
	/// Filled as the out value of TryMergeToItem in Pop and stays None until Pop runs.
	/// </summary>
	protected PuzzleNodeInstance.NodeValue mChangingFrom = PuzzleNodeInstance.NodeValue.None;
	public bool Invalid;
	/// <summary>
	/// The group must have more nodes than this to pop unless the trigger is an item. The default
	/// of 1 means at least 2 connected nodes.
	/// </summary>
	protected int mContinuousThreshold = 1;

	public PuzzlePopGroupClick(PuzzleNodeInstance trigger, int continuousThreashold = 1) : base(trigger)
	{
		mContinuousThreshold = continuousThreashold;
		Setup();
	}

	protected override void Setup()
	{
		// A fresh visited grid, sized width by height, is built for each group so the flood fill
		// marks each block once.
		bool[,] visited = new bool[mTrigger.StayingBlock.PuzzleCoreScene.Width, mTrigger.StayingBlock.PuzzleCoreScene.Height];
		mTrigger.StayingBlock.PuzzleCoreScene.GetContinuousBlocks(mTrigger.StayingBlock, this, visited);
		// Runs after GetContinuousBlocks has filled the pop list.
		InitExtraPopList();
	}

	protected override PuzzlePoppingMethod CreatePoppingMethod()
	{
		PuzzlePoppingMethod poppingMethod = mTrigger.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.PlayerClick);
		poppingMethod.PoppingGroup = this;
		return poppingMethod;
	}

	public override bool CanPop()
	{
		// Example with threshold 1: a pair passes because 2 > 1. A lone node passes only if the
		// trigger is an item node. Every node must then accept the popping method.
		bool can = mTrigger.CanBePopped() && (mPopList.Count > mContinuousThreshold || (mTrigger != null && mTrigger.IsItemNode()));
		if (can)
		{
			foreach (var node in mPopList)
			{
				if (!node.CanPop(GetPoppingMethod()))
				{
					can = false;
					break;
				}
			}
		}
		return can;
	}

	public override void Pop(bool delay = true)
	{
		mMergeTo = PuzzleItemMerged.TryMergeToItem(mTrigger, mPopList, out mChangingFrom);
		// Only a group with no item merge and too few nodes for a new item takes the plain base
		// path. Every other case goes straight to the animated PostPop.
		if (mMergeTo == PuzzleNodeInstance.ItemType.None && !IsMergeToItem())
		{
			base.Pop();
		}
		else
		{
			PostPop();
		}
	}

	/// <summary>
	/// EasyItem halves every threshold. Normal mode: 4 or fewer gives None, 5–6 gives HV1, 7–8
	/// gives Area3, 9 or more gives All. Easy mode: 2 or fewer gives None, 3 gives HV1, 4 gives
	/// Area3, 5 or more gives All.
	/// </summary>
	public static PuzzleNodeInstance.ItemType ItemFromCount(int count)
	{
		float merging = Singleton<FenberioGlobals>.Instance.EasyItem ? 0.5f : 1f;

		if (count > 8 * merging)
		{
			return PuzzleNodeInstance.ItemType.All;
		}

		if (count > 6 * merging)
		{
			return PuzzleNodeInstance.ItemType.Area3;
		}

		if (count > 4 * merging)
		{
			return PuzzleNodeInstance.ItemType.HV1;
		}

		return PuzzleNodeInstance.ItemType.None;
	}

	public override bool IsMergeToItem()
	{
		return ItemFromCount(mPopList.Count) != PuzzleNodeInstance.ItemType.None;
	}

	protected override void PostPop()
	{
		// Groups at or below the threshold skip everything, including base.PostPop.
		if (mPopList.Count <= mContinuousThreshold) return;

		base.PostPop();

		if (!mTrigger.CanGenerateItem()) return;

		PuzzleNodeInstance.NodeKey itemToGen = new PuzzleNodeInstance.NodeKey();
		// Type None marks that there is nothing to generate; the check in the completion callback
		// relies on it.
		itemToGen.Prop.Type = PuzzleNodeInstance.NodeType.None;

		if (mMergeTo != PuzzleNodeInstance.ItemType.None)
		{
			PuzzleBlockInstance triggerBlock = mTrigger.StayingBlock;
			// The whole scene stays locked until the merge tween's OnComplete releases it.
			triggerBlock.PuzzleCoreScene.SetLockAll(true);

			Singleton<GameSoundManager>.Instance.PlaySFX(GameMain.Instance.SFXItemMergeName);

			Sequence sequence = DOTween.Sequence();
			foreach (var node in PopList)
			{
				// Every node, the trigger included, starts at time 0 and moves onto the trigger's
				// position over 0.3 s.
				sequence.Insert(0f, node.SceneNode.transform.DOMove(mTrigger.SceneNode.transform.position, 0.3f).SetEase(GameMain.Instance.MergeCurve));
				if (node != mTrigger)
				{
					// Other nodes leave their blocks now. The trigger keeps its block, which is
					// locked below until the merged item has popped.
					node.QuitBlock();
				}
			}

			triggerBlock.Lock(true);

			sequence.OnComplete(delegate
			{
				triggerBlock.PuzzleCoreScene.SetLockAll(false);

				PuzzleNodeInstance item = null;
				// This branch keeps an existing All item instead of creating one. The last All
				// node in PopList is kept and every other node dies. If the kept item is not the
				// trigger, it is moved into the trigger's block.
				if (mMergeTo == PuzzleNodeInstance.ItemType.Merged_All_Changing)
				{
					foreach (var node in PopList)
					{
						if (node.Item == PuzzleNodeInstance.ItemType.All)
						{
							item = node;
						}
						else
						{
							node.StayingBlock.PostPopNode(node);
							GameMain.Instance.OnNodeDropOut(node);
							node.Die();
						}
					}

					if (item != mTrigger)
					{
						triggerBlock.Stay(item);
						triggerBlock.BindNode(item);
					}

					item.SourceBlocks = PopList;
				}
				else
				{
					// Otherwise every node dies first. Then a forced item of the merged type,
					// listing the whole group as its sources, is executed on the trigger block.
					itemToGen.Prop.Item = mMergeTo;
					itemToGen.Prop.Type = PuzzleNodeInstance.NodeType.Item;
					itemToGen.Force = true;
					itemToGen.SourceBlocks = PopList;

					foreach (var node in PopList)
					{
						node.StayingBlock.PostPopNode(node);
						GameMain.Instance.OnNodeDropOut(node);
						node.Die();
					}

					item = triggerBlock.ExecuteKey(itemToGen);
				}

				// The item moves to the "MergedEff" layer, keeping its world position, and pops
				// with this group's method before the trigger block unlocks.
				item.SceneNode.transform.SetParent(GameMain.Instance.GetPopEffLayer("MergedEff"), true);
				item.Pop(GetPoppingMethod());
				triggerBlock.Lock(false);
			});

			return;
		}

		PuzzleNodeInstance.ItemType gen = ItemFromCount(mPopList.Count);
		if (gen != PuzzleNodeInstance.ItemType.None)
		{
			if (gen == PuzzleNodeInstance.ItemType.HV1)
			{
				// HV1 is never placed directly; it becomes H1 or V1 with equal odds.
				gen = UnityEngine.Random.Range(0, 2) == 0 ? PuzzleNodeInstance.ItemType.H1 : PuzzleNodeInstance.ItemType.V1;
			}
			// The generated item takes the trigger's value.
			itemToGen.Prop.Value = mTrigger.Value;
			itemToGen.Prop.Item = gen;
			
			
			foreach (var node in PopList)
			{
				node.IsGoingToBeMerged = true;
			}
			
			if (gen != PuzzleNodeInstance.ItemType.None)
			{
				PopExtra();

				itemToGen.Prop.Type = PuzzleNodeInstance.NodeType.Item;
				itemToGen.Force = true;
				itemToGen.GeneratingEff = "LocalEff";
				itemToGen.SourceBlocks.Add(mTrigger);
				Sequence s = DOTween.Sequence();
				HashSet<PuzzleNodeInstance> skippedNodes = new HashSet<PuzzleNodeInstance>();
				foreach (var node in PopList)
				{
					// FSM-locked nodes are skipped completely: they are not locked, not listed as
					// sources, not moved and not popped in the callback.
					if (node.IsFSMLocked())
					{
						skippedNodes.Add(node);
						continue;
					}
					node.Lock();
					if (node != mTrigger)
					{
						itemToGen.SourceBlocks.Add(node);

						// A node that cannot be popped still counts as a source and gets the
						// merging effect, but it does not move.
						if (!node.CanBePopped())
						{
							continue;
						}
						s.Insert(
							0f,
							node.SceneNode.transform.DOMove(mTrigger.SceneNode.transform.position, GameMain.Instance.MergingItemDuration)
								.SetEase(GameMain.Instance.MergingItem));
					}
	
			
					node.SceneNode.AddMergingEff();
				}
				
				Singleton<GameSoundManager>.Instance.PlaySFX(GameMain.Instance.ComposintSFXName);

				// All pops wait for the move tween. DoPoppingEff is false because the generated
				// item replaces the normal pop effect.
				s.OnComplete(
					delegate
						{
							PuzzlePoppingMethod poppingMethod = CreatePoppingMethod();
							poppingMethod.DoPoppingEff = false;

							foreach (var node in PopList)
							{
								if (skippedNodes.Contains(node))
								{
									continue;
								}
								node.UnLock();
								node.Pop(poppingMethod);
							}

							if (itemToGen.Prop.Type != PuzzleNodeInstance.NodeType.None)
							{
								if (itemToGen.Prop.Item == PuzzleNodeInstance.ItemType.Combo)
								{
									GamePuzzleComboNode.RandomAComboNode(
										mTriggerBlock.SceneBlock,
										mTrigger.Value,
										mTrigger.Value,
										GamePuzzleComboNode.RandomType.Closest);
								}
								else
								{
									TriggerBlock.ExecuteKey(itemToGen);
								}
							}
						});
			}
		}
	}
}
