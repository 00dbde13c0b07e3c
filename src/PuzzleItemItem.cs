/*
 * A picker for a battle item that is counted in stock and acts on a chosen puzzle node according
 * to its serialized Prop. UpdateInfo reads the user's item count and the cleared level. A pending
 * free use adds one to the count. From these it shows either the plus badge or the number badge,
 * and greys the images with fadeMaterial while the item is locked; bCanUse records that state.
 * Event-manager listeners refresh the display on UpdateBattleItemEvent, and start a pick on
 * BattleItemViewCloseEvent, for this ItemId. OnPickNode checks that the node can pop and schedules
 * the effect with UnityTimer. It then locks the game, consumes the free use or one stocked item,
 * uploads user data and refreshes the display.
 */
using UnityEngine;
using System;
using PelviRio;
using UnityEngine.UI;

public class PuzzleItemItem : PuzzleItemPicker {

    [SerializeField]
    float AnimPopDelay = 1f;


    [SerializeField]
    PuzzleNodeInstance.NodeInitProp Prop;
    [SerializeField]
    int ItemId;

    [SerializeField]
    string SFXName;

    [SerializeField]
    private float LinePopStepDelay = 0.05f;

    public GameObject freeLabel;
    public Image bg;
    public Image itemImage;

    public Sprite fadeIcon;
    public Material fadeMaterial;

    public GameObject PlusGroup;
    public GameObject NumberGroup;
    
    public Text Number;

    [HideInInspector]
    public bool bCanUse;

    protected override void Awake()
    {
        base.Awake();
        UpdateInfo();
        // The description from the item table replaces the serialized ItemInfoText, which
        // StartPick sends in the top-info event.
        GameDataItem item = GameItemManager.Instance.GetItem(ItemId);
        ItemInfoText = item.Desc;
    }

    void OnEnable()
    {
        // Added in OnEnable and removed in OnDisable, so a disabled button gets neither event.
        PelviRio.CitrusEventManager.instance.AddListener<UpdateBattleItemEvent>(OnUpdateBattleItemEvent);
        PelviRio.CitrusEventManager.instance.AddListener<BattleItemViewCloseEvent>(OnBattleItemViewCloseEvent);
    }

    void OnDisable()
    {
        PelviRio.CitrusEventManager.instance.RemoveListener<UpdateBattleItemEvent>(OnUpdateBattleItemEvent);
        PelviRio.CitrusEventManager.instance.RemoveListener<BattleItemViewCloseEvent>(OnBattleItemViewCloseEvent);
    }

    void OnUpdateBattleItemEvent(UpdateBattleItemEvent e)
    {
        if(e.itemId == ItemId)
            UpdateInfo();
    }

    void OnBattleItemViewCloseEvent(BattleItemViewCloseEvent e)
    {
        // Follows the base button path, with two differences. A close while this item is already
        // picking is ignored rather than cancelling. Low stock returns silently instead of opening
        // the item view.
        if(e.itemId == ItemId)
        {
            if (GameMain.Instance.CanPlayerClick())
            {
                if (GameMain.Instance.IsPicking() && (PuzzleItemPicker.smCurrentItem == this))
                {
                    return;
                }

                if (PuzzleItemPicker.smCurrentItem == null)
                {
                    if (!ItemCanUse()) return;

                    if (!ItemAmountEnough())    return;
                    
                    StartPick();
                    PuzzleItemPicker.smCurrentItem = this;
                    Singleton<GameSoundManager>.Instance.PlaySFX(GameMain.Instance.SFXCharaSkillClickedName);
                }
            }
        }
    }

    void UpdateInfo()
    {
        int count = UserItemManager.Instance.GetCount(ItemId);
        // A pending free use counts as one extra item: a stock of 0 with bFreeHammer set gives a
        // count of 1.
        count = count + ((GameMain.Instance.bFreeHammer == true)?1:0);

        int itemRarity = GameItemManager.Instance.GetItem(ItemId).Rarity;

        // Cleared level plus one is compared with Rarity below. For example, cleared level 2 gives
        // 3, so Rarity 3 is usable and Rarity 4 is locked.
        int clearStageCount = UserStatusManager.Instance.GetClearedLevel() + 1;

        // While a free use is pending, both badges are hidden and freeLabel shows instead.
        // Otherwise the plus badge shows at zero stock and the number badge shows at one or more.
        PlusGroup.SetActive(count == 0 && !GameMain.Instance.bFreeHammer);
        NumberGroup.SetActive(count > 0  && !GameMain.Instance.bFreeHammer);

        Number.gameObject.SetActive(NumberGroup.activeSelf);
        Number.text = count.ToString();

        // Unlocked items clear all fade materials and enable the number outline. Locked items get
        // fadeMaterial, lose the outline and set bCanUse false.
        if(clearStageCount >= itemRarity)
        {
            bg.material = null;
            itemImage.material = null;
            NumberGroup.GetComponent<Image>().material = null;
            PlusGroup.GetComponent<Image>().material = null;
			Number.GetComponent<Outline>().enabled = true;

            bCanUse = true;
        }
        else
        {
            bg.material = fadeMaterial;
            itemImage.material = fadeMaterial;
            NumberGroup.GetComponent<Image>().material = fadeMaterial;
            PlusGroup.GetComponent<Image>().material = fadeMaterial;
            Number.GetComponent<Outline>().enabled = false;

            bCanUse = false;
        }

        freeLabel.SetActive(GameMain.Instance.bFreeHammer);
    }

    public override void DoPick()
    {
        // A locked item does nothing here. An unlocked one notifies BIUtility, hides freeLabel and
        // enters picking through the base, which sets smCurrentItem.
        if(!bCanUse)  return;
		BIUtility.Instance.StartBattleItem(ItemId);

        freeLabel.SetActive(false);
        base.DoPick();
    }

    public override bool ItemAmountEnough()
    {
        // Read from the badge that UpdateInfo set, not from the stock count. A pending free use
        // hides the plus badge, so it counts as enough.
        return !PlusGroup.activeInHierarchy;
    }

    public override void ShowOutOfStock()
    {
        // Opens the battle item view for this item instead of starting a pick.
        BIUtility.Instance.StartBattleItem(ItemId);
        GameMain.Instance.battleItemView.UpdateInformation(ItemId);
        GameMain.Instance.battleItemView.Show();
    }

    public void OnPickCancel(UIPuzzlePallete.PalleteCancelEvent e)
    {
        CancelPick();
    }

    public override void CancelPick()
    {
        base.CancelPick();
        // Besides the base cleanup, tells BIUtility the item was cancelled and shows freeLabel
        // again if the free use is still pending; smCurrentItem is not cleared here.
        BIUtility.Instance.CancelBattleItem(ItemId);
        freeLabel.SetActive(GameMain.Instance.bFreeHammer);
    }

    public override bool ItemCanUse()
    {
        return bCanUse;
    }

    public override bool OnPickNode(PuzzleNodeInstance node)
    {
        bool canUse = true;
        PuzzlePoppingMethod popMethod = node.CreatePoppingMethod(PuzzlePoppingMethod.ElimitateType.PuzzleItem);
        // Only a node that can pop with the PuzzleItem elimination type is accepted; the All
        // branch can still turn canUse false.
        canUse = node.CanPop(popMethod);
        if (canUse)
        {
            // Normal type: the hammer effect plays at once on the node's effective node, and after
            // AnimPopDelay seconds the game is unlocked and that node pops.
            if (Prop.Type == PuzzleNodeInstance.NodeType.Normal)
            {
                PuzzleNodeInstance shiftedNode = node.GetEffectiveNode() as PuzzleNodeInstance;
                Singleton<GameSoundManager>.Instance.PlaySFX(SFXName);
                GameUtility.PlayPooledAuto("Hammer", GameMain.Instance.GetPopEffLayer("Hammer"), shiftedNode.GetPuzzleItemHitPoint(), Vector3.one, Quaternion.identity, null, 3f);

                // Each delayed callback calls UnLockGame, pairing with the LockGame call made
                // further down in this method once the node is accepted.
                UnityTimer.Start(GameMain.Instance, AnimPopDelay, delegate ()
                {
					GameMain.Instance.UnLockGame(GameMain.GameState.Running);
                    shiftedNode.PopSelf(true, PuzzlePoppingMethod.ElimitateType.PuzzleItem);
                });
            }
            else if (Prop.Item == PuzzleNodeInstance.ItemType.HV1)
            {
                PuzzleBlockInstance block = node.StayingBlock;
                Singleton<GameSoundManager>.Instance.PlaySFX(SFXName);

                UnityTimer.Start(GameMain.Instance, AnimPopDelay, delegate ()
                {
					GameMain.Instance.UnLockGame(GameMain.GameState.Running);
                    // The effect point is half a block height above the block's local position,
                    // converted to world space through the block's parent.
                    Vector3 vfxPos = block.SceneBlock.transform.parent.TransformPoint(block.SceneBlock.transform.localPosition + new Vector3(0, 0.5f * GameMain.Instance.GetBlockSize(0).y, 0));
                    GameUtility.PlayPooledAuto("FX_CrosslineBreak", GameMain.Instance.GetPopEffLayer("FX_CrosslineBreak"), vfxPos, Vector3.one, Quaternion.identity, null, 1f);
                    // Scene 0 stays locked for one second while lines pop from the block in all
                    // four directions, one step every LinePopStepDelay seconds.
                    GameMain.Instance.GetScene(0).SetLockAll(true);
                    float disableTime = 1.0f;

                    UnityTimer.Start(GameMain.Instance, disableTime, delegate ()
                    {                     
                        GameMain.Instance.GetScene(0).SetLockAll(false);
                    });

                    GameMain.Instance.GetScene(0).PopALineFrom(block, PuzzleScene.PuzzleDir.Down, LinePopStepDelay);
                    GameMain.Instance.GetScene(0).PopALineFrom(block, PuzzleScene.PuzzleDir.Up, LinePopStepDelay);
                    GameMain.Instance.GetScene(0).PopALineFrom(block, PuzzleScene.PuzzleDir.Left, LinePopStepDelay);
                    GameMain.Instance.GetScene(0).PopALineFrom(block, PuzzleScene.PuzzleDir.Right, LinePopStepDelay);
                });
            }
            else if (Prop.Item == PuzzleNodeInstance.ItemType.All)
            {
                if (node.IsNormalNode())
                {
                    // Collects the blocks whose node colour matches node.Value; their nodes are
                    // locked now and unlocked one at a time inside the timer below.
                    PuzzlePatternGroup colorPatternGroup = new PuzzlePatternGroup(null, PuzzlePatternGroup.Pattern.NodeColor, PuzzlePatternGroup.Offset1, PuzzlePatternGroup.RangeArea1, node.Value, true);
                    foreach (var block in colorPatternGroup.BlockList)
                    {
                        block.StayingNode.Lock();
                    }

                    Singleton<GameSoundManager>.Instance.PlaySFX(SFXName);

                    UnityTimer.Start(GameMain.Instance, 3.0f, delegate ()
                    {
						GameMain.Instance.UnLockGame(GameMain.GameState.Running);

                        // One second is spread over the matches. With 4 blocks the interval is
                        // 0.25 s, so pops start 0, 0.25, 0.5 and 0.75 s after the 3-second wait.
                        float interval = 1.0f;
                        interval /= colorPatternGroup.BlockList.Count;
                        for (int i = 0; i < colorPatternGroup.BlockList.Count; ++i)
                        {
                            float delay = i * interval;
                            PuzzleBlockInstance block = colorPatternGroup.BlockList[i];
                            UnityTimer.Start(GameMain.Instance, delay, delegate ()
                            {
                                block.StayingNode.UnLock();
                                if (block.StayingNode.CanBePopped())
                                    block.StayingNode.PopSelf(false);
                                else
                                    block.StayingNode.PopSelf(false);
                            });
                        }

                    });
                }
                else
                {
                    // The All item refuses a non-normal node, so nothing below runs and nothing is
                    // consumed.
                    canUse = false;
                }
            }
        }
        
        // Consumption happens only for an accepted node. base.OnPickNode first ends picking and
        // clears smCurrentItem.
        if(canUse)
        {
            base.OnPickNode(node);
			GameMain.Instance.LockGame();
            GameMain.Instance.UseBattleItem();
            GameMain.Instance.AddHammerUseCount();
            BIUtility.Instance.UseBattleItem(ItemId);

            // A pending free use is spent before any stock; only when there is none is one item
            // removed from the inventory.
            if (GameMain.Instance.bFreeHammer == true)
                GameMain.Instance.bFreeHammer = false;
            else
                UserItemManager.Instance.TryRemoveItem(ItemId, 1);

            // User data is uploaded after the stock change, then UpdateInfo refreshes the badges
            // and bCanUse.
            NetworkHost.Instance.UploadAllUserData(false);
            UpdateInfo();
        }

        return canUse;
    }
}
