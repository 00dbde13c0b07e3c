/*
 * Schedules local notifications when the app goes to the background and cancels them when it
 * returns. On pause, once game data has loaded and the user's toggle is on, ScheduleNotification
 * works out delays in seconds from the current clock and saved ticks for full lives, the daily
 * bonus, three gift packs, the weekly card sale and renewal, the weekly event and event medal
 * refills, and SendNotificationWithId hands each to LocalNotification under its fixed id. On
 * resume CleanNotification cancels pending ones, and the card-sale flag may be reset so that
 * notice can be scheduled again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PelviRio;
using System;

/// <summary>
/// id 是notification的唯一标识：最好不要重复，重复的会覆盖掉
/// </summary>
public class NotificationUtility : Singleton<NotificationUtility> {
    #region Const Param
    private const int FullStaminaId = 1;
    private const int RemindId = 2;
    private const int Package3 = 3;
    private const int Package5 = 4;
    private const int Package7 = 5;
    private const int CardSaleStart = 101;
    private const int CardRenew = 102;
    private const int LevelStart = 103;
    private const int DoubleCoinStart = 104;
    private const int TicketRestore = 111;
    private const int CatThemeFirstTime = 131;
    private const int CatThemeFinishTrial = 132;
    private const int SFStart = 105;
    private const int SFDay2 = 106;
    private const int SFDay3 = 107;
    private const int SFDay4 = 108;
    private const int CKStart = 109;
    private const int CKRefill = 110;
    /// <summary>
    /// Ids 11 to 40 form the random-tip block, RandomNoticeCount times the three tip hours;
    /// RandomNoticeId is also the GameValueManager key read as maximum lives.
    /// </summary>
    private const int RandomNoticeId = 11;
    private const int RandomNoticeCount = 10;
    private const int TipCount = 3;
    private const int SecondsPerDay = 86400;
    /// <summary>
    /// Hours of day for the random tips; its length sizes the id block that CleanNotification
    /// clears.
    /// </summary>
    private int[] RandomTipTime = {12, 18, 21};
    #endregion
    void Start () {
        // Survives scene loads and starts with no pending notices.
        DontDestroyOnLoad(this);
        CleanNotification();
    }
    
    void OnApplicationPause(bool isPause){
        if (isPause){
            // Nothing is scheduled before the game data has loaded.
            if (!GDEDataManagerEx.GotData ())return;
            ScheduleNotification();
        }
        else{
            CleanNotification();
            // A card-sale time still in the future clears the sent flag, so the next pause
            // schedules that notice again.
            DateTime saleDate = new DateTime(DateTime.MinValue.Ticks + UserStatusManager.Instance.GetCardSaleTick()); 
            if (saleDate.CompareTo(DateTime.Now) > 0) {
                UserStatusManager.Instance.SetCardSaleNotif(0);
            }
        }
    }

    private void CleanNotification(){
        LocalNotification.CancelNotification(FullStaminaId);
        LocalNotification.CancelNotification(RemindId);
        LocalNotification.CancelNotification(Package3);
        LocalNotification.CancelNotification(Package5);
        LocalNotification.CancelNotification(Package7);
        
        // Cancels the random-tip id block, 11 to 40.
        for(int i = RandomNoticeId; i < RandomNoticeId + RandomNoticeCount * RandomTipTime.Length; i++){
            LocalNotification.CancelNotification(i);
        }
        LocalNotification.ClearNotifications();
    }

    private List<string> GetRandomTipsList() {
        // A purchase flag of 1 drops the matching sales pitch from the tip keys; the three generic
        // tips are always included.
        bool noDavinci = UserStatusManager.Instance.GetDavinciPurchase() == 1;
        bool noHot = UserStatusManager.Instance.GetHotDealPurchase() == 1;
        List<string> dataNames = new List<string>();
        for (int i = 1; i <= TipCount; i++) {
            dataNames.Add("Notice_random_tips_" + i);
        }

        if (!noDavinci) {
            dataNames.Add("Notice_NoStarterPack");
        }
        if (!noHot) {
            dataNames.Add("Notice_NoHotSale");
        }
        return dataNames;
    }

    private void SendNotificationWithId(int id, DateTime fireDate, int seconds, string content, string title, int repeat) {
        // The delay is seconds converted to milliseconds, and repeat picks the interval: 0 once, 1
        // daily, 2 every minute, 7 weekly; any other value sends nothing.
        if (repeat == 0) {
            LocalNotification.SendNotification(id, seconds * 1000, title, content, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "");
        } else if (repeat == 1) {
            LocalNotification.SendRepeatingNotification(id, seconds * 1000, 24 * 60 * 60 * 1000, title, content, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "");
        } else if (repeat == 2) {
            LocalNotification.SendRepeatingNotification(id, seconds * 1000, 60 * 1000, title, content, new Color32(0xff, 0x44, 0x44, 255), true, true, true, ""); 
        } else if (repeat == 7) {
            LocalNotification.SendRepeatingNotification(id, seconds * 1000, 7 * 24 * 60 * 60 * 1000, title, content, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "");
        }
    }

    public void ResetAllNotification() {
    }

    /// <summary>
    /// Clears first, then waits frame by frame for the game data before scheduling.
    /// </summary>
    IEnumerator crResetAllNotification() {
        CleanNotification();
        while (!GDEDataManagerEx.GotData()) {
            yield return null;
        }
        ScheduleNotification();
    }

    private void ScheduleNotification() {
        if (UserStatusManager.Instance.GetNotificationToggle() == false) {
            return;
        }
        // The value with key 11 is read as the maximum lives and key 3 as the minutes per life.
        int maxStamina = GameValueManager.Instance.GetValue(RandomNoticeId).Value;
        int tickTime = GameValueManager.Instance.GetValue(3).Value;
        int curStamina = UserItemManager.Instance.GetCount((int)ItemEnum.LIFE);
        long tick = UserStatusManager.Instance.GetStaminaTicks();
        System.DateTime lastDate = new DateTime(DateTime.MinValue.Ticks + tick);
        DateTime curDate = UnbiasedTime.Instance.UtcNow();
        // Seconds since the saved stamina tick, measured against the unbiased UTC clock.
        int passedSeconds = (int)((curDate - lastDate).TotalSeconds);
        
        //大于maxStamina的能量数，每过tickTime分钟产生一个生命
        int streamCount = passedSeconds / (tickTime * 60);
        //满精力所需要的时间
        int fullStaminaTotalSeconds = (maxStamina - curStamina) * tickTime * 60 - passedSeconds;

        // Example: maximum 5, 3 lives, 30 minutes per life and 600 seconds passed give 2*1800-600
        // = 3000 seconds; zero or less means lives are already full and nothing is sent.
        if (fullStaminaTotalSeconds > 0) {
            SendNotificationWithId(FullStaminaId, curDate.AddSeconds(fullStaminaTotalSeconds), fullStaminaTotalSeconds, "Lives are full now!", "Candy Cube Blast", 0);
        }

        DateTime date = DateTime.Now;

        //每日精力领取
        int leftSeconds = ((24 - date.Hour + 20) * 60 * 60 + (30 - date.Minute) * 60 - date.Second);
        // Aims at 20:30 on the following day: at 15:10:00 the delay is 29 hours 20 minutes, and
        // the notice then repeats daily.
        SendNotificationWithId(RemindId, date.AddSeconds(leftSeconds), leftSeconds, "Your DAILY BONUS is waiting! Claim it now!", "DAILY BONUS!", 1);

        //store在创建时候就提前发放
        string title = "SPECIAL GIFT!";
        string box = "We prepared a SPECIAL GIFT for you! Come and see it!" ;

        // Delay to 10:00 four days ahead: at 15:00 it is 91 hours; the second and third packs
        // follow two and four days later, each sent only while its claim flag is 0.
        int packSalesTimeSeconds = (96 - date.Hour + 10) * 60 * 60 - date.Minute * 60 - date.Second;

        int saleSeconds = packSalesTimeSeconds;

        if (UserStatusManager.Instance.GetClaimPackage3() == 0) {
            SendNotificationWithId(Package3, date.AddSeconds(saleSeconds), saleSeconds, box, title, 0);
        }
        
        int saleTime2 = saleSeconds + 2 * 24 * 60 * 60;
        if (UserStatusManager.Instance.GetClaimPackage5() == 0) {
            SendNotificationWithId(Package5, date.AddSeconds(saleTime2), saleTime2, box, title, 0);
        }

        int saleTime3 = saleTime2 + 2 * 24 * 60 * 60;
        if (UserStatusManager.Instance.GetClaimPackage7() == 0) {
            SendNotificationWithId(Package7, date.AddSeconds(saleTime3), saleTime3, box, title, 0);
        }

        // Seconds until the coming midnight, the base for both card notices.
        int leftSecondForEvenTime = (24 - date.Hour) * 60 * 60 - date.Minute * 60 - date.Second;

        // The flag is set to 1 even when no sale notice is sent, so this block runs at most once
        // until the resume path resets it.
        if( UserStatusManager.Instance.GetCardSaleNotif() == 0 )
        {
        	title = "WEEKLY CARD!";
        	box = "Hot Sale for WEEKLY CARD!";
            UserStatusManager.Instance.SetCardSaleNotif(1);
            // With no weekly card tick the sale fires at 10:00 tomorrow, and that time is saved
            // for the resume check.
            if (UserStatusManager.Instance.GetWeeklyCardTick() <= 0) {
                int saleTimeTmp = leftSecondForEvenTime + 10 * 60 * 60;
                UserStatusManager.Instance.SetCardSaleTick(date.AddSeconds(saleTimeTmp).Ticks);
                SendNotificationWithId(CardSaleStart, date.AddSeconds(saleTimeTmp), saleTimeTmp, box, title, 0);
            }
        }

        // Day count since the card tick's date, 1 on that same day; a tick of 0 dates back to year
        // 1 and lands far above 8.
        long storeTickets = GameUtility.CalculateTheDayAfterTick (UserStatusManager.Instance.GetWeeklyCardTick (), date);

        if (storeTickets >= 1 && storeTickets <= 8) {
        	title = "WEEKLY CARD RENEW!";
        	box = "Renew your WEEKLY CARD to get daily rewards!";
            // With count 1 the notice lands at 10:00 six days after tomorrow, seven days after the
            // card day; count 8 points at 10:00 today and is sent only before then.
            int saleTimeTmp = leftSecondForEvenTime + 10 * 60 * 60 + 24 * 60 * 60 * ((int)(7 - storeTickets));//确保在store领取刷新前领取提醒
            if (saleTimeTmp > 0) {
                SendNotificationWithId(CardRenew, date.AddSeconds(saleTimeTmp), saleTimeTmp, box, title, 0);
            }
        }

        int dayOfWeek = (int)date.DayOfWeek;
        //下一个周五
        title = "NEW EVENT!";
        box = "Join the NEW EVENT and win RICH REWARDS!";
        // Next Friday at 9:00, repeated weekly.
        int secondsForEvenTime = SecondsTillNextDayOfWeek(5, date);
        SendNotificationWithId(CKStart, date.AddSeconds(secondsForEvenTime), secondsForEvenTime, box, title, 7);

        long chickTick = UserStatusManager.Instance.GetChickTick();
        // A refill notice needs no tickets left, a saved tick and progress below 6; it fires 8
        // hours after the tick when that falls on Friday, Saturday or Sunday and is still ahead.
        if (UserStatusManager.Instance.GetChickTicket() <= 0 && chickTick > 0 && UserStatusManager.Instance.GetChickProgress() < 6) {
            var saveTime = new System.DateTime(DateTime.MinValue.Ticks + chickTick);
            var refreshTime = saveTime.AddHours(8);
            
            int refreshTimeDay = (int)refreshTime.DayOfWeek;
            switch (refreshTimeDay)
            {
                case 5:
                case 6:
                case 0:
                {
                    if (refreshTime.CompareTo(date) > 0) {
                        title = "NEW EVENT!";
                        box = "3 Medals are ready for the NEW EVENT!";
                        SendNotificationWithId(CKRefill, refreshTime, (int)(refreshTime - date).TotalSeconds, box, title, 0);
                    }
                    break;
                }
            }
        }
    }
    
    private string[] GetRandomStringValue(List<string> stringList) {
        int dataCount = stringList.Count;
        // Picks a random key; its localized text and its "_Title" entry are returned as {content,
        // title}, or the raw keys when either lookup is empty.
        string name = stringList[UnityEngine.Random.Range(0, dataCount)];
        
        var selectedLocalizeContent = I2.Loc.ScriptLocalization.Get(name);
        string nameTitle = name + "_Title";
        var selectedLocalizeTItle = I2.Loc.ScriptLocalization.Get(nameTitle);
        string[] value = {null, null};
        if (string.IsNullOrEmpty(selectedLocalizeContent) || string.IsNullOrEmpty(selectedLocalizeTItle)) {
            value[0] = name;
            value[1] = nameTitle;
        } else {
            value[0] = selectedLocalizeContent;
            value[1] = selectedLocalizeTItle;
        }
        return value;
    }

    private int SecondsTillNextDayOfWeek(int dayOfWeek, DateTime current)
    {
        // On the target day before 9:00 the answer is the time left until 9:00 today.
        bool isToday = ((int)current.DayOfWeek) == dayOfWeek && current.Hour < 9;
        if (isToday) {
            return (9 - current.Hour) * 60 * 60 - current.Minute * 60 - current.Second;
        }
        // Otherwise the days in between are wrapped into 0 to 6: Wednesday 14:30 with target
        // Friday gives gap 1 and 42.5 hours, reaching Friday 9:00; Friday after 9:00 wraps to gap
        // 6, the next Friday.
        int daysGap = dayOfWeek - ((int)current.DayOfWeek) - 1;
        if (daysGap < 0) {
            daysGap += 7;
        }
        return (9 - current.Hour + daysGap * 24 + 24) * 60 * 60 - current.Minute * 60 - current.Second;
    }
}
