/// <summary>
/// Level load kind: Normal (0) is the default, and Restart (1) is the other option.
/// </summary>
public enum LoadLevelType
{
    Normal = 0,
    Restart = 1
}
