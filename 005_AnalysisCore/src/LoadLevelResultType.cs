/// <summary>
/// Where a loaded level came from; None (0) is the default, then Designed 1 and Saved 2.
/// </summary>
public enum LoadLevelResultType
{
    None = 0,
    Designed = 1,
    Saved = 2
}
