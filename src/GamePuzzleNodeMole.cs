/*
 * A mole node that counts turns through MoleGoGo and, once healthy for long enough, steals nodes
 * from the board. MoleHittedCounter counts turns since the last hit, and the mole is injured while
 * it is below MoleRecover. MoleActCounter counts turns since the mole last acted. DoPop deals one
 * damage and zeroes both counters. Hit points are restored on the turn the mole recovers. Update
 * mirrors the injured state and act count to the animator and the faint object. Act locks the mole
 * and up to GetStealCount targets, items first, then sucks each target to the mole and kills it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodeMole : GamePuzzleNode
{
    [SerializeField]
    private string SFXSuckName;
    [SerializeField]
    private string SFXFaintName;
    [SerializeField]
    private GameObject Faint;

    /// <summary>
    /// MoleActCounter has to exceed this, that is reach 4, before the mole acts.
    /// </summary>
    private const int MoleGo = 3;
    /// <summary>
    /// Injury threshold for MoleHittedCounter; the same value is also sent as IdlePower while
    /// acting.
    /// </summary>
    private const int MoleRecover = 4;
    protected Animator mAnimator;

    private const int MoleHitPoint = 2;
    /// <summary>
    /// Starts at 5, above MoleRecover, so a fresh mole is not injured.
    /// </summary>
    private int MoleHittedCounter = MoleHitPoint + 3;

    public int MoleActCounter = 1;

    /// <summary>
    /// A turn where the node can't be popped is skipped, and so is the next poppable turn after it.
    /// </summary>
    private bool bCanBePoppedLastTime = true;

    /// <summary>
    /// Remembers the IdlePower last seen while injured, so the faint sound plays on a change and
    /// not every frame.
    /// </summary>
    private int mLastIdlePower = 1;

    public override void Reset()
    {
        base.Reset();

        mAnimator = GetComponentInChildren<Animator>(true);
        // Scaled to zero and restored after 0.1 seconds, so the animator is hidden while its Kind
        // takes effect.
        mAnimator.transform.localScale = Vector3.zero;
        mAnimator.SetInteger("Kind", GetKind());
        UnityTimer.Start(GameMain.Instance, 0.1f, () =>
        {
            mAnimator.transform.localScale = Vector3.one;
        });

        GetComponent<Image>().enabled = true;
        // The image stays enabled but fully transparent.
        GetComponent<Image>().color = new Color(1, 1, 1, 0.0f);

        mAnimator.SetInteger("IdlePower", 1);
        Faint.SetActive(false);
        NodeInstance.HitPoint = MoleHitPoint;

        MoleActCounter = 1;
        // The 5 here means the mole starts healthy, and the act counter of 1 means it needs three
        // counted turns before its first act.
        MoleHittedCounter = MoleHitPoint + 3;
    }

    public override void DoInit(Callback cb)
    {
        OnLoadToScene();
        UnityTimer.Start(GameMain.Instance, 1.0f, () => { cb(); });
    }

    public void MoleGoGo()
    {
        if(NodeInstance.CanBePopped() == false)
        {
            bCanBePoppedLastTime = false;
            return;
        }
        if(bCanBePoppedLastTime == false)
        {
            bCanBePoppedLastTime = true;
            return;
        }
        bCanBePoppedLastTime = true;
            
        // Trace after a hit, with both counters at 0: turns 1 to 3 raise only the hit counter.
        // Turn 4 reaches MoleRecover, so the act counter goes to 1 and hit points are restored.
        // Turns 5, 6 and 7 raise the act counter to 2, 3 and 4, and the mole acts on turn 7.
        ++MoleHittedCounter;
        if(!IsInjured())
        {
            ++MoleActCounter;
        }

        int ActGoCounter = MoleGo;
        // On the recovery turn only the hit points are restored, and no act is checked that turn.
        if (MoleHittedCounter == MoleRecover) // recovered after injury
        {
            NodeInstance.HitPoint = MoleHitPoint;
        }
        else if(MoleActCounter > ActGoCounter)
        {
            Act();
            ResetActCounter();
        }
    }

    public virtual void ResetActCounter()
    {
        MoleActCounter = 0;
    }

    public virtual int GetKind()
    {
        return (int)1;
    }

    public bool IsInjured()
    {
        return MoleHittedCounter < MoleRecover;
    }

    protected override void Update()
    {
        base.Update();
        PuzzleCharacterNodeMole mole = NodeInstance as PuzzleCharacterNodeMole;
        if (mole != null)
        {
            // Injured moles show IdlePower 0; healthy ones show their act count.
            int idlePower = IsInjured() ? 0 : MoleActCounter;
            mAnimator.SetInteger("IdlePower", idlePower);
            Faint.SetActive(IsInjured());

            // mLastIdlePower changes only in this branch, so the sound plays on a frame where the
            // mole is injured and the stored value is not 0.
            if (IsInjured() && idlePower != mLastIdlePower)
            {
                Singleton<GameSoundManager>.Instance.PlaySFX(SFXFaintName);
                mLastIdlePower = idlePower;
            }
        }
    }

    public override void DoPop()
    {
        // A mole with no hit points left ignores further pops.
        if (NodeInstance.HitPoint <= 0)
            return;
        
        NodeInstance.DoDamage(1);
        // Any hit makes the mole injured again and restarts its act count.
        MoleHittedCounter = 0;
        MoleActCounter = 0;

        if (NodeInstance.HitPoint <= 0)
        {
            // Clamped so damage beyond the last point leaves HitPoint at 0.
            NodeInstance.HitPoint = 0;
            base.DoPop();
        }
        else
        {
            FSM.DoIdle();
        }
    }

    protected override void ResetSize()
    {
        // The base sizing runs first, then the rect is given a fixed size.
        base.ResetSize();
        (transform as RectTransform).sizeDelta = new Vector2(16, 36);
    }

    void StealFromBlock(PuzzleBlockInstance block)
    {
        Singleton<GameSoundManager>.Instance.PlaySFX(SFXSuckName);
        GamePuzzleNode node = block.StayingNode.SceneNode;
        // The target node flies to a point 100 units above the mole in the parent's space; when
        // that ends, it is unlocked, after being locked in Act, and killed.
        node.SuckedTo(transform.parent.TransformPoint(transform.localPosition + new Vector3(0, 100, 0)), 2, 1, 0.6f, new Callback(() =>
        {
            block.StayingNode.UnLock();
            block.StayingNode.Die();
        }));
    }

    public virtual void MoleActEnd()
    {

    }

    public virtual void MoleOut()
    {
        GamePuzzleBlockMoleHole moleHole = NodeInstance.StayingBlock.SceneBlock as GamePuzzleBlockMoleHole;
        moleHole.MoleDie();
    }

    public virtual void MoleEnd()
    {
        // Unlocked first, since Act left the mole locked.
        NodeInstance.UnLock();
        NodeInstance.Die();
    }

    /// <summary>
    /// Sets how many nodes one act takes; the base mole takes one.
    /// </summary>
    public virtual int GetStealCount()
    {
        return 1;
    }

    public override void Act()
    {
        NodeInstance.Lock();
        // IdlePower is set to MoleRecover, 4, to drive the act animation; Update overwrites it on
        // later frames.
        mAnimator.SetInteger("IdlePower", MoleRecover);
        int curSteal = 0;
        int totalSteal = GetStealCount();
        List<PuzzleBlockInstance> toSteal = new List<PuzzleBlockInstance>();
        List<PuzzleNodeInstance.NodeType> SelectTypes = new List<PuzzleNodeInstance.NodeType>();
        SelectTypes.Add(PuzzleNodeInstance.NodeType.Item);
        SelectTypes.Add(PuzzleNodeInstance.NodeType.Normal);
        // Returns cells grouped by node type; either key may be missing, so both lookups below
        // check first.
        Dictionary<PuzzleNodeInstance.NodeType, List<PuzzleBlockInstance>> lists = NodeInstance.StayingBlock.SceneInstance.GetNodeSets(SelectTypes, true);

        // Steal from randomized item sets
        List<PuzzleBlockInstance> itemList = lists.ContainsKey(PuzzleNodeInstance.NodeType.Item) ? lists[PuzzleNodeInstance.NodeType.Item] : null;
        if(itemList != null)
        {
            List<PuzzleBlockInstance> shuffleItemList = new List<PuzzleBlockInstance>(itemList.Count);
            // Moves every entry to a new list in random order; this empties the list that came
            // from the dictionary.
            while(itemList.Count > 0)
            {
                int randomShuffle = Random.Range(0, itemList.Count);
                shuffleItemList.Add(itemList[randomShuffle]);
                itemList.RemoveAt(randomShuffle);
            }
            itemList = shuffleItemList;
            // All items rank first and Area3 ranks ahead of V1 and H1; the comparer gives no other
            // ordering rule, so the shuffle randomizes which items fill the rest.
            itemList.Sort((i1, i2) =>
            {
                if(i1.StayingNode.Item == PuzzleNodeInstance.ItemType.All)
                {
                    return -1;
                }
                else if(i1.StayingNode.Item == PuzzleNodeInstance.ItemType.Area3)
                {
                    if(i2.StayingNode.Item == PuzzleNodeInstance.ItemType.V1 || i2.StayingNode.Item == PuzzleNodeInstance.ItemType.H1)
                    {
                        return -1;
                    }
                }
                return 1;
            });
            // Each target is locked right away so no other effect can pop it before it is stolen.
            for(int i=0;i<itemList.Count && curSteal < totalSteal; ++i, ++curSteal)
            {
                itemList[i].StayingNode.Lock();
                toSteal.Add(itemList[i]);
            }
        }

        // Steal from normal set when meeting less item blocks
        if(curSteal < totalSteal)
        {
            // Normal nodes are used only when fewer items than GetStealCount were found.
            List<PuzzleBlockInstance> normalList = lists.ContainsKey(PuzzleNodeInstance.NodeType.Normal) ? lists[PuzzleNodeInstance.NodeType.Normal] : null;
            if(normalList != null)
            {
                List<PuzzleBlockInstance> shuffleNormalList = new List<PuzzleBlockInstance>(normalList.Count);
                while(normalList.Count > 0)
                {
                    int randomShuffle = Random.Range(0, normalList.Count);
                    shuffleNormalList.Add(normalList[randomShuffle]);
                    normalList.RemoveAt(randomShuffle);
                }
                normalList = shuffleNormalList;
                // Combo nodes are stolen before plain ones; the shuffle mixes nodes within each
                // group.
                normalList.Sort((i1, i2) =>
                {
                    const int frontComesFirst = -1;
                    const int endComesFirst = 1;
                    if(i1.StayingNode.IsComboNode() && !i2.StayingNode.IsComboNode())
                    {
                        return frontComesFirst;
                    }
                    else if(!i1.StayingNode.IsComboNode() && i2.StayingNode.IsComboNode())
                    {
                        return endComesFirst;
                    }
                    else
                    {
                        return 0;
                    }
                });
                for(int i=0;i<normalList.Count && curSteal < totalSteal; ++i, ++curSteal)
                {
                    normalList[i].StayingNode.Lock();
                    toSteal.Add(normalList[i]);
                }
            }
        }

        // Stealing starts 0.6 seconds after the act and is staggered by 0.1 seconds per target, so
        // with two targets they go at 0.6 and 0.7 seconds.
        UnityTimer.Start(GameMain.Instance, 0.6f, () => 
        {
            for (int i = 0; i < toSteal.Count; ++i)
            {
                float delay = (float)i * 0.1f;
                PuzzleBlockInstance b = toSteal[i];
                UnityTimer.Start(GameMain.Instance, delay, () =>
                {
                    StealFromBlock(b);
                });
            }
        });
    }
}
