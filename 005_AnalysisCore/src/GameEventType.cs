/// <summary>
/// 游戏事件
/// 
/// 此游戏事件是指游戏逻辑事件（非游戏通用事件）  逻辑模块之间通讯用这些事件 
///
///
/// </summary>
public static class GameEventType 
{

    //=================button event===========//
    public const string MainLevelBtnClick = "MainLevelBtnClick";
    /// <summary>
    /// Values in this first group are the bare member names with no msg_ prefix, unlike most later
    /// constants.
    /// </summary>
    public const string SubLevelBtnClick = "SubLevelBtnClick";
    /// <summary>
    /// Every value in this class is a different string, so a new event needs text not already used
    /// here.
    /// </summary>
    public const string ReverseNotifyClose = "ReverseNotifyClose";


    /// <summary>
    /// These are const, so each string is copied into every caller at compile time; code that
    /// refers to a constant must be rebuilt after its value is edited, or old and new callers will
    /// use different text.
    /// </summary>
    public const string Msg_LevelOnLoad = "msg_level_on_load";
    public const string Msg_LevelStartAniOver = "msg_levelstart_ani_over";
    public const string Msg_LevelInitDropDownOver = "msg_levelinitdropover";
    public const string Msg_PressedNewButton = "msg_pressed_new_button";
    public const string Msg_OnAnswerCorrect = "msg_on_answer_correct";
    public const string Msg_OnAnswerInCorrect = "msg_on_answer_incorrect";
    public const string Msg_OnLevelSuccess = "msg_on_level_success";
    /// <summary>
    /// The value contains normal_ but the name does not, so trace this event by the constant rather
    /// than by its text.
    /// </summary>
    public const string Msg_LevelWin = "msg_normal_level_win";
    public const string Msg_GameGotStuck = "msg_game_got_stuck";
    /// <summary>
    /// This string is separate from Msg_GameGotStuck, so the two are distinct events even though
    /// this value begins with that one's text.
    /// </summary>
    public const string Msg_GameGotStuckInDeed = "msg_game_got_stuck_indeed";
    /// <summary>
    /// Its value differs from Msg_OnShuffleOver further down; the two shuffle events exist side by
    /// side, and neither stands in for the other.
    /// </summary>
    public const string Msg_AfterShuffle = "msg_onAfterShuffle";
    public const string Msg_OnFirstLetterPress = "msg_onFirstLetterPress";
    public const string Msg_OnReleaseFromLastLetter = "msg_onReleaseFromLastLetter";

    /// <summary>
    /// There is one event per counter (gold coin, clue, shuffle, hint) plus one for the colour
    /// theme; a new counter needs its own distinct constant.
    /// </summary>
    public const string Msg_GoldCoinCountChanged = "msg_goldcoin_count_changed";
    public const string Msg_ClueCountChanged = "msg_clue_count_changed";
    public const string Msg_ShuffleCountChanged = "msg_shuffle_count_changed";
    public const string Msg_HintCountChanged = "msg_hint_count_changed";
    public const string Msg_ColorThemeChanged = "msg_color_theme_changed";

    /// <summary>
    /// The value leaves out the ByNum part of the name.
    /// </summary>
    public const string Msg_UpdateCoinTextByNum = "msg_update_coin_text";
    public const string Msg_OnShuffleOver = "msg_shuffle_over";
    public const string Msg_OnCollectExtraWord = "msg_on_collect_extra_word";
    public const string Msg_OnGetExtraWordReward = "msg_on_get_extra_word_reward";
    public const string Msg_OnMiniCoinFlyOver = "msg_on_minicoin_fly_over";
    
    // 今日拼图小星星飞到 拼图Tips后消失
    public const string Msg_OnPuzzleStarCoinAppear = "msg_on_puzzle_star_coin_appear";
    // 今日拼图小星星到达背后页面后
    public const string Msg_OnPuzzleStarFlyOver = "msg_on_puzzle_star_fly_over";
    // 今日拼图小星星飞到PuzzleSummary透明罩子之后
    public const string Msg_OnPuzzleStarFlyOverPuzzleSummary = "msg_on_puzzle_star_fly_over_in_puzzle_summary";
    

    // 强制引导相关
    public const string Msg_Teach_ForceSlide = "msg_teach_force_slide";
    /// <summary>
    /// This value begins with the whole of Msg_Teach_ForceSlide's text but is a separate event.
    /// </summary>
    public const string Msg_Teach_ForceSlideOver = "msg_teach_force_slide_over";
    public const string Msg_Teach_ForceUseClue = "msg_teach_force_use_clue";
    public const string Msg_Teach_FirstExtraWord = "msg_teach_first_extra_word";
    public const string Msg_Teach_HintAndShuffle = "msg_teach_hint_and_shuffle";
    public const string Msg_Teach_LevelGridReward = "msg_teach_level_grid_reward";
    public const string Msg_Teach_NoAds = "msg_teach_noads";
    public const string Msg_Teach_RateUs = "msg_teach_rate_us";
    public const string Msg_Teach_MiniGameEntrance = "msg_teach_minigame_entrance";
    public const string Msg_Teach_DailyPuzzle_GamePlay = "msg_teach_daily_puzzle_gameplay";

    // playground里的键盘当前是否获得焦点
    public const string Msg_Focus_PlayGroundScreen =  "msg_focus_playgroudscreen";
    
    // result弹出框当前是否获得焦点
    public const string Msg_ViewPopDialog = "msg_pop_dialog";

    // 用金币或者免费切换的话，让在后台PlaygroundUI停止动作
    public const string Msg_ViewExchangeScreen = "msg_exchange_screen";

    // PlaygroudUI获得焦点时候发的消息
    public const string Msg_PlayGroudUI_GotFocus = "msg_playground_ui_got_focus";
    
    // PlaygroudUI失去焦点时候发的消息
    public const string Msg_PlayGroudUI_LostFocus = "msg_playground_ui_lost_Focus";
    
    // 当棋盘完成拼写后，拉出棋盘详情界面的时候发的消息，用来把棋盘上的那一行字刷新显示出来
    // 因为这时候棋盘上已经更改状态了，但是由于desc文字占了不少区域（使用了super size模式）所以需要等别人在文档中显示完了才刷新，所以直接用消息传递出来。
    public const string Msg_OnAfterShowBoardDetail = "onAfterAfterShowBoardDetail";
    
    // 在换页的时候，页面黑屏了会发出来的消息，这个消息的时候代表可以处理更新页面或者对话框什么的让玩家看不到newScreen到来时的过程了
    public const string Msg_OnTransitScreenBlack = "msg_on_transit_screen_black";
    
    // 从daily puzzle list进入Daily Puzzle板块，当前时间上一个关卡还未解锁的时候发出来的的消息（此时计时器还有一段时间才会开启
    public const string Msg_DailyPuzzleTimeError_BeforeFirstLevel = "msg_daily_puzzle_time_error_before_first_level";
    
    // 用户总计时超过了本次puzzle的时限之后，发出的消息，此消息触发了定时器，所以可以用来触发一个TimeOut的界面。
    public const string Msg_DailyPuzzleTimeError_AfterLastLevel = "msg_daily_puzzle_time_error_after_last_level";

    // 某些可以接受特效的，部分的EffectDefine.cs中定义的关卡，当要开始的时候会发出来的消息，用以触发某个特效的播放
    public const string Msg_Effect_LevelStart = "msg_effect_level_start";
    
    // CheatMgr.cs中得到并正确执行了一条作弊语句后发出的消息
    public const string Msg_CheatCommandOver = "msg_cheat_command_over";
    
    /// <summary>
    /// The value has no msg_ prefix, unlike its neighbours; refer to the constant rather than
    /// retyping the text.
    /// </summary>
    public const string Msg_Android_BackKeyUp = "android_back_key_up";
    
    public const string Msg_Game_Restart = "msg_game_restart";
    
    // 用以屏蔽ApplicationPause和Interstitial广告的冲突，在Interstitial广告关闭后发出
    public const string Msg_Interstitial_Ads_Close = "msg_interstitial_ads_close";

    // 用户看完了一个reward广告的时候发出来的消息
    public const string Msg_Reward_Ads_Close = "msg_reward_ads_close";
    
    // 当第1关的FirstGame Popup被关闭的时候发出来的消息
    public const string Msg_FirstGamePopupClose = "first_game_popup_close";
    
    // 当第1关的FirstGameOver Popup被关闭的时候发出来的消息
    public const string Msg_FirstGameOverPopupClose = "first_game_over_popup_close";
    
    // 这个是动画里的帧消息，用来从同步系统里向某些对象发消息的时候使用
    public const string Msg_AnimtionFrameEvent = "msg_anim_frame_event";

    // 与Facebook进行连接成功的消息
    public const string Msg_FacebookConnected = "fbConnected";
    
    // 与Facebook进行连接失败的消息
    public const string Msg_Fail2ConnectFB = "fbFail2Connect";
    
    // 某个背包解锁后要发出来的消息
    public const string Msg_OnAfterUnlockPack = "on_after_unlock_pack";
    
    // 当物品购买成功时候，发出的消息
    public const string Msg_OnIAPSuceess = "onIapSuccess";
    
    // IAP之后，需要将数量特效从礼包位置飞到右上角的金币计数器那边去，这个消息标识飞动的过程结束了，需要刷新右上角计数器的正确值了
    public const string Msg_AfterIAPSuceessFlyCoin = "afterIAPSuceessFlyCoin";
    
    /// <summary>
    /// The value uses the camel-case on... style of the IAP events above rather than the msg_
    /// style.
    /// </summary>
    public const string Msg_OnAfterUpdateLocalData = "onAfterUpdateLocalData";

    /// <summary>
    /// The value starts with dgpr_, not the letter order in the name, so search for the constant
    /// rather than its typed text.
    /// </summary>
    public const string Msg_GDPR_ManualSelectResult = "dgpr_manualSelectResult";
}
