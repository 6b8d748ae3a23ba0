/*
 * Keeps the player's word-game progress: the current and highest reached level IDs, plus state for
 * the top level (saved board string, reward cell IDs, found words, timers and counters). All of it
 * lives in one RecordLevelData that SaveLevelProgress writes as JSON to the "level_data" storage
 * file. InitData must run first; it loads or creates that record, then moves the current level to
 * the top level. LoadLevel picks the normal or daily word database, restores a saved board or
 * takes the designed layout, and runs the load hooks. Clue and shuffle steps snapshot the board,
 * change CurLevelInfo, then compare the snapshot with the new board to fill the caller's animation
 * path lists.
 */
using System.Collections.Generic;
using UnityEngine;
using SelbeRix.Word;
using SelbeRix.Word.DB;
using DG.Tweening;
using System.Threading.Tasks;
using Debugger = SelbeRix.Utils.Debugger;
using WordHelper = SelbeRix.Word.WordHelper;
/// <summary>
/// Many mutators act only while IsTopLevel() holds, so replaying an earlier level leaves the top
/// level's record untouched.
/// </summary>
public class LevelDataMgr : Singleton<LevelDataMgr>
{
    // 记录文件名
    private const string RECORD_FILE_LEVEDATA = "level_data";
    private const string RECORD_KEY_CURRENT_LEVEL_ID = "curLevelID";
    private const string RECORD_KEY_TOP_LEVEL_ID = "topLevelID";
    private const string RECORD_KEY_LEVEL_DATA = "levelData";

    private const string LevelDataFile_Normal = "WordGameData/LevelDataJson";
    private const string LevelDataFile_DailyPuzzle = "WordGameData/LevelDataJson_DailyPuzzle";

    /// <summary>
    /// The board being played, replaced on every LoadLevel call; it is null until the first load.
    /// </summary>
    private SelbeRix.Word.LevelInfo _currentLevelInfo;
    /// <summary>
    /// Records which level data WordDB last loaded, so LoadLevel reloads only when the game mode
    /// switches.
    /// </summary>
    private WordDBContentType _currentWordDBContentType;

    private bool _cheatIsQuickPass;
    private bool _cheatIsQuickHint;
    public bool _cheatIsQuickStuck;
    public bool _cheatIsCheckGrid;

    /// <summary>
    /// The whole persisted record; LoadDataFromRecord replaces this instance with the deserialized
    /// one.
    /// </summary>
    private RecordLevelData _recordLevelData = new RecordLevelData();

    /// <summary>
    /// Refreshed by UpdateOnTopLevelChanged from the top level's pack.
    /// </summary>
    private ColorThemeType _topColorThemeType = ColorThemeType.Purple;

    /// <summary>
    /// The board cells as they were before the last clue or shuffle, compared against the new board
    /// to build move animations.
    /// </summary>
    private List<ContentInfo> _lastStepSnapShoot = new List<ContentInfo>();

    #region read level data
    /// <summary>
    /// The setter neither clamps nor saves; the value reaches storage only on the next
    /// SaveLevelProgress.
    /// </summary>
    public int CurrentLevelID
    {
        get
        {
            return _recordLevelData.curLevel;
        }
        set
        {
            _recordLevelData.curLevel = value;
        }
    }

    /// <summary>
    /// Setting this has side effects: it recomputes the theme, clears the loaded and clue flags,
    /// saves the record and starts a data sync.
    /// </summary>
    public int TopLevelID
    {
        get
        {
            return _recordLevelData.topLevel;
        }
        set
        {
            int count = DictLevelMgr.GetLevelTotalCount();
            // Allows one past the last level, which marks the whole game as passed. With 500
            // levels, setting 502 stores 501 and CheckPassWholeGame then returns true.
            _recordLevelData.topLevel = Mathf.Min(value, count + 1);
            UpdateOnTopLevelChanged();
            SaveLevelProgress();

            // The flag is raised before the sync call, so the sync sees that the top level
            // changed.
            Singleton<EventDataMgr>.Instance.IsTopLevelNeedSynced = true;
            if (GameApp.Instance.syncDataMgr != null)
            {
                GameApp.Instance.syncDataMgr.SyncData();
            }
        }
    }

    /// <summary>
    /// Looked up again on each access, so it follows CurrentLevelID changes without caching.
    /// </summary>
    public DictLevel CurDictLevel
    {
        get
        {
            return DictLevelMgr.GetDictLeveByID(CurrentLevelID);
        }
    }

    public DictPack CurDictPack
    {
        get
        {
            return DictLevelMgr.GetDictPackByLevelID(CurrentLevelID);
        }
    }

    public DictBoard CurDictBoard
    {
        get
        {
            return DictLevelMgr.GetDictBoardByLevelID(CurrentLevelID);
        }
    }

    public DictLevel TopDictLevel
    {
        get
        {
            return DictLevelMgr.GetDictLeveByID(TopLevelID);
        }
    }

    public DictPack TopDictPack
    {
        get
        {
            return DictLevelMgr.GetDictPackByLevelID(TopLevelID);
        }
    }

    public DictBoard TopDictBoard
    {
        get
        {
            return DictLevelMgr.GetDictBoardByLevelID(TopLevelID);
        }
    }

    public ColorThemeType TopColorTheme
    {
        get
        {
            return _topColorThemeType;
        }
        private set
        {
            _topColorThemeType = value;
        }
    }

    public SelbeRix.Word.LevelInfo CurLevelInfo
    {
        get
        {
            return _currentLevelInfo;
        }
    }

    public WordDBContentType CurWordDBContentType
    {
        get
        {
            return _currentWordDBContentType;
        }
    }

    public bool CheatIsQuickPass
    {
        get
        {
            return _cheatIsQuickPass;
        }
        set
        {
            _cheatIsQuickPass = value;
        }
    }

    public bool CheatIsQuickHint
    {
        get
        {
            return _cheatIsQuickHint;
        }
        set
        {
            _cheatIsQuickHint = value;
        }
    }

    public bool CheatIsQuickStuck
    {
        get
        {
            return _cheatIsQuickStuck;
        }
        set
        {
            _cheatIsQuickStuck = value;
        }
    }

    public bool CheatIsCheckGrid
    {
        get
        {
            return _cheatIsCheckGrid;
        }
        set
        {
            _cheatIsCheckGrid = value;
        }
    }

    #endregion

    #region control level logic
    /// <summary>
    /// Past the last level there is no DictLevel, so the theme falls back to Purple.
    /// </summary>
    public void UpdateOnTopLevelChanged(bool isFromRecord = false)
    {
        var topDictLevel = DictLevelMgr.GetDictLeveByID(TopLevelID);
        if (topDictLevel != null)
        {
            var dictPack = DictLevelMgr.GetDictPackByID(topDictLevel.packId);
            TopColorTheme = (ColorThemeType)dictPack.colorTheme;
        }
        else
        {
            TopColorTheme = ColorThemeType.Purple;
        }

        // When restoring from storage, the saved loaded and clue flags are kept. Otherwise a new
        // top level starts as never entered and with no clue used.
        if (!isFromRecord)
        {
            _recordLevelData.isTopLevelLoaded = false;
            _recordLevelData.isTopLevelUsedClue = false;
        }

    }

    /// <summary>
    /// Onboarding analytics fire only when the top level is passed and it is one of levels 1 to 6.
    /// </summary>
    public void PassCurrentLevel()
    {
        if (IsTopLevel())
        {
            //引导数据统计
            switch (CurrentLevelID)
            {
                case 1:
                    Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.passLevel_1);
                    break;
                case 2:
                    Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.passLevel_2);
                    break;
                case 3:
                    Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.passLevel_3);
                    break;
                case 4:
                    Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.passLevel_4);
                    break;
                case 5:
                    Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.passLevel_5);
                    break;
                case 6:
                    Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.passLevel_6);
                    break;
            }
            //引导数据统计
        }


        // The top level only moves forward. With current 3 and top 5, next is 4 and nothing
        // changes; with current 5 and top 5, TopLevelID becomes 6, which saves and syncs.
        // CurrentLevelID is not advanced here.
        var nextLevelID = CurrentLevelID + 1;
        if (nextLevelID > TopLevelID)
        {
            TopLevelID = nextLevelID;
        }
    }

    /// <summary>
    /// Saved at once, so a used clue stays recorded after a restart; CheckShowClueTip reads the
    /// flag.
    /// </summary>
    public void UseClue()
    {
        if (IsTopLevel())
        {
            _recordLevelData.isTopLevelUsedClue = true;
            SaveLevelProgress();
        }
    }

    /// <summary>
    /// Returns 0 while replaying, since rewards exist only on the top level.
    /// </summary>
    public int CurrentLevelRewardLeft()
    {
        if (IsTopLevel())
        {
            return _recordLevelData.topLevelData.rewardContentList.Count;
        }

        return 0;
    }

    public void ClearLevelRewardLeft()
    {
        if (IsTopLevel())
        {
            _recordLevelData.topLevelData.rewardContentList.Clear();
        }
    }

    /// <summary>
    /// IDs that are not in the reward list are ignored. The change is not saved here.
    /// </summary>
    public void CollectLevelRewardByCellIdList(List<int> cellIdList)
    {
        if (IsTopLevel())
        {
            foreach (var cellId in cellIdList)
            {
                if (_recordLevelData.topLevelData.rewardContentList.Contains(cellId))
                {
                    _recordLevelData.topLevelData.rewardContentList.Remove(cellId);
                }
            }
        }
        else
        {
            Debugger.LogDError("reward should not exists");
        }
    }



    /// <summary>
    /// Resets only the per-attempt timer; the timer kept until the pass is reset by
    /// ClearTopLevelDurationBeforePass.
    /// </summary>
    public void ClearTopLevelDuration()
    {
        _recordLevelData.topLevelData.levelDuration = 0;
    }

    /// <summary>
    /// Runs only on the first designed load of a top level, so these values add up across restarts
    /// of the same top level.
    /// </summary>
    public void ClearTopLevelDurationBeforePass()
    {
        _recordLevelData.topLevelData.levelDurationBeforePass = 0;


        _recordLevelData.topLevelData.shuffleCountByAuto = 0;

        _recordLevelData.topLevelData.extraWordCount = 0;
    }

    /// <summary>
    /// Both timers advance together; time spent replaying earlier levels is not counted.
    /// </summary>
    public void AddToTopLevelDuration(float deltaTime)
    {
        if (IsTopLevel())
        {
            _recordLevelData.topLevelData.levelDuration += deltaTime;
            _recordLevelData.topLevelData.levelDurationBeforePass += deltaTime;
        }
    }

    public float GetTopLevelDuration()
    {
        return _recordLevelData.topLevelData.levelDuration;
    }

    public float GetTopLevelDurationBeforePass()
    {
        return _recordLevelData.topLevelData.levelDurationBeforePass;
    }


    public void AddTopLevelShuffleCountByAuto(int count = 1)
    {
        if (IsTopLevel())
        {
            _recordLevelData.topLevelData.shuffleCountByAuto += count;
        }
    }

    public int GetTopLevelShuffleCountByAuto()
    {

        return _recordLevelData.topLevelData.shuffleCountByAuto;
    }


    public void AddTopLevelExtraWordCount(int count = 1)
    {
        if (IsTopLevel())
        {
            _recordLevelData.topLevelData.extraWordCount += count;
        }
    }

    public int GetTopLevelExtraWordCount()
    {
        return _recordLevelData.topLevelData.extraWordCount;
    }
    #endregion

    #region data persistent

    /// <summary>
    /// The record must load before the top level is copied into the current level, so play resumes
    /// at the highest reached level.
    /// </summary>
    public void InitData()
    {
        Debugger.LogD("LevelDataMgr InitData...");
        LoadDataFromRecord();
        CurrentLevelID = TopLevelID;

    }

    private void LoadDataFromRecord()
    {
        // "{}" is the fallback when nothing is stored, and is treated as no saved progress.
        var str = SelbeRix.Utils.DataStorage.GetString(RECORD_FILE_LEVEDATA, "data", "{}");
        if (!str.Equals("{}"))
        {

            _recordLevelData = Utility.JsonToClass<RecordLevelData>(str);

        }
        else
        {
            initRecordData();
        }

        // Passes isFromRecord so only the theme is recomputed and the restored flags survive.
        UpdateOnTopLevelChanged(isFromRecord: true);

    }

    /// <summary>
    /// Also used by ResetLevelProgress. curLevel is set first, so topLevel reads 1 through
    /// CurrentLevelID. Writing the field directly skips the TopLevelID setter's clamp and sync.
    /// </summary>
    private void initRecordData()
    {
        _recordLevelData.curLevel = 1;
        _recordLevelData.topLevel = CurrentLevelID;
        // A new top-level record ("{}" content: no saved board), so the next top-level load uses
        // the designed layout; the loaded/clue flags and the theme follow the new top level.
        _recordLevelData.topLevelData = new RecordTopLevelData();
        UpdateOnTopLevelChanged();
        SaveLevelProgress();
    }

    /// <summary>
    /// True when the current level is below the top level, that is, the player is replaying it.
    /// </summary>
    public bool CheckLevelPassedBefore()
    {
        if (CurrentLevelID < TopLevelID)
        {
            return true;
        }

        return false;

    }

    public bool IsTopLevel()
    {
        return CurrentLevelID == TopLevelID;
    }

    public bool IsTopLevelLoaded()
    {
        return _recordLevelData.isTopLevelLoaded;
    }

    /// <summary>
    /// The tip is hidden only on the top level before a clue has been used there; replays always
    /// show it. The non-short-circuit &amp; still evaluates both operands.
    /// </summary>
    public bool CheckShowClueTip()
    {
        if (GameConst.AlwaysShowClue)
        {
            return true;
        }

        if (IsTopLevel() & !_recordLevelData.isTopLevelUsedClue)
        {
            return false;
        }

        return true;
    }

    public bool CheckRewardCell(int contentID)
    {
        if (IsTopLevel() & _recordLevelData.topLevelData.rewardContentList.Contains(contentID))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the record's own list, so caller changes alter the record; null while replaying.
    /// </summary>
    public List<int> GetLevelRewardContentList()
    {
        if (IsTopLevel())
        {
            return _recordLevelData.topLevelData.rewardContentList;
        }

        return null;

    }
    /// <summary>
    /// True past the last level, or when the next level's pack id is higher. For example, if level
    /// 20 is in pack 2 and level 21 is in pack 3, level 20 is the last of its pack.
    /// </summary>
    public bool CheckLastLevelOfPack()
    {
        var nextLevelId = CurrentLevelID + 1;
        if (nextLevelId > DictLevelMgr.GetLevelTotalCount())
        {
            return true;
        }

        // check
        var nextDictLevel = DictLevelMgr.GetDictLeveByID(nextLevelId);
        if (nextDictLevel.packId > CurDictLevel.packId)
        {
            return true;
        }

        return false;


    }


    /// <summary>
    /// The board counts as stuck when Hint() returns no entries.
    /// </summary>
    public bool CheckGameStuck()
    {
        var hints = Singleton<LevelDataMgr>.Instance.CurLevelInfo.Hint();

        if (hints.Count <= 0)
        {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Reachable because the TopLevelID setter allows total count plus one.
    /// </summary>
    public bool CheckPassWholeGame()
    {
        var totalLevelCount = DictLevelMgr.GetLevelTotalCount();
        return (TopLevelID > totalLevelCount);
    }

    /// <summary>
    /// Only the top level's board is stored, so replays never overwrite it. Pass saveNow false to
    /// defer the write to a later SaveLevelProgress.
    /// </summary>
    public void SaveTopLevelContent(bool saveNow = true)
    {
        if (IsTopLevel())
        {
            _recordLevelData.topLevelData.topLevelContent = _currentLevelInfo.GetDataString();
            if (SelbeRix.Utils.BuildSettings.IsDebug)
            {
                Debugger.LogD("levelContent : " + _recordLevelData.topLevelData.topLevelContent);
            }
            if (saveNow)
            {
                SaveLevelProgress();
            }
        }
    }

    /// <summary>
    /// The whole record is serialized and written on every call.
    /// </summary>
    public void SaveLevelProgress()
    {
        var jsonStr = Utility.classToJson<RecordLevelData>(_recordLevelData);
        SelbeRix.Utils.DataStorage.SetString(RECORD_FILE_LEVEDATA, "data", jsonStr, true);

    }

    /// <summary>
    /// Marks the saved board as empty and clears the clue flag in memory only; nothing is written
    /// to storage.
    /// </summary>
    public void ResetTopLevelData()
    {
        _recordLevelData.topLevelData.topLevelContent = "{}";

        _recordLevelData.isTopLevelUsedClue = false;
    }

    public void ResetLevelProgress()
    {
        initRecordData();
    }

    public LoadLevelResultType LoadLevel(GameMode gameMode, int levelID, LoadLevelType loadType = LoadLevelType.Normal)
    {
        // Stays empty for any mode other than Normal or Daily.
        var contentInRecord = string.Empty;
        if (gameMode == GameMode.Normal)
        {
            if (CurWordDBContentType != WordDBContentType.Normal)
            {
                WordDB.ReLoad(LevelDataFile_Normal);
                _currentWordDBContentType = WordDBContentType.Normal;
            }
            // Normal mode resumes from this manager's record; daily mode resumes from
            // DailyPuzzleMgr's record.
            contentInRecord = _recordLevelData.topLevelData.topLevelContent;
        }
        else if (gameMode == GameMode.Daily)
        {
            if (CurWordDBContentType != WordDBContentType.DailyPuzzle)
            {
                WordDB.ReLoad(LevelDataFile_DailyPuzzle);
                _currentWordDBContentType = WordDBContentType.DailyPuzzle;
            }

            contentInRecord = Singleton<DailyPuzzleMgr>.Instance.DailyPuzzleDataRecord.topLevelData.topLevelContent;
        }
        LoadLevelResultType loadResult = LoadLevelResultType.None;
        // On the saved path, a fresh LevelInfo is fetched and then initialised from the stored
        // content string.
        if (CheckNeedAndCanLoadLevelFromRecord(gameMode, levelID, contentInRecord, loadType))
        {
            _currentLevelInfo = WordDB.GetLevelInfo(levelID);
            _currentLevelInfo.Init(contentInRecord);


            loadResult = LoadLevelResultType.Saved;

            if (gameMode == GameMode.Normal)
            {
                OnLoadSavedLevel();
            }
            else if (gameMode == GameMode.Daily)
            {
                Singleton<DailyPuzzleMgr>.Instance.OnLoadSavedLevel();
            }

        }
        else
        {
            // On the designed path, a missing level is only logged. The result stays None, but the
            // load hooks still run.
            _currentLevelInfo = WordDB.GetLevelInfo(levelID);

            if (_currentLevelInfo != null)
            {
                loadResult = LoadLevelResultType.Designed;
            }
            else
            {
                Debugger.LogDError("_currentlevelInfo is null");
            }


            if (gameMode == GameMode.Normal)
            {
                OnLoadDesignedLevel(loadType);
            }
            else if (gameMode == GameMode.Daily)
            {

                Singleton<DailyPuzzleMgr>.Instance.OnLoadDesignedLevel(loadType);
            }

        }

        // The shared hook runs after either path. Any mode other than Normal goes to
        // DailyPuzzleMgr.
        if (gameMode == GameMode.Normal)
        {
            OnLoadAllLevel();
        }
        else
        {
            Singleton<DailyPuzzleMgr>.Instance.OnLoadAllLevel();
        }

        return loadResult;
    }

    public SelbeRix.Word.LevelInfo GetInitLevelInfoByID(int levelID)
    {
        return WordDB.GetLevelInfo(levelID);
    }

    /// <summary>
    /// Clears the old rewards, then stores the ids of rewardCount cells that Utility.getRandomList
    /// picks from the board. Shuffle passes the count left, so 3 remaining rewards become 3 newly
    /// picked cells.
    /// </summary>
    private void GenerateLevelReward(int rewardCount)
    {
        ClearLevelRewardLeft();

        var rewardInfoList = Utility.getRandomList(_currentLevelInfo.Maps, rewardCount);
        foreach (var rewardInfo in rewardInfoList)
        {
            _recordLevelData.topLevelData.rewardContentList.Add(rewardInfo.id);
        }
    }

    #endregion

    #region on load level

    /// <summary>
    /// Extra words stay blocked on level 1 and while replaying.
    /// </summary>
    private void OnLoadAllLevel()
    {
        //解锁引导
        if (CurrentLevelID != 1 && IsTopLevel())
        {
            Singleton<ExtraWordMgr>.Instance.IsExtraWordBlock = false;
        }
        else
        {
            Singleton<ExtraWordMgr>.Instance.IsExtraWordBlock = true;
        }

        //解锁引导

        if (IsTopLevel() && !_recordLevelData.isTopLevelLoaded)
        {

            _recordLevelData.isTopLevelLoaded = true;

            //引导数据统计
            switch (CurrentLevelID)
            {
                case 1:
                    Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.enterLevel_1);
                    break;
                case 2:
                    Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.enterLevel_2);
                    break;
                case 3:
                    Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.enterLevel_3);
                    break;
                case 4:
                    Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.enterLevel_4);
                    break;
                case 5:
                    Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.enterLevel_5);
                    break;
                case 6:
                    Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.enterLevel_6);
                    break;
            }
            //引导数据统计
        }
    }

    private void OnLoadSavedLevel()
    {
    }

    /// <summary>
    /// Runs before OnLoadAllLevel, so IsTopLevelLoaded is still false on the first entry to a new
    /// top level.
    /// </summary>
    private void OnLoadDesignedLevel(LoadLevelType loadType)
    {
        ClearLevelFoundWord();

        // Rewards are regenerated only for a Normal load of the top level; other load types keep
        // the existing reward list.
        if (IsTopLevel() && loadType == LoadLevelType.Normal)
        {
            GenerateLevelReward(CurDictLevel.reward);
        }

        if (IsTopLevel())
        {
            // The per-attempt timer restarts on every designed load of the top level.
            ClearTopLevelDuration();
            if (!IsTopLevelLoaded())
            {
                ClearTopLevelDurationBeforePass();
            }


        }
    }

    /// <summary>
    /// Restores the saved board only when both checks pass. "Need" applies in Normal mode on the
    /// top level with a Normal load type, unless it is a forced teaching level; in Daily mode any
    /// Normal load qualifies. "Can" needs saved content that is not empty and belongs to
    /// curLevelID. For example, content saved for level 12 is not used when loading level 13.
    /// </summary>
    public bool CheckNeedAndCanLoadLevelFromRecord(GameMode gameMode, int curLevelID, string levelContentInRecord, LoadLevelType loadType)
    {
        bool needLoadFromRecord = false;
        if (gameMode == GameMode.Normal)
        {
            if (!DictGameConstMgr.CheckForceTeachLevel(curLevelID) && loadType == LoadLevelType.Normal && curLevelID == TopLevelID)
            {
                needLoadFromRecord = true;
            }
        }
        else if (gameMode == GameMode.Daily)
        {
            // Daily puzzles resume from their record when it matches, unless restarted.
            needLoadFromRecord = loadType == LoadLevelType.Normal;
        }


        bool canLoadFromRecord = false;


        int loadLevelContentIdInRecord = WordHelp.GetLeveIDByContent(levelContentInRecord);

        bool isLevelContentEmpty = WordHelp.CheckLevelContentEmpty(levelContentInRecord);

        if (curLevelID == loadLevelContentIdInRecord && !isLevelContentEmpty)
        {
            canLoadFromRecord = true;
        }


        return needLoadFromRecord && canLoadFromRecord;
    }
    #endregion

    #region found word

    /// <summary>
    /// Returns '-' when no cell sits at the coordinate.
    /// </summary>
    public char GetCharValueByCoordinate(Vec2 coordinate)
    {
        var contentInfo = GetContentInfoInfoByVec2(coordinate);
        if (contentInfo != null)
        {
            return WordHelp.GetCharByUnitId(contentInfo.UnitId);
        }

        return '-';
    }

    public char GetCharValueByCellId(int cellID)
    {
        var contentInfo = GetContentInfoByID(cellID);
        if (contentInfo != null)
        {
            return WordHelper.GetCharByUnitId(contentInfo.UnitId);
        }

        return '-';
    }

    /// <summary>
    /// Linear scan of the board; returns the first cell with a matching id, or null.
    /// </summary>
    public ContentInfo GetContentInfoByID(int cellID)
    {
        foreach (var contenttInfo in CurLevelInfo.Maps)
        {
            if (contenttInfo.id == cellID)
            {
                return contenttInfo;
            }
        }
        return null;
    }

    public ContentInfo GetContentInfoInfoByVec2(Vec2 coordinate)
    {
        foreach (var contenttInfo in CurLevelInfo.Maps)
        {
            if ((contenttInfo.X == coordinate.x) && (contenttInfo.Y == coordinate.y))
            {
                return contenttInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new TileInfo that holds only the coordinates of the matched cell.
    /// </summary>
    public TileInfo GetContentInfoByVec2(Vec2 coordinate)
    {
        foreach (var contenttInfo in CurLevelInfo.Maps)
        {
            if ((contenttInfo.X == coordinate.x) && (contenttInfo.Y == coordinate.y))
            {
                return new TileInfo() { X = contenttInfo.X, Y = contenttInfo.Y };
            }
        }
        return null;
    }


    /// <summary>
    /// Duplicate words are not added again, and count is read after the add. On level 1 the first
    /// word logs correctAnswerInLevel1_1 and the second logs the next enum value. On level 2 only
    /// the first word is logged.
    /// </summary>
    public void FoundCorrectNewWord(string newWord)
    {
        if (IsTopLevel())
        {
            if (!_recordLevelData.topLevelData.foundWordList.Contains(newWord))
            {
                _recordLevelData.topLevelData.foundWordList.Add(newWord);
            }

            var count = _recordLevelData.topLevelData.foundWordList.Count;

            //引导
            switch (CurrentLevelID)
            {
                case 1:
                    if (count <= 2)
                    {
                        NewbieStep key = NewbieStep.correctAnswerInLevel1_1 + count - 1;
                        Singleton<GTADataMgr>.Instance.OnNewbieProgress(key);
                    }
                    break;
                case 2:
                    if (count == 1)
                    {
                        Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.correctAnswerInLevel2_1);
                    }
                    break;

            }
            //引导
        }
    }

    /// <summary>
    /// The record's own list on the top level; a new empty list otherwise.
    /// </summary>
    public List<string> GetAllFoundWord()
    {

        if (IsTopLevel())
        {
            return _recordLevelData.topLevelData.foundWordList;
        }

        return new List<string>();
    }

    public void ClearLevelFoundWord()
    {
        if (IsTopLevel())
        {
            _recordLevelData.topLevelData.foundWordList.Clear();
        }
    }
    #endregion

    #region use clue
    /// <summary>
    /// The snapshot must come before the clue changes the board, or the comparison would find no
    /// moves.
    /// </summary>
    public void UseKey(TileInfo[] keys, List<Vec2Path> verticalList, List<Vec2Path> horizonList)
    {
        _makeSnapShoot();
        CurLevelInfo.UseKey(keys);
        _fillAnimationData(verticalList, horizonList);
    }


    /// <summary>
    /// The snapshot is taken before the background shuffle. The caller's lists are filled only
    /// after the await, so read them once the task has finished.
    /// </summary>
    public async Task Shuffle(List<Vec2Path> movePathList, List<int> addCellIdList, List<int> removeCellIdList)
    {
        _makeSnapShoot();

        GameApp.Instance.ShowTimeStamp("shuffle begin");

        await UseShuffleAsync();

        GameApp.Instance.ShowTimeStamp("shuffle end");

        _fillAnimationDataByShuffle(movePathList, addCellIdList, removeCellIdList);

        MessageEventMgr.Instance.SendNotification("msg_onAfterShuffle", null);

        GameApp.Instance.ShowTimeStamp("shuffle after give value to three array");

        // The reward count is read before GenerateLevelReward clears the list, so the same number
        // of rewards moves to newly picked cells.
        if (IsTopLevel())
        {
            GenerateLevelReward(CurrentLevelRewardLeft());
        }


        GameApp.Instance.ShowTimeStamp("shuffle end");


    }



    public async Task UseShuffleAsync()
    {
        // Runs the shuffle on a thread-pool thread, which then reads and changes CurLevelInfo.
        await Task.Run(ShuffleCurrentLevel);
    }

    /// <summary>
    ///  多线程计算超级提示的解。
    /// </summary>
    /// <param name="hintList"></param>
    /// <returns></returns>
    public async Task GetSuperHint(List<ContentInfo[]> hintList)
    {
        // The result replaces the contents of the caller's list; when hintList is null, the result
        // is computed and discarded.
        await Task.Run(() =>
        {
            var result = CurLevelInfo.SuperHint();
            if (hintList != null)
            {
                hintList.Clear();
                hintList.AddRange(result);
            }
        });
    }

    /// <summary>
    /// Copies five fields of each cell into new objects, so later changes to the board's cells do
    /// not reach the snapshot.
    /// </summary>
    private void _makeSnapShoot()
    {
        _lastStepSnapShoot.Clear();
        foreach (var contentInfo in CurLevelInfo.Maps)
        {
            var snapInfo = new ContentInfo()
            {
                id = contentInfo.id,
                TypeId = contentInfo.TypeId,
                X = contentInfo.X,
                Y = contentInfo.Y,
                UnitId = contentInfo.UnitId,
            };
            _lastStepSnapShoot.Add(snapInfo);
        }
    }

    /// <summary>
    /// Compares each current cell with its snapshot by id; unmoved cells add no path.
    /// </summary>
    private void _fillAnimationData(List<Vec2Path> verticalList, List<Vec2Path> horizonList)
    {
        foreach (var cellNow in CurLevelInfo.Maps)
        {
            var cellLastStep = _lastStepSnapShoot.Find(obj => obj.id == cellNow.id);
            if (cellLastStep != null)
            {
                // A cell that moves on both axes gets a vertical leg to (old X, new Y) and then a
                // horizontal leg. For (2,5) to (4,1), the legs are (2,5) to (2,1) and (2,1) to
                // (4,1).
                if ((cellLastStep.Y != cellNow.Y) && (cellLastStep.X != cellNow.X))
                {
                    //先剧中 再剧横  否则需要拆成2段
                    //1 剧中

                    Vec2 p1 = new Vec2(cellLastStep.X, cellLastStep.Y);
                    Vec2 p2 = new Vec2(cellLastStep.X, cellNow.Y);
                    Vec2Path temp_P12 = new Vec2Path(p1, p2);
                    temp_P12.moveCellID = cellNow.id;
                    verticalList.Add(temp_P12);

                    //2 剧横
                    p1 = new Vec2(cellLastStep.X, cellNow.Y);
                    p2 = new Vec2(cellNow.X, cellNow.Y);
                    temp_P12 = new Vec2Path(p1, p2);
                    temp_P12.moveCellID = cellNow.id;
                    horizonList.Add(temp_P12);
                }
                else if (cellLastStep.Y != cellNow.Y)
                {
                    //剧中
                    Vec2 p1 = new Vec2(cellLastStep.X, cellLastStep.Y);
                    Vec2 p2 = new Vec2(cellNow.X, cellNow.Y);
                    Vec2Path temp_P12 = new Vec2Path(p1, p2);
                    temp_P12.moveCellID = cellNow.id;
                    verticalList.Add(temp_P12);
                }
                else if (cellLastStep.X != cellNow.X)
                {
                    //剧横
                    Vec2 p1 = new Vec2(cellLastStep.X, cellLastStep.Y);
                    Vec2 p2 = new Vec2(cellNow.X, cellNow.Y);
                    Vec2Path temp_P12 = new Vec2Path(p1, p2);
                    temp_P12.moveCellID = cellNow.id;
                    horizonList.Add(temp_P12);
                }
            }
            else
            {
                Debugger.LogDError("cellLastStep is not exist");
            }
        }


    }


    /// <summary>
    /// Every cell that survives the shuffle gets a move path, even when it did not move. Ids new to
    /// the board go to addCellIdList, and snapshot ids missing from the board go to
    /// removeCellIdList.
    /// </summary>
    private void _fillAnimationDataByShuffle(List<Vec2Path> movePathList, List<int> addCellIdList, List<int> removeCellIdList)
    {
        var debugAddStr = string.Empty;
        var debugRemoveStr = string.Empty;
        var debugMoveStr = string.Empty;
        var debugLastSnapStr = string.Empty;

        foreach (var snapInfo in _lastStepSnapShoot)
        {
            debugLastSnapStr += "(" + snapInfo.id + "," + WordHelper.GetCharByUnitId(snapInfo.UnitId) + "); ";
        }

        foreach (var cellNow in CurLevelInfo.Maps)
        {
            var cellLastStep = _lastStepSnapShoot.Find(obj => obj.id == cellNow.id);
            if (cellLastStep != null)
            {
                //剧中
                Vec2 p1 = new Vec2(cellLastStep.X, cellLastStep.Y);
                Vec2 p2 = new Vec2(cellNow.X, cellNow.Y);
                Vec2Path temp_P12 = new Vec2Path(p1, p2);
                temp_P12.moveCellID = cellNow.id;
                movePathList.Add(temp_P12);
                debugMoveStr += "(" + cellNow.id + "," + WordHelper.GetCharByUnitId(cellNow.UnitId) + "); ";
            }
            else
            {
                addCellIdList.Add(cellNow.id);
                debugAddStr += "(" + cellNow.id + "," + WordHelper.GetCharByUnitId(cellNow.UnitId) + "); ";
                Debugger.LogD("cellLastStep is not exist" + cellNow.id);
            }
        }

        // A second pass over the snapshot finds cells that the shuffle removed.
        foreach (var cellLast in _lastStepSnapShoot)
        {
            var cellNow = CurLevelInfo.Maps.Find(obj => obj.id == cellLast.id);
            if (cellNow == null)
            {
                removeCellIdList.Add(cellLast.id);
                debugRemoveStr += "(" + cellLast.id + "," + WordHelper.GetCharByUnitId(cellLast.UnitId) + "); ";
                Debugger.LogD("cellLastStep is unnecessary " + cellLast.id);

            }
        }

        Debugger.LogD("----shuffle three array--------");
        Debugger.LogD("lastSnap array: " + debugLastSnapStr);
        Debugger.LogD("remove array:   " + debugRemoveStr);
        Debugger.LogD("add array:      " + debugAddStr);
        Debugger.LogD("move array:     " + debugMoveStr);
        Debugger.LogD("------------");
    }

    private void ShuffleCurrentLevel()
    {
        // Called from UseShuffleAsync on a background thread.
        CurLevelInfo.Shuffle(0f, 1f, 2);
    }




    #endregion
}
