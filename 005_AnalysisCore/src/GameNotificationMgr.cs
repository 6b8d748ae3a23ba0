/*
 * Schedules a month of daily local reminders and tracks a comeback-gold reward that depends on how
 * long the player stays away. InitData must run first: it loads or creates the persisted
 * NotificationSaveData, and AddAllNotifications does nothing until then. AddAllNotifications
 * builds one entry per day from 1 to maxNum, picks each day's type from the defaults table with
 * fallbacks, formats localized text and registers each entry with LocalNotifyServices, then stamps
 * today's date and saves. On a later launch, GetTodayRewardGold counts the days since that stamp
 * to find the gold, and SetTodayRewarded records the claim.
 */
using UnityEngine;
using SelbeRix.Notification;
using SelbeRix.Common;
using System.Collections.Generic;
using System;

public class GameNotificationMgr : ILocalNotifyDelegate
    {
    /// <summary>
    /// Lock object guarding the one-time creation of the singleton instance.
    /// </summary>
    private static readonly object syncRoot = new object();

    /// <summary>
    /// Persisted state, serialized to JSON by _saveDataToRecord and stored under category
    /// "notification_data", key "data".
    /// </summary>
    [Serializable]
    public class NotificationSaveData
    {
        /// <summary>
        /// Scheduling date in "yyyy-MM-dd" form; GetTodayRewardGold parses it to count the days
        /// away.
        /// </summary>
        public string lastNotificationTime;

        /// <summary>
        /// Set when today's comeback gold is claimed; AddAllNotifications clears it each time it
        /// reschedules.
        /// </summary>
        public bool todayComebackRewarded;
        /// <summary>
        /// Number of comeback rewards claimed so far; IsComebackAvailable compares it with
        /// maxGetComebackTime.
        /// </summary>
        public int getComebackRewardTime;

        /// <summary>
        /// Entries from the last scheduling pass, one per day from 1 to 30, looked up by day when
        /// the reward is paid.
        /// </summary>
        public List<NotificationData> _alllastData = new List<NotificationData>();
    }

    /// <summary>
    /// One scheduled reminder: the day after scheduling on which it fires, its content type, and
    /// the gold a comeback reminder promises.
    /// </summary>
    [Serializable]
    public class NotificationData
    {
        /// <summary>
        /// The second argument is the gold amount stored in comebackGold.
        /// </summary>
        public NotificationData(int day, int comebackGold, NotificationType type)
        {
            this.day = day;
            this.comebackGold = comebackGold;
            this.type = type;
        }

        /// <summary>
        /// Copy constructor that GetAllNotificationData uses to clone a default entry before
        /// overriding its day and type.
        /// </summary>
        public NotificationData(NotificationData tempData)
        {
            this.day = tempData.day;
            this.comebackGold = tempData.comebackGold;
            this.type = tempData.type;
        }

        public int day;
        public int comebackGold;
        public NotificationType type;

        public override string ToString()
        {
            return string.Format("day:{0} comebackGold:{1} type:{2}-{3}", day, comebackGold, type, (int)type);
        }
    }

    /// <summary>
    /// Content kinds; None marks a day that gets no notification.
    /// </summary>
    public enum NotificationType
    {
        None = 0,
        Normal = 1,
        Answer = 2,
        DailyPuzzle = 3,
        Comeback = 4
    }

    /// <summary>
    /// Null until InitData loads or creates it; GetTodayRewardGold returns 0 while it is null.
    /// </summary>
    NotificationSaveData _notificationSaveData;

    bool _inited = false;

    /// <summary>
    /// Seeds the defaults. Days 1 to 3 get Normal, Answer and DailyPuzzle, and days 4, 10, 15 and
    /// 30 get Comeback with 200, 300, 400 and 500 gold. typeSequence is the fallback order tried
    /// when a day's own type is not available.
    /// </summary>
    private GameNotificationMgr()
    {
        var tempDefaultDic = new Dictionary<int, NotificationData>();
        tempDefaultDic.Add(1, new NotificationData(1, 0, NotificationType.Normal));
        tempDefaultDic.Add(2, new NotificationData(2, 0, NotificationType.Answer));
        tempDefaultDic.Add(3, new NotificationData(3, 0, NotificationType.DailyPuzzle));
        tempDefaultDic.Add(4, new NotificationData(4, 200, NotificationType.Comeback));
        tempDefaultDic.Add(10, new NotificationData(10, 300, NotificationType.Comeback));
        tempDefaultDic.Add(15, new NotificationData(15, 400, NotificationType.Comeback));
        tempDefaultDic.Add(30, new NotificationData(30, 500, NotificationType.Comeback));
        defaultTypeDic = tempDefaultDic;

        var tempTypeSequence = new List<NotificationType>();
        tempTypeSequence.Add(NotificationType.Answer);
        tempTypeSequence.Add(NotificationType.DailyPuzzle);
        tempTypeSequence.Add(NotificationType.Normal);
        typeSequence = tempTypeSequence;

        _nextAnswerTip = string.Empty;
    }

    /// <summary>
    /// Registers a daily-repeating notification for every non-None day, using the day number as the
    /// delay and in the id "id{day}". It then saves the entries, clears the claimed flag and sets
    /// the scheduling date to today, which restarts the days-away count used by GetTodayRewardGold.
    /// </summary>
    public void AddAllNotifications()
    {
        if (!_inited)
        {
            return;
        }

        string title = DictLocalizationMgr.GetText("notification_title");
        string tickerText = DictLocalizationMgr.GetText("notification_android_ticker");

        var alllastData = GetAllNotificationData();
        
        for (int i = 0, max = alllastData.Count; i < max; i++)
        {
            var dayData = alllastData[i];
            if (dayData.type == NotificationType.None)
            {
                //不加
                continue;
            }
            string contentFmt = GetNotificationFmt(dayData);
            SelbeRix.Utils.Debugger.LogD(string.Format("{0} -> {1}", dayData.ToString(), contentFmt));
            SelbeRix.Notification.LocalNotifyServices.AddNotification(title, contentFmt, tickerText, contentFmt, dayData.day, dayData.day, notifyHour, notifyMin, NotifyRepeatMode.Day, string.Format("id{0}", dayData.day));
        }

        _notificationSaveData._alllastData = alllastData;
        _notificationSaveData.todayComebackRewarded = false;
        // Only the date is kept, so days away are counted in whole calendar days.
        _notificationSaveData.lastNotificationTime = GetDateStr(DateTime.Now.Date);

        _saveDataToRecord();
    }

    string GetDateStr(DateTime time)
    {
        return time.ToString("yyyy-MM-dd");
    }

    #region ILocalNotifyDelegate
    /// <summary>
    /// Logs an "open_via_notify" analytics event only when a non-empty source shows the app was
    /// opened from a notification.
    /// </summary>
    public void OpenViaNotify(string notifySource, bool isResume)
    {
        if (!string.IsNullOrEmpty(notifySource))
        {
            SelbeRix.Utils.Debugger.LogDWarning("Game Gta Data upload OpenViaNotify");
            GameApp.Instance.gtaService.LogEvent("open_via_notify", new Dictionary<ParamKey, string>());
        }
    }

    public int LocalNotifyEnabled
    {
        get { return 1; }
    }

    /// <summary>
    /// Ids are the seven day keys of defaultTypeDic: 1, 2, 3, 4, 10, 15 and 30.
    /// </summary>
    public int[] AllNotifyId
    {
        get
        {
            return new List<int>(defaultTypeDic.Keys).ToArray();
        }
    }
    #endregion

    /// <summary>
    /// tempDefault keeps the last keyed default, so each day without a key copies the gold of the
    /// keyed day before it: days 5 to 9 inherit 200 from day 4, though GetNotificationType gives
    /// them None. When comeback is not available, every entry's gold is set to 0, so
    /// GetTodayRewardGold then yields 0.
    /// </summary>
    List<NotificationData> GetAllNotificationData()
    {
        List<NotificationData> tempList = new List<NotificationData>();

        bool comebackAvailable = IsComebackAvailable();
        NotificationData tempDefault = null;
        for (int i = 1; i <= maxNum; i++)
        {
            if (defaultTypeDic.ContainsKey(i))
            {
                tempDefault = defaultTypeDic[i];
            }

            // Day 1 is keyed, so tempDefault is already set when the first copy is made.
            NotificationData tempData = new NotificationData(tempDefault);
            tempData.day = i;
            tempData.type = GetNotificationType(i);
            if (!comebackAvailable)
            {
                tempData.comebackGold = 0;
            }
            tempList.Add(tempData);
        }
        return tempList;
    }

    /// <summary>
    /// Returns the day's default type if it is available, otherwise the first available type in
    /// typeSequence. Unkeyed days start as None, which IsTypeAvailable counts as available, so they
    /// stay None. Example: on day 2 (Answer) with an empty NextAnswerTip, Answer fails, DailyPuzzle
    /// fails and Normal passes, so day 2 becomes Normal.
    /// </summary>
    NotificationType GetNotificationType(int day)
    {
        NotificationType tempType = NotificationType.None;
        if (defaultTypeDic.ContainsKey(day))
        {
            tempType = defaultTypeDic[day].type;
        }

        if (IsTypeAvailable(tempType))
        {
            return tempType;
        }

        for (int i = 0, max = typeSequence.Count; i < max; i++)
        {
            if (IsTypeAvailable(typeSequence[i]))
            {
                return typeSequence[i];
            }
        }

        return tempType;
    }

    /// <summary>
    /// None and Normal fall to the default branch and count as available.
    /// </summary>
    bool IsTypeAvailable(NotificationType type)
    {
        bool tempValue = false;
        switch (type)
        {
            case NotificationType.Answer:
                //如果第二天是 answer 但是用户的答案输入框没有输入文字，那么就不显示通知
                tempValue = IsAnswerAvailable();
                break;
            case NotificationType.DailyPuzzle:
                // IsDailyPuzzleAvailable returns false, so DailyPuzzle days take a fallback type.
                tempValue = IsDailyPuzzleAvailable();
                break;
            case NotificationType.Comeback:
                tempValue = IsComebackAvailable();
                break;
            default:
                tempValue = true;
                break;
        }
        return tempValue;
    }

    /// <summary>
    /// Returns 0 when the data is not loaded, the reward is already claimed, or no full day has
    /// passed since scheduling. Otherwise it caps the days away at maxNum and returns that day's
    /// gold. Example: returning 10 days later gives 300, 45 days later is capped to day 30 for 500,
    /// and 7 days later gives day 7's copied 200.
    /// </summary>
    public int GetTodayRewardGold()
    {
        if (_notificationSaveData == null)
        {
            return 0;
        }

        if (_notificationSaveData.todayComebackRewarded)
        {
            return 0;
        }

        int afterDay = (DateTime.Now.Date - DateTime.Parse(_notificationSaveData.lastNotificationTime)).Days;
        if (afterDay <= 0)
        {
            return 0;
        }

        afterDay = Mathf.Min(maxNum, afterDay);


        var dayData = _notificationSaveData._alllastData.Find(p => p.day == afterDay);
        if (dayData != null)
        {
            return dayData.comebackGold;
        }
        return 0;
    }

    /// <summary>
    /// Marks today's reward as claimed, counts it toward maxGetComebackTime and saves. InitData
    /// must run first, because this reads the save data directly.
    /// </summary>
    public void SetTodayRewarded()
    {
        _notificationSaveData.todayComebackRewarded = true;
        _notificationSaveData.getComebackRewardTime++;

        _saveDataToRecord();
    }

    /// <summary>
    /// Counts from 0 through 3 pass. Comeback gold is therefore kept in newly scheduled entries
    /// until four rewards have been claimed.
    /// </summary>
    bool IsComebackAvailable()
    {
        return _notificationSaveData.getComebackRewardTime <= maxGetComebackTime;
    }
    bool IsDailyPuzzleAvailable()
    {
        string puzzleID = string.Empty;
        return false;
    }
    /// <summary>
    /// Answer reminders need a non-empty NextAnswerTip, because that word goes into their text.
    /// </summary>
    bool IsAnswerAvailable()
    {
        return !string.IsNullOrEmpty(GetAnswerWord());
    }
    string GetAnswerWord()
    {
        return _nextAnswerTip;
    }
    /// <summary>
    /// The word an Answer reminder shows; empty until it is set.
    /// </summary>
    public string NextAnswerTip
    {
        get { return _nextAnswerTip; }
        set { _nextAnswerTip = value; }
    }

    /// <summary>
    /// Picks text variant 1 to eachContentCount (Random.Range's int maximum is exclusive) and
    /// builds the localization key from the type. Example: Comeback with variant 2 reads
    /// "notification_comeback_content_2" and puts comebackGold into {0}.
    /// </summary>
    string GetNotificationFmt(NotificationData data)
    {
        string tempFmt = string.Empty;
        
        string tempContent = string.Empty;

        int variantIndex = UnityEngine.Random.Range(1, eachContentCount + 1);

        switch (data.type)
        {
            case NotificationType.Answer:
                tempContent = DictLocalizationMgr.GetText(string.Format("notification_answer_content_{0}", variantIndex));
                string answerWord = GetAnswerWord();
                // The {0} check lets texts without a placeholder pass through unchanged.
                tempFmt = tempContent.Contains("{0}") ? string.Format(tempContent, answerWord) : (tempContent);
                break;
            case NotificationType.DailyPuzzle:
                tempFmt = DictLocalizationMgr.GetText(string.Format("notification_dp_content_{0}", variantIndex));
                break;
            case NotificationType.Comeback:
                tempContent = DictLocalizationMgr.GetText(string.Format("notification_comeback_content_{0}", variantIndex));
                tempFmt = tempContent.Contains("{0}") ? string.Format(tempContent, data.comebackGold) : (tempContent);
                break;
            default:
                tempFmt = DictLocalizationMgr.GetText(string.Format("notification_normal_content_{0}", variantIndex));
                break;
        }
        return tempFmt;
    }

    private bool IsTodayNotified()
    {
        return false;
    }

    /// <summary>
    /// Must run before AddAllNotifications, which returns early until _inited is set.
    /// </summary>
    public void InitData()
    {
        _loadDataFromRecord();

        _inited = true;
    }

    private void _loadDataFromRecord()
    {
        // "{}" is the default when nothing is stored yet; it leads to fresh state instead of
        // deserializing.
        string jsonStr = SelbeRix.Utils.DataStorage.GetString("notification_data", "data", "{}");
        if (!jsonStr.Equals("{}"))
        {
            _notificationSaveData = Utility.JsonToClass<NotificationSaveData>(jsonStr);
        }
        else
        {
            _initRecordData();
        }
    }

    private void _saveDataToRecord()
    {
        string jsonStr = Utility.classToJson<NotificationSaveData>(_notificationSaveData);
        SelbeRix.Utils.DataStorage.SetString("notification_data", "data", jsonStr, true);
    }

    /// <summary>
    /// Fresh state starts with today as the scheduling date and zero claims, and is saved right
    /// away.
    /// </summary>
    private void _initRecordData()
    {
        _notificationSaveData = new NotificationSaveData();

        _notificationSaveData.lastNotificationTime = GetDateStr(DateTime.Now.Date);

        _saveDataToRecord();
    }

    Dictionary<int, NotificationData> defaultTypeDic;
    /// <summary>
    /// Days scheduled per pass, and also the cap on days away.
    /// </summary>
    public const int maxNum = 30;
    List<NotificationType> typeSequence;
    const int maxGetComebackTime = 3;
    /// <summary>
    /// Localized variants per type; keys end in 1 to 3.
    /// </summary>
    const int eachContentCount = 3;


    /// <summary>
    /// Every notification is registered for 18:00.
    /// </summary>
    public const int notifyHour = 18;
    public const int notifyMin = 0;

    string _nextAnswerTip;


    #region Singleton Pattern Define
    private static GameNotificationMgr _instance;
    /// <summary>
    /// Double-checked locking: the lock is taken only while the instance is still null, and the
    /// second null check stops two threads from both constructing it.
    /// </summary>
    public static GameNotificationMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (syncRoot)
                {
                    if (_instance == null)
                        _instance = new GameNotificationMgr();
                }
            }
            return _instance;
        }
    }
    #endregion
}
