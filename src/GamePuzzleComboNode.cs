/*
 * Combo node view plus static helpers that turn an existing normal node into a combo node.
 * RandomAComboNode picks a target block, either by scanning every block from a random start or by
 * searching rings outward from the source block. It prefers nodes with no continuous node and
 * locks the target while a copy jumps to it. When the jump lands, the target is unlocked and a
 * forced combo key is executed on it. DoInit plays the generating effect before calling back.
 * DoPop plays a combo sound with a rising counter when this node triggered its popping group.
 */
using UnityEngine;
using DG.Tweening;
using PelviRio;

public class GamePuzzleComboNode : GamePuzzleNode
{
    /// <summary>
    /// Only None and Closest select a target in RandomAComboNode; any other value leaves the target
    /// null, so the call returns false.
    /// </summary>
    public enum RandomType
    {
        None,
        Closest,
        Farest,
        Count
    }

    /// <summary>
    /// A TargetValue of None accepts any colour; otherwise the node's Value must match.
    /// </summary>
    static bool IsACandidate(PuzzleBlockInstance b, PuzzleNodeInstance.NodeValue TargetValue)
    {
        return b.ValidBlock() 
            && b.StayingNode != null
            && b.StayingNode.IsNormalNode()
            && !b.StayingNode.IsComboNode()
            && b.StayingNode.CanChange()
            && (TargetValue == PuzzleNodeInstance.NodeValue.None || b.StayingNode.Value == TargetValue);
    }

    /// <summary>
    /// Checks from - step*k and from + step*k for k = 0..distance, nearest first, lower side before
    /// upper; e.g. from 10, step 1, distance 2 tries 10, 9, 11, 8, 12.
    /// </summary>
    static PuzzleBlockInstance FindCandidate(
        PuzzleSceneInstance scene, 
        int from, int step, int distance, 
        PuzzleNodeInstance.NodeValue TargetValue)
    {
        PuzzleBlockInstance target = null;
        int length = 0;
        // At length 0 both sides check the same index, from itself.
        for (; length <= distance; ++length)
        {
            int fromidx = from - step * length;
            // Indices are flat over the block list, so with step 1 the search can run into the
            // neighbouring row.
            if (fromidx >= 0)
            {
                var b = scene.PuzzleBlocks[fromidx] as PuzzleBlockInstance;
                if (IsACandidate(b, TargetValue))
                {
                    target = b;
                    break;
                }
            }

            fromidx = from + step * length;
            if (fromidx < scene.PuzzleBlocks.Count)
            {
                var b = scene.PuzzleBlocks[fromidx] as PuzzleBlockInstance;
                if (IsACandidate(b, TargetValue))
                {
                    target = b;
                    break;
                }
            }
        }
        return target;
    }

    /// <summary>
    /// Returns true as soon as a target is chosen and the jump starts; the conversion itself
    /// happens when the 0.6 s jump completes.
    /// </summary>
    public static bool RandomAComboNode(
        GamePuzzleBlock from,
        PuzzleNodeInstance.NodeValue TargetValue = PuzzleNodeInstance.NodeValue.None, 
        PuzzleNodeInstance.NodeValue comboValue = PuzzleNodeInstance.NodeValue.None,
        RandomType randomType = RandomType.None)
    {
        var scene = GameMain.Instance.GetScene();

        PuzzleBlockInstance target = null;
        if (randomType == RandomType.None)
        {
            // Visits every index except the random start, wrapping at the end. For example, with
            // Count 5 and start 3 it tries 4, 0, 1, 2.
            int fromidx = UnityEngine.Random.Range(0, scene.PuzzleBlocks.Count);
            int current = fromidx + 1;
            if (current == scene.PuzzleBlocks.Count)
                current = 0;

            while (current != fromidx)
            {
                var b = scene.PuzzleBlocks[current] as PuzzleBlockInstance;
                if (IsACandidate(b, TargetValue))
                {
                    target = b;
                    // look down for continuous node
                    if (!b.StayingNode.HasContinuousNode())
                    {
                        break;
                    }
                }

                ++current;
                if (current == scene.PuzzleBlocks.Count)
                    current = 0;
            }
        }
        else if (randomType == RandomType.Closest)
        {
            // find closest combo node to exchange
            var list = scene.PuzzleBlocks;
            // Searches square rings of growing distance. At distance d it checks the row d rows
            // up, the row d rows down, the column d cells left and the column d cells right, each
            // spanning d cells either side of the row or column. For example, with Width 9, start
            // 40 and d 1 it checks 49,48,50, then 31,30,32, then 39,30,48, then 41,32,50. The
            // first candidate with no continuous node wins; otherwise the first candidate found is
            // kept.
            int distance = 1;
            int fromidx = list.FindIndex((PuzzleBlock b)=> { return b == from.BlockInstance; });
            while (true)
            {
                bool fordone = true;

                // look up
                int lookfrom = fromidx + distance * scene.Width;
                if (lookfrom < list.Count)
                {
                    fordone = false;
                    PuzzleBlockInstance found = FindCandidate(scene, lookfrom, 1, distance, TargetValue);
                    if (found != null)
                    {
                        // look down for continuous node
                        if (!found.StayingNode.HasContinuousNode())
                        {
                            target = found;
                            break;
                        }

                        if (target == null)
                            target = found;
                    }
                }

                // look down
                lookfrom = fromidx - distance * scene.Width;
                if (lookfrom >= 0)
                {
                    fordone = false;
                    PuzzleBlockInstance found = FindCandidate(scene, lookfrom, 1, distance, TargetValue);
                    if (found != null)
                    {
                        // look down for continuous node
                        if (!found.StayingNode.HasContinuousNode())
                        {
                            target = found;
                            break;
                        }

                        if (target == null)
                            target = found;
                    }
                }

                // look left
                lookfrom = fromidx - distance;
                if (lookfrom >= 0)
                {
                    fordone = false;
                    PuzzleBlockInstance found = FindCandidate(scene, lookfrom, scene.Width, distance, TargetValue);
                    if (found != null)
                    {
                        // look down for continuous node
                        if (!found.StayingNode.HasContinuousNode())
                        {
                            target = found;
                            break;
                        }

                        if (target == null)
                            target = found;
                    }
                }

                lookfrom = fromidx + distance;
                if (lookfrom < list.Count)
                {
                    fordone = false;
                    PuzzleBlockInstance found = FindCandidate(scene, lookfrom, scene.Width, distance, TargetValue);
                    if (found != null)
                    {
                        // look down for continuous node
                        if (!found.StayingNode.HasContinuousNode())
                        {
                            target = found;
                            break;
                        }

                        if (target == null)
                            target = found;
                    }
                }

                ++distance;
                // The search ends only when none of the four starting indices fell inside the list
                // at this distance, or on a break above.
                if (fordone)
                    break;

            }

        }

        if (target != null)
        {
            // Locked for the duration of the jump and unlocked just before the key executes.
            target.StayingNode.Lock();

            PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey();
            key.Force = true;
            // Without an explicit comboValue the node keeps its own colour and only becomes a
            // combo.
            key.Prop.Value = comboValue != PuzzleNodeInstance.NodeValue.None
                ? comboValue
                : target.StayingNode.Value;
            key.Prop.Combo = true;
            key.GeneratingEff = "FX_ExchangeCombo";

            // The flying copy is laid out on the source cell, moved to the default pop layer
            // keeping its world position, then jumps to the target block with height 1, one jump,
            // over 0.6 s with InSine easing.
            var drawNode = GameMain.Instance.LoadObject("PuzzleNodeUniversal");
            drawNode.transform.SetParent(from.transform, false);
            TransformUtility.FullInGridCell(drawNode.transform as RectTransform);
            drawNode.transform.SetParent(GameMain.Instance.GetPopEffLayer("default"), true);

            Singleton<GameSoundManager>.Instance.PlaySFX(GameMain.Instance.SFXComboJumpingName);

            drawNode.transform.DOJump(target.SceneBlock.transform.position, 1f, 1, 0.6f)
                .SetEase(Ease.InSine)
                .OnComplete(()=>{
                    target.StayingNode.UnLock();
                    target.ExecuteKey(key);
                    GameMain.UnloadObject(drawNode);
                });

            return true;
        }

        return false;
    }

    /// <summary>
    /// Without a generating effect the callback runs at once. With one, the effect plays mid-cell,
    /// the node dithers after 0.2 s and the callback runs 0.2 s after that.
    /// </summary>
    public override void DoInit(Callback cb)
    {
        OnLoadToScene();

        if (!string.IsNullOrEmpty(NodeInstance.GeneratedKey.GeneratingEff))
        {
            // "LocalEff" selects this node's own GeneratingEffName; any other name is played as
            // given.
            var effectName = NodeInstance.GeneratedKey.GeneratingEff.Equals("LocalEff")
                ? GeneratingEffName
                : NodeInstance.GeneratedKey.GeneratingEff;

            Vector3 wp = transform.parent.TransformPoint(
                transform.localPosition + new Vector3(0f, 0.5f * GameMain.Instance.GetBlockSize(0).y, 0));

            GameUtility.PlayPooledAuto(effectName,
                GameMain.Instance.GetPopEffLayer(effectName), wp, Vector3.one, Quaternion.identity, null);

            UnityTimer.Start(GameMain.Instance, 0.2f, delegate()
            {
                this.DoDither();
                UnityTimer.Start(GameMain.Instance, 0.2f, () => { cb(); });
            });
        }
        else
        {
            cb();
        }
    }


    /// <summary>
    /// Values outside the six colours map to Red.
    /// </summary>
    GameMain.TargetType GetNormalType(PuzzleNodeInstance node)
    {
        switch (node.Value)
        {
            case PuzzleNodeInstance.NodeValue.Blue:
                return GameMain.TargetType.Blue;

            case PuzzleNodeInstance.NodeValue.Green:
                return GameMain.TargetType.Green;

            case PuzzleNodeInstance.NodeValue.Yellow:
                return GameMain.TargetType.Yellow;

            case PuzzleNodeInstance.NodeValue.Red:
                return GameMain.TargetType.Red;

            case PuzzleNodeInstance.NodeValue.Purple:
                return GameMain.TargetType.Purple;

            case PuzzleNodeInstance.NodeValue.Orange:
                return GameMain.TargetType.Orange;
        }
        return GameMain.TargetType.Red;
    }

    public override void DoPop()
    {
        if (NodeInstance.PopMethod != null 
            && NodeInstance.PopMethod.PoppingGroup != null
            && NodeInstance.PopMethod.PoppingGroup.Trigger == NodeInstance)
        {
            var game = GameMain.Instance;
            PuzzleSceneInstance.PuzzleInfo info = NodeInstance.StayingBlock.SceneInstance.GamePuzzleInfo;
            // The count before incrementing is passed, so successive trigger pops in the same
            // scene pass n, n+1 and so on.
            game.PlayComboSFX(info.ComboCount++);
        }
        
        base.DoPop();
    }




}
