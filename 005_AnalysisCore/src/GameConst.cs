/*
 * Static settings shared across the game: save record names, item and animation identifiers,
 * design resolution, scene names, tutorial and level IDs, timing and tolerance values, word
 * limits, resource folders and debug switches. Constants are compiled into their callers, while
 * the static fields can be changed at runtime.
 */
using UnityEngine;

public abstract class GameConst
{
    /// <summary>
    /// 正常关 SaveRecord
    /// </summary>
    public const string NormalRecorder = "hintrecorder";
    public const string AppRecorder = "apprecorder";
    public const string EventRecorder = "eventrecorder";
    public const string DailyRecorder = "dailyrecorder";
    public const string CreatePuzzleRecorder = "create_puzzle_recorder";
    #region App参数
    /// <summary>
    /// 提示道具的ID
    /// </summary>
    public const string HintItemID = "hint";

    /// <summary>
    /// 动画状态机中的状态名称，不加这个，unity3d脚本自动生成的无法读取
    /// </summary>
    public const string AnimationStateName = "state";

    /// <summary>
    /// category名称
    /// </summary>
    public const string CATEG_GAME_PARAMS = "gameparams";

    public const string IMAGE_SUFFIX = ".png";

    public const string EmptyJsonContent = "{}";
    
    /// <summary>
    /// Half-grey, half-transparent tint; as a mutable static field, a change affects every later
    /// reader.
    /// </summary>
    public static Color ColorForDisabledButton = new Color(0.5f, 0.5f, 0.5f, 0.5f);

	/// <summary>
	/// 如果为真，那么查询提示的时候直接传入应当在这个位置页面的字符
	/// </summary>
	public static bool AlwaysShowClue = false;

	/// <summary>
	/// 如果为真，那么在提示用光的时候文字会抖动着变最终的答案
	/// </summary>
	public static bool HintWholeWord = true;

	public static bool LoadingOnEnterLevelSelectScreen = false;

	/// <summary>
	/// 页面分辨率参数
	/// </summary>

	public const float DesiginResolution_Width = 1080.0f;

    public const float DesiginResolution_Height = 1920.0f;

    public const float MaxScreenWidth = 1440.0f;

    public const float MaxScreenHeight = 2240.0f;
	#endregion


	#region 图集
	public const string PackThumbAtlasFileName = "game_bg_thumb_set";

	public const string MagnetAtlasFileName = "magnet_thumb_set";
	#endregion

    #region 事件
    /// <summary>
    /// 事件赛的所有通关，弹窗名字
    /// </summary>
    public const string GamePassPopEventID = "finish_ver{0}_poped"; 

    #endregion

    /// <summary>
    /// 场景名字
    /// </summary>
    public const string SceneName_Launch = "Launch";
    /// <summary>
    /// GameLaunch and GameApp pass these scene names as string literals, so renaming a scene means
    /// updating those calls as well.
    /// </summary>
    public const string SceneName_Main = "MainNew";

    /// <summary>
    /// 关卡或周赛相关的ID
    /// </summary>
    public static bool OpenProReward = false; //开启Pro奖励
    public const int LevelID_FirstLevel = 1;
    // 第一教程是滑动反馈
    public const int LevelID_Teach_SlideWord = 1;
    // 第二个教程是提示01教程
    public const int LevelID_Teach_ForceClue = 2;
    // 第三个教程是提示02教程
    public const int LevelID_Teach_HintAndShuffle = 3;
    // 第四个教程是随机翻牌奖励
    public const int LevelID_Teach_LevelGridReward = 4;
    // 教程总话数
    public const int LevelID_LastTeach = 11;
    public const int LevelID_ForEnableDailyPuzzle = 16;


	public const int PackID_FirstPack = 1;

    /// <summary>
    /// Sentinel for an unset integer value.
    /// </summary>
    public const int EmptyValue = -1;
    /// <summary>
    /// Tolerance for treating a float as zero; AnswerArea uses it to decide whether the pressed
    /// panel is hidden.
    /// </summary>
    public const float MinValue = 0.000001f;
	public const float MinValueForScreenAspect = 0.005f;
    /// <summary>
    /// Durations in seconds. TimeDuration_ForAWhile / 15 = 0.2 s is the fade for word items and the
    /// pressed panel, and TimeDuration_Short / 2 = 0.5 s fades the answer area on a win.
    /// </summary>
    public const float TimeDuration_Tiny = 0.015f;
    public const float TimeDuration_Short = 1.0f;
    public const float TimeDuration_ForAWhile = 3.0f;

    /// <summary>
    /// Word的相应属性
    /// </summary>
    public const int WordMinLength = 3;
    public const int WordMaxLength = 10;
    public const int WordMaxCount = 10;
    public const int WordMinCount = 1;
	public static bool ShowConnectArrow = false;
	public static bool InterruptPressedPath = true;

    /// <summary>
    /// 字块的Y座标
    /// </summary>
    public const int CharButtonInitHeightOffset = 20;

    public static bool ShowDemoToBoss = false;
    /// <summary>
    /// 百分制
    /// </summary>
    public const int PercentageFull = 100;

    /// <summary>
    /// 游戏若无法点击字母时自动洗牌
    /// </summary>
    public static bool AutoShuffleOnGameStuck = true;

    /// <summary>
    /// 自动提示取消
    /// </summary>
    public const int AutoTip_MaxLevelID = 5;
    public const float AutoTip_WaitTime = 10.0f;
    public const int AutoTip_InCorrectAnswerCount = 5;


    /// <summary>
    /// DailyPuzzle相关属性
    /// </summary>
    public const int DailyPuzzleLevelID_ForTeach = 20180701;   // 20180701开始，，引导
    public const int MonthID_FirstMonth = 201807;   // 20180701开始
    public const int MonthlyMagnetCount = 4;    // 每个月4个顾忌词
    // 每页的磁力魔贴初始个数不应该大于9
    public const int MagnetInPageCount = 9;
    public const int PuzzleStarToGoldFactor = 5;   // 磁铁星星与金币价值的比例，1颗磁铁星等于5个金币 
    public const bool DailyPuzzleModeOn = false;
    public const string ResourcePath_Data = "Data/";
    public const string ResourcePath_Prefabs = "Prefabs/";
    public const string ResourcePath_Fonts = "Fonts/";

    // if local recorder is different with server recorder
    // get the levelId which is bigger, so get the package from server
    // 是否从服务器拉取存档信息(true为正常现象，此项为false的时候，游戏才能正常登录使用)
    public const bool RapidStorageDataFromCorona = false;
    public const bool RAPID_START_GAME = false;
    public const bool LEVEL_WITHOUT_TEACH = false;
    public const bool RAPID_DAILY_REWARD = false;
    public const bool RAPID_DISCOUNT_CARD_REWARD = false;
    public const bool RAPID_PUSH_GIFT_PACKAGE = false;
    public const bool LevelSummary_AlwaysNext = false;
    // 调试用
    public const bool Papid_SoMany_MiniCoin = false;
    public const bool Papid_SoMany_DailyPuzzleStar = false;
    /// <summary>
    /// gta cocos2d to unity3d
    /// </summary>
    public static bool GTA_GuiYin = false;
    public const string GDPR_URL_KEY = "gdpr_privacy_url";
    public const string GDPR_DEFAULT_URL = "http://www.studio.example/privacy/";
    public const bool Deubg_Log_GTA = false;
}
