/*
 * Drives the map's rewarded-video button: a daily watch limit, a cooldown after each watch, and a
 * countdown label. The count left and the next allowed time are derived from two stored values,
 * the number of watches so far and the ticks of the last watch, combined with configured limits.
 * UpdateCount refreshes the number and restarts the countdown coroutine. That coroutine
 * reschedules itself every half second until a watch is allowed, then enables the button animation
 * and shows the gem. PressVideoButton records the watch before it shows the ad.
 */
using UnityEngine;
using UnityEngine.UI;
using PelviRio;
using System.Collections;
using I2.Loc;

/// <summary>
/// 地圖上，影片廣告系統的按鈕。
/// </summary>
public class UIMapAd : MonoBehaviour
{
    public Text count;
    public Text time;
    public GameObject giveGem;
    public GameObject topNumber;

    public Animator buttonAnim;
    public RectTransform rect;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 玩影片讚寶石。
    /// </summary>
    public void PressVideoButton()
    {
        if (GameMenuMain.Instance.bLockScreen)
        {
            return;
        }

        // 已經沒有次數了。
        if (WatchMapVideoCountLeft() <= 0)
        {
            return;
        }

        // 還沒有冷卻完畢。
        System.DateTime nextTime = NextMapVideoSeconds();
        if (nextTime.CompareTo(UnbiasedTime.Instance.Now()) > 0)
        {
            return;
        }

        if (!Singleton<AdsUtility>.Instance.HaveRewarded())
        {
            CitrusEventManager.instance.Raise(new ShowMessageEvent("No_Ads_Available"));
            return;
        }

        // 次數加一。
        int mapAdCount = UserStatusManager.Instance.GetMapAdCount();
        // The count, the time and MapAdsUpdateEvent all come before ShowRewarded, so this watch is
        // counted and the cooldown started whatever the ad then does.
        UserStatusManager.Instance.SetMapAdCount(mapAdCount + 1);
        // 存現在時間。
        long ticks = UnbiasedTime.Instance.Now().Ticks;
        UserStatusManager.Instance.SetMapAdTicks(ticks);
        CitrusEventManager.instance.Raise(new MapAdsUpdateEvent());

        Singleton<AdsUtility>.Instance.ShowRewarded(AdsUtility.AdLocation.MapVideo);
    }

    /// <summary>
    /// 更新數字。
    /// </summary>
    public void UpdateCount()
    {
        // 因為是看影片，先不做多語系。
        count.text = WatchMapVideoCountLeft().ToString();

        // Stopping every coroutine first keeps a single countdown chain; otherwise each call would
        // add another self-restarting loop.
        StopAllCoroutines();
        StartCoroutine(UpdateTimeRemaining());
    }

    IEnumerator UpdateTimeRemaining()
    {
        System.DateTime nextTime = NextMapVideoSeconds();

        System.DateTime now = UnbiasedTime.Instance.Now();

        // 次數已經用光了。
        // 看影片時間倒數清空，讀最新的影片時間。
        if (WatchMapVideoCountLeft() <= 0)
        {
            // 停止播放動畫，並穩定讓影片字樣出現。
            if (buttonAnim.enabled == true)
            {
                buttonAnim.enabled = false;
                rect.localPosition = Vector3.zero;
                rect.localScale = Vector3.one;
            }
            time.gameObject.SetActive(true);
            giveGem.SetActive(false);

            // 來算隔天零時。
            int seconds = now.Hour * 3600 + now.Minute * 60 + now.Second;
            // Example: at 23:59:30 the seconds since midnight are 86370, so left is 30 and the
            // label counts down from 00:00:30.
            int left = 24 * 60 * 60 - seconds;
            System.TimeSpan span = System.TimeSpan.FromSeconds(left);

            // 若冷卻時間比較早，就改讀冷卻時間。 ex. 兩分鐘冷卻條件下，0:58:00看影片，1:00:00只能計算58到60之間的時間，後面的1:00:00到1:02:00時間累積不到。
            if (now.Add(span).CompareTo(nextTime) < 0)
            {
                span = nextTime - now;
            }

            // 調整畫面。
            time.text = string.Format("{0:00}", (int)span.TotalHours) + ":" + string.Format("{0:00}", span.Minutes) + ":" + string.Format("{0:00}", span.Seconds);

            yield return new WaitForSeconds(0.5f);
            // Each fresh pass recomputes both times, so the label follows the clock and switches
            // branch once the count or the cooldown changes.
            StartCoroutine(UpdateTimeRemaining());
        }
        // 還在冷卻時間中。
        else if (nextTime.CompareTo(now) > 0)
        {
            // 停止播放動畫，並穩定讓影片字樣出現。
            if (buttonAnim.enabled == true)
            {
                buttonAnim.enabled = false;
                rect.localPosition = Vector3.zero;
                rect.localScale = Vector3.one;
            }
            time.gameObject.SetActive(true);
            giveGem.SetActive(false);

            System.TimeSpan span = nextTime - now;

            // 調整畫面。
            int hour = (int)span.TotalHours;
            int minute = span.Minutes;
            int second = span.Seconds;

            time.text = string.Format("{0:00}", hour) + ":" + string.Format("{0:00}", minute) + ":" + string.Format("{0:00}", second);

            yield return new WaitForSeconds(0.5f);
            StartCoroutine(UpdateTimeRemaining());
        }
        // 可以播放影片了。
        else
        {
            // 播放動畫，並穩定讓看影片寶石給予出現。
            buttonAnim.enabled = true;
            time.gameObject.SetActive(false);
            giveGem.SetActive(true);
            yield break;
        }
    }

    /// <summary>
    /// 讀取剩餘看影片次數。
    /// </summary>
    /// <returns></returns>
    public static int WatchMapVideoCountLeft()
    {
        int limitTotalCount = GameValueManager.Instance.GetValue((int)GameValueEnum.MapAdDailyMaxCount).Value;

        // The result can go below zero if the stored count is above the configured maximum, which
        // is why callers test for <= 0.
        return limitTotalCount - UserStatusManager.Instance.GetMapAdCount();
    }

    /// <summary>
    /// 下次看影片的時間。
    /// </summary>
    /// <returns></returns>
    public static System.DateTime NextMapVideoSeconds()
    {
        // 最後看影片的時間
        long prevTicks = UserStatusManager.Instance.GetMapAdTicks();
        System.DateTime nextTime = System.DateTime.MinValue;
        // Adding the stored ticks to MinValue rebuilds the last watch time; a stored 0 gives
        // MinValue plus the cooldown, which is long past, so the button counts as ready.
        nextTime = nextTime.AddTicks(prevTicks);

        // 加上冷卻時間日後看影片的時間
        nextTime = nextTime.AddMinutes(GameValueManager.Instance.GetValue((int)GameValueEnum.MapAdPauseMinute).Value);

        // Example: a last watch at 10:00 with a configured pause of 2 minutes gives 10:02.
        return nextTime;
    }

    /// <summary>
    /// 計算次數開關。 隱藏開啟都是大小為一方一式。 避免主選單原生晃動數字的方式。 該數字不加齒輪。
    /// </summary>
    /// <param name="bShow"></param>
    public void ToggleTopNumber(bool bShow)
    {
        topNumber.SetActive(bShow);
    }
}
