/*
 * Collects per-level gameplay counters and turns game events into analytics reports. Most handlers
 * build a Dictionary keyed by ParamKey from values in ItemDataMgr, EventDataMgr, LevelDataMgr or
 * the arguments. They pass it with one of the event ID constants to
 * GameApp.Instance.gtaService.LogEvent inside a try that only logs failures, while the level
 * begin, end, stuck and shuffle handlers forward to GTAForWord instead. OnLevelBegin zeroes the
 * counters and starts the clock, TimeTick adds frame time while a level runs, the item and stuck
 * handlers bump counters, and OnLevelEnd reports them and stops the clock without clearing them.
 * The attribution methods at the end reach GameAnalytics.TrackService only when
 * GameConst.GTA_GuiYin is set.
 */
using SelbeRix.Analytics;
using SelbeRix.Analytics.GTA;
using SelbeRix.Common;
using SelbeRix.IAPWrapper;
using SelbeRix.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GTADataMgr : Singleton<GTADataMgr> {

    #region EventID
    /// <summary>
    /// Event names sent to gtaService.LogEvent. In this file EventID_LevelBegin and
    /// EventID_LevelEnd are used only by the two obsolete methods; the current level begin and end
    /// go through GTAForWord.
    /// </summary>
    public const string EventID_LevelBegin                  = "level_begin";
    public const string EventID_LevelEnd                    = "level_end";
    public const string EventID_UseItem                     = "item_use";
    public const string EventID_GotItem                     = "item_got";
    public const string EventID_FinishTeach                 = "guide_finish";
    public const string EventID_TopLevelTotalTime           = "toplevel_totaltime";
    public const string EventID_NewbieProgress              = "newbie_progress";
    public const string EventID_LevelIndieData              = "level_indiedata";
    public const string EventID_SwitchGameSound             = "game_sound";
    public const string EventID_MiniGameBegin               = "minigame_begin";
    public const string EventID_MiniGameEnd                 = "minigame_end";
    public const string EventID_MiniGameQuit                = "minigame_quit";
    public const string EventID_MiniGameNewbie              = "minigame_newbie";
    public const string EventID_DailyPuzzle_LevelBegin      = "level_begin_dp";
    public const string EventID_DailyPuzzle_LevelEnd        = "level_end_dp";

    #region 统计项

    /// <summary>
    /// Time accumulated by TimeTick while _isLevelStart is true, in the units TimeTick receives;
    /// OnLevelBegin sets it back to zero and the OnLevelEnd overload for LevelEndType reads it for
    /// non-top levels.
    /// </summary>
    private float _levelDurationTime;
    /// <summary>
    /// Gate for TimeTick: set by OnLevelBegin, cleared by either OnLevelEnd overload.
    /// </summary>
    private bool _isLevelStart;

    /// <summary>
    /// Per-level item-use tallies, raised by one per OnUseItem call whatever its count argument is,
    /// and formatted by _getUsedItemInfo.
    /// </summary>
    private int _hintCount;
    private int _clueCountByCoin;
    private int _clueCountByAds;
    private int _shuffleCountByCoin;
    private int _shuffleCountByAds;
    /// <summary>
    /// Counts only shuffles after passing a level (see OnLevelShuffle). OnLevelBegin resets it with
    /// the other per-level counters.
    /// </summary>
    private int _shuffleCountByAuto;    // 和服务器商讨，记内部Shuffle的次数

    /// <summary>
    /// Per-level tallies exposed through the public properties below; _gameStuckCount is also
    /// raised by OnLevelStuck, and all of them are zeroed by OnLevelBegin.
    /// </summary>
    private int _gameStuckCount;
    private int _extraWordCount;
    private int _cellRewardCount;
    private int _comboCount;
    private int _comboMaxLength;

    #endregion

    #endregion

    #region 属性
    /// <summary>
    /// Plain read-write access so other code can raise these tallies during a level; a value
    /// written here survives until the next OnLevelBegin resets it.
    /// </summary>
    public int GameStuckCount
    {
        get{
            return _gameStuckCount;
        }
        set{
            _gameStuckCount = value;
        }
    }

    public int ExtraWordCount
    {
        get{
            return _extraWordCount;
        }
        set{
            _extraWordCount = value;
        }
    }

    public int CellRewardCount
    {
        get{
            return _cellRewardCount;
        }
        set{
            _cellRewardCount = value;
        }
    }

    public int ComboCount
    {
        get{
            return _comboCount;
        }
        set{
            _comboCount = value;
        }
    }

    public int ComboMaxLength
    {
        get{
            return _comboMaxLength;
        }
        set{
            _comboMaxLength = value;
        }
    }
    #endregion

    #region --- 关卡事件 ---
    /// <summary>
    /// With error set to true in ObsoleteAttribute, any call to this method fails to compile. It
    /// resets the same fields as OnLevelBegin and sends the load type through the service directly.
    /// </summary>
    [ObsoleteAttribute("已弃用，请使用OnLevelBegin", true)]
    public void OnLevelLoad(LoadLevelResultType loadResultType) {
        _levelDurationTime = 0;
        _isLevelStart = true;
        _hintCount = 0;
        _clueCountByCoin = 0;
        _clueCountByAds = 0;
        _shuffleCountByCoin = 0;
        _shuffleCountByAds  = 0;
        _shuffleCountByAuto = 0;
        _gameStuckCount = 0;
        _extraWordCount = 0;
        _cellRewardCount = 0;
        _comboCount = 0;
        _comboMaxLength = 0;

        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();

        para.Add(ParamKey.param_1, ((int)loadResultType).ToString());                              // 加载类型
        para.Add(ParamKey.param_2, ItemDataMgr.Instance.Coin.ToString());                          // 拥有金币
        para.Add(ParamKey.param_7, EventDataMgr.Instance.Language.ToString());                     // 语言
        para.Add(ParamKey.param_8, LevelDataMgr.Instance.IsTopLevel() ? "0" : "1");   // top_level:"0", others:"1"

        try {
            Debugger.LogDWarning("Game Gta Data upload OnLevelLoad");
            GameApp.Instance.gtaService.LogEvent(EventID_LevelBegin, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    }

    /// <summary>
    /// Also obsolete as a compile error; it reports the per-level tallies but leaves them in place.
    /// </summary>
    [ObsoleteAttribute("已弃用，请使用另一个OnLevelEnd重载方法", true)]
    public void OnLevelEnd(EndLevelType endType) {
        _isLevelStart = false;

        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();

        para.Add(ParamKey.param_1, ((int)endType).ToString());                                      // 结束类型
        para.Add(ParamKey.param_2, ItemDataMgr.Instance.Coin.ToString());                           // 拥有金币
        para.Add(ParamKey.param_3, _levelDurationTime.ToString());                                  // 游戏时长
        para.Add(ParamKey.param_4, _getUsedItemInfo());                                             // 物品消耗(本局总次数)，用分号和逗号分隔
                                                                                                       // param_6 extraWord 额外单词消除 ；cellReward 珍珠格奖励 ； combo 消除		
        para.Add(ParamKey.param_5, _gameStuckCount.ToString());                                       // gameStuck 游戏停滞次数
        // Example: with 3 extra words, 1 cell reward, 2 combos and a longest combo of 4, this
        // yields "extraWord,3;cellReward,1;combo,2;comboMaxLength,4;".
        para.Add(ParamKey.param_6, _getExtrWordAndCellRewardAndComboInfo());
        para.Add(ParamKey.param_7, EventDataMgr.Instance.Language.ToString());                      // 语言
        para.Add(ParamKey.param_8, LevelDataMgr.Instance.IsTopLevel() ? "0" : "1");     // top_level:"0", others:"1"
        try{
            Debugger.LogDWarning("Game Gta Data upload OnLevelEnd");
            GameApp.Instance.gtaService.LogEvent(EventID_LevelEnd, para);
        }catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }        
    }

    #endregion

    #region ---------------- OnUseItem -------------------------------------------

    /// <summary>
    /// Updates the per-level tallies and the discount tally first, then sends item_use. The event
    /// itself carries no quantity; count only feeds EventDataMgr.Instance.UseItemTimesWhenDiscount.
    /// </summary>
    public void OnUseItem(ItemType itemType, int count, ItemSourceType sourceType, bool isGameStuck = false) {
        bool isDiscount = false;
        switch (itemType) {
            case ItemType.hint:
                // A hint is counted whatever its source.
                _hintCount++;
                // While a hint discount is active, the discount tally grows by count rather than
                // by one, e.g. count 2 adds 2, and the event is marked with param_6 "1".
                if (ItemDataMgr.Instance.IsDiscountAvailableForHint()) {
                    EventDataMgr.Instance.UseItemTimesWhenDiscount += count;
                    isDiscount = true;
                }
                break;
            case ItemType.shuffle:
                // Only the reward-video and coin sources have their own tallies; any other source
                // adds to neither.
                if (sourceType == ItemSourceType.FromRewardVideo) {
                    _shuffleCountByAds++;
                }
                else if (sourceType == ItemSourceType.FromSpendingCoin) {
                    _shuffleCountByCoin++;
                }
                else {
                    Debugger.LogD("from teach shuffle count");
                }

                if (ItemDataMgr.Instance.IsDiscountAvailableForShuffle()) {
                    EventDataMgr.Instance.UseItemTimesWhenDiscount += count;
                    isDiscount = true;
                }
                break;
            // Unlike shuffle, a clue from any other source is neither counted nor logged, yet the
            // event is still sent.
            case ItemType.clue:
                if (sourceType == ItemSourceType.FromRewardVideo) {
                    _clueCountByAds++;
                }
                else if (sourceType == ItemSourceType.FromSpendingCoin) {
                    _clueCountByCoin++;
                }

                if (ItemDataMgr.Instance.IsDiscountAvailableForClue()) {
                    EventDataMgr.Instance.UseItemTimesWhenDiscount += count;
                    isDiscount = true;
                }
                break;
        }
        
        // Keys param_1 to param_3 and param_5 to param_8 are filled; param_4 is left out of this
        // event.
        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();

        para.Add(ParamKey.param_1, ((int)sourceType).ToString());                                   // 使用渠道(看广告、购买、其他...)
        para.Add(ParamKey.param_2, ItemDataMgr.Instance.Coin.ToString());                           // 拥有金币
        para.Add(ParamKey.param_3, ((int)itemType).ToString());                                     // 道具类型

        para.Add(ParamKey.param_5, isGameStuck ? "1" : "0");                                        // innerTag 0: 玩家主动使用， 1：对局僵死被动使用
        para.Add(ParamKey.param_6, isDiscount ? "1" : "0"); // CURRENTSALES
        para.Add(ParamKey.param_7, EventDataMgr.Instance.Language.ToString());             // 语言
        para.Add(ParamKey.param_8, LevelDataMgr.Instance.IsTopLevel() ? "0" : "1"); // top_level:"0", others:"1"
        try {
            Debugger.LogDWarning("Game Gta Data upload OnUseItem");
            GameApp.Instance.gtaService.LogEvent(EventID_UseItem, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }        
    }

    #endregion

    #region ---------------- OnGotItem -------------------------------------------

    /// <summary>
    /// Reports an item gain with its quantity; it changes no per-level tally.
    /// </summary>
    public void OnGotItem(ItemType itemType, int count, ItemSourceType sourceType, MiniGameID miniGameID = MiniGameID.None) {
        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();

        para.Add(ParamKey.param_1, ((int)sourceType).ToString());                                   // 获得渠道(看广告、购买、其他...)
        para.Add(ParamKey.param_2, ItemDataMgr.Instance.Coin.ToString());                           // 拥有金币
        para.Add(ParamKey.param_3, ((int)itemType).ToString());                                     // 道具类型
        para.Add(ParamKey.param_4, count.ToString());                                               // 获取数量

        // 增加字段param_5：用于记录道具来自于哪款小游戏
        if (sourceType == ItemSourceType.FromMiniGame) {
            para.Add(ParamKey.param_5, ((int)miniGameID).ToString());
        }

        para.Add(ParamKey.param_7, EventDataMgr.Instance.Language.ToString());             // 语言
        para.Add(ParamKey.param_8, LevelDataMgr.Instance.IsTopLevel() ? "0" : "1"); // top_level:"0", others:"1"
        try {
            Debugger.LogDWarning("Game Gta Data upload OnGotItem");
            GameApp.Instance.gtaService.LogEvent(EventID_GotItem, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    }


    #endregion

    #region ---------------- OnTopLevelJoin -------------------------------------------

    /// <summary>
    /// The duration comes from the caller, not from _levelDurationTime, and this event carries
    /// neither level tallies nor the top-level flag.
    /// </summary>
    public void OnPassOrRestartTopLevel(EndLevelType endType, float durationTime) {
        Debug.Log("OnPassOrRestartTopLevel endType" + endType.ToString() + " time: " + durationTime);

        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();
        para.Add(ParamKey.param_1, ((int)endType).ToString());                                     // 结束类型
        para.Add(ParamKey.param_2, ItemDataMgr.Instance.Coin.ToString());                           // 拥有金币
        para.Add(ParamKey.param_3, durationTime.ToString());                                        // 时长
        para.Add(ParamKey.param_7, EventDataMgr.Instance.Language.ToString());                      // 语言
        try {
            Debugger.LogDWarning("Game Gta Data upload OnPassOrRestartTopLevel");
            GameApp.Instance.gtaService.LogEvent(EventID_TopLevelTotalTime, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    }

    #endregion

    #region ---------------- OnFinished Teach -------------------------------------------

    /// <summary>
    /// Sends only the step number, as the integer value of the enum.
    /// </summary>
    public void OnFinishedTeach(TeachStepID step) {
        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();
        para.Add(ParamKey.param_1, ((int)step).ToString());                                         // 完成引导的第几步

        try {
            Debugger.LogDWarning("Game Gta Data upload OnFinishedTeach");
            GameApp.Instance.gtaService.LogEvent(EventID_FinishTeach, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    }

    #endregion

    #region --------------- OnNewbieProgress ------------------------

    /// <summary>
    /// Sends the step's integer value together with the current coin balance.
    /// </summary>
    public void OnNewbieProgress(NewbieStep newbieStep) {
        Debug.Log("OnNewbieProgress " + newbieStep.ToString());
        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();
        para.Add(ParamKey.param_1, ((int)newbieStep).ToString());
        para.Add(ParamKey.param_2, ItemDataMgr.Instance.Coin.ToString()); // 拥有金币
        try {
            Debugger.LogDWarning("Game Gta Data upload OnNewbieProgress");
            GameApp.Instance.gtaService.LogEvent(EventID_NewbieProgress, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    } 

    #endregion

    #region --------------- CollectLevelInDieData ------------------------

    /// <summary>
    /// Sends the auto-shuffle count and extra-word count for the current level; the LevelEndType
    /// overload of OnLevelEnd calls it before building its own report.
    /// </summary>
    public void CollectLevelInDieData() {
        Debug.Log("CollectLevelInDieData ");
        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();

        int autoShuffleCount = _shuffleCountByAuto;
        int extraWordCount = _extraWordCount;

        // On the top level the per-level fields are replaced by LevelDataMgr's totals. For
        // example, a local auto-shuffle count of 1 is reported as 5 if
        // GetTopLevelShuffleCountByAuto returns 5.
        if (LevelDataMgr.Instance.IsTopLevel()) {

            autoShuffleCount = LevelDataMgr.Instance.GetTopLevelShuffleCountByAuto();
            extraWordCount =  LevelDataMgr.Instance.GetTopLevelExtraWordCount();
        }

        para.Add(ParamKey.param_1, autoShuffleCount.ToString());
        para.Add(ParamKey.param_2, extraWordCount.ToString());

        para.Add(ParamKey.param_8, LevelDataMgr.Instance.IsTopLevel() ? "0" : "1");
        try {
            Debugger.LogDWarning("Game Gta Data upload CollectLevelInDieData");
            GameApp.Instance.gtaService.LogEvent(EventID_LevelIndieData, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    }

    #endregion

    /// <summary>
    /// Both flags are sent as "1" for true and "0" for false.
    /// </summary>
    public void OnSwitchGameSound(bool isGameBgm, bool isOn) {
        Debug.Log("OnSwitchGameSound");
        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();
        para.Add(ParamKey.param_1, isGameBgm ? "1" : "0");
        para.Add(ParamKey.param_2, isOn ? "1" : "0");
        try {
            Debugger.LogDWarning("Game Gta Data upload OnSwitchGameSound");
            GameApp.Instance.gtaService.LogEvent(EventID_SwitchGameSound, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    }

    #region ---------------- put it to service -------------------------------------------

    /** 
     * 游戏僵死新接口
     */
    public void OnLevelStuck() {
        // Goes through the property, so the increment lands in _gameStuckCount before GTAForWord
        // logs the stuck event.
        GameStuckCount++;
        GTAForWord.LogLevelStuck();
    }

    /// 关卡洗牌，通关后洗牌计入自动洗牌次数
    public void OnLevelShuffle(LevelShuffleType levelShuffleType) {
        // Only a shuffle of type AfterPassLevel raises the auto count; every type is still passed
        // to GTAForWord.
        if (levelShuffleType == LevelShuffleType.AfterPassLevel) {
            _shuffleCountByAuto++;
        }

        GTAForWord.LogLevelShuffle(levelShuffleType);
    }

    /**
     * 关卡开始（包括从解锁关卡和进入未通关关卡，开始和重玩）
     */
    public void OnLevelBegin(int levelId, LevelBeginType type, string coinCount) {
        // Resets the per-level counters.
        _levelDurationTime = 0;
        _isLevelStart = true;
        _hintCount = 0;
        _clueCountByCoin = 0;
        _clueCountByAds = 0;
        _shuffleCountByCoin = 0;
        _shuffleCountByAds = 0;
        _shuffleCountByAuto = 0;
        _gameStuckCount = 0;
        _extraWordCount = 0;
        _cellRewardCount = 0;
        _comboCount = 0;
        _comboMaxLength = 0;

        // The begin event is sent only in Normal mode, while the counters reset in every mode.
        if (GameApp.Mode == GameMode.Normal) {
            GTAForWord.LogLevelBegin(levelId, type, coinCount);
        }
    }

    /**
     * 关卡结束（包括胜利、失败、放弃）
     */
    public void OnLevelEnd(LevelEndType type) {
        // 发送GLA数据
        CollectLevelInDieData();

        // 获取参数
        #region 参数汇总

        string coinCount = ItemDataMgr.Instance.Coin.ToString();
        // Three comma-separated values: the total duration, the effective play time and a fixed
        // zero.
        string timeInfo = string.Empty;

        /// 统计中的时间段分三段：
        ///  (1)标识1为关卡开始至关卡结束的时长
        ///  (2)标识2为游戏有效时长    
        ///  (3)标识3为空，填写0.00

        if (LevelDataMgr.Instance.IsTopLevel()) {
            // On the top level both times come from LevelDataMgr, which TimeTick feeds in Normal
            // mode, so they can span more than this one session of the level.
            timeInfo = string.Format("{0},{1},{2}", LevelDataMgr.Instance.GetTopLevelDuration(), LevelDataMgr.Instance.GetTopLevelDurationBeforePass(), 0.00f);
        }
        else {
            // Elsewhere the same local time fills both slots. For example, 12.5 gives
            // "12.5,12.5,0", because the float 0.00f formats as "0".
            timeInfo = string.Format("{0},{1},{2}", _levelDurationTime.ToString(), _levelDurationTime.ToString(), 0.00f);
        }

        #endregion

        // Stops TimeTick from adding more time; the tallies keep their values until the next
        // OnLevelBegin.
        _isLevelStart = false;
        // There is no mode check here, unlike the begin event in OnLevelBegin.
        GTAForWord.LogLevelEnd(type, coinCount, timeInfo);
    }

    /**
     * 帧刷新接口
     */
    public void TimeTick(float tickTime) {

        // A tick of 1 or more is dropped whole rather than clamped: 0.02 adds 0.02, but 3.5 adds
        // nothing to any of the totals.
        if (tickTime >= 1) {
            return; // 防止切换后台很久后再前台造成关卡统计时间过长
        }

        // Time counts only between OnLevelBegin and OnLevelEnd.
        if (_isLevelStart) {
            _levelDurationTime += tickTime;

            if (GameApp.Mode == GameMode.Normal) {
                // The extra total goes to LevelDataMgr in Normal mode and to DailyPuzzleMgr in Daily
                // mode; in any other mode only _levelDurationTime grows.
                LevelDataMgr.Instance.AddToTopLevelDuration(tickTime);
            }
            else if (GameApp.Mode == GameMode.Daily) {
                DailyPuzzleMgr.Instance.AddToTopLevelDuration(tickTime);
            }

        }
    }

    /// <summary>
    /// Example: 2 hints and 1 clue from ads gives
    /// "hint,2;clueByCoin,0;clueByAds,1;shuffleByCoin,0;shuffleByAds,0;", with a trailing
    /// semicolon. The auto-shuffle count is not part of it; it goes out in level_indiedata.
    /// </summary>
    private string _getUsedItemInfo() {
        string info = string.Empty;
        info += "hint," + _hintCount + ";";
        info += "clueByCoin," + _clueCountByCoin + ";";
        info += "clueByAds," + _clueCountByAds + ";";
        info += "shuffleByCoin," + _shuffleCountByCoin + ";";
        info += "shuffleByAds," + _shuffleCountByAds + ";";
        return info;
    }

    private string _getExtrWordAndCellRewardAndComboInfo() {
        string info = string.Empty;
        info += "extraWord," + _extraWordCount + ";";
        info += "cellReward," + _cellRewardCount + ";";
        info += "combo," + _comboCount + ";";
        info += "comboMaxLength," + _comboMaxLength + ";";
        return info;
    }

    /// <summary>
    /// 当前游戏中 互联反应打出的蝴蝶金币的次数
    /// </summary>
    public int CurButterflyCoinCount {
        get {
            // Reads the count from MiniGamesMgr on every access; nothing is cached here.
            return MiniGamesMgr.Instance.GetMiniCoinCount();
        }
    }

    /// <summary>
    /// 点击互联反应图标，统计
    /// </summary>
    /// <param name="challengeTime">单局挑战时长,当用户点击小游戏图标时导致切出的前台时，时长不累计。</param>
    /// <param name="openSrc">触发来源</param>
    public void OnMinigameBegin(MiniGameID gameId, int butterflyCoinCount, int challengeTime, MiniGameOpenSrc openSrc) {
        // The begin event takes the butterfly coin count from the caller, while OnMinigameEnd and
        // OnMinigameQuit read it from MiniGamesMgr themselves.
        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();
        para.Add(ParamKey.param_1, ((int)gameId).ToString());                                                     // 小游戏类型
        para.Add(ParamKey.param_2, ItemDataMgr.Instance.Coin.ToString());                           // 拥有金币
        para.Add(ParamKey.param_3, butterflyCoinCount.ToString());                                                          // 蝴蝶金币数量
        para.Add(ParamKey.param_4, challengeTime.ToString());                                             // 挑战时长,当用户点击小游戏图标时导致切出的前台时，时长不累计
        para.Add(ParamKey.param_5, ((int)openSrc).ToString());                                               // 触发来源
        try {
            Debugger.LogDWarning("Game Gta Data upload OnMinigameBegin");
            GameApp.Instance.gtaService.LogEvent(EventID_MiniGameBegin, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    }

    public void OnMinigameEnd(MiniGameID gameId, int challengeTime, int score, bool success) {
        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();
        para.Add(ParamKey.param_1, ((int)gameId).ToString());                                                     // 小游戏类型
        para.Add(ParamKey.param_2, ItemDataMgr.Instance.Coin.ToString());                           // 拥有金币
        para.Add(ParamKey.param_3, MiniGamesMgr.Instance.GetMiniCoinCount().ToString());                                                          // 蝴蝶金币数量
        para.Add(ParamKey.param_4, challengeTime.ToString());                                             // 挑战时长,当用户点击小游戏图标时导致切出的前台时，时长不累计
        para.Add(ParamKey.param_5, score.ToString());                                               // 挑战得分
        // The result is sent as the words "success" or "failed" rather than "1" or "0".
        para.Add(ParamKey.param_6, success ? "success" : "failed");                                               // 挑战结果
        try {
            Debugger.LogDWarning("Game Gta Data upload OnMinigameEnd");
            GameApp.Instance.gtaService.LogEvent(EventID_MiniGameEnd, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    }

    /// <summary>
    /// 主动退出互联反应（返回游戏界面）游戏后的事件统计
    /// </summary>
    /// <param name="gameId"></param>
    /// <param name="challengeTime"></param>
    /// <param name="score"></param>
    public void OnMinigameQuit(MiniGameID gameId, int challengeTime, int score) {
        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();
        para.Add(ParamKey.param_1, ((int)gameId).ToString());                                                     // 小游戏类型
        para.Add(ParamKey.param_2, ItemDataMgr.Instance.Coin.ToString());                           // 拥有金币
        para.Add(ParamKey.param_3, MiniGamesMgr.Instance.GetMiniCoinCount().ToString());                                                          // 蝴蝶金币数量
        para.Add(ParamKey.param_4, challengeTime.ToString());                                             // 挑战时长,当用户点击小游戏图标时导致切出的前台时，时长不累计
        para.Add(ParamKey.param_5, score.ToString());                                               // 挑战得分
        try {
            Debugger.LogDWarning("Game Gta Data upload OnMinigameQuit");
            GameApp.Instance.gtaService.LogEvent(EventID_MiniGameQuit, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    }

    /// <summary>
    /// 互联反应小游戏引导步骤：0 已经完成 1 还未开始
    /// </summary>
    /// <param name="curStep"></param>
    public void OnMinigameTeachStep(int curStep) {
        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();
        // The step value is passed through unchanged, with no check against the two documented
        // values.
        para.Add(ParamKey.param_1, curStep.ToString());                                                     // 引导步骤
        try {
            Debugger.LogDWarning("Game Gta Data upload OnMinigameTeachStep");
            GameApp.Instance.gtaService.LogEvent(EventID_MiniGameNewbie, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    }

    public void OnDailyPuzzleLevelBegin() {
        // The dictionary stays empty, so this event carries only its name.
        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();
        try {
            Debugger.LogDWarning("Game Gta OnDailyPuzzleLevelBegin");
            GameApp.Instance.gtaService.LogEvent(EventID_DailyPuzzle_LevelBegin, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    }

    /// <summary>
    /// 每日挑战关卡结束收集
    /// </summary>
    /// <param name="isPass"></param>
    /// <param name="puzzleStarCountToday"></param>
    public void OnDailyPuzzleLevelEnd(bool isPass, int puzzleStarCountToday, int autoShuffleTimes, float durationTime) {
        Dictionary<ParamKey, string> para = new Dictionary<ParamKey, string>();
        // Every value here comes from the arguments; none of this class's per-level tallies or
        // timers are used.
        para.Add(ParamKey.param_1, isPass ? "1" : "0");                                            
        para.Add(ParamKey.param_2, puzzleStarCountToday.ToString()); // 当日获得的总星星个数     
        para.Add(ParamKey.param_3, autoShuffleTimes.ToString());     // 游戏僵死洗牌次数
        para.Add(ParamKey.param_4, durationTime.ToString());         // 游戏时长       
        try {
            Debugger.LogDWarning("Game Gta OnDailyPuzzleLevelEnd");
            GameApp.Instance.gtaService.LogEvent(EventID_DailyPuzzle_LevelEnd, para);
        } catch (Exception e) {
            Debugger.LogDError(e.ToString());
        }
    }

    #endregion 


    #region 归因需求

    /// <summary>
    /// 当用户第一次登录游戏时触发 （用于事件归因）
    /// </summary>
    public void LogFirstLogin() {

        // Each attribution method returns early unless GameConst.GTA_GuiYin is true, so with the
        // flag off nothing is logged or tracked.
        if (!GameConst.GTA_GuiYin) {
            return;
        }

        Debugger.LogD("[gtagy]LogFirstLogin");
        GameAnalytics.TrackService.LogFirstPlayGame();
    }

    /// <summary>
    /// 启动游戏
    /// </summary>
    public void LogPlayGame() {
        if (!GameConst.GTA_GuiYin) {
            return;
        }

        Debugger.LogD("[gtagy]LogPlayGame");
        GameAnalytics.TrackService.LogPlayGame();
    }

    /// <summary>
    /// 完成注册
    /// </summary>
    public void LogCompletedRegistration() {
        if (!GameConst.GTA_GuiYin) {
            return;
        }

        Debugger.LogD("[gtagy]LogCompletedRegistration");
        GameAnalytics.TrackService.LogCompletedRegistration();
    }

    /// <summary>
    /// 开始游戏新手引导
    /// </summary>
    public void LogStartTutorial() {
        if (!GameConst.GTA_GuiYin) {
            return;
        }
    }

    /// <summary>
    /// 完成游戏新手引导
    /// </summary>
    public void LogCompleteTutorial() {
        if (!GameConst.GTA_GuiYin) {
            return;
        }

        Debugger.LogD("[gtagy]LogCompleteTutorial");
        GameAnalytics.TrackService.LogCompleteTutorial();
    }

    /// <summary>
    /// 评级
    /// </summary>
    public void LogRated() {
        if (!GameConst.GTA_GuiYin) {
            return;
        }

        Debugger.LogD("[gtagy]LogRated");
        GameAnalytics.TrackService.LogRated();
    }

    #endregion
}
