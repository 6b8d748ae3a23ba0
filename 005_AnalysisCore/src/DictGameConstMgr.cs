using SelbeRix.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Game constants, loaded once from Resources/Data/dict_game_const as key/value text pairs and
/// converted to the type each caller asks for.
/// </summary>
public static class DictGameConstMgr
{
    [Serializable]
    private class DictGameConst
    {
        public string key;
        public string value;
    }

    [Serializable]
    private class DictGameConstData
    {
        public List<DictGameConst> dataList;
    }

    private static Dictionary<string, string> s_valueMap;

    public static void LoadDictData()
    {
        var data = Utility.JsonToClass<DictGameConstData>(Utility.loadText("dict_game_const"));
        s_valueMap = new Dictionary<string, string>();
        foreach (var row in data.dataList)
        {
            s_valueMap[row.key] = row.value;
        }
        Debugger.LogD("DictGameConstMgr LoadDictData: " + s_valueMap.Count + " constants");
    }

    /// <summary>
    /// T is int, float or string; a key the table lacks gives default(T).
    /// </summary>
    public static T GetValueByKey<T>(string key)
    {
        string value;
        if (!s_valueMap.TryGetValue(key, out value))
        {
            return default(T);
        }
        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Levels in "forceTeachLevels" always start from their designed layout.
    /// </summary>
    public static bool CheckForceTeachLevel(int levelId)
    {
        return Array.IndexOf(GetIntList("forceTeachLevels"), levelId) >= 0;
    }

    public static int GetHintCost()
    {
        return GetValueByKey<int>("hintCost");
    }

    public static int GetShuffleCost()
    {
        return GetValueByKey<int>("shuffleCost");
    }

    public static int GetClueCost()
    {
        return GetValueByKey<int>("clueCost");
    }

    /// <summary>
    /// Coins paid for each reward cell collected in a normal level.
    /// </summary>
    public static int GetCoinCountPerSubscript()
    {
        return GetValueByKey<int>("coinCountPerSubscript");
    }

    /// <summary>
    /// Cumulative monthly stars that unlock fridge magnet idx (0..3).
    /// </summary>
    public static int GetPuzzleStarRequireCount(int idx)
    {
        return GetIntList("puzzleStarRequireCount")[idx];
    }

    public static int GetPuzzleMagnetCoinRewardCount(int idx)
    {
        return GetIntList("puzzleMagnetCoinReward")[idx];
    }

    /// <summary>
    /// Id (yyyymmdd) of the last daily puzzle in the daily level database.
    /// </summary>
    public static int GetLastDailyPuzzleLevelID()
    {
        return GetValueByKey<int>("lastDailyPuzzleLevelID");
    }

    private static int[] GetIntList(string key)
    {
        return Array.ConvertAll(GetValueByKey<string>(key).Split(','), int.Parse);
    }
}
