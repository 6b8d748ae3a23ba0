/// <summary>
/// Six source directions: four sides plus FromSelf and FromUnknow; an unset value defaults to
/// FromUp (0).
/// </summary>
public enum Direction
{
    FromUp,
    FromBelow,
    FromLeft,
    FromRight,
    FromSelf,
    FromUnknow
}
