using System;
using System.Collections.Generic;
using SelbeRix.Utils;

/// <summary>
/// Saved bonus-word progress, one JSON record under "item_extra_word"/"data".
/// </summary>
[Serializable]
public class RecordExtraWordData
{
    public int collectCount;            // words toward the next reward
    public int collectCountTotal;       // words ever collected
    public bool isTeachFirstExtraWord;  // the first-bonus-word tutorial has been sent
    public int levelID;                 // level (or daily puzzle day) that levelWordList belongs to
    public List<string> levelWordList = new List<string>();
}

/// <summary>
/// Bonus (extra) words: a real word traced that is not one of the level's answers. Each new one
/// counts toward a coin reward; a word counts once per level.
/// </summary>
public class ExtraWordMgr : Singleton<ExtraWordMgr>
{
    // No game constant names these; a full bar is 10 words and pays 25 coins.
    private const int RewardWordCount = 10;
    private const int RewardCoinCount = 25;

    private RecordExtraWordData _extraWordData = new RecordExtraWordData();

    // Set on every level load: bonus words are refused on level 1 and on replayed levels.
    private bool _isExtraWordBlock = false;

    public bool IsExtraWordBlock { set { _isExtraWordBlock = value; } }

    public int CollectCountTotal { get { return _extraWordData.collectCountTotal; } }

    public void InitData()
    {
        Debugger.LogD("ExtraWordMgr InitData...");
        _loadDataFromRecord();
    }

    public void ResetExtraData()
    {
        _initRecordData();
    }

    /// <summary>
    /// False when the word was already found in this level.
    /// </summary>
    public bool CheckNewExtraWord(string word)
    {
        _updateLevelWordList();
        return !_extraWordData.levelWordList.Contains(word);
    }

    /// <summary>
    /// Counts a new bonus word; false when bonus words are blocked for this level.
    /// </summary>
    public bool AddNewExtraWord(string word)
    {
        if (_isExtraWordBlock)
        {
            return false;
        }

        _updateLevelWordList();
        _extraWordData.levelWordList.Add(word);
        _extraWordData.collectCount++;
        _extraWordData.collectCountTotal++;

        if (GameApp.Mode == GameMode.Normal)
        {
            Singleton<LevelDataMgr>.Instance.AddTopLevelExtraWordCount(1);
        }
        Singleton<GTADataMgr>.Instance.ExtraWordCount++;

        // The first bonus word ever opens its tutorial.
        bool isFirst = !_extraWordData.isTeachFirstExtraWord;
        _extraWordData.isTeachFirstExtraWord = true;
        _saveDataToRecord();

        if (isFirst)
        {
            MessageEventMgr.Instance.SendNotification(GameEventType.Msg_Teach_FirstExtraWord, word);
        }
        MessageEventMgr.Instance.SendNotification(GameEventType.Msg_OnCollectExtraWord, word);
        return true;
    }

    /// <summary>
    /// True when enough words are collected for the reward.
    /// </summary>
    public bool CheckNoWordRewardFull()
    {
        return _extraWordData.collectCount >= RewardWordCount;
    }

    public int GetCoinRewardCount()
    {
        return RewardCoinCount;
    }

    /// <summary>
    /// Progress toward the reward, 0..1.
    /// </summary>
    public float getRewardProgressPercentage()
    {
        return Math.Min(1f, 1f * _extraWordData.collectCount / RewardWordCount);
    }

    /// <summary>
    /// Pays the coins for one full bar; words beyond it stay toward the next one.
    /// </summary>
    public void CollectExtrWordReward()
    {
        if (!CheckNoWordRewardFull())
        {
            return;
        }

        _extraWordData.collectCount -= RewardWordCount;
        _saveDataToRecord();

        Singleton<ItemDataMgr>.Instance.AddItem(ItemType.coin, GetCoinRewardCount(), ItemSourceType.FromExtraWordReward);
        MessageEventMgr.Instance.SendNotification(GameEventType.Msg_OnGetExtraWordReward, null);
    }

    // The found-word list belongs to one level: a normal level id, or the daily puzzle's day id.
    private void _updateLevelWordList()
    {
        int levelID = GameApp.Mode == GameMode.Daily
            ? Singleton<DailyPuzzleMgr>.Instance.DailyPuzzleDataRecord.currentDayID
            : Singleton<LevelDataMgr>.Instance.CurrentLevelID;
        if (_extraWordData.levelID != levelID)
        {
            _extraWordData.levelID = levelID;
            _extraWordData.levelWordList.Clear();
        }
    }

    private void _loadDataFromRecord()
    {
        string data = DataStorage.GetString(RecordKey.RecordFile_ExtraWord, RecordKey.RecordKey_Object, "{}");
        // "{}" means no record yet; a fresh one is created and written.
        if (!data.Equals("{}"))
        {
            _extraWordData = Utility.JsonToClass<RecordExtraWordData>(data);
        }
        else
        {
            _initRecordData();
        }
    }

    private void _saveDataToRecord()
    {
        string data = Utility.classToJson<RecordExtraWordData>(_extraWordData);
        DataStorage.SetString(RecordKey.RecordFile_ExtraWord, RecordKey.RecordKey_Object, data, true);
    }

    private void _initRecordData()
    {
        _extraWordData = new RecordExtraWordData();
        _saveDataToRecord();
    }
}
