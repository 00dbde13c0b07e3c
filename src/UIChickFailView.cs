/*
 * Shown when a chick-event level is lost: it offers a pack, animates the medal just lost, and lets
 * the player retry while tickets remain. Show places a pack cell chosen by FindNextValidPack, and
 * Setup creates three badges. PostShow starts the lost badge's animation, so Setup must run before
 * it to set animBadge. Close always returns to the loading screen.
 */
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

public class UIChickFailView : UIMoveAnimationView
{
    public GameObject packPrefab;
    public Transform bottomAnchor;

    public Transform grid;
    public GameObject badgePrefab;
    public Text info;
    public Image buttonText;
    public Sprite buttonSprite1;
    public Sprite buttonSprite2;

    private UIChickBadge animBadge;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Show()
    {
        base.Show();
        int index = UserStatusManager.Instance.FindNextValidPack();
        GameObject package = GameObject.Instantiate(packPrefab, bottomAnchor, false);
        UIPackCell pack = package.GetComponent<UIPackCell>();
        pack.Setup(index);
        UIImageUpdate update = pack.GetComponent<UIImageUpdate>();
        // Packs with an index below 6 use UpdateSpecialImage, others UpdateImage.
        if (pack != null && pack.GetPackIndex() < 6)
        {
            update.UpdateSpecialImage(0);
        }
        else
        {
            update.UpdateImage(0);
        }
    }

    public void Setup()
    {
        int life = UserStatusManager.Instance.GetChickTicket();
        // The three badges show the remaining tickets plus the one just lost: with 1 left, badges
        // 0 and 1 are lit and badge 1 is the one animated.
        life = Mathf.Clamp(life, 0, 2);
        for (int i=0;i<3;i++)
        {
            GameObject badge = GameObject.Instantiate(badgePrefab, grid, false);
            UIChickBadge ubadge = badge.GetComponent<UIChickBadge>();
            ubadge.SetLightDark(i<life+1);

            if (i == life)
            {
                animBadge = ubadge;
            }
        }

        if (life > 0)
        {
            info.text = "You lost <color=#FE69D6FF> 1 </color> medal.";
        }
        else
        {
            info.text = "You lost all medals.";
        }

        // Zero tickets swaps the button art and reports the out-of-medals event.
        buttonText.sprite = life <= 0 ? buttonSprite2 : buttonSprite1;
        buttonText.SetNativeSize();
        if (life <= 0)
        {
            Singleton<BIUtility>.Instance.NoChickBadge();
        }
    }

    public override void Close()
    {
        base.Close();
        CitrusEventManager.instance.Raise(new PuzzleOverlayShowEvent(false, true, true));
        UILoadLevelManager.LoadLoading(true, GameMain.Instance.FaderLayer);
    }

    public void Retry()
    {
        if (!TryStartLevel())
        {
            Close();
        }
    }

    /// <summary>
    /// 尝试启动关卡
    /// </summary>
    private bool TryStartLevel()
    {
        var succ = UserStatusManager.Instance.GetChickTicket() > 0;
        if (succ)
        {
            Singleton<BIUtility>.Instance.StartGame(2);
            // Close runs before LoadLevle, so its overlay event and loading-screen load are raised
            // first.
            Close();
            UILoadLevelManager.LoadLevle(GameMain.Instance.FaderLayer);
        }

        return succ;
    }

    public override void PostShow()
    {
        base.PostShow();
        if (animBadge!=null)
        {
            animBadge.anim.enabled = true;
        }
        GameMain.Instance.PlayLoseSound();
    }
}
