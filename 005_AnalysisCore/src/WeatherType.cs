/// <summary>
/// Weather kinds numbered 0 to 4, with None as the default.
/// </summary>
public enum WeatherType
{
    None = 0,
    SunShine = 1,
    Rainy = 2,
    Snowy = 3,
    Starry = 4
}
