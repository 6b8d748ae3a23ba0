/// <summary>
/// String keys for persisted data: a file name for each saved data group, the key under which each
/// file's object is stored, and keys for one-off player events.
/// </summary>
public abstract class RecordKey
{
    /// <summary>
    /// 存档文件名
    /// </summary>
    public const string RecordFile_Level = "level_data";
    public const string RecordFile_Item = "item_data";
    public const string RecordFile_ExtraWord = "item_extra_word";
    public const string RecordFile_Event = "event_data";
    public const string RecordFile_MiniGame = "mini_game_data";
    public const string RecordFile_DailyPuzzle = "daily_puzzle_data";
    public const string RecordFile_Notification = "notification_data";
    /// <summary>
    /// 这些是存档的文件中，真正有意义的Key，例如所有关卡的数据，可能都会被写到数据库文件中，真正的Key可能会是"data"
    /// </summary>
    public const string RecordKey_Object = "data";
    /// <summary>
    /// 判断是否第一次进入关卡内
    /// </summary>
    public const string FirstRun = "FirstRun";
    public const string FirstGame = "FirstGame";
    /// <summary>
    /// 游戏结束弹窗，玩家处于某个特定进度时，仅弹出一次。【利用通关关卡数为条件，本来该游戏当初只需要返回的结果是有或者没有，为啥】
    /// </summary>
    public const string FirstGameOverPopup = "FirstGameOverPopup";
    public const string ReverseNotify = "ReverseNotify";
    public const string HaveClickRate = "HaveClickRate";
    public const string HaveClickEmailWithRate = "HaveClickEmailWithRate";
    public const string RateBPopTime = "RateBPopTime";
    /// <summary>
    /// The stored string differs from the constant name; e.g. FBShareOnce stores under "FBShare"
    /// and ShareStage under "ShareIndex". Existing saves use the stored string, so changing it
    /// loses the old values.
    /// </summary>
    public const string FBShareOnce = "FBShare";
    public const string TwitterShareOnce = "TwitterShare";
    public const string ShareStage = "ShareIndex";
}
