using SelbeRix.Utils;
using System;
using System.Collections.Generic;

/// <summary>
/// English texts by key, loaded once from Resources/Data/dict_localization. Format texts keep
/// their {0} placeholders for the callers' string.Format.
/// </summary>
public static class DictLocalizationMgr
{
    [Serializable]
    private class DictLocalization
    {
        public string key;
        public string value;
    }

    [Serializable]
    private class DictLocalizationData
    {
        public List<DictLocalization> dataList;
    }

    private static Dictionary<string, string> s_textMap;

    public static void LoadDictData()
    {
        var data = Utility.JsonToClass<DictLocalizationData>(Utility.loadText("dict_localization"));
        s_textMap = new Dictionary<string, string>();
        foreach (var row in data.dataList)
        {
            s_textMap[row.key] = row.value;
        }
        Debugger.LogD("DictLocalizationMgr LoadDictData: " + s_textMap.Count + " texts");
    }

    /// <summary>
    /// "" for a key the table lacks.
    /// </summary>
    public static string GetText(string key)
    {
        string text;
        if (key == null || !s_textMap.TryGetValue(key, out text))
        {
            return string.Empty;
        }
        return text;
    }
}
