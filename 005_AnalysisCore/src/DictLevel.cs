using System;
using System.Collections.Generic;

/// <summary>
/// One level row of dict_level. Level ids run 1..N and match the level database; packId rises
/// with the level id. reward is the number of coin cells rolled on the level's first load.
/// </summary>
[Serializable]
public class DictLevel
{
    public int id;
    public int packId;
    public int reward;
}

/// <summary>
/// One pack row of dict_level. colorTheme is a ColorThemeType, weather a WeatherType, bg the
/// background sprite name, icon the thumb sprite name in "game_bg_thumb_set", reward the coins paid
/// when the pack's last level is passed. boardId names the board the pack sits on.
/// </summary>
[Serializable]
public class DictPack
{
    public int id;
    public int boardId;
    public int colorTheme;
    public string bg;
    public string icon;
    public int weather;
    public int reward;
}

/// <summary>
/// One board row of dict_level; name is a localization key.
/// </summary>
[Serializable]
public class DictBoard
{
    public int id;
    public string name;
}
