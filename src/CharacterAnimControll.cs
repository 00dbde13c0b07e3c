/*
 * Drives a character's Animator from puzzle state and player taps, and plays the matching sounds.
 * Each frame, Update sets the Emotion integer from the admire level in the puzzle scene: 3 during
 * the last-bonus states and -1 outside the puzzle or once the game is ending. It also fires
 * ReadyCast when the ally can cast while the character is idle, and picks random idle flourishes.
 * Taps go through TouchPet, which starts, cancels or merely reacts depending on the current layer
 * 0 state. DoCast ends the skill flow and raises CastSkillDoneEvent after PuzzleFXDelay seconds.
 */
using UnityEngine;
using PelviRio;

[RequireComponent(typeof(Animator))]
public class CharacterAnimControll : MonoBehaviour {

    private Animator animator;

    #region AttackPoint
    [SerializeField]
    private GameObject AttackingPoint;

    [SerializeField]
    private string AttackingEff = string.Empty;
    public string CharingEff = string.Empty;

    #endregion

    #region SFX

    [SerializeField]
    private AudioClip CastSFX;
    [SerializeField]
    private AudioClip HitSFX;
    [SerializeField]
    private AudioClip ReadySFX;
    [SerializeField]
    private AudioClip ToCastReady;
    [SerializeField]
    private AudioClip CastReadyIdle;
    [SerializeField]
    private AudioClip[] IdleSFX;
    [SerializeField]
    private AudioClip[] IdleClickedSFX;
    [SerializeField]
    private AudioClip StartLevelSFX;

    #endregion

    [SerializeField]
    private float WeaponFXDelay = 0.1f;

    /// <summary>
    /// Seconds DoCast waits after its DoCast trigger before raising CastSkillDoneEvent.
    /// </summary>
    [SerializeField]
    private float PuzzleFXDelay = 0.5f;

    /// <summary>
    /// Awake passes this id to LoadAlly, and the ally's first skill id decides which description
    /// fills SkillInfoText.
    /// </summary>
    public int AllyId = 1;

    /// <summary>
    /// Kind of top-info event that TouchPet raises when a cast begins.
    /// </summary>
    [SerializeField]
    private UIGameTopInfo.UITopInfoEvent.Type TopUiInfo;

    [SerializeField]
    public string SkillInfoText;

    [SerializeField]
    private string SkillTitleText;

    [SerializeField]
    private Sprite Icon;

    public Transform Item4Mouth;

    void Awake()
    {
        this.animator = this.GetComponent<Animator>();
        // Only index 0 of SkillId is read, so the ally needs at least one entry here.
        var skill = GameSkillManager.Instance.LoadAlly(this.AllyId).SkillId[0];
        // A zero or negative id keeps whatever SkillInfoText holds from the inspector.
        if (skill > 0)
        {
            this.SkillInfoText = GameSkillManager.Instance.LoadSkill(skill).Desc;

        }
    }
    void Update()
    {
        if (UnityScene.GetCurrentScene().CurrentSceneType == UnityScene.SceneType.GamePuzzleMain &&
            GameMain.Instance.State != GameMain.GameState.Ending)
        {
            // The admire value is truncated to int for the Emotion parameter, and both last-bonus
            // states override it with 3.
            var admire = (int)UIPlayerAdmire.GetAdmire(GameMain.Instance.GetScene());
            if (GameMain.Instance.State == GameMain.GameState.InLastBouns ||
                GameMain.Instance.State == GameMain.GameState.LastBonusStart)
            {
                admire = 3;
            }

            this.animator.SetInteger("Emotion", admire);
            var canCast = GameMain.Instance.GetScene().GetAlly() != null && GameMain.Instance.GetScene().GetAlly().CanCastSkill();

            // IsInIdle is false while a layer 0 transition runs, so ReadyCast and ReadySFX repeat
            // only while the animator still sits in an idle state.
            if (canCast && this.IsInIdle() && GameMain.Instance.IsGameRunning())
            {
                this.animator.SetTrigger("ReadyCast");
                Singleton<GameSoundManager>.Instance.Play(this.ReadySFX);
            }
        }
        else
        {
            this.animator.GetComponent<Animator>().SetInteger("Emotion", -1);
        }

        // Each draw from 0..2999 (upper bound exclusive) hits its own value with chance 1/3000, so
        // any flourish fires about once per 1000 Idle frames, roughly every 17 seconds at 60 fps.
        if (this.animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            if (Random.Range(0, 3000) == 0)
            {
                this.animator.SetTrigger("IdleShow0");
            }

            if (Random.Range(0, 3000) == 1)
            {
                this.animator.SetTrigger("IdleShow1");
            }
            if (Random.Range(0, 3000) == 2)
            {
                this.animator.SetTrigger("IdleShow2");
            }
        }
    }

    /// <summary>
    /// True in any idle, charged, item-prepare or emotion state; only the IsInIdle part also
    /// requires that no transition is running.
    /// </summary>
    public bool CanPlayerClick()
    {
        return this.IsInIdle() || this.IsInReadySkillIdle() || this.animator.GetCurrentAnimatorStateInfo(0).IsName("ReadySkill2") || this.animator.GetCurrentAnimatorStateInfo(0).IsName("SkillCharged") || this.animator.GetCurrentAnimatorStateInfo(0).IsName("PreparePuzzleItem")
            || this.animator.GetCurrentAnimatorStateInfo(0).IsName("emotion0") || this.animator.GetCurrentAnimatorStateInfo(0).IsName("emotion1") || this.animator.GetCurrentAnimatorStateInfo(0).IsName("emotion2") || this.animator.GetCurrentAnimatorStateInfo(0).IsName("emotion3");
    }

    public void StartLevel()
    {
        this.animator.SetTrigger("Start");
    }

    public void PreparePuzzleItem()
    {
        this.animator.SetTrigger("PreparePuzzleItem");
        Singleton<GameSoundManager>.Instance.PlaySFX(GameMain.Instance.SFXCharaSkillClickedName);
    }

    public void CancelPuzzleItem()
    {
        this.animator.SetTrigger("CancelPuzzleItem");
        Singleton<GameSoundManager>.Instance.PlaySFX(GameMain.Instance.SFXCharaSkillCancelName);
    }

    /// <summary>
    /// The id becomes part of the trigger name, e.g. "2" fires UsePuzzleItem2; moving the character
    /// changes only x and y and keeps the current z.
    /// </summary>
    public void DoPuzzleItem(string id, Vector2 position, bool doPosChange = true)
    {

        if (doPosChange)
        {
            this.transform.position = new Vector3(position.x, position.y, this.transform.position.z);
        }

        this.animator.SetTrigger("UsePuzzleItem" + id);
    }

    public void QuitToStamp()
    {
        this.animator.SetTrigger("JumpToStamp");
    }

    /// <summary>
    /// StartLevelSFX plays 1.1 seconds after the SceneEntry trigger, through a timer hosted on
    /// GameMain.Instance.
    /// </summary>
    public void DoEntry()
    {
        this.animator.SetTrigger("SceneEntry");

        UnityTimer.Start(GameMain.Instance, 1.1f, () =>
        {
            Singleton<GameSoundManager>.Instance.Play(this.StartLevelSFX);
        });
    }

    public void DoSelected()
    {
        this.animator.SetTrigger("Selected");
    }

    /// <summary>
    /// Moves this object's parent under the popup layer while keeping world position, and skips the
    /// trigger when LastBonus is already playing so it does not restart.
    /// </summary>
    public void DoLastBonus()
    {
        this.transform.parent.SetParent(GameMain.Instance.MenuPopUpLayer, true);

        if (!this.animator.GetCurrentAnimatorStateInfo(0).IsName("LastBonus"))
            this.animator.SetTrigger("LastBonus");
    }

    /// <summary>
    /// Raised by DoCast with the hit effect name and an optional sound clip.
    /// </summary>
    public class CastSkillDoneEvent : CitrusGameEvent
    {
        public string HitEffName;
        public AudioClip SFX;

        public CastSkillDoneEvent(string hitEff, AudioClip clip = null)
        {
            this.HitEffName = hitEff;
            this.SFX = clip;
        }
    }

    /// <summary>
    /// Counts Idle and IdleShow0 to IdleShow3 on layer 0, and returns false during any layer 0
    /// transition.
    /// </summary>
    public bool IsInIdle()
    {
        return !this.animator.IsInTransition(0)
            && (this.animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") || this.animator.GetCurrentAnimatorStateInfo(0).IsName("IdleShow0")
                || this.animator.GetCurrentAnimatorStateInfo(0).IsName("IdleShow1") || this.animator.GetCurrentAnimatorStateInfo(0).IsName("IdleShow2") || this.animator.GetCurrentAnimatorStateInfo(0).IsName("IdleShow3"));
    }

    public bool IsInReadySkillIdle()
    {
        return this.animator.GetCurrentAnimatorStateInfo(0).IsName("SkillChargedIdle");
    }

    /// <summary>
    /// With a castable ally, a tap in SkillChargedIdle casts the skill, starts CastSkill1 and shows
    /// this character's skill text and icon at the top; a tap in ReadySkill2 cancels instead,
    /// except while a tutorial runs.
    /// </summary>
    public void TouchPet()
    {
        var ally = GameMain.Instance.GetScene().GetAlly();

        if (ally != null && ally.CanCastSkill())
        {
            if (this.animator.GetCurrentAnimatorStateInfo(0).IsName("SkillChargedIdle"))
            {
                ally.CastSkill();
                this.CastSkill1();
                GameTutorialMain.Instance.CheckIsTutorialBtn(1);
                CitrusEventManager.instance.Raise(new UIGameTopInfo.UITopInfoEvent(true, this.TopUiInfo,
                    this.SkillInfoText, this.Icon, this.SkillTitleText));
            }
            else if (this.animator.GetCurrentAnimatorStateInfo(0).IsName("ReadySkill2") &&
                     !GameTutorialManager.Instance.RunTutorial)
            {
               
                ally.CancelSkill();
                this.CancelSkill();
            }
        }

        // Checked after the skill branch whatever it did; a random IdleClickedSFX clip plays only
        // when the array is non-empty.
        if (this.IsInIdle())
        {
            this.animator.SetTrigger("TouchPet");
            if (this.IdleClickedSFX.Length > 0)
            {
                Singleton<GameSoundManager>.Instance.Play(this.IdleClickedSFX[Random.Range(0, this.IdleClickedSFX.Length)]);
            }
        }
    }

    /// <summary>
    /// Raises the top-info event with false, triggers SkillCancel and stops the CastReadyIdle clip
    /// that OnCastReadyIdle started.
    /// </summary>
    public void CancelSkill()
    {
        CitrusEventManager.instance.Raise(new UIGameTopInfo.UITopInfoEvent(false));
        this.animator.SetTrigger("SkillCancel");
        Singleton<GameSoundManager>.Instance.Stop(this.CastReadyIdle);
    }

    /// <summary>
    /// Called by OnSkillReadyIdle when its animator state is entered; CancelSkill and DoCast stop
    /// this clip again.
    /// </summary>
    public void OnCastReadyIdle()
    {
        Singleton<GameSoundManager>.Instance.Play(this.CastReadyIdle, 0.0f, false);
    }

    public void CastSkill1()
    {
        Singleton<GameSoundManager>.Instance.Play(this.ToCastReady);
        this.animator.SetTrigger("CastSkill1");
    }

    public void Cry()
    {
        this.animator.SetTrigger("Cry");
    }

    public void ForceIdle()
    {
        this.animator.SetTrigger("ForceIdle");
    }

    public void GetAllSkin()
    {
        this.animator.SetTrigger("GetPet");
    }

    /// <summary>
    /// x and y set the ShotX and ShotY animator floats; the ready sound is stopped and the top info
    /// is hidden before the cast plays.
    /// </summary>
    public void DoCast(float x, float y)
    {
        Singleton<GameSoundManager>.Instance.Stop(this.CastReadyIdle);
        CitrusEventManager.instance.Raise(new UIGameTopInfo.UITopInfoEvent(false));
        this.animator.SetFloat("ShotX", x);
        this.animator.SetFloat("ShotY", y);
        this.animator.SetTrigger("DoCast");

        // Do SFX.
        Singleton<GameSoundManager>.Instance.Play(this.CastSFX);

        UnityTimer.Start(GameMain.Instance, this.PuzzleFXDelay, () =>
        {
            // HitSFX travels with the event only when CastSFX is null; when a cast sound played
            // above, the clip is null.
            CitrusEventManager.instance.Raise(new CastSkillDoneEvent(this.AttackingEff, this.CastSFX == null ? this.HitSFX : null));
        });
    }
    public void StartMove()
    {
        this.animator.SetTrigger("Move");
    }

    public void EndMove()
    {
        this.animator.SetTrigger("MoveEnd");
    }

}
