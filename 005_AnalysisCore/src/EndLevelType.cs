/// <summary>
/// 结束一关的三种状态
/// 成功完成拼图（或者今日拼图完成一个关卡）,
/// 或者重新开始 ，重新开始是指用户用了现银换了，或者掏钱选择换一个玩玩看了（只限于某些词汇组）
/// 或者主动退出 ，如在主界面退出
/// </summary>
public enum EndLevelType
{
    /// <summary>
    /// No explicit values: Pass is 0, Restart 1 and Quit 2.
    /// </summary>
    Pass, Restart, Quit
}
