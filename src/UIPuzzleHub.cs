/*
 * Puzzle-level heads-up display. It adjusts its layout for tall screens and banners, shows the sun
 * and score slot only when SpecialLevel is 1, and drives its animator from overlay events and game
 * state. Each frame the hammer's IsDither flag is recomputed from the running state, the remaining
 * move limit and whether the hammer can be used. Its buttons forward reset, quit, pause and fail
 * handling to GameMain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PelviRio;

public class UIPuzzleHub : MonoBehaviour
{
    public GameObject puzzleBottom;

    public List<RectTransform> locators;

    public List<RectTransform> coLocators;

    public RectTransform CharLocator;

    public GameObject Character;

    public GameObject pauseButton;

    public GameObject puzzleCounter;

    [SerializeField]
    private GameObject Tube;

    [SerializeField]
    private Animator HammerAnimator;

    private PuzzleItemItem Hammer;

    public Text LevelNumber;

    [SerializeField]
    private GameObject ScoreSlot;

    public RectTransform topBG;

    public List<RectTransform> topParts;
    public List<RectTransform> fullMoveParts;
    public List<RectTransform> partMoveParts;
    public List<RectTransform> scaleParts;

    public GameObject sun;

    private Animator mAnimator;

    private void Awake()
    {
        float offset = 0;
        // Aspect ratios above 2.1 count as tall. For example, 2340x1080 gives about 2.17, so the
        // top background grows by 65 and each top part moves down by the same 65 to stay inside
        // it.
        if ((float)Screen.height / Screen.width > 2.1f)
        {
            offset = 65;
            topBG.sizeDelta = new Vector2(topBG.sizeDelta.x,topBG.sizeDelta.y + offset);
            for (int i = 0; i < topParts.Count; ++i)
            {
                topParts[i].anchoredPosition = new Vector2(topParts[i].anchoredPosition.x, topParts[i].anchoredPosition.y - offset);
            }
            RectTransform parent = pauseButton.transform.parent.GetComponent<RectTransform>();
            // On tall screens the pause button's parent is placed at a fixed anchored position
            // rather than shifted by the offset.
            parent.anchoredPosition = new Vector2(526.8f, -2.7f);
        }

        // offset is nonzero only on tall screens, so the hammer is lifted to y 290 when there is a
        // banner, a tall screen or both.
        if (GameLevelManager.Instance.HaveBanner || offset > 0)
        {
            HammerAnimator.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 290);
        }

        mAnimator = GetComponent<Animator>();
        Hammer = HammerAnimator.GetComponentInChildren<PuzzleItemItem>();

        sun.SetActive(GameLevelManager.Instance.SpecialLevel == 1);

        ScoreSlot.SetActive(GameLevelManager.Instance.SpecialLevel == 1);
    }

    private void OnEnable()
    {
        CitrusEventManager.instance.AddListener<PuzzleOverlayShowEvent>(OnPuzzleEndEvent);
    }

    private void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<PuzzleOverlayShowEvent>(OnPuzzleEndEvent);
    }

    private void Update()
    {
        if (HammerAnimator != null && GameMain.Instance.Level != null)
        {
            // Dithering needs all three conditions: running state, 5 or fewer moves left and a
            // usable hammer. With 6 moves left the hammer stays still.
            HammerAnimator.SetBool("IsDither", GameMain.Instance.State == GameMain.GameState.Running && GameMain.Instance.Level.GetLimitCounter(GameMain.LimitType.Move) <= 5 && Hammer.bCanUse);
        }
    }

    private void OnPuzzleEndEvent(PuzzleOverlayShowEvent e)
    {
        // Show clears all three hide flags. Otherwise one flag is set, with HideAll preferred when
        // both top and bottom hide, and a hide event never clears a flag.
        if (e.Show)
        {
            mAnimator.SetBool("HideAll", false);
            mAnimator.SetBool("HideBottom", false);
            mAnimator.SetBool("HideTop", false);
        }
        else if (e.HideBottom && e.HideTop)
        {
            mAnimator.SetBool("HideAll", true);
        }
        else if (e.HideTop)
        {
            mAnimator.SetBool("HideTop", true);
        }
        else if (e.HideBottom)
        {
            mAnimator.SetBool("HideBottom", true);
        }
    }

    public void ResetGame()
    {
        GameMain.Instance.ResetGame();
    }

    public void NextLevle()
    {
    }

    public void QuitLevel()
    {
        GameMain.Instance.Quit();
    }

    public void ShowPauseView()
    {
        // Pause taps are ignored whenever GameMain says the player cannot pause.
        if(!GameMain.Instance.CanPlayerPause())
        {
            return;
        }
        GameMain.Instance.ShowPauseView(true);
    }

    public void ShowBottomView(bool b)
    {
        puzzleBottom.SetActive(b);
    }

    public void BottomHideFinish()
    {
        GameMain.Instance.ShowGameFail();
    }
}
