using SelbeRix.Utils;
using System;
using System.Collections.Generic;

/// <summary>
/// Look of a daily puzzle month: background sprite name, ColorThemeType and WeatherType.
/// Rows are keyed by month of year (1..12), so every year reuses them.
/// </summary>
[Serializable]
public class DictPuzzleMonth
{
    public int id;
    public string bg;
    public int colorTheme;
    public int weather;
}

/// <summary>
/// A fridge magnet won in the daily puzzle. Each month of year has four, with ids
/// month * 10 + 1 .. month * 10 + 4 (e.g. 71..74 for July); sprite is its sprite name.
/// </summary>
[Serializable]
public class DictFridgeMagnet
{
    public int id;
    public int month;
    public string sprite;
}

/// <summary>
/// Daily puzzle months and fridge magnets, loaded once from Resources/Data/dict_daily_puzzle.
/// </summary>
public static class DictDailyPuzzleMgr
{
    [Serializable]
    private class DictDailyPuzzleData
    {
        public List<DictPuzzleMonth> monthList;
        public List<DictFridgeMagnet> magnetList;
    }

    private static Dictionary<int, DictPuzzleMonth> s_monthMap;
    private static Dictionary<int, DictFridgeMagnet> s_magnetMap;

    public static void LoadDictData()
    {
        var data = Utility.JsonToClass<DictDailyPuzzleData>(Utility.loadText("dict_daily_puzzle"));
        s_monthMap = new Dictionary<int, DictPuzzleMonth>();
        foreach (var month in data.monthList)
        {
            s_monthMap[month.id] = month;
        }
        s_magnetMap = new Dictionary<int, DictFridgeMagnet>();
        foreach (var magnet in data.magnetList)
        {
            s_magnetMap[magnet.id] = magnet;
        }
        Debugger.LogD("DictDailyPuzzleMgr LoadDictData: " + s_monthMap.Count + " months, " + s_magnetMap.Count + " magnets");
    }

    /// <summary>
    /// monthId is yyyymm; the row of its month of year answers, e.g. 202612 gives December's.
    /// </summary>
    public static DictPuzzleMonth GetPuzzleMonthByID(int monthId)
    {
        DictPuzzleMonth month;
        s_monthMap.TryGetValue(monthId % 100, out month);
        return month;
    }

    /// <summary>
    /// Null for an id the table lacks.
    /// </summary>
    public static DictFridgeMagnet GetFridgeMagnetByID(int id)
    {
        DictFridgeMagnet magnet;
        s_magnetMap.TryGetValue(id, out magnet);
        return magnet;
    }
}
