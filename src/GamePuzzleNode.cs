/*
 * This is the scene object for one PuzzleNodeInstance, and it turns that instance's logic into
 * sprites, pooled effects, tweens and sounds. Reset rebuilds it for reuse and creates the
 * GamePuzzleNodeFSM that the state checks and transitions go through. Each Update advances the
 * logic instance, clears the per-frame pop flag and then ticks the FSM. Pop lets the node's puzzle
 * states either absorb the hit (the node goes back to idle) or allow DoPop, which hands the node
 * to the FSM's drop-out. OnDropOutStart and OnDropOutDone then detach the instance from its block
 * and let it die. Effects parented to the node are tracked in one list so they can be released
 * together.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using PelviRio;

public class GamePuzzleNode : MonoBehaviourEx, IPointerDownHandler, IPointerUpHandler
{
    public PuzzleNodeInstance NodeInstance;
    //  Block means "space", node means "item" on the block. :D

    [SerializeField]
    public string SFXEliminatingName;
    [SerializeField]
    public string SFXDropOutName;
    [SerializeField]
    private string SFXGeneratingName;

    [SerializeField]
    private Sprite IndicateAll;
    [SerializeField]
    private Sprite IndicateArea;
    [SerializeField]
    private Sprite IndicateLine;
    [SerializeField]
    private Sprite NormalSprite;

    [SerializeField]
    private Sprite TestAIndicateAll;
    [SerializeField]
    private Sprite TestAIndicateArea;
    [SerializeField]
    private Sprite TestAIndicateLine;
    [SerializeField]
    private Sprite TestANormalSprite;

    /// <summary>
    /// Refreshed on every Reset. It makes the TestA sprite variants take priority wherever they are
    /// assigned.
    /// </summary>
    protected bool testA;

    [SerializeField]
    protected string GeneratingEffName;
    [SerializeField]
    protected string PoppingEffName;

    /// <summary>
    /// Seconds between OnDropOutDone and NodeInstance.Die. Exactly 0 means the node dies at once.
    /// </summary>
    [SerializeField]
    protected float DieDelay;

    /// <summary>
    /// Set by Pop and cleared in PostUpdate on the next Update, so IsIdle reports false in between.
    /// </summary>
    private bool mTriedPop = false;

    protected GamePuzzleNodeFSM mFSM;

    [HideInInspector]
    public float DroppingVelocity = 0;

    /// <summary>
    /// This is the indicate type last applied. UpdateIndicate ignores a request for the same type.
    /// </summary>
    protected PuzzleNodeInstance.ItemType mIndicateType = PuzzleNodeInstance.ItemType.None;

    // For effs
    protected GameObject mMergingHintEff = null;
    /// <summary>
    /// This is the looping hint effect from SetAutoPop. DoPop releases it separately from the other
    /// effects.
    /// </summary>
    protected GameObject mAutoPopEff = null;

    /// <summary>
    /// Lets Update spot the frame on which the highlight ends, so the row is recomputed then.
    /// </summary>
    private bool mHilitedLastFrame;

    /// <summary>
    /// Holds the effects that UnloadEffs must release. Adding an effect here is what ties its
    /// lifetime to this node.
    /// </summary>
    protected List<GameObject> mEffList = new List<GameObject>();

    protected virtual string GetPoppingEffName()
    {
        return PoppingEffName;
    }
    public virtual float GetPopDelay()
    {
        return 0;
    }

    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {

    }

    public virtual void Act()
    {

    }

    public virtual Vector3 GetStayingOffset()
    {
        return Vector3.zero;
    }

    /// <summary>
    /// Appends a colour suffix to the effect name, so a Red node plays "FX_AllTriggeredPop_red".
    /// Values that are not listed fall back to "_blue".
    /// </summary>
    public void AddAllReadyEff()
    {
        string path = "FX_AllTriggeredPop";
        switch (NodeInstance.Value)
        {
            case (PuzzleNodeInstance.NodeValue.Blue):
                { path += "_blue"; }
                break;
            case (PuzzleNodeInstance.NodeValue.Red):
                { path += "_red"; }
                break;
            case (PuzzleNodeInstance.NodeValue.Green):
                { path += "_green"; }
                break;
            case (PuzzleNodeInstance.NodeValue.Yellow):
                { path += "_yellow"; }
                break;
            case (PuzzleNodeInstance.NodeValue.Orange):
                { path += "_orange"; }
                break;
            case (PuzzleNodeInstance.NodeValue.Purple):
                { path += "_purple"; }
                break;
            default:
                {
                    path += "_blue";
                }
                break;
        }
        GameObject eff = GameUtility.PlayPooledAuto(path, transform, transform.position, Vector3.one, Quaternion.identity, null, 1f);
        // The pool may return nothing, and only a real object is tracked.
        if (eff != null)
        {
            mEffList.Add(eff);
        }
    }

    /// <summary>
    /// Uses the same colour-suffix scheme as AddAllReadyEff. The result is tracked without a null
    /// check.
    /// </summary>
    public void AddMergingEff()
    {
        string path = "FX_ProducePop";
        switch (NodeInstance.Value)
        {
            case (PuzzleNodeInstance.NodeValue.Blue):
                { path += "_blue"; }
                break;
            case (PuzzleNodeInstance.NodeValue.Red):
                { path += "_red"; }
                break;
            case (PuzzleNodeInstance.NodeValue.Green):
                { path += "_green"; }
                break;
            case (PuzzleNodeInstance.NodeValue.Yellow):
                { path += "_yellow"; }
                break;
            case (PuzzleNodeInstance.NodeValue.Orange):
                { path += "_orange"; }
                break;
            case (PuzzleNodeInstance.NodeValue.Purple):
                { path += "_purple"; }
                break;
            default:
                {
                    path += "_blue";
                }
                break;
        }
        // The spawn point is the local position raised by half a block height and then mapped
        // through the parent into world space. ResetSize puts the pivot at the bottom, so this
        // lifts the effect off the node's base.
        GameObject eff = GameUtility.PlayPooledAuto(path, transform, transform.parent.TransformPoint(transform.localPosition + new Vector3(0, 0.5f * GameMain.Instance.GetBlockSize().y, 0)), Vector3.one, Quaternion.identity, null, 0f);
        mEffList.Add(eff);
    }

    /// <summary>
    /// A node waiting to auto-pop skips the bounce and calls cb straight away. Otherwise it plays
    /// the drop-landing sound and tweens 18 local units up over 0.2s with the NodeSqueezing ease,
    /// then calls cb.
    /// </summary>
    public void DoDither(Callback cb = null)
    {
        if (NodeInstance.AutoPopDelay > 0)
        {
            if (cb != null)
            {
                cb();
            }
            return;
        }

        Singleton<GameSoundManager>.Instance.PlaySFX(GameMain.Instance.SFXNodeDropDoneName);
        transform.DOLocalMoveY(transform.localPosition.y + 18, 0.2f).SetEase(GameMain.Instance.NodeSqueezing).OnComplete(delegate ()
        {
            if (cb != null)
            {
                cb();
            }
        });
    }

    /// <summary>
    /// Passing true keeps the effect's world position while it is reparented under this node.
    /// </summary>
    public void AttachEff(GameObject eff)
    {
        mEffList.Add(eff);
        eff.transform.SetParent(transform, true);
    }

    /// <summary>
    /// OnLoadToScene runs first so the row and any auto-pop are set up before the entrance. cb is
    /// called without a null check, so callers must pass one.
    /// </summary>
    public virtual void DoInit(Callback cb)
    {
        OnLoadToScene();
        if (NodeInstance.GeneratedKey.Force)
        {
            Singleton<GameSoundManager>.Instance.PlaySFX(SFXGeneratingName);
        }
        if (!string.IsNullOrEmpty(NodeInstance.GeneratedKey.GeneratingEff))
        {
            // "LocalEff" tells the node to use this prefab's own GeneratingEffName instead of a
            // named effect.
            string path = NodeInstance.GeneratedKey.GeneratingEff.Equals("LocalEff") ? GeneratingEffName : NodeInstance.GeneratedKey.GeneratingEff;
            Vector3 effStartPoint = transform.parent.TransformPoint(transform.localPosition + new Vector3(0, 0.5f * GameMain.Instance.GetBlockSize().y, 0));
            GameObject eff = GameUtility.PlayPooledAuto(
                    path,
                    transform,
                    effStartPoint, Vector3.one, Quaternion.identity, null, 1f);
            // When a generating effect plays, cb waits 0.2s. Without an effect, cb runs
            // synchronously.
            UnityTimer.Start(GameMain.Instance, 0.2f, delegate () {
                cb();
            });
        }
        else
        {
            cb();
        }
    }

    /// <summary>
    /// Idle needs all four of these: the FSM is in Idle or DroppingOut, AutoPopDelay is exactly 0,
    /// no pop has been tried since the last PostUpdate, and there are no pending dropping targets.
    /// </summary>
    public virtual bool IsIdle()
    {
        bool result = (FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle) || FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.DroppingOut))
            && NodeInstance.AutoPopDelay.Equals(0) && !mTriedPop && NodeInstance.DroppingTargets.Count == 0;
        return result;
    }

    /// <summary>
    /// Stores the delay on the instance and starts an endless yoyo scale towards 0.9 every 0.5s.
    /// That tween keeps running until Unload calls DOKill on the transform.
    /// </summary>
    public void SetAutoPop(float time)
    {
        NodeInstance.AutoPopDelay = time;
        Vector3 effStartPoint = transform.parent.TransformPoint(transform.localPosition + new Vector3(0, 0.5f * GameMain.Instance.GetBlockSize().y, 0));
        mAutoPopEff = GameUtility.PlayPooledAuto("FX_Hint", transform, effStartPoint, Vector3.one, Quaternion.identity, null, -1f);
        if (mAutoPopEff != null)
        {
            mEffList.Add(mAutoPopEff);
        }
        transform.DOScale(0.9f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Puts the pivot at the bottom centre and fits the rect to its grid cell. sizeDelta is
    /// assigned last, so it overrides whatever size the fit left.
    /// </summary>
    protected virtual void ResetSize()
    {
        (transform as RectTransform).pivot = new Vector2(0.5f, 0);

        TransformUtility.FullInGridCell(transform as RectTransform);
        (transform as RectTransform).sizeDelta = new Vector2(2.0f, 50);
    }

    /// <summary>
    /// testA is refreshed before UpdateIndicate so the sprite choice uses the current mode.
    /// UpdateIndicate does nothing if mIndicateType is already None.
    /// </summary>
    public virtual void Reset()
    {
        testA = GameUtility.IsImageTestA();

        mHilitedLastFrame = false;
        StopAllCoroutines();
        ResetSize();

        UnloadEffs();

        Image img = GetComponent<Image>();
        if (img != null)
        {
            img.enabled = true;
            img.color = Color.white;
        }

        // Any GamePuzzleState objects under the node are destroyed so a reused node starts with
        // none.
        foreach (var ps in GetComponentsInChildren<GamePuzzleState>())
        {
            Destroy(ps.gameObject);
        }

        UpdateIndicate(PuzzleNodeInstance.ItemType.None);
        
        // The old FSM is killed before a new one is made. A new FSM is only created when a
        // NodeInstance is assigned.
        if (mFSM != null)
        {
            mFSM.Kill();
        }
        if (NodeInstance != null)
        {
            mFSM = new GamePuzzleNodeFSM(this);
        }
    }


    /// <summary>
    /// Converts the touch into this node's local space and rounds it to a cell offset. y is negated
    /// because rows count downward. With 100x100 blocks, a local point of (130, -60) gives dx =
    /// (int)(1.3+0.5) = 1 and dy = (int)(0.6+0.5) = 1.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        Vector3 position = Camera.main.ScreenToWorldPoint(eventData.position);
        Vector3 localPosition = transform.InverseTransformPoint(position);

        float x = localPosition.x;
        int dx = (int)(x / GameMain.Instance.GetBlockSize().x + 0.5f);
        int dy = (int)(-localPosition.y / GameMain.Instance.GetBlockSize().y + 0.5f);

        if (NodeInstance != null)
            GameMain.Instance.OnPlayerPointerDown(NodeInstance.GetTouchPuzzleNode(dx, dy));
    }

    /// <summary>
    /// Walks up from the object under the pointer to the first GamePuzzleNode, so a release over a
    /// child sprite or effect still counts as that node. If no node is found, null is reported.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        Transform go = eventData.pointerEnter == null ? null : eventData.pointerEnter.transform;
        GamePuzzleNode gameNode = null;
        while (go != null)
        {
            gameNode = go.GetComponent<GamePuzzleNode>();
            if (gameNode != null)
                break;
            go = go.parent;
        }
        GameMain.Instance.OnPlayerPointerUp(gameNode == null ? null : gameNode.NodeInstance);
    }

    /// <summary>
    /// The instance and view are unlinked in both directions before the FSM is killed. After that,
    /// Update skips all logic because NodeInstance is null.
    /// </summary>
    public virtual void Kill()
    {
        NodeInstance.SceneNode = null;
        NodeInstance = null;
        if (mFSM != null)
        {
            mFSM.Kill();
        }
        Unload();
    }

    protected virtual void OnDestroy()
    {

    }

    public void UnloadEffs()
    {
        // The merging hint is removed from the list here, so the loop below does not unload it a
        // second time.
        if (mMergingHintEff != null)
        {
            GameMain.UnloadObject(mMergingHintEff);
            mEffList.Remove(mMergingHintEff);
            mMergingHintEff = null;
        }
        foreach (var eff in mEffList)
        {
            GameMain.UnloadObject(eff);
        }
        mEffList.Clear();
    }

    /// <summary>
    /// Kills every tween on the transform and the Image, including SetAutoPop's endless scale loop,
    /// before the object goes back through GameMain.UnloadObject.
    /// </summary>
    public virtual void Unload()
    {
        transform.DOKill(false);
        (GetComponent<Image>()).DOKill(false);
        UnloadEffs();
        UpdateIndicate(PuzzleNodeInstance.ItemType.None);
        GameMain.UnloadObject(gameObject);
    }

    /// <summary>
    /// Only one hint can exist at a time. The -10 z offset places it apart from the node along z.
    /// </summary>
    public virtual void PlayMergingHint()
    {
        if (mMergingHintEff == null)
        {
            Vector3 effStartPoint = transform.parent.TransformPoint(transform.localPosition + new Vector3(0, 0.5f * GameMain.Instance.GetBlockSize().y, -10));
            mMergingHintEff = GameUtility.PlayPooledAuto("FX_PromptExchange", transform, effStartPoint, Vector3.one, Quaternion.identity, null, -1f);
            if (mMergingHintEff != null)
            {
                mEffList.Add(mMergingHintEff);
            }
        }
    }

    /// <summary>
    /// mTriedPop is set straight away so IsIdle is false while a delayed pop is pending.
    /// </summary>
    public void Pop()
    {
        mTriedPop = true;

        PuzzlePoppingMethod popMethod = NodeInstance.PopMethod;
        float poppingGroupDelay = 0;

        if (popMethod != null && popMethod.PoppingGroup != null)
        {
            poppingGroupDelay = popMethod.PoppingGroup.GetPopDelay();
        }


        // The node can pop only if every attached puzzle state allows it. With no states at all,
        // this stays true.
        bool canPopState = true;
        foreach (var ps in NodeInstance.PuzzleStatus)
        {
            canPopState = canPopState && ps.CanPopNode();
        }

        if (canPopState)
        {
            // A delay of exactly 0 pops now. Any other delay defers the same steps through
            // UnityTimer, and NodeInstance is read only when the timer fires.
            if (poppingGroupDelay.Equals(0))
            {
                foreach (var ps in NodeInstance.PuzzleStatus)
                {
                    ps.OnNodePopped();
                }
                DoPop();
            }
            else
            {
                UnityTimer.Start(GameMain.Instance, poppingGroupDelay, delegate()
                {
                    foreach (var ps in NodeInstance.PuzzleStatus)
                    {
                        ps.OnNodePopped();
                    }
                    DoPop();
                });
            }
        }
        else
        {
            // A state blocks the pop, so each state takes the hit with the pop method instead and
            // the node returns to idle.
            if (poppingGroupDelay.Equals(0))
            {
                foreach (var ps in NodeInstance.PuzzleStatus)
                {
                    ps.Pop(popMethod);
                }
                FSM.DoIdle();
            }
            else
            {
                UnityTimer.Start(GameMain.Instance, poppingGroupDelay, delegate()
                {
                    foreach (var ps in NodeInstance.PuzzleStatus)
                    {
                        ps.Pop(popMethod);
                    }
                    FSM.DoIdle();
                });
            }
        }
    }

    /// <summary>
    /// Gives the spawner count for the generated prop back and notifies the staying block. The
    /// auto-pop hint is released before the node drops out.
    /// </summary>
    public virtual void DoPop()
    {
        GameMain.Instance.Level.TryToIncreaseSpawnerCount(-1, NodeInstance.GeneratedKey.Prop);
        NodeInstance.StayingBlock.PostPopNode(NodeInstance);

        if (mAutoPopEff != null)
        {
            GameMain.UnloadObject(mAutoPopEff);
            mEffList.Remove(mAutoPopEff);
            mAutoPopEff = null;
        }

        // Effect and sound only play when there is no pop method or the method asks for them.
        // Every branch ends in DoDropOut.
        if (NodeInstance.PopMethod == null || NodeInstance.PopMethod.DoPoppingEff == true)
        {
            if (!string.IsNullOrEmpty(GetPoppingEffName()))
            {
                Vector3 effStartPoint = transform.parent.TransformPoint(transform.localPosition + new Vector3(0, 0.5f * GameMain.Instance.GetBlockSize().y, 0));
                GameUtility.PlayPooledAuto(GetPoppingEffName(), GameMain.Instance.GetPopEffLayer(GetPoppingEffName()), effStartPoint, Vector3.one, Quaternion.identity, null, 1f);
                FSM.DoDropOut();
            }
            else
            {
                FSM.DoDropOut();
            }
            // Only null is skipped here, so an empty name still reaches PlaySFX.
            if(SFXEliminatingName != null)
            {
                Singleton<GameSoundManager>.Instance.PlaySFX(SFXEliminatingName);
            }
        }
        else
        {
            FSM.DoDropOut();
        }
    }

    /// <summary>
    /// Once any node leaves idle, the scene's frame info stops reporting all blocks idle.
    /// </summary>
    public void OnLeavingIdle()
    {
        RemoveIndicates();
        if (GameMain.Instance.GetScene() != null)
        {
            GameMain.Instance.GetScene().GameFrameInfo.AllBlocksIdle = false;
        }
    }

    public void RemoveIndicates()
    {
        UpdateIndicate(PuzzleNodeInstance.ItemType.None);
        if (mMergingHintEff != null)
        {
            GameMain.UnloadObject(mMergingHintEff);
            mEffList.Remove(mMergingHintEff);
            mMergingHintEff = null;
        }
    }

    protected virtual void PostUpdate()
    {
        mTriedPop = false;
    }

    /// <summary>
    /// Subclasses return false to opt out of row registration.
    /// </summary>
    protected virtual bool NeedSetRow()
    {
        return true;
    }

    public void SetRow()
    {
        if (NeedSetRow())
        {
            // Rows are registered only in the Init, Idle and Dropping states.
            if (FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Init) ||
                FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle) ||
                FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Dropping))
            {
                bool onMask = transform.parent.CompareTag("GeneratorMask");
                // A node on a generator mask registers only once its y is below the mask parent's,
                // or once it is idle.
                if (!onMask || transform.position.y < transform.parent.position.y || FSM.IsInState(GamePuzzleNodeFSM.StateUniqueId.Idle))
                {
                    GameMain.Instance.SetRow(this);
                }
            }
        }
    }

    /// <summary>
    /// PostUpdate runs after the logic update, which clears mTriedPop once per frame.
    /// </summary>
    protected virtual void Update()
    {
        if (NodeInstance != null)
        {
            NodeInstance.Update(GameMain.Instance.GetScene().GameFrameInfo);
            PostUpdate();

            bool hilited = GameMain.Instance.IsHilited(gameObject);
            // SetRow runs every frame on a generator mask. Elsewhere it runs only on the frame the
            // highlight ends.
            if ((transform.parent.CompareTag("GeneratorMask")) || ((!hilited) && mHilitedLastFrame))
            {
                SetRow();
            }
            mHilitedLastFrame = hilited;
        }
        // The FSM is ticked even when no NodeInstance is attached.
        if (mFSM != null)
        {
            mFSM.Update();
        }
    }

    public virtual void OnDropOutStart()
    {
        // Reset stayingBlock BEFORE DroppingOutDone, since scene will check all node dropping out done to increment frame.
        if (SFXDropOutName != null)
        {
            Singleton<GameSoundManager>.Instance.PlaySFX(SFXDropOutName);
        }
        // GameMain is told about the drop-out before the instance quits its block.
        GameMain.Instance.PreNodeDropOut(NodeInstance);
        NodeInstance.QuitBlock();
        NodeInstance.StayingBlock = null;
    }

    public virtual void OnMoveStart()
    {

    }

    public virtual void OnMoveDone()
    {

    }

    /// <summary>
    /// Reports the drop-out first, then has the instance die now or after DieDelay.
    /// </summary>
    public virtual void OnDropOutDone()
    {
        GameMain.Instance.OnNodeDropOut(NodeInstance);
        if (DieDelay.Equals(0))
        {
            NodeInstance.Die();
        }
        else
        {
            UnityTimer.Start(GameMain.Instance, DieDelay, delegate()
            {
                NodeInstance.Die();
            });
        }
    }

    public virtual void OnLoadToScene()
    {
        SetRow();
        // An instance that arrives with a pending delay gets the auto-pop hint and pulse again.
        if(NodeInstance.AutoPopDelay > 0)
        {
            SetAutoPop(NodeInstance.AutoPopDelay);
        }
    }

    /// <summary>
    /// Repeat requests and non-normal nodes are ignored. Requests are forced to None while there is
    /// no scene or the scene is not idle, and that forced value is what gets stored.
    /// </summary>
    public void UpdateIndicate(PuzzleNodeInstance.ItemType item)
    {
        if ((mIndicateType == item) || ((NodeInstance != null) && (!NodeInstance.IsNormalNode())))
        {
            return;
        }

        if ((GameMain.Instance.GetScene() == null) || (!GameMain.Instance.GetScene().IsInIdle()))
        {
            item = PuzzleNodeInstance.ItemType.None;
        }

        mIndicateType = item;

        switch (item)
        {
            // HV1 shows the line sprite, Area3 the area sprite and All the all sprite. None and
            // Combo both show the normal sprite. If the chosen sprite is unassigned, the current
            // sprite stays.
            case PuzzleNodeInstance.ItemType.HV1:
                {
                    if (testA && TestAIndicateLine != null)
                    {
                        GetComponent<Image>().sprite = TestAIndicateLine;
                    }
                    else if (IndicateLine != null)
                    {
                        GetComponent<Image>().sprite = IndicateLine;
                    }
                    break;
                }
            case PuzzleNodeInstance.ItemType.Area3:
                {
                    if (testA && TestAIndicateArea != null)
                    {
                        GetComponent<Image>().sprite = TestAIndicateArea;
                    }
                    else if (IndicateArea != null)
                    {
                        GetComponent<Image>().sprite = IndicateArea;
                    }
                    break;
                }
            case PuzzleNodeInstance.ItemType.All:
                {
                    if (testA && TestAIndicateAll != null)
                    {
                        GetComponent<Image>().sprite = TestAIndicateAll;
                    }
                    else if (IndicateAll != null)
                    {
                        GetComponent<Image>().sprite = IndicateAll;
                    }
                    break;
                }
            case PuzzleNodeInstance.ItemType.None:
                {
                    if (testA && TestANormalSprite != null)
                    {
                        GetComponent<Image>().sprite = TestANormalSprite;
                    }
                    else if (NormalSprite != null)
                    {
                        GetComponent<Image>().sprite = NormalSprite;
                    }
                    break;
                }
            case PuzzleNodeInstance.ItemType.Combo:
                {
                    if (testA && TestANormalSprite != null)
                    {
                        GetComponent<Image>().sprite = TestANormalSprite;
                    }
                    else if (NormalSprite != null)
                    {
                        GetComponent<Image>().sprite = NormalSprite;
                    }
                    break;
                }
            default:
                {
                    GameDebug.LogError("Error Indicate Type!!!");
                    break;
                }
        }
    }

    /// <summary>
    /// This is null until a Reset runs with a NodeInstance assigned.
    /// </summary>
    public GamePuzzleNodeFSM FSM
    {
        get
        {
            return mFSM;
        }
    }

    public PuzzleSceneInstance LogicScene
    {
        get
        {
            return GameMain.Instance.GetScene();
        }
    }

    public virtual float GetDefaultRotation()
    {
        return 0;
    }

    public virtual void OnDeadAnimatorStateEnter()
    {
    }

    /// <summary>
    /// Moves the node to the top layer without changing its world position. It wobbles through 8
    /// loops of 0.05s, then jumps in an arc to the target. Halfway through that duration it shrinks
    /// to 0.3 over 0.3s. cb runs, without a null check, before the disappear effect plays at the
    /// target.
    /// </summary>
    public void SuckedTo(Vector3 target, int jumpPower, int jumps, float duration, Callback cb)
    {
        transform.SetParent(GameMain.Instance.UltraTopLayer, true);
        transform.Rotate(0f, 0f, -5f, UnityEngine.Space.Self);
        transform.DOLocalRotate(new Vector3(0, 0, 10), 0.05f).SetLoops(8, LoopType.Yoyo).OnComplete(delegate ()
        {
            UnityTimer.Start(GameMain.Instance, duration * 0.5f, delegate ()
            {
                transform.DOScale(0.3f, 0.3f);
            });
            transform.DOJump(target, 2, 1, duration).OnComplete(delegate ()
            {
                cb();
                GameUtility.PlayPooledAuto("FX_Combodisappear", GameMain.Instance.UltraTopLayer, target, Vector3.one, Quaternion.identity, null, 1f);
            });
        });
    }
}
