/*
 * A laser node whose HitPoint, 1 to 4, picks a direction. Reset turns the sprite to match, and
 * DoPop sends a beam from the laser's cell that way. The beam passes empty cells, locked nodes,
 * other lasers, item nodes and normal nodes that can't be hurt. It stops at an impassable invalid
 * block, at the grid edge, or at any other node. Each idle, poppable, non-combo normal node it
 * meets is locked and later given a forced combo key, one StepDelay per cell of distance, so hits
 * ripple outward. If anything was hit, the laser plays its sound, animation and trail and returns
 * to idle after one second; otherwise it returns to idle at once.
 */
using UnityEngine;
using PelviRio;

public class GamePuzzleNodeLaser : GamePuzzleNode
{
    [SerializeField] private Transform Rotation;
    [SerializeField] private ParticleSystem Trail;
    [SerializeField] private float StepDelay = 0.1f;

    protected override void ResetSize()
    {
        TransformUtility.FullInGridCell(transform as RectTransform);
    }

    public override void Reset()
    {
        base.Reset();
        // The mapping is 1 up, 2 down, 3 left, 4 right; case 4 mirrors the sprite on x instead of
        // rotating it, and any other value leaves the rotation unchanged.
        switch (NodeInstance.HitPoint)
        {
            case 1:
                Rotation.localRotation = Quaternion.Euler(0, 0, -90);
                Rotation.localScale = new Vector3(1, 1, 1);
                break;
            case 2:
                Rotation.localRotation = Quaternion.Euler(0, 0, 90);
                Rotation.localScale = new Vector3(1, 1, 1);
                break;
            case 3:
                Rotation.localRotation = Quaternion.Euler(0, 0, 0);
                Rotation.localScale = new Vector3(1, 1, 1);
                break;
            case 4:
                Rotation.localRotation = Quaternion.Euler(0, 0, 0);
                Rotation.localScale = new Vector3(-1, 1, 1);
                break;
        }
    }

    public override void DoPop()
    {
        PuzzleScene.PuzzleDir dir = PuzzleScene.PuzzleDir.None;
        // Same mapping as Reset; any other HitPoint leaves dir at None, skips the walk, and the
        // laser goes straight back to idle.
        switch (NodeInstance.HitPoint)
        {
            case 1:
                dir = PuzzleScene.PuzzleDir.Up;
                break;
            case 2:
                dir = PuzzleScene.PuzzleDir.Down;
                break;
            case 3:
                dir = PuzzleScene.PuzzleDir.Left;
                break;
            case 4:
                dir = PuzzleScene.PuzzleDir.Right;
                break;
        }

        bool CanPop = false;
        // Stays true unless the walk runs off the grid, which means the end-of-beam bomb effect
        // plays only when the beam ends on the board.
        bool hitWall = true;
        // Counts cells stepped, including the last one; with the default StepDelay of 0.1, a
        // target three cells away has hitDis 3 and is hit 0.3 seconds after launch.
        int hitDis = 0;
        if(dir != PuzzleScene.PuzzleDir.None)
        {
            PuzzleBlockInstance hitBlock = NodeInstance.StayingBlock.GetCoordNeighbour(dir) as PuzzleBlockInstance;
            
            while (true)
            {
                ++hitDis;
                
                if(hitBlock == null)
                {
                    hitWall = false;
                    break;
                }
                else if(hitBlock.InvalidBlock && !hitBlock.CanPass)
                {
                    // An invalid block that can't be passed ends the beam and counts as hitting a
                    // wall.
                    break;
                }
                else
                {
                    PuzzleNodeInstance hitNode = hitBlock.StayingNode;
                    if(hitNode == null)
                    {
                        // An empty cell is passed over without counting as a hit.
                        hitBlock = hitBlock.GetCoordNeighbour(dir) as PuzzleBlockInstance;
                        continue;
                    }

                    // Idle normal node /never locked
                    hitBlock = hitBlock.GetCoordNeighbour(dir) as PuzzleBlockInstance;
                    // The next cell was fetched above, before these checks, so every continue
                    // below moves the beam on by one cell.
                    if(hitNode.IsInState(GamePuzzleNodeFSM.StateUniqueId.Locked))
                    {
                        continue;
                    }
                    else if(hitNode.IsNormalNode() && hitNode.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle))
                    {
                        // Combo nodes and nodes that can't be popped are passed through rather
                        // than stopping the beam.
                        if(!hitNode.IsComboNode() && hitNode.CanBePopped()) // do hurt
                        {
                            CanPop = true;
                            // Locked at once so other effects skip the node until its timer
                            // unlocks it and runs the key.
                            hitNode.Lock();
                            // The key forces a combo of the hit node's own value, with the laser
                            // as source, and plays the exchange-combo effect at that cell.
                            PuzzleNodeInstance.NodeKey key = new PuzzleNodeInstance.NodeKey();
                            key.Force = true;
                            key.SourceBlocks.Add(NodeInstance);
                            key.Prop.Value = hitNode.Value;
                            key.Prop.Combo = true;
                            key.GeneratingEff = "FX_ExchangeCombo";
                            // hitNode and key are declared inside the loop, so each timer captures
                            // its own target.
                            UnityTimer.Start(GameMain.Instance, hitDis * StepDelay, () =>
                            {
                                hitNode.UnLock();
                                hitNode.StayingBlock.ExecuteKey(key);
                            });
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if(hitNode.Type == PuzzleNodeInstance.NodeType.Laser)
                    {
                        continue;
                    }
                    else if(!hitNode.IsItemNode())
                    {
                        // Any other node ends the beam, including normal nodes that aren't idle;
                        // item nodes match no branch and are passed over.
                        break;
                    }
                }
            }
        }

        if (CanPop)
        {
            Singleton<GameSoundManager>.Instance.PlaySFX(SFXEliminatingName);
            GetComponent<Animator>().SetTrigger("Launch");

            Trail.Play();

            if(hitWall)
            {


                // The trail stops and the bomb effect plays at the moment the last step is
                // reached, at the beam tip's child position.
                UnityTimer.Start(GameMain.Instance, StepDelay * hitDis, () =>
                {
                    Trail.Stop();
                    GameUtility.PlayPooledAuto("FX_Laserbomb", GameMain.Instance.GetPopEffLayer("FX_Laserbomb"), transform.GetChild(0).GetChild(0).position, Vector3.one, Quaternion.identity);
                    GetComponent<Animator>().SetTrigger("Stop");
                });
            }
            else
            {
                UnityTimer.Start(GameMain.Instance, 1, () =>
                {
                    Trail.Stop();
                });
            }
        }

        if(!CanPop)
        {
            FSM.DoIdle();
        }
        else
        {
            // After a hit, the laser stays out of idle for one second, while the trail and the
            // delayed hits play.
            UnityTimer.Start(GameMain.Instance, 1, () =>
            {
                FSM.DoIdle();
            });
        }
    }
}
