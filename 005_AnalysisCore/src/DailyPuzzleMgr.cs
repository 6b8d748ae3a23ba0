using System;
using System.Collections.Generic;
using UnityEngine;
using SelbeRix.Utils;

/// <summary>
/// A fridge magnet won in the daily puzzle, and where the player left it on the history board.
/// </summary>
[Serializable]
public class MagnetPosData
{
    public int id;              // DictFridgeMagnet id (month * 10 + 1..4), also its sort key
    public Vector3 localPos;
}

[Serializable]
public class DailyPuzzleMonthlyData
{
    public int monthID;         // yyyymm
    public int starCount;       // stars of the puzzles passed this month
}

/// <summary>
/// Saved daily puzzle progress, one JSON record under "daily_puzzle_data"/"data". The day's
/// fields start over on a new day.
/// </summary>
[Serializable]
public class RecordDailyPuzzleData
{
    public int currentDayID;            // yyyymmdd of today's puzzle, also its level id
    public int currentMonthlyID;        // yyyymm of today
    public bool isPass;
    public int startCountToday;         // stars collected in today's puzzle
    public bool isUsedClue;
    public int firstDayID;              // yyyymmdd (real date) the player first entered the daily puzzle
    public RecordTopLevelData topLevelData = new RecordTopLevelData();

    public List<DailyPuzzleMonthlyData> monthlyDataList = new List<DailyPuzzleMonthlyData>();
    public List<MagnetPosData> magnetList = new List<MagnetPosData>();

    public bool isTeachDailyPuzzleGame;
    public bool isTeachDailySummary;
    public bool isTeachDailyMagnetHistory;
}

/// <summary>
/// One puzzle a day, by the device clock: today's puzzle is the daily level whose id is today's
/// date (yyyymmdd), up to DictGameConstMgr.GetLastDailyPuzzleLevelID(). The player's first day
/// plays the teaching puzzle instead. Stars found on the
/// board add to the month's count when the puzzle is passed, and each of the month's four star
/// thresholds wins a fridge magnet.
/// </summary>
public class DailyPuzzleMgr : Singleton<DailyPuzzleMgr>
{
    private const string FolderFridgeMagnet = "Sprites/FridgeMagnet/";

    private RecordDailyPuzzleData _dailyPuzzleData = new RecordDailyPuzzleData();

    public RecordDailyPuzzleData DailyPuzzleDataRecord { get { return _dailyPuzzleData; } }

    public bool IsTeachDailyPuzzleGame { get { return _dailyPuzzleData.isTeachDailyPuzzleGame; } set { _dailyPuzzleData.isTeachDailyPuzzleGame = value; SaveDataToRecord(); } }
    public bool IsTeachDailySummary { get { return _dailyPuzzleData.isTeachDailySummary; } set { _dailyPuzzleData.isTeachDailySummary = value; SaveDataToRecord(); } }
    public bool IsTeachDailyMagnetHistory { get { return _dailyPuzzleData.isTeachDailyMagnetHistory; } set { _dailyPuzzleData.isTeachDailyMagnetHistory = value; SaveDataToRecord(); } }

    #region lifecycle

    public void InitData()
    {
        Debugger.LogD("DailyPuzzleMgr InitData...");
        _loadDataFromRecord();
        _updateToday();
    }

    public void OnEnterHomeScreen()
    {
        _updateToday();
    }

    public void OnEnterDailyPuzzle()
    {
        _updateToday();
        if (_dailyPuzzleData.firstDayID == 0)
        {
            _dailyPuzzleData.firstDayID = _todayID();
            SaveDataToRecord();
        }
    }

    /// <summary>
    /// Adds today's stars to the month once, and gives a magnet for each threshold they cross.
    /// </summary>
    public void OnPassDailyPuzzle()
    {
        if (_dailyPuzzleData.isPass)
        {
            return;
        }
        _dailyPuzzleData.isPass = true;

        var monthlyData = CurrentMonthlyData();
        int oldStar = monthlyData.starCount;
        monthlyData.starCount += _dailyPuzzleData.startCountToday;
        for (int i = 0; i < GameConst.MonthlyMagnetCount; i++)
        {
            int requireStar = DictGameConstMgr.GetPuzzleStarRequireCount(i);
            if (oldStar < requireStar && monthlyData.starCount >= requireStar)
            {
                // A new magnet lands somewhere near the middle of the history board.
                var magnet = new MagnetPosData();
                magnet.id = GetCurrentMonthFridgeMagnetID(i);
                magnet.localPos = new Vector3(UnityEngine.Random.Range(-300f, 300f), UnityEngine.Random.Range(-500f, 500f), 0);
                _dailyPuzzleData.magnetList.Add(magnet);
                Singleton<GTADataMgr>.Instance.OnGotItem(ItemType.fridgeMagnet, 1, ItemSourceType.FromDailyPuzzle);
            }
        }
        SaveDataToRecord();
    }

    public void SaveDataToRecord()
    {
        string data = Utility.classToJson<RecordDailyPuzzleData>(_dailyPuzzleData);
        DataStorage.SetString(RecordKey.RecordFile_DailyPuzzle, RecordKey.RecordKey_Object, data, true);
    }

    public void SaveTopLevelContent()
    {
        _dailyPuzzleData.topLevelData.topLevelContent = Singleton<LevelDataMgr>.Instance.CurLevelInfo.GetDataString();
        SaveDataToRecord();
    }

    #endregion

    #region level hooks (called by LevelDataMgr.LoadLevel in Daily mode)

    public void OnLoadSavedLevel()
    {
    }

    /// <summary>
    /// A designed board starts today's puzzle over: found words, stars and the star on the board
    /// are dropped.
    /// </summary>
    public void OnLoadDesignedLevel(LoadLevelType loadType)
    {
        var topLevelData = _dailyPuzzleData.topLevelData;
        topLevelData.foundWordList.Clear();
        topLevelData.rewardContentList.Clear();
        topLevelData.levelDuration = 0;
        _dailyPuzzleData.startCountToday = 0;
        SaveDataToRecord();
    }

    public void OnLoadAllLevel()
    {
        // Bonus words count in every daily puzzle.
        Singleton<ExtraWordMgr>.Instance.IsExtraWordBlock = false;
    }

    #endregion

    #region queries

    /// <summary>
    /// True on the first day the player entered the daily puzzle: that day plays the teaching
    /// puzzle (GameConst.DailyPuzzleLevelID_ForTeach).
    /// </summary>
    public bool isFirstDailyPuzzleDay()
    {
        return _dailyPuzzleData.firstDayID == _todayID();
    }

    /// <summary>
    /// Today must not be before the first daily puzzle, and today's puzzle must be shipped.
    /// Otherwise locKey is the localization key of the message to show.
    /// </summary>
    public bool CheckDailyTimeAvailable(out string locKey)
    {
        _updateToday();
        locKey = string.Empty;
        if (_todayID() < GameConst.DailyPuzzleLevelID_ForTeach)
        {
            locKey = "dp_time_error_before_first_level";
            MessageEventMgr.Instance.SendNotification(GameEventType.Msg_DailyPuzzleTimeError_BeforeFirstLevel, null);
            return false;
        }
        if (_dailyPuzzleData.currentDayID > DictGameConstMgr.GetLastDailyPuzzleLevelID())
        {
            locKey = "dp_time_error_after_last_level";
            MessageEventMgr.Instance.SendNotification(GameEventType.Msg_DailyPuzzleTimeError_AfterLastLevel, null);
            return false;
        }
        return true;
    }

    public bool CheckRewardCell(int cellId)
    {
        return _dailyPuzzleData.topLevelData.rewardContentList.Contains(cellId);
    }

    public bool CheckShowClueTip()
    {
        return GameConst.AlwaysShowClue || _dailyPuzzleData.isUsedClue;
    }

    /// <summary>
    /// The live list of cells holding a star, as saved.
    /// </summary>
    public List<int> GetLevelRewardContentList()
    {
        return _dailyPuzzleData.topLevelData.rewardContentList;
    }

    public List<string> GetAllFoundWord()
    {
        return _dailyPuzzleData.topLevelData.foundWordList;
    }

    /// <summary>
    /// Today's date, e.g. "Dec 13" with the month's short name from the localization table.
    /// </summary>
    public string GetLevelTitle()
    {
        return string.Format("{0} {1}", DictLocalizationMgr.GetText(string.Format("dp_month_{0}", GetCurMonth())), GetCurDay());
    }

    public DailyPuzzleMonthlyData CurrentMonthlyData()
    {
        int monthID = _dailyPuzzleData.currentMonthlyID;
        var monthlyData = _dailyPuzzleData.monthlyDataList.Find(obj => obj.monthID == monthID);
        if (monthlyData == null)
        {
            monthlyData = new DailyPuzzleMonthlyData();
            monthlyData.monthID = monthID;
            _dailyPuzzleData.monthlyDataList.Add(monthlyData);
        }
        return monthlyData;
    }

    public int GetCurrentMonthlyStar()
    {
        return CurrentMonthlyData().starCount;
    }

    public int GetCurDay()
    {
        return Utility.GetDayByDayID(_dailyPuzzleData.currentDayID);
    }

    public int GetCurMonth()
    {
        return Utility.GetMonthByMonthID(_dailyPuzzleData.currentMonthlyID);
    }

    /// <summary>
    /// The idx-th (0-based) magnet of this month of year, as DictDailyPuzzleMgr numbers them:
    /// month * 10 + idx + 1, e.g. 72 for July's second.
    /// </summary>
    public int GetCurrentMonthFridgeMagnetID(int idx)
    {
        return GetCurMonth() * 10 + idx + 1;
    }

    /// <summary>
    /// The won magnet, or its "_lock" outline while it is still to be found; null for an unknown id
    /// or a missing sprite.
    /// </summary>
    public Sprite GetSpriteByFridgeMagnetID(int id, bool isFindFinished)
    {
        var dictMagnet = DictDailyPuzzleMgr.GetFridgeMagnetByID(id);
        if (dictMagnet == null)
        {
            return null;
        }
        string path = FolderFridgeMagnet + dictMagnet.sprite + (isFindFinished ? string.Empty : "_lock");
        return Resources.Load(path, typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// The live list of won magnets; moving one on the history board changes it, and
    /// SaveDataToRecord keeps it.
    /// </summary>
    public List<MagnetPosData> GetAllMagnetsData()
    {
        return _dailyPuzzleData.magnetList;
    }

    #endregion

    #region progress

    public void FoundCorrectNewWord(string newWord)
    {
        if (!_dailyPuzzleData.topLevelData.foundWordList.Contains(newWord))
        {
            _dailyPuzzleData.topLevelData.foundWordList.Add(newWord);
        }
    }

    public void AddPuzzleStar(int count, ItemSourceType sourceType)
    {
        _dailyPuzzleData.startCountToday += count;
        SaveDataToRecord();
        Singleton<GTADataMgr>.Instance.OnGotItem(ItemType.dailyPuzzleStar, count, sourceType);
    }

    public void CollectLevelRewardByCellIdList(List<int> cellIdList)
    {
        foreach (var cellId in cellIdList)
        {
            _dailyPuzzleData.topLevelData.rewardContentList.Remove(cellId);
        }
    }

    /// <summary>
    /// Puts a star on the cell unless one is still on the board.
    /// </summary>
    public void GenerateLevelRewardIfNecessary(int cellId)
    {
        if (_dailyPuzzleData.topLevelData.rewardContentList.Count <= 0)
        {
            _dailyPuzzleData.topLevelData.rewardContentList.Add(cellId);
        }
    }

    public void UseClue()
    {
        _dailyPuzzleData.isUsedClue = true;
        SaveDataToRecord();
    }

    public void AddTopLevelShuffleCountByAuto(int count)
    {
        _dailyPuzzleData.topLevelData.shuffleCountByAuto += count;
    }

    public void AddToTopLevelDuration(float deltaTime)
    {
        _dailyPuzzleData.topLevelData.levelDuration += deltaTime;
        _dailyPuzzleData.topLevelData.levelDurationBeforePass += deltaTime;
    }

    #endregion

    #region data persistent

    private void _loadDataFromRecord()
    {
        string data = DataStorage.GetString(RecordKey.RecordFile_DailyPuzzle, RecordKey.RecordKey_Object, "{}");
        // "{}" means no record yet; a fresh one is created and written.
        if (!data.Equals("{}"))
        {
            _dailyPuzzleData = Utility.JsonToClass<RecordDailyPuzzleData>(data);
        }
        else
        {
            _dailyPuzzleData = new RecordDailyPuzzleData();
            SaveDataToRecord();
        }
    }

    // Today's date, yyyymmdd, as the record holds it.
    private int _todayID()
    {
        return _dailyPuzzleData.currentDayID;
    }

    /// <summary>
    /// On a new day (device clock), today's puzzle starts fresh.
    /// </summary>
    private void _updateToday()
    {
        DateTime now = DateTime.Now;
        int dayID = Utility.GetDayID(now);
        int monthID = Utility.GetMonthID(now);
        if (_dailyPuzzleData.currentDayID == dayID && _dailyPuzzleData.currentMonthlyID == monthID)
        {
            return;
        }

        _dailyPuzzleData.currentDayID = dayID;
        _dailyPuzzleData.currentMonthlyID = monthID;
        _dailyPuzzleData.isPass = false;
        _dailyPuzzleData.startCountToday = 0;
        _dailyPuzzleData.isUsedClue = false;
        _dailyPuzzleData.topLevelData = new RecordTopLevelData();
        SaveDataToRecord();
    }

    #endregion
}
