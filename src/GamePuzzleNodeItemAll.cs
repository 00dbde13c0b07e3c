/*
 * Runs the colour-clearing item node as a sequence driven frame by frame. DoPop hides the image,
 * plays the start sound and animation, and decides whether the targets should turn into line or
 * area items; 0.5 s later it sets mOncePopped. Update then builds the NodeColor pop group, sends a
 * staggered lightning bolt to each other node in it, and once every bolt has settled waits
 * RayDoneDelay before popping or converting the targets and calling base.DoPop. mRayList,
 * mPopGroup, mChangingTo, mOncePopped and mAllDone carry the state between frames, and Reset
 * clears them all for reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PelviRio;

public class GamePuzzleNodeItemAll : GamePuzzleNodeItem
{
    [SerializeField]
    private string SFXStartName;
    [SerializeField]
    private string AddLineName;

    const float RayCycle = 0.2f;
    const float RayTouchingTime = 0f;
    /// <summary>
    /// Scale from local distance to bolt length: a target 500 local units away gives 0.5, and
    /// anything beyond 1000 is capped at 1.
    /// </summary>
    const float MaxLocalTargetLength = 0.001f;
    /// <summary>
    /// Stagger per list position: the node at index 3 starts its ray 0.12 s after Update builds the
    /// group.
    /// </summary>
    const float RayDelay = 0.04f;
    /// <summary>
    /// Wait between the last ray settling and the final pops.
    /// </summary>
    const float RayDoneDelay = 0.3f;

    PuzzlePopGroup mPopGroup;
    /// <summary>
    /// None, HV1 or Area3, chosen in DoPop. Any value but None makes the targets turn into items
    /// instead of popping as colour nodes.
    /// </summary>
    PuzzleNodeInstance.ItemType mChangingTo;


    List<RayTracing> mRayList = new List<RayTracing>();

    /// <summary>
    /// Set once a finishing path is taken, so later Update calls do nothing more.
    /// </summary>
    bool mAllDone;

    /// <summary>
    /// Becomes true 0.5 s after DoPop and starts the ray phase in Update.
    /// </summary>
    bool mOncePopped;

    public override void Reset()
    {
        base.Reset();
        GetComponent<Image>().enabled = false;
        mAllDone = false;
        mChangingTo = PuzzleNodeInstance.ItemType.None;
        mPopGroup = null;
        // Clearing the rays lets IsIdle depend only on the base again.
        mRayList.Clear();
        mOncePopped = false;
        

    }

    protected override void Update()
    {
        base.Update();
        if (!mAllDone)
        {
            // Runs while no rays are pending. That happens on the first frame after mOncePopped,
            // and again after a failed attempt below has cleared the list.
            if (mOncePopped && mRayList.Count == 0)
            {
                mPopGroup = new PuzzlePopGroupItem(NodeInstance, PuzzlePatternGroup.Pattern.NodeColor, null, null);

                //Pop others
                if (mPopGroup.PopList.Count > 1)
                {
                    bool poppingOk = true;
                    for (int i = 0; i < mPopGroup.PopList.Count; i++)
                    {
                        var node = mPopGroup.PopList[i];
                        if (node == NodeInstance)
                            continue;

                        // The delay uses the list index, so the slot of this node still leaves a
                        // gap in the stagger.
                        float delay = i * RayDelay;

                        if (node.CanPop(mPopGroup.GetPoppingMethod()))
                            AddARay(node, delay);
                        else
                        {
                            // If any target cannot pop, no rays are kept. mOncePopped is still
                            // true, so the whole group is rebuilt and tried again on the next
                            // frame.
                            poppingOk = false;
                            break;
                        }

                    }
                    if(!poppingOk)
                    {
                        mRayList.Clear();
                        return;
                    }

                    // Targets are locked only after every one of them has passed CanPop.
                    foreach (var ray in mRayList)
                    {
                        ray.Target.Lock();
                    }
                    
                }
                else
                {
                    mAllDone = true;

                    // With no other nodes, a pending conversion still places one new item in this
                    // node's block, with a random auto-pop delay of 0 to 0.5 s, before the base
                    // pop.
                    if (mChangingTo != PuzzleNodeInstance.ItemType.None)
                    {
                        PuzzleNodeInstance.NodeKey t_key = new PuzzleNodeInstance.NodeKey();
                        t_key.Prop.Type = PuzzleNodeInstance.NodeType.Item;
                        // HV1 picks H1 or V1 at random; any other value that is not None gives
                        // Area3.
                        t_key.Prop.Item = mChangingTo == PuzzleNodeInstance.ItemType.HV1 ? (UnityEngine.Random.Range(0,2) == 0 ? PuzzleNodeInstance.ItemType.H1 : PuzzleNodeInstance.ItemType.V1) : PuzzleNodeInstance.ItemType.Area3;
                        t_key.AutoPopDelay = UnityEngine.Random.Range(0f, 0.5f);
                        NodeInstance.StayingBlock.ExecuteKey(t_key);
                    }

                    base.DoPop();
                }
            }

            if(!mAllDone)
            {
                // done starts true only once the ray phase has begun. Any ray still waiting, or
                // not at Progress 0, turns it false.
                bool done = mRayList.Count > 0 || mOncePopped;
                foreach (var ray in mRayList)
                {
                    ray.StartTimer += Time.deltaTime;
                    // Before its StartDelay has passed, a ray does nothing and keeps the sequence
                    // open.
                    if (ray.StartTimer < ray.StartDelay)
                    {
                        done = false;
                        continue;
                    }
                        

                    // On its first active frame the ray loads a pooled bolt, sizes it to the
                    // target distance and parents it to the effect layer, keeping its world
                    // position.
                    if (!ray.Started)
                    {
                        ray.Started = true;
                        LightningBoltEx lightingBolt =  GameMain.Instance.LoadObject("FX_LightingBolt").GetComponent<LightningBoltEx>();
                        float targetLength;
                        Vector3 localTargetPosition = transform.InverseTransformVector(ray.Target.SceneNode.transform.position - transform.position);
                        targetLength = localTargetPosition.magnitude * MaxLocalTargetLength;
                        if (targetLength > 1f)
                            targetLength = 1f;

                        lightingBolt.Reset(targetLength);
                        lightingBolt.Range = 0;
                        lightingBolt.transform.position = transform.position;
                        lightingBolt.transform.SetParent(GameMain.Instance.GetPopEffLayer("FX_LightingBolt"), true);
                        lightingBolt.transform.localScale = Vector3.one;
                        lightingBolt.transform.localPosition -= 10f * Vector3.forward;

                        lightingBolt.target = ray.Target.SceneNode.transform;
                        // Both bolt ends aim half a block height above the node positions,
                        // converted to world space, and 10 units back on z.
                        lightingBolt.targetBias = new Vector3(0,transform.TransformVector(new Vector3(0, GameMain.Instance.GetBlockSize(0).y, 0)).y * 0.5f, -10);
                        lightingBolt.startBias = lightingBolt.targetBias;
                        
                        ray.ThunderHead = lightingBolt;

                        GameSoundManager.Instance.PlaySFX(SFXEliminatingName);

                    }

                    // The bolt start follows this node every frame.
                    if (ray.ThunderHead!=null)
                    {
                        ray.ThunderHead.transform.position = transform.position;
                    }


                    // Progress 1 extends the bolt. Range grows by 5 per second times Progress
                    // below, so from 0 it reaches 1 in about 0.2 s.
                    if (ray.Progress == 1)
                    {
                        if (ray.ThunderHead.Range >= 1f)
                        {
                            // TouchingTimer is still 0 only on the first frame the bolt is fully
                            // extended, so the hit runs once per target.
                            if (ray.TouchingTimer == 0f)
                            {
                                GamePuzzleNode newNode = null;
                                //Pop
                                if (ray.Target.CanBePopped())
                                {
                                    // Without a conversion, the target is lifted to the upper node
                                    // layer and set shaking in place, where it waits for the final
                                    // pops.
                                    if (mChangingTo == PuzzleNodeInstance.ItemType.None)
                                    {
                                        newNode = ray.Target.SceneNode;
                                        newNode.transform.SetParent(GameMain.Instance.NodeUpperLayer, true);
                                        newNode.transform.DOLocalMove(new Vector3(0, 20, 0), 0.1f)
                                            .SetRelative()
                                            .OnComplete(() =>
                                        {
                                            // Moving the pivot to the centre shifts where the node
                                            // is drawn, so its position is raised by half a block
                                            // height to compensate. The bolt bias then drops to
                                            // the centre as well.
                                            var op = newNode.transform.position;
                                            (newNode.transform as RectTransform).pivot = new Vector2(0.5f, 0.5f);
                                            newNode.transform.position = op + newNode.transform.TransformVector(new Vector3(0, 0.5f * GameMain.Instance.GetBlockSize(0).y, 0));
                                            ray.ThunderHead.targetBias = new Vector3(0,0, -10);
                                            newNode.AddAllReadyEff();
                                            // Tilts the node by -10 degrees, then swings it to
                                            // local 10 degrees and back every 0.1 s without end.
                                            newNode.transform.Rotate(0, 0, -10, Space.World);
                                            newNode.transform.DOLocalRotate(new Vector3(0, 0, 10), 0.1f).SetLoops(-1, LoopType.Yoyo);
                                        });
                                    }
                                    else
                                    {
                                        // With a conversion, the target is taken out of its block
                                        // and a forced key puts the new item into the same block.
                                        // The ray then follows the new node.
                                        ray.Target.UnLock();
                                        ray.Target.DoIdle();
                                        PuzzleNodeInstance.NodeKey t_key = new PuzzleNodeInstance.NodeKey();
                                        t_key.Force = true;
                                        t_key.Prop.Type = PuzzleNodeInstance.NodeType.Item;
                                        t_key.Prop.Item = mChangingTo == PuzzleNodeInstance.ItemType.HV1 ? (UnityEngine.Random.Range(0, 2) == 0 ? PuzzleNodeInstance.ItemType.H1 : PuzzleNodeInstance.ItemType.V1) : PuzzleNodeInstance.ItemType.Area3;
                                        t_key.GeneratingEff = "FX_LastBouns_Target";
                                        ray.Target.StayingBlock.PostPopNode(ray.Target);
                                        ray.Target.SceneNode.OnDropOutDone();
                                        ray.Target.StayingBlock.Stay(ray.Target);
                                        newNode = ray.Target.StayingBlock.ExecuteKey(t_key).SceneNode;
                                        ray.Target = newNode.NodeInstance;
                                    }


                                    
                                }
                                else
                                {
                                    // A target that cannot be popped in place is popped right away
                                    // with the group's method, and the ray finishes with no
                                    // target.
                                    newNode = ray.Target.SceneNode;
                                    ray.Target.UnLock();
                                    ray.Target.DoIdle();
                                    ray.Target.Pop(mPopGroup.GetPoppingMethod());

                                    ray.Progress = 0;
                                    ray.ThunderHead.Range = 0;
                                    ray.Target = null;
                                    
                                }

                            }
                            else if (ray.TouchingTimer > RayTouchingTime)
                            {
                                // Since RayTouchingTime is 0, the frame after the hit already sets
                                // Progress to 0, which holds Range at 1.
                                ray.Progress = 0;
                            }
                            ray.TouchingTimer += Time.deltaTime;
                        }
                    }
                    else if (ray.Progress == -1)
                    {
                        if (ray.ThunderHead.Range < 0f)
                        {
                            ray.ThunderHead.target = null;
                            GameMain.UnloadObject(ray.ThunderHead.gameObject);
                            ray.Progress = 0;
                        }

                    }

                    if (ray.ThunderHead!=null)
                    {
                        ray.ThunderHead.Range += (5f) * Time.deltaTime * ray.Progress;
                        // Clamp01 keeps Range within 0 to 1 whatever the size of the step.
                        ray.ThunderHead.Range = Mathf.Clamp01(ray.ThunderHead.Range);
                    }


                    done &= ray.Progress == 0;
                }

                if (done)
                {
                    mAllDone = true;
                    // Final step, after 0.3 s: each bolt whose target is an item node that can pop
                    // gives that target an auto-pop almost at once, and every bolt is unloaded.
                    UnityTimer.Start(GameMain.Instance, RayDoneDelay, () => 
                    {
                        // Prefers the pop method this node was popped with and falls back to the
                        // colour group's method.
                        var popMethod = NodeInstance.PopMethod ?? mPopGroup.GetPoppingMethod();
                        foreach (var ray in mRayList)
                        {
                            if(ray.ThunderHead!=null)
                            {
                                if(ray.Target!=null && ray.Target.IsItemNode() && ray.Target.CanPop(popMethod))
                                ray.Target.SceneNode.SetAutoPop(0.001f);
                                GameMain.UnloadObject(ray.ThunderHead.gameObject);
                            }
                        }

                        if (mChangingTo != PuzzleNodeInstance.ItemType.None)
                        {
                            // Conversion path: the rays are dropped, one more item of the chosen
                            // kind is placed in this node's own block, and then the node finishes.
                            mRayList.Clear();

                            if (mChangingTo != PuzzleNodeInstance.ItemType.None)
                            {
                                PuzzleNodeInstance.NodeKey t_key = new PuzzleNodeInstance.NodeKey();
                                t_key.Prop.Type = PuzzleNodeInstance.NodeType.Item;
                                t_key.Prop.Item = mChangingTo == PuzzleNodeInstance.ItemType.HV1 ? (UnityEngine.Random.Range(0, 2) == 0 ? PuzzleNodeInstance.ItemType.H1 : PuzzleNodeInstance.ItemType.V1) : PuzzleNodeInstance.ItemType.Area3;
                                t_key.AutoPopDelay = UnityEngine.Random.Range(0f, 0.5f);
                                NodeInstance.StayingBlock.ExecuteKey(t_key);
                            }

                            AllDone();
                        }
                        else
                        {
                            // Plain path: each target pops itself while its block is locked for
                            // 0.5 s. Each of its four neighbours that accepts a neighbour pop from
                            // it is collected once.
                            List<PuzzleNodeInstance> blocksToPop = new List<PuzzleNodeInstance>();
                            foreach (var ray in mRayList)
                            {
                                var item = ray.Target;
                                if(item != null && item.StayingBlock!=null)
                                {
                                    var block = ray.Target.StayingBlock;

                                    block.Lock(true);
                                    ray.Target.UnLock();
                                    ray.Target.PopSelf(true, PuzzlePoppingMethod.ElimitateType.SelfPop);

                                    // Casts 0 to 3 to PuzzleScene.PuzzleDir to visit the four
                                    // neighbours.
                                    for (int i = 0; i < 4; i++)
                                    {
                                        var b = block.GetCoordNeighbour((PuzzleScene.PuzzleDir)i);
                                        if(b!=null)
                                        {
                                            // NeighbourPopNode is set only for these checks and
                                            // cleared at once, because every target shares
                                            // popMethod.
                                            popMethod.NeighbourPopNode = item;
                                            if (!blocksToPop.Contains(b.StayingNode) && b.CanPopNodeByNeighbour(popMethod) && b.StayingNode.CanPop(popMethod))
                                                blocksToPop.Add(b.StayingNode);
                                            popMethod.NeighbourPopNode = null;
                                        }
                                    }
                                    UnityTimer.Start(GameMain.Instance, 0.5f, () => 
                                    {
                                        block.Lock(false);
                                    });
                                }
                                
                            }

                            // Neighbours pop after all the targets, so a node next to several
                            // targets pops once.
                            foreach (var block in blocksToPop)
                            {
                                block.Pop(popMethod);
                            }

                            mRayList.Clear();

                            AllDone();
                        }
                        
                    });
                }
            }

            
        }
    }

    /// <summary>
    /// Ends the sequence with the base pop and is called from both final paths.
    /// </summary>
    void AllDone()
    {
        base.DoPop();
    }

    public override bool IsIdle()
    {
        // The node is not idle while any ray remains, even if the base reports idle.
        return base.IsIdle() && mRayList.Count == 0;
    }

    void AddARay(PuzzleNodeInstance node, float startDelay)
    {
        // Rays start extending at once, with Progress 1, but each waits its StartDelay before it
        // appears.
        RayTracing ray = new RayTracing() { Progress = 1, Target = node, StartDelay = startDelay };
        mRayList.Add(ray);
    }

    /// <summary>
    /// Group that caused this pop: the one from the pop method, or a new click group when the node
    /// was popped with no method.
    /// </summary>
    PuzzlePopGroup mSourcePopGroup;
    public override void DoPop()
    {
        mSourcePopGroup = NodeInstance.PopMethod != null ?
            NodeInstance.PopMethod.PoppingGroup : new PuzzlePopGroupClick(NodeInstance, 1);

        // A null group or a Merged_All_All trigger skips the ray sequence and uses the plain base
        // pop.
        if (mSourcePopGroup != null && mSourcePopGroup.Trigger.Item != PuzzleNodeInstance.ItemType.Merged_All_All)
        {
            mChangingTo = PuzzleNodeInstance.ItemType.None;

            {
                // Only a click group sets a conversion. An Area3 in its list wins and stops the
                // scan, while H1 or V1 sets HV1 and the scan goes on, so a later Area3 still wins.
                if (mSourcePopGroup is PuzzlePopGroupClick)
                {
                    foreach (var node in mSourcePopGroup.PopList)
                    {
                        if (node.Item == PuzzleNodeInstance.ItemType.Area3)
                        {
                            mChangingTo = PuzzleNodeInstance.ItemType.Area3;
                            break;
                        }
                        else if (node.Item == PuzzleNodeInstance.ItemType.H1 ||
                            node.Item == PuzzleNodeInstance.ItemType.V1)
                        {
                            mChangingTo = PuzzleNodeInstance.ItemType.HV1;
                        }
                    }


                }
            }

            GetComponent<Image>().enabled = false;

            // Play sfx here

            GameSoundManager.Instance.PlaySFX(SFXStartName);


            // The node moves to the AllEff effect layer and keeps its world position before the
            // Use animation.
            transform.SetParent(GameMain.Instance.GetPopEffLayer("AllEff"));
            GetComponent<Animator>().SetTrigger("Use");

            var tr = transform.parent;
            var lpos = transform.localPosition;
            float xOffset = 0;
            float yOffset = 0.5f;
            // Effect point half a block above the node, computed in the new parent's space.
            Vector3 pos = tr.TransformPoint(lpos + new Vector3(xOffset, yOffset * GameMain.Instance.GetBlockSize(0).y, 0));
            {
                // Emit effect
                var compose = GameUtility.PlayPooledAuto("FX_Compose", transform, pos, Vector3.one, Quaternion.identity, null, -1);
                if (compose != null)
                {
                    mEffList.Add(compose);
                }
                // After 0.5 s, Update begins the ray phase.
                UnityTimer.Start(GameMain.Instance, 0.5f, () =>
                {
                    mOncePopped = true;
                });

            }
        }
        else
            base.DoPop();

    }

    /// <summary>
    /// Per-target state for one lightning bolt, updated every frame in Update.
    /// </summary>
    class RayTracing
    {
        public PuzzleNodeInstance Target;
        public int Progress = 1;//-1,1 is pulling or lessening 
        public LightningBoltEx ThunderHead;
        /// <summary>
        /// Seconds since the bolt first reached its target; 0 marks the frame of the hit.
        /// </summary>
        public float TouchingTimer;

        /// <summary>
        /// Seconds to wait before the bolt appears, and the time counted so far.
        /// </summary>
        public float StartDelay;
        public float StartTimer;
        public bool Started;
    }
}
