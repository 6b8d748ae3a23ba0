/// <summary>
/// en is 0, the default; fr is 1 and ge 2.
/// </summary>
public enum LanguageType
{
    /// <summary>
    /// 对应于default storage的语言标示
    /// </summary>
    en,
    fr,
    ge
}
