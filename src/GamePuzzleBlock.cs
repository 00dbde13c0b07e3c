/*
 * Unity view for one puzzle grid cell, built from level data and rebuilt lazily. ResetWithData
 * copies a LevelData.BlockData into the public fields. Reset destroys the visuals this block
 * spawned and clears mReseted. The next Update then schedules DoReset on a 0.1 s timer, which
 * rebuilds the dirt node, generator mask, belt arrows, teleporter and drop-out mark from those
 * fields and spawns a pan block. Most of these visuals are first parented to the block to take its
 * cell layout, then moved to shared GameMain layers keeping world position, so only the references
 * held here can remove them. Update also pops the dirt node once BlockInstance.HitPoint reaches
 * zero.
 */
using UnityEngine;
using DG.Tweening;
using PelviRio;

public class GamePuzzleBlock : MonoBehaviourEx
{
    /// <summary>
    /// Only In and Out make DoReset spawn a teleporter visual; the other values are stored but not
    /// read elsewhere in this class.
    /// </summary>
    public enum Telepot
    {
        None,
        Start,
        End,
        Out,
        In,
    }

    public PuzzleBlockInstance BlockInstance;
    public bool Generating;
    public bool CanDropOutFrom;
    public PuzzleScene.PuzzleDir [] BlockFilter;
    public PuzzleNodeInstance.NodeInitProp InitProp;
    public bool LeftTurnTrigger;
    public bool RightTurnTrigger;
    protected GameObject mHPNode;
    protected GameObject mGeneratorMask;

    public int HP;
    public PuzzleScene.PuzzleDir [] DroppingPriority = new PuzzleScene.PuzzleDir[1];
    public bool CanDropCollect;
    public int Fence;
    public int Honey;
    public bool MoleHole;

    public bool InvalidBlock = true;
    public bool CanPass = true;
    public int DropSetId = -1;
    [SerializeField]
    string SFXBubbleGeneratedName;

    public Telepot TelepotState = Telepot.None;
    /// <summary>
    /// ResetWithData puts the state back to None, so this has to be called after loading data, and
    /// it only shows once DoReset runs again.
    /// </summary>
    public void SetTelepotState(Telepot telepotState) { TelepotState = telepotState; }

    public Vector2 TransTarget = Vector2.zero;
    public PuzzleScene.PuzzleDir TransDir = PuzzleScene.PuzzleDir.None;
    public PuzzleScene.PuzzleDir TransEntryDir = PuzzleScene.PuzzleDir.None;
    protected GameObject mBeltDir;
    protected GameObject mEntryBeltDir;

    private Vector3 GetDir(PuzzleScene.PuzzleDir dir)
    {
        switch (dir)
        {
            case PuzzleScene.PuzzleDir.Up:
                return Vector3.up;

            case PuzzleScene.PuzzleDir.Down:
                return Vector3.down;

            case PuzzleScene.PuzzleDir.Left:
                return Vector3.left;

            case PuzzleScene.PuzzleDir.Right:
                return Vector3.right;

            default:
                return Vector3.zero;
        }
    }

    // Teleport block
    public Vector2 TelepotTo = Vector2.zero;
    /// <summary>
    /// Teleporter visual, reparented to PanLayer; non-null only after a DoReset with TelepotState
    /// In or Out.
    /// </summary>
    private GamePuzzleTelepotBlock mTelepotBlock;

    /// <summary>
    /// Only fields change here; spawned visuals keep reflecting the old data until Reset clears
    /// mReseted and the next Update runs DoReset.
    /// </summary>
    public void ResetWithData(LevelData.BlockData data)
    {
        InitProp.Reset();
        InitProp.Copy(data.InitProp);
        InvalidBlock = data.InvalidBlock;
        HP = data.HP;
        CanPass = data.CanPass;
        DropSetId = data.DropSetId;
        Generating = data.Generating;
        CanDropCollect = data.CanDropCollect;
        CanDropOutFrom = data.DropOut;
        Fence = data.Fence;
        Honey = data.Honey;
        TelepotTo = data.TelepotTo;
        TransTarget = data.TransTo;
        TransDir = data.TransDir;
        TransEntryDir = data.TransEntryDir;
        MoleHole = data.MoleHole;

        // The teleport state is not taken from the block data; it always starts as None and must
        // be set through SetTelepotState.
        TelepotState = Telepot.None;
    }

    protected virtual void Start()
    {

    }

    /// <summary>
    /// Clears the dirt node, generator mask, belt arrows, teleporter and drop-out mark and lets the
    /// next Update rebuild via DoReset.
    /// </summary>
    public virtual void Reset()
    {
        mReseted = false;
        UnloadHPNode();

        // Each spawned object is also nulled so that a second Reset skips it and HiliteBelt,
        // GetTelepot and isDirtyNode see it as gone.
        if (mGeneratorMask != null)
            Destroy(mGeneratorMask);
        mGeneratorMask = null;

        if (mBeltDir != null)
            Destroy(mBeltDir);
        mBeltDir = null;
        if (mEntryBeltDir != null)
            Destroy(mEntryBeltDir);
        mEntryBeltDir = null;
        if (mTelepotBlock != null)
            Destroy(mTelepotBlock.gameObject);
        mTelepotBlock = null;
        if (mark != null)
            Destroy(mark);
        mark = null;
    }

    /// <summary>
    /// Plays the bubble effect at once on a clean valid block, then 0.5 s later raises HitPoint
    /// from 0 to 1 and attaches the dirt node. The first check only gates the effect; the timer is
    /// started in every case.
    /// </summary>
    public void CreateDirty()
    {
        if (BlockInstance.HitPoint == 0 && BlockInstance.ValidBlock())
        {
            Transform tr = transform;
            // Effect position is the block's local position raised by half of GetBlockSize(0).y,
            // turned into world space through the parent; with the bottom-centre pivot set in
            // DoReset this lands mid-cell.
            Vector3 wp = tr.parent.TransformPoint(
                tr.localPosition + new Vector3(0f, 0.5f * GameMain.Instance.GetBlockSize(0).y, 0));

            Singleton<GameSoundManager>.Instance.PlaySFX(SFXBubbleGeneratedName);
            GameUtility.PlayPooledAuto("FX_BubbleGenerate",
                GameMain.Instance.GetPopEffLayer("FX_BubbleGenerate"), wp, Vector3.one, Quaternion.identity, null);
        }

        // Re-checked after the delay because the block may have gained a hit point or become
        // invalid meanwhile; without it AddDirty would overwrite mHPNode with a second dirt node.
        PelviRio.UnityTimer.Start(this, 0.5f, () =>
        {
            if (BlockInstance.HitPoint == 0
                && BlockInstance.ValidBlock())
            {
                ++BlockInstance.HitPoint;
                AddDirty();
            }
        });

    }

    /// <summary>
    /// Spawns the dirt prefab, sizes it to a fixed box over this cell, moves it to NodeMidLayer and
    /// plays a pop-in scale; it does not change HitPoint.
    /// </summary>
    protected void AddDirty()
    {
        var prefab = GameAssetManager.LoadPrefab("Puzzle/PuzzleObstacleDirty");

        mHPNode = Instantiate(prefab) as GameObject;
        mHPNode.transform.SetParent(transform, false);
        RectTransform sprytr = mHPNode.transform as RectTransform;
        // The grid-cell layout is applied first, and the block below then replaces it with a
        // centred 135 by 142 box raised 65 units.
        TransformUtility.FullInGridCell(sprytr);
        {
            sprytr.pivot = new Vector2(0.5f, 0.5f);
            sprytr.anchorMin = new Vector2(0.5f, 0.5f);
            sprytr.anchorMax = new Vector2(0.5f, 0.5f);
            sprytr.sizeDelta = new Vector2(135f, 142f);
            sprytr.anchoredPosition = Vector2.zero;
            sprytr.localPosition = new Vector3(0f, 65f, 0f);
            // worldPositionStays is true so the node keeps the spot computed while it was a child
            // of this block.
            mHPNode.transform.SetParent(GameMain.Instance.NodeMidLayer, true);

            mHPNode.GetComponent<GamePuzzleDirty>().BlockInstance = BlockInstance;

            // Starting from zero scale it grows to 1.2 over 0.2 s, shrinks to 0.8 over 0.1 s and
            // settles at 1 over 0.05 s, 0.35 s in total; appending to the sequence plays the three
            // in order.
            mHPNode.transform.localScale = Vector3.zero;
            Tweener tr = mHPNode.transform.DOScale(1.2f, 0.2f);
            Tweener tr2 = mHPNode.transform.DOScale(0.8f, 0.1f);
            Tweener tr3 = mHPNode.transform.DOScale(1f, 0.05f);

            Sequence sequence = DOTween.Sequence();
            sequence.Append(tr).Append(tr2).Append(tr3);
        }
    }

    /// <summary>
    /// False means the visuals must be rebuilt. Update sets it to true as soon as it schedules
    /// DoReset, so the timer is started only once per Reset.
    /// </summary>
    protected bool mReseted = false;
    protected virtual void DoReset()
    {
        mReseted = true;

        RectTransform tr = transform as RectTransform;
        // Bottom-centre pivot, which the half-block-height offsets in CreateDirty rely on.
        tr.pivot = new Vector2(0.5f, 0f);

        // A block loaded with hit points gets its dirt node straight away, without the bubble
        // effect that CreateDirty plays.
        if (BlockInstance.HitPoint > 0)
        {
            AddDirty();
        }


        // The mask is added only when the cell above is a valid block.
        if (Generating)
        {
            var neighbour = BlockInstance.GetCoordNeighbour(PuzzleScene.PuzzleDir.Up);
            if (neighbour != null && neighbour.ValidBlock())
            {
                mGeneratorMask = GameObject.Instantiate(GameAssetManager.LoadPrefab("Puzzle/GeneratorMask")) as GameObject;
                mGeneratorMask.transform.SetParent(transform, false);
            }
        }

        if (TelepotState == Telepot.In || TelepotState == Telepot.Out)
        {
            var prefab = Resources.Load<GameObject>("Puzzle/PuzzleTelepotBlock");
            GameObject go = GameObject.Instantiate(prefab) as GameObject;
            go.transform.SetParent(transform, false);
            // Setup runs while the teleporter is still a child of this block, before it moves to
            // PanLayer with its world position kept.
            go.GetComponent<GamePuzzleTelepotBlock>().Setup(BlockInstance);
            go.transform.SetParent(GameMain.Instance.PanLayer, true);

            mTelepotBlock = go.GetComponent<GamePuzzleTelepotBlock>();
        }

        // Exit arrow. It is offset toward the edge of the cell in TransDir (for example 55 up or
        // 58 right) and shortened by 44. The rotations (Up 270, Down 90, Left 0, Right 180) all
        // match the unrotated art for Left.
        if (TransDir != PuzzleScene.PuzzleDir.None)
        {
            var asset = Singleton<GameAssetManager>.Instance.LoadAsset<GameObject>("Puzzle/BeltDir");
            mBeltDir = Instantiate(asset) as GameObject;
            // Starts in the dim state. HiliteBelt acts on mBeltDir alone, so this arrow is the one
            // it drives.
            HiliteBelt(false);

            mBeltDir.transform.SetParent(transform, false);
            RectTransform beltdirtr = mBeltDir.transform as RectTransform;
            TransformUtility.FullInGridCell(beltdirtr);
            switch (TransDir)
            {
                case PuzzleScene.PuzzleDir.Up:
                    {
                        beltdirtr.localPosition = new Vector3(0f, 110f, 0f);
                        beltdirtr.anchoredPosition = new Vector2(0f, 55f);
                        beltdirtr.sizeDelta = new Vector2(0f, -44f);
                        beltdirtr.Rotate(Vector3.forward, 270f);
                    }
                    break;

                case PuzzleScene.PuzzleDir.Down:
                    {
                        beltdirtr.localPosition = new Vector3(0f, 0f, 0f);
                        beltdirtr.anchoredPosition = new Vector2(0f, -55f);
                        beltdirtr.sizeDelta = new Vector2(0f, -44f);
                        beltdirtr.Rotate(Vector3.forward, 90f);
                    }
                    break;

                case PuzzleScene.PuzzleDir.Left:
                    {
                        beltdirtr.localPosition = new Vector3(-58f, 55f, 0f);
                        beltdirtr.anchoredPosition = new Vector2(-58f, 0f);
                        beltdirtr.sizeDelta = new Vector2(0f, -44f);
                    }
                    break;

                case PuzzleScene.PuzzleDir.Right:
                    {
                        beltdirtr.localPosition = new Vector3(58f, 55f, 0f);
                        beltdirtr.anchoredPosition = new Vector2(58f, 0f);
                        beltdirtr.sizeDelta = new Vector2(0f, -44f);
                        beltdirtr.Rotate(Vector3.forward, 180f);
                    }
                    break;
            }

            // Moved to NodeUpperLayer after the cell layout was applied, keeping its world
            // position.
            beltdirtr.SetParent(GameMain.Instance.NodeUpperLayer, true);
        }

        // Entry arrow: same prefab and offsets as the exit arrow, but each direction uses the
        // opposite rotation (Up 90, Down 270, Left 180, Right 0), so for the same direction it
        // points the other way.
        if (TransEntryDir != PuzzleScene.PuzzleDir.None)
        {
            var asset = Singleton<GameAssetManager>.Instance.LoadAsset<GameObject>("Puzzle/BeltDir");
            mEntryBeltDir = Instantiate(asset) as GameObject;
            mEntryBeltDir.transform.SetParent(transform, false);
            HiliteBelt(false);

            RectTransform beltdirtr = mEntryBeltDir.transform as RectTransform;
            TransformUtility.FullInGridCell(beltdirtr);
            switch (TransEntryDir)
            {
                case PuzzleScene.PuzzleDir.Up:
                    {
                        beltdirtr.localPosition = new Vector3(0f, 110f, 0f);
                        beltdirtr.anchoredPosition = new Vector2(0f, 55f);
                        beltdirtr.sizeDelta = new Vector2(0f, -44f);
                        beltdirtr.Rotate(Vector3.forward, 90f);
                    }
                    break;

                case PuzzleScene.PuzzleDir.Down:
                    {
                        beltdirtr.localPosition = new Vector3(0f, 0f, 0f);
                        beltdirtr.anchoredPosition = new Vector2(0f, -55f);
                        beltdirtr.sizeDelta = new Vector2(0f, -44f);
                        beltdirtr.Rotate(Vector3.forward, 270f);
                    }
                    break;

                case PuzzleScene.PuzzleDir.Left:
                    {
                        beltdirtr.localPosition = new Vector3(-58f, 55f, 0f);
                        beltdirtr.anchoredPosition = new Vector2(-58f, 0f);
                        beltdirtr.sizeDelta = new Vector2(0f, -44f);
                        beltdirtr.Rotate(Vector3.forward, 180f);
                    }
                    break;

                case PuzzleScene.PuzzleDir.Right:
                    {
                        beltdirtr.localPosition = new Vector3(58f, 55f, 0f);
                        beltdirtr.anchoredPosition = new Vector2(58f, 0f);
                        beltdirtr.sizeDelta = new Vector2(0f, -44f);
                    }
                    break;
            }

            beltdirtr.SetParent(GameMain.Instance.NodeUpperLayer, true);
        }

        // Drop-out mark, laid out on this cell and then moved to PanUpperLayer; GetDropOutMark
        // returns it.
        if (CanDropOutFrom)
        {
            var asset = Singleton<GameAssetManager>.Instance.LoadAsset<GameObject>("Puzzle/DropCollectOut");
            mark = Instantiate(asset) as GameObject;
            mark.transform.SetParent(transform, false);
            TransformUtility.FullInGridCell(mark.transform as RectTransform);
            mark.transform.SetParent(GameMain.Instance.PanUpperLayer, true);
        }
    }

    /// <summary>
    /// Child 0 is the highlighted frame and child 1 the dim one, and exactly one is left active.
    /// This does nothing when there is no exit arrow.
    /// </summary>
    public void HiliteBelt(bool enable)
    {
        if (mBeltDir != null)
        {
            mBeltDir.transform.GetChild(0).gameObject.SetActive(enable); // hilite frame
            mBeltDir.transform.GetChild(1).gameObject.SetActive(!enable); // dize frame
        }
    }

    /// <summary>
    /// Walks neighbours in TransDir, starting one cell past this block. It returns false at the
    /// first cell holding a node and true on running off the grid. For example, with TransDir Right
    /// and every cell to the right empty, it returns true.
    /// </summary>
    public bool IsBeltEnd()
    {
        var scene = BlockInstance;
        var next = scene.GetCoordNeighbour(TransDir);
        while (next != null)
        {
            if (next.StayingNode != null)
                return false;

            next = next.GetCoordNeighbour(TransDir);
        }

        return true;
    }

    void UnloadHPNode()
    {
        if (mHPNode != null)
        {
            Destroy(mHPNode);
            mHPNode = null;
        }
    }

    /// <summary>
    /// Same pattern as the visuals in DoReset: take the cell layout as a child of this block, then
    /// move to the given layer keeping world position.
    /// </summary>
    protected virtual void SyncNodeToLayer(Transform node, Transform layer)
    {
        node.SetParent(transform, false);
        TransformUtility.FullInGridCell(node as RectTransform);
        node.SetParent(layer, true);
    }

    protected virtual void Update()
    {
        // First Update after a Reset: DoReset and a fresh pan block are created 0.1 s later.
        if (!mReseted)
        {
            Singleton<UnityTimer>.Instance.StartTimer(0.1f, ()=>
            { 
                DoReset();
                var panNode = GameMain.Instance.LoadObject("PuzzlePanBlock");
                SyncNodeToLayer(panNode.transform, GameMain.Instance.PanLayer);
                // Position is then set directly to this block's world position, and the pan block
                // is bound to the same BlockInstance.
                panNode.transform.position = transform.position;
                var pzPanblk = panNode.GetComponent<GamePuzzlePanBlock>();
                pzPanblk.Setup(BlockInstance);
            });
            mReseted = true;                        
        }
        
        // Fires once the dirt node exists and its block has no hit points left.
        if (mHPNode != null && BlockInstance.HitPoint <= 0)
        {
            mHPNode.GetComponent<GamePuzzleDirty>().OnPop();

            Vector3 tarpos;
            // With a target position the dirt flies there with a cloud effect. Without one it is
            // simply destroyed.
            if (GameMain.Instance.GetDirtyTargetPosition(out tarpos))
            {
                var tr = mHPNode.transform;
                Vector3 wp = tr.parent.TransformPoint(tr.localPosition);

                GameUtility.PlayPooledAuto("FX_RemoveCloud",
                    GameMain.Instance.GetPopEffLayer("FX_RemoveCloud"), wp, Vector3.one, Quaternion.identity, null);

                GameMain.Instance.PreDirtyDropOut();
                // Cleared before the flight so this branch does not run again next frame and
                // isDirtyNode reads false during the flight. The local tr still points at the node
                // for the completion callback, which reports the pop and destroys it.
                mHPNode = null;
                GameMain.Instance.FlyToTarget(tarpos, tr, ()=>
                {
                    GameMain.Instance.OnDirtyPopped(BlockInstance);
                    Destroy(tr.gameObject);
                },
                    0f, true, 1f);
            }
            else
            {
                UnloadHPNode();
            }            
        }                
    }

    /// <summary>
    /// True from AddDirty until the dirt pops or Reset runs.
    /// </summary>
    public bool isDirtyNode()
    {
        return mHPNode != null;
    }

    public virtual void OnNewTurn()
    {

    }

    /// <summary>
    /// Call only while isDirtyNode() is true; mHPNode is dereferenced without a check.
    /// </summary>
    public GamePuzzleDirty GetHPNode()
    {
        return mHPNode.GetComponent<GamePuzzleDirty>();
    }

    public void HiliteUpperObjs()
    {
        if (mHPNode != null)
            UnityScene.GetCurrentScene().HiliteObject(mHPNode, true, 100, false);
    }

    /// <summary>
    /// Needs a teleporter visual, which exists only after DoReset ran with TelepotState In or Out.
    /// </summary>
    public void OnGoThroughTelepot(bool inout)
    {
        mTelepotBlock.PlayTelepotingFX(inout);
    }

    GameObject mark;
    public GameObject GetDropOutMark()
    {
        return mark;
    }

    /// <summary>
    /// Returns null when this block has no teleporter visual.
    /// </summary>
    public GameObject GetTelepot()
    {
        if (mTelepotBlock == null)
            return null;

        return mTelepotBlock.gameObject;
    }
}
