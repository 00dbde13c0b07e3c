/*
 * Christmas-event lose screen that shows the recorded level and offers a retry, which needs a
 * ticket. When Retry finds none, it opens the restore-ticket view and sets bPendingStart. The next
 * restore close event then makes one start attempt, and the flag is cleared after every such
 * event.
 */
using PelviRio;
using UnityEngine;
using UnityEngine.UI;

public class UIChristmasFailView : UIMoveAnimationView
{
    public Text info;
    private bool bPendingStart = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        CitrusEventManager.instance.AddListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
    }

    void OnDisable()
    {
        CitrusEventManager.instance.RemoveListener<RestoreTicketPostCloseEvent>(OnRestoreTicketPostCloseEvent);
    }

    void OnRestoreTicketPostCloseEvent(RestoreTicketPostCloseEvent e)
    {
        if (bPendingStart)
        {
            TryStartLevel();
        }
        bPendingStart = false;
    }

    public void Setup()
    {
        int level = UserStatusManager.Instance.GetChristmasProgress();
        info.text = "YOUR RECORD IS LEVEL " + level;
    }

    public override void Close()
    {
        base.Close();
        CitrusEventManager.instance.Raise(new PuzzleOverlayShowEvent(false, true));
        UILoadLevelManager.LoadLoading(true, GameMain.Instance.FaderLayer);
    }

    public void Retry()
    {
        if (!TryStartLevel())
        {
            CitrusEventManager.instance.Raise(new PuzzleOverlayShowEvent(false, true));
            bPendingStart = true;
            GameMain.Instance.ShowRestoreTicketView();

        }
    }

    /// <summary>
    /// 尝试启动关卡
    /// </summary>
    private bool TryStartLevel()
    {
        var succ = UserStatusManager.Instance.GetChristmasTicket() > 0;
        if (succ)
        {
            // 聚爆统计
            Singleton<BIUtility>.Instance.StartGame(2);
            GameMain.Instance.ShowGlobalMask(true);
            // base.Close skips this class's Close override, so its overlay event and
            // loading-screen load are not raised before LoadLevle.
            base.Close();
            UILoadLevelManager.LoadLevle(GameMain.Instance.FaderLayer);
        }

        return succ;
    }
}
