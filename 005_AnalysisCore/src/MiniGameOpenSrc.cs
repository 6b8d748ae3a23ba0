/// <summary>
/// Where a mini-game is opened from; None is -1, so an unset value of 0 means InGame.
/// </summary>
public enum MiniGameOpenSrc
{
    None = -1,
    InGame = 0,
    SelectScreen = 1,
    HomeScreen = 2
}
