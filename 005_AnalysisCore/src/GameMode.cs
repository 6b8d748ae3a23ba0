/// <summary>
/// Three play modes; Normal is first and zero, so it is the default.
/// </summary>
public enum GameMode
{
    Normal,
    Daily,
    Fetched
}
