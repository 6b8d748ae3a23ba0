/// <summary>
/// Word database content kinds: None (0) is the default, Normal is 1 and DailyPuzzle is 2.
/// </summary>
public enum WordDBContentType
{
    None = 0,
    Normal = 1,
    DailyPuzzle = 2
}
