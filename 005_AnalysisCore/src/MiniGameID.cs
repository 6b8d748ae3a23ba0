/// <summary>
/// Mini-game identifiers; None (0) is the default, and FindNewWord is the only game.
/// </summary>
public enum MiniGameID
{
    None = 0,
    FindNewWord = 1
}
