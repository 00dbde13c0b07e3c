/*
 * Plays the level-target banner. Play sets the show flag and keeps a callback. OnTargetInComplete
 * starts hiding and triggers a jump on the target animator 0.4 s later. OnTargetOutComplete fades
 * the mask over 0.3 s and then calls the kept callback. A game reset event, heard only while
 * enabled, destroys every target in the grid.
 */
using UnityEngine;
using System.Collections;
using PelviRio;
using DG.Tweening;
using UnityEngine.UI;

public class UIGameTargeting : MonoBehaviour
{
    private Animator anim;
    public RectTransform BG;
    public Animator mTargetAnim;

    [SerializeField]
    private Image Mask;

    public GridLayoutGroup Grid
    {
        get { return GetComponentInChildren<GridLayoutGroup>(); }
    }

    private PelviRio.Callback OnComp;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        // Moves the background 2 units right every frame, so its speed follows the frame rate and
        // it never wraps back.
        BG.anchoredPosition = new Vector2(BG.anchoredPosition.x + 2, BG.anchoredPosition.y);
    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<GameMain.GameResetEvent>(Reset);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<GameMain.GameResetEvent>(Reset);
    }

    public void Reset(GameMain.GameResetEvent e)
    {
        // 移除所有目標
        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed while this
            // loop runs.
            Destroy(Grid.transform.GetChild(i).gameObject);
        }
    }

    public void Play(PelviRio.Callback onComplete)
    {
        anim.SetBool("bShow", true);
        // 動畫播完了之後呼叫哪個視窗
        OnComp = onComplete;
    }

    public void OnTargetInComplete()
    {
        StartToHide();

        Singleton<UnityTimer>.Instance.StartTimer(0.4f, () => mTargetAnim.SetTrigger("Jump"));
    }

    public void OnTargetOutComplete()
    {
        Mask.DOFade(0, .3f);

        StartCoroutine(StartCompleteCallBack());
    }

    private IEnumerator StartCompleteCallBack()
    {
        // Matches the 0.3-second fade, so the mask is disabled only after it is fully transparent.
        yield return new WaitForSeconds(.3f);

        Mask.enabled = false;

        OnComp();
    }

    public void StartToHide()
    {
        anim.SetBool("bShow", false);
    }
}
