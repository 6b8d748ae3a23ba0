/*
 * Keeps the player's saved flags, settings, counters and one-shot event keys in one serializable
 * record, and writes the whole record back as JSON through DataStorage on each change. InitData
 * must run first. It loads the stored JSON, or on a first start writes a fresh record and then
 * pulls in old-version data, which can raise the top level and grant hints through LevelDataMgr
 * and ItemDataMgr. Gift recommendation is limited by comparing a stored date string with today's.
 */
using System;
using System.Collections.Generic;
using SelbeRix.Utils;

/// <summary>
/// Saved one-shot events, settings, tutorial flags and counters, one JSON record under
/// "event_data"/"data".
/// </summary>
[Serializable]
public class RecordEventData
{
    /// <summary>
    /// Keys stay in the order they were first triggered; TriggerEvent checks before adding, so a
    /// key never appears twice. Contains scans the whole list.
    /// </summary>
    public List<string> triggeredEventList = new List<string>();

    public bool hasGotFBReward;
    public bool isTopLevelNeedSynced;
    public bool isNoAds;
    public bool isFeedBackFinished;
    public bool isSfxOn = true;
    public bool isBgmOn = true;
    public bool isNotifyOn = true;
    public bool isTeachMiniGameEntrance;
    public bool isTeachTriggeredForceClue;
    public bool isTeachTriggeredHintAndShuffle;
    public bool isTeachTriggeredLevelGridReward;
    public bool isTeachTriggerNoAds;
    public bool isTriggerAds;
    /// <summary>
    /// Only ProcessInheritCoronaData sets this; its property has no setter.
    /// </summary>
    public bool isUserFromCoronaVersion;

    public int iapSuccessTimes;
    public int coinCountFromIap;
    public int coinSpendCount;
    public int useItemTimesWhenDiscount;
    public int dailyRewardTimes;

    /// <summary>
    /// Language has no setter here, so it changes only when a record is loaded or reset.
    /// </summary>
    public LanguageType language = LanguageType.en;

    // "yyyy-MM-dd" of the last day the gift package was recommended
    public string lastRecommendGiftDate = string.Empty;
}

/// <summary>
/// Every setter saves the whole record at once. One-shot events are plain keys such as
/// "yyyy-MM-dd/got", "pack{N}_played" or "{iap_key}_bought".
/// </summary>
public class EventDataMgr : Singleton<EventDataMgr>
{
    /// <summary>
    /// Starts as a default record, so getters return defaults until InitData loads the stored one.
    /// </summary>
    private RecordEventData _eventData = new RecordEventData();

    #region events

    public static bool IsEventTriggered(string key)
    {
        return Instance._eventData.triggeredEventList.Contains(key);
    }

    /// <summary>
    /// Saves only when the key is new, so repeated triggers cause no write.
    /// </summary>
    public static void TriggerEvent(string key)
    {
        if (!IsEventTriggered(key))
        {
            Instance._eventData.triggeredEventList.Add(key);
            Instance._saveDataToRecord();
        }
    }

    #endregion

    #region flags and counters

    /// <summary>
    /// Each setter writes the full record, even when the value does not change.
    /// </summary>
    public bool HasGotFBReward { get { return _eventData.hasGotFBReward; } set { _eventData.hasGotFBReward = value; _saveDataToRecord(); } }
    public bool IsTopLevelNeedSynced { get { return _eventData.isTopLevelNeedSynced; } set { _eventData.isTopLevelNeedSynced = value; _saveDataToRecord(); } }
    public bool IsNoAds { get { return _eventData.isNoAds; } set { _eventData.isNoAds = value; _saveDataToRecord(); } }
    public bool IsFeedBackFinished { get { return _eventData.isFeedBackFinished; } set { _eventData.isFeedBackFinished = value; _saveDataToRecord(); } }
    public bool IsSfxOn { get { return _eventData.isSfxOn; } set { _eventData.isSfxOn = value; _saveDataToRecord(); } }
    public bool IsBgmOn { get { return _eventData.isBgmOn; } set { _eventData.isBgmOn = value; _saveDataToRecord(); } }
    public bool IsNotifyOn { get { return _eventData.isNotifyOn; } set { _eventData.isNotifyOn = value; _saveDataToRecord(); } }
    public bool IsTeachMiniGameEntrance { get { return _eventData.isTeachMiniGameEntrance; } set { _eventData.isTeachMiniGameEntrance = value; _saveDataToRecord(); } }
    public bool IsTeachTriggeredForceClue { get { return _eventData.isTeachTriggeredForceClue; } set { _eventData.isTeachTriggeredForceClue = value; _saveDataToRecord(); } }
    public bool IsTeachTriggeredHintAndShuffle { get { return _eventData.isTeachTriggeredHintAndShuffle; } set { _eventData.isTeachTriggeredHintAndShuffle = value; _saveDataToRecord(); } }
    public bool IsTeachTriggeredLevelGridReward { get { return _eventData.isTeachTriggeredLevelGridReward; } set { _eventData.isTeachTriggeredLevelGridReward = value; _saveDataToRecord(); } }
    public bool IsTeachTriggerNoAds { get { return _eventData.isTeachTriggerNoAds; } set { _eventData.isTeachTriggerNoAds = value; _saveDataToRecord(); } }
    public bool IsTriggerAds { get { return _eventData.isTriggerAds; } set { _eventData.isTriggerAds = value; _saveDataToRecord(); } }
    public bool IsUserFromCoronaVersion { get { return _eventData.isUserFromCoronaVersion; } }

    public int IapSuccessTimes { get { return _eventData.iapSuccessTimes; } set { _eventData.iapSuccessTimes = value; _saveDataToRecord(); } }
    public int CoinCountFromIap { get { return _eventData.coinCountFromIap; } set { _eventData.coinCountFromIap = value; _saveDataToRecord(); } }
    public int CoinSpendCount { get { return _eventData.coinSpendCount; } set { _eventData.coinSpendCount = value; _saveDataToRecord(); } }
    public int UseItemTimesWhenDiscount { get { return _eventData.useItemTimesWhenDiscount; } set { _eventData.useItemTimesWhenDiscount = value; _saveDataToRecord(); } }
    public int DailyRewardTimes { get { return _eventData.dailyRewardTimes; } set { _eventData.dailyRewardTimes = value; _saveDataToRecord(); } }

    public LanguageType Language { get { return _eventData.language; } }

    #endregion

    #region gift package

    /// <summary>
    /// The gift package is recommended at most once a day.
    /// </summary>
    public bool CheckShouldRecommendGift()
    {
        // While this constant is on, every call returns true and the daily limit is skipped.
        if (GameConst.RAPID_PUSH_GIFT_PACKAGE)
        {
            return true;
        }
        // Stays true until OnRecommendGift stores today's date string, then stays false until the
        // date string changes.
        return !_eventData.lastRecommendGiftDate.Equals(Utility.GetDateStringNowYear_Month_Day());
    }

    public void OnRecommendGift()
    {
        _eventData.lastRecommendGiftDate = Utility.GetDateStringNowYear_Month_Day();
        _saveDataToRecord();
    }

    #endregion

    #region old version data

    /// <summary>
    /// Takes over what the old (Corona) version left: no-ads, its top level and its hints. The top
    /// level only rises.
    /// </summary>
    public void ProcessInheritCoronaData(OldVersionUsefullData coronaData, ItemSourceType sourceType)
    {
        // The flag is set and saved before the other managers are touched, so it persists even if
        // a later step fails.
        _eventData.isUserFromCoronaVersion = true;
        if (coronaData.isNoAds)
        {
            _eventData.isNoAds = true;
        }
        _saveDataToRecord();

        // The top level only rises: with top 12 and old 30, both top and current become 30; with
        // old 8, nothing changes.
        if (coronaData.topLevel > Singleton<LevelDataMgr>.Instance.TopLevelID)
        {
            Singleton<LevelDataMgr>.Instance.TopLevelID = coronaData.topLevel;
            Singleton<LevelDataMgr>.Instance.CurrentLevelID = Singleton<LevelDataMgr>.Instance.TopLevelID;
        }

        // A hint count of zero or below adds nothing.
        if (coronaData.hintCount > 0)
        {
            Singleton<ItemDataMgr>.Instance.AddItem(ItemType.hint, coronaData.hintCount, sourceType);
        }
    }

    #endregion

    #region data persistent

    public void InitData()
    {
        Debugger.LogD("EventDataMgr InitData...");
        _loadDataFromRecord();
    }

    public void ResetEventData()
    {
        // Replaces everything with defaults, including event keys and settings, and saves at once.
        _eventData = new RecordEventData();
        _saveDataToRecord();
    }

    private void _loadDataFromRecord()
    {
        // The default "{}" means no record has been stored yet.
        string data = DataStorage.GetString(RecordKey.RecordFile_Event, RecordKey.RecordKey_Object, "{}");
        if (!data.Equals("{}"))
        {
            // The loaded record replaces the in-memory one as a whole.
            _eventData = Utility.JsonToClass<RecordEventData>(data);
        }
        else
        {
            // First start of this version: a fresh record, then whatever the old version left.
            ResetEventData();
            // Inheritance runs only when DataTransfer returns true for the filled object.
            var coronaData = new OldVersionUsefullData();
            if (Singleton<OldVersionUsefulDataConverter>.Instance.DataTransfer(coronaData))
            {
                // Hints taken from the old version are added with the FromRestore source.
                ProcessInheritCoronaData(coronaData, ItemSourceType.FromRestore);
            }
        }
    }

    private void _saveDataToRecord()
    {
        string data = Utility.classToJson<RecordEventData>(_eventData);
        DataStorage.SetString(RecordKey.RecordFile_Event, RecordKey.RecordKey_Object, data, true);
    }

    #endregion
}
