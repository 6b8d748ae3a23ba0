/// <summary>
/// Word set difficulty runs from 1 to 3 with no zero member, so an unset value matches no name.
/// </summary>
public enum MiniGameWordSetType
{
    simple = 1,
    normal = 2,
    hard = 3
}
