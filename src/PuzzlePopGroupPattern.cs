/*
 * Pops the blocks a PuzzlePatternGroup picks around the trigger, always including the trigger.
 * With delay, each node is locked and popped by a timer. The delay is its larger axis distance
 * from the trigger times mStepDelay, so pops spread outward ring by ring. Unless the pattern is
 * All, nodes that block props record their coordinates. Later nodes beyond a blocker on the same
 * row or column are then left unpopped. PostPop runs at once, before the timers fire.
 */
using System.Collections.Generic;
using PelviRio;
using UnityEngine;

public class PuzzlePopGroupPattern : PuzzlePopGroup
{
	/// <summary>
	/// [x, y] pairs of prop-blocking nodes. The list is cleared each Pop and grows as timers fire,
	/// so nearer nodes register before farther ones are checked.
	/// </summary>
	List<List<int>> propBlockers = new List<List<int>>();

	private PuzzlePatternGroup.Pattern pattern;

	
	
	protected PuzzlePatternGroup mBlockGroup;
	public PuzzlePopGroupPattern(PuzzleNodeInstance trigger, PuzzlePatternGroup.Pattern pat, int[] offset, int[] range) : base(trigger)
	{
		mBlockGroup = new PuzzlePatternGroup(trigger.StayingBlock, pat, offset, range, trigger.Value, true);
		Setup();
		this.pattern = pat;
	}
	
	protected float mStepDelay;
	
	public override void Pop(bool delay = true)
	{

		propBlockers.Clear();
		for (int i = 0; i < mPopList.Count; ++i)
		{
			PuzzleNodeInstance node = mPopList[i];
			PuzzlePoppingMethod method = GetPoppingMethod();
			if (node.CanPop(method))
			{
				float popDelay = 0f;
				if (TriggerBlock != null)
				{
					int dis_x = Mathf.Abs(node.StayingBlock.Coord.x - TriggerBlock.Coord.x);
					int dis_y = Mathf.Abs(node.StayingBlock.Coord.y - TriggerBlock.Coord.y);
					// Example: a node 3 columns and 1 row away with a 0.05 s step waits max(3, 1)
					// × 0.05 = 0.15 s.
					popDelay = dis_x <= dis_y ? dis_y * mStepDelay : dis_x * mStepDelay;
					
				}
				
				if (delay)
				{
					node.Lock();
					UnityTimer.Instance.StartTimer(GameMain.Instance, popDelay, delegate
					{
						node.UnLock();
						if (node.StayingBlock != null)
						{
							List<int> d;
							if (node.CanBlockProp() && pattern != PuzzlePatternGroup.Pattern.All)
							{
								d = new List<int>();
								d.Add(node.StayingBlock.Coord.x);
								d.Add(node.StayingBlock.Coord.y);
								
								propBlockers.Add(d);
							}
							
							bool canPop = true;

							for(int l = 0; l < propBlockers.Count; ++l)
							{
								List<int> c = propBlockers[l];
								
								if (c[0] == node.StayingBlock.Coord.x)
								{
									// The product is positive only when the blocker lies strictly
									// between the trigger and the node. Example with trigger y=0
									// and blocker y=2: a node at y=4 gives 2×2=4 and is skipped,
									// while a node at y=1 gives −1×2 and pops. The blocker itself
									// gives 0 and pops.
									if ((node.StayingBlock.Coord.y - c[1])*(c[1]-TriggerBlock.Coord.y) > 0)
									{
										canPop = false;
										break;
									}
								}

								if(c[1] == node.StayingBlock.Coord.y)
								{
									if ((node.StayingBlock.Coord.x - c[0])*(c[0]-TriggerBlock.Coord.x) > 0)
									{
										canPop = false;
										break;
									}
								}
							}
							
							
							if (canPop)
							{
								node.Pop(method);
							}
						}
						// A node left in the Unlocked state, for example a blocked one, returns to
						// idle.
						if (node.IsInState(GamePuzzleNodeFSM.StateUniqueId.Unlocked))
						{
							node.DoIdle();
						}
					});
				}
				else
				{
					node.Pop(method);
				}
			}
		}
		PostPop();
	}
	
	protected override PuzzlePoppingMethod CreatePoppingMethod()
	{
		PuzzlePoppingMethod poppingMethod = mTrigger.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.SelfPop);
		poppingMethod.PoppingGroup = this;
		return poppingMethod;
	}

	protected override void Setup()
	{
		foreach (var block in mBlockGroup.BlockList)
		{
			if (block.StayingNode != null)
			{
				AddNodeToList(block, mPopList);
			}
		}
		// Adds the trigger if the pattern's blocks did not include it.
		if (mTrigger != null && !mPopList.Contains(mTrigger))
		{
			AddNodeToList(mTrigger.StayingBlock, mPopList);
		}
		InitExtraPopList();
	}

	public override bool CanPop()
	{
		return true;
	}
}
