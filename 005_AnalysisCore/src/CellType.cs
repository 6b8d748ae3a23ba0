/// <summary>
/// 游戏盘面中格子上的Letter的两个分类
/// </summary>
public enum CellType
{
    /// <summary>
    /// 非首字母元素，滑动到这个字符会产生一些相关的动作
    /// </summary>
    Normal,
    
    /// <summary>
    /// 此字母如果出现的，全局只能有一个，作为开始选词的第一个字符，或者允许从它处开始滑词（在Daily Puzzle中，一个词的开始单词可以有多个）
    /// </summary>
    FirstLetter
}

/// <summary>
/// 这些是关于颜色主题，以变量这样定义方便查找其各个引用
/// </summary>
public enum ColorThemeType
{
    /// <summary>
    /// None is 0, the default of an unset field; real themes start at 1.
    /// </summary>
    None = 0,
    Purple = 1,
    Green = 2,
    Blue = 3,
    Orange = 4
}
