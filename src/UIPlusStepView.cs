/*
 * Popup that sells a plus-five step continuation for the item with id 1, which it displays as the
 * diamond count. Show picks the price from the PlusFiveCost array by how many plus-fives were
 * already used this game. AddStep charges that price or, when the balance is short, raises a
 * pack-sale or diamond-shop event. The post-close events of those shops retry the charge.
 * FreeAddStep is the shared success path: it closes the view, sets the game back to Running and
 * passes -5 to AddMoveStep. Any other Close marks the offer refused, and ShowEnd then reports the
 * failure and sets GameOver.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PelviRio;

public class UIPlusStepView : UIMoveAnimationView {
    /// discount Unavailable
    public GameObject normalGroup;
    public GameObject discountGroup;
    public GameObject discountLabel;
    public Text normalPrice;
    public Text originalPrice;
    public Text discountPrice;
    public Text currentDiamondText;
    public List<GameObject> descGroups;
    public List<UIChickBadge> badges = new List<UIChickBadge>();
    public Text totalSunText;
    public Text extraText;

    [SerializeField]
    string SFXOnShowName;
    [SerializeField]
    string SFXOnReturnToGameName;

    /// <summary>
    /// Price chosen in Show; AddStep and both shop post-close handlers charge exactly this amount.
    /// </summary>
    int cost;
    int normalCost;
    int discountCost;
    /// <summary>
    /// Set by Close and cleared by FreeAddStep; ShowEnd reads it to choose game over or resumed
    /// music.
    /// </summary>
    bool bRefuseAddStep = false;      //是否已经拒绝增加步数

    /// <summary>
    /// Makes Close run its body once per Show, even if a button and the skip event both trigger it.
    /// </summary>
    bool bClose = false;

    void Awake() {

        // Both costs are read once from config here; normalCost only feeds the original price
        // label.
        normalCost = GameValueManager.Instance.GetValue((int)GameValueFlag.plus_five_diamond_cost).Value;
        discountCost = GameValueManager.Instance.GetValue((int)GameValueFlag.plus_five_discount_cost).Value;

        originalPrice.text = normalCost.ToString();
        discountPrice.text = discountCost.ToString();
    }

    void Update() {

    }

    void OnEnable() {
        CitrusEventManager.instance.AddListener<PlusFiveVideoEvent>(OnPlusFiveVideoEvent);
        CitrusEventManager.instance.AddListener<ResourceUpdateEvent>(OnResourceUpdateEvent);

        CitrusEventManager.instance.AddListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
        CitrusEventManager.instance.AddListener<PackSalePostCloseEvent>(OnPackSalePostCloseEvent);
        
        CitrusEventManager.instance.AddListener<PlusFiveVideoSkipEvent>(OnPlusFiveVideoSkipEvent);
    }

    void OnDisable() {
        CitrusEventManager.instance.RemoveListener<PlusFiveVideoEvent>(OnPlusFiveVideoEvent);
        CitrusEventManager.instance.RemoveListener<ResourceUpdateEvent>(OnResourceUpdateEvent);

        CitrusEventManager.instance.RemoveListener<DiamondViewPostCloseEvent>(OnDiamondViewPostCloseEvent);
        CitrusEventManager.instance.RemoveListener<PackSalePostCloseEvent>(OnPackSalePostCloseEvent);

        CitrusEventManager.instance.RemoveListener<PlusFiveVideoSkipEvent>(OnPlusFiveVideoSkipEvent);
    }

    private void OnResourceUpdateEvent(ResourceUpdateEvent e) {
        int num = UserItemManager.Instance.GetCount(1);
        currentDiamondText.text = GameUtility.TransformToShorterForm(num);
    }

    private void OnPlusFiveVideoEvent(PlusFiveVideoEvent e) {
        FreeAddStep();
    }

    /// <summary>
    /// Retries the charge after the diamond shop closes; if the balance is still short, nothing
    /// happens and the popup stays open.
    /// </summary>
    private void OnDiamondViewPostCloseEvent(DiamondViewPostCloseEvent e) {
        if (UserItemManager.Instance.TryRemoveItem(1, cost)) {
            GameMain.Instance.UsePlusFive();
            Singleton<BIUtility>.Instance.PlusStep(cost);
            FreeAddStep();
        }
    }

    /// <summary>
    /// Same retry as for the diamond shop, run after the pack-sale view closes.
    /// </summary>
    private void OnPackSalePostCloseEvent(PackSalePostCloseEvent e) {
        if (UserItemManager.Instance.TryRemoveItem(1, cost)) {
            GameMain.Instance.UsePlusFive();
            Singleton<BIUtility>.Instance.PlusStep(cost);
            FreeAddStep();
        }
    }

    public override void Show() {
        bClose = false;
        Singleton<GameSoundManager>.Instance.PlaySFX(SFXOnShowName);
        base.Show();

        // Badge count is ticket + 1 clamped to 1..3, e.g. ticket 0 lights one badge and ticket 5
        // lights three; badges must hold at least that many entries because badges[times - 1] is
        // indexed.
        if (badges.Count > 0 && GameLevelManager.Instance.SpecialLevel == (int)SpecialLevel.chick_candy) {
            int times = UserStatusManager.Instance.GetChickTicket() + 1;
            times = Mathf.Clamp(times, 1, 3);
            for (int i = 0; i < badges.Count; i++) {
                badges[i].SetLightDark(times > i);
            }
            badges[times - 1].anim.enabled = true;

            if (times > 1) {//Next the second//Third
                extraText.text = " If you give up now, \nyou will lose <color=#FE69D6FF>1</color> medal!";
            }
            else {
                extraText.text = "If you give up now, you will\nstart from the first level\nafter waiting.";
            }
        }
        CitrusEventManager.instance.Raise(new MusicVolumeEvent(0.5f, 0.5f));

        bool bCanWatch = CanWatchVideo();
        int count = GameMain.Instance.nPlusFiveCount;
        // Uses entry count of the table and, past its end, the last entry: with {10, 20, 30},
        // count 1 costs 20 and count 4 costs 30. The array must not be empty.
        List<int> sums = (GameArrayManager.Instance.ArrayDic[ArrayType.PlusFiveCost] as GameDataArray).Value;
        if (count >= sums.Count) {
            cost = sums[sums.Count - 1];
        }
        else {
            cost = sums[count];
        }

        int diaNum = UserItemManager.Instance.GetCount(1);
        currentDiamondText.text = GameUtility.TransformToShorterForm(diaNum);

        bool bIsDiscount = false;
        if (bIsDiscount) {
            cost = discountCost;
        }
        normalPrice.text = cost.ToString();

        normalGroup.SetActive(!bIsDiscount);
        discountGroup.SetActive(bIsDiscount);
        discountLabel.SetActive(bIsDiscount);

        // SpecialLevel 0 shows the first description and 1 the second; above 1 both keep whatever
        // state they had.
        if(GameLevelManager.Instance.SpecialLevel <= 1) {
            descGroups[1].SetActive(GameLevelManager.Instance.SpecialLevel == 1);
            descGroups[0].SetActive(GameLevelManager.Instance.SpecialLevel == 0);
        }
        if (GameLevelManager.Instance.SpecialLevel == 1) {
            totalSunText.text = "x" + GameMain.Instance.Level.GameScore;
        }
    }

    public override void PostShow() {
        base.PostShow();
    }

    public override void Close() {
        if (bClose) {
            return;
        }
        bClose = true;
        // Any Close that does not go through FreeAddStep counts as refusing the extra steps.
        bRefuseAddStep = true;
        UnityScene.GetCurrentScene().RemoveAllHilite();
        base.Close();
    }

    public void AddStep() {
        // Direct purchase also records the spend with AddCoinCount and uploads user data, which
        // the shop-return handlers do not do.
        if (UserItemManager.Instance.TryRemoveItem(1, cost)) {
            GameMain.Instance.AddCoinCount(cost);
            GameMain.Instance.UsePlusFive();
            Singleton<BIUtility>.Instance.PlusStep(cost);
            FreeAddStep();
            Singleton<NetworkHost>.Instance.UploadAllUserData();
        }
        else {
            // Marks plus_five as the reason the diamond flow was opened before either shop is
            // raised.
            UserStatusManager.currentDiamondStatus = UserStatusManager.DiamondStatus.plus_five;
            if(GamePackSaleManager.CanHavePack()) {
                var pack = GamePackSaleManager.Instance.GetCurrentPackSale();
                // The pack is offered only if its first count plus the current balance covers the
                // price. Example: balance 30, pack 100, cost 60 gives 130 ≥ 60, so the pack sale
                // shows; otherwise the diamond shop opens.
                if (pack != null && pack.Counts[0] + UserItemManager.Instance.GetCount(1) >= cost) {
                    CitrusEventManager.instance.Raise(new ShowPackSaleEvent(pack));
                    return;
                }
            }
            CitrusEventManager.instance.Raise(new ShowDiamondEvent(false));
        }
    }

    /// <summary>
    /// Clears the refusal flag before closing, so ShowEnd resumes music instead of ending the game.
    /// </summary>
    void FreeAddStep() {
        bRefuseAddStep = false;
        CitrusEventManager.instance.Raise(new ResourceUpdateEvent());
        // Calls base.Close directly, skipping this class's Close and so not setting bRefuseAddStep
        // or bClose.
        base.Close();

        GameMain.Instance.State = GameMain.GameState.Running;
        GameMain.Instance.AddMoveStep(-5);
        GameMain.Instance.AddPlusFiveCount();

        UnityScene.GetCurrentScene().RemoveAllHilite();
        Singleton<GameSoundManager>.Instance.PlaySFX(SFXOnReturnToGameName);
    }

    /// <summary>
    /// Disables the buttons while the rewarded ad runs, and stores the ad time and an incremented
    /// ad count.
    /// </summary>
    public void WatchAd() {
         ToggleButtonActive(false);
        Singleton<AdsUtility>.Instance.ShowRewarded(AdsUtility.AdLocation.PlusFive);

        var timeTick = UnbiasedTime.Instance.Now().Ticks;
        UserStatusManager.Instance.SetPlusFiveAdTicks(timeTick);
        
        int count = UserStatusManager.Instance.GetPlusFiveAdCount();
        UserStatusManager.Instance.SetPlusFiveAdCount(count + 1);
    }

    /// <summary>
    /// After the close animation, a refusal reports the failed game with the current stats and sets
    /// GameOver, then resets the flag; otherwise background music returns to full volume.
    /// </summary>
    public void ShowEnd() {
        if (bRefuseAddStep) {
            Singleton<BIUtility>.Instance.FailGame(0, GameMain.Instance.Level.GameScore, GameMain.Instance.Level.GetStarsNum(), GameMain.Instance.nPlusFiveCount,
                GameMain.Instance.nHammerUseCount, GameMain.Instance.Level.PlayerRoundCounter, GameMain.Instance.fTotalIAP, GameMain.Instance.fTotalCoinCost);
            GameMain.Instance.State = GameMain.GameState.GameOver;
            bRefuseAddStep = false;
        }
        else {
            Singleton<GameSoundManager>.Instance.PlayBGM(1f);
        }

        base.PostClose();
    }

    bool CanWatchVideo() {
        return false;
    }

    /// <summary>
    /// Skipping the video goes through Close, so it counts as a refusal.
    /// </summary>
    void OnPlusFiveVideoSkipEvent(PlusFiveVideoSkipEvent e) {
        Close();
    }
}
