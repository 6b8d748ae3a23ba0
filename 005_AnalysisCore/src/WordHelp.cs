using System.Text;
using WordHelper = SelbeRix.Word.WordHelper;

/// <summary>
/// Game-side helpers over the word core's letters and its save string "id#content#keys"
/// (LevelInfo.GetDataString). Letters come from SelbeRix.Word.WordHelper, so both agree.
/// </summary>
public static class WordHelp
{
    public static char GetCharByUnitId(int unitId)
    {
        return WordHelper.GetCharByUnitId(unitId);
    }

    /// <summary>
    /// The level id before the first '#'; -1 (no level) for null, "{}" or any text without one.
    /// </summary>
    public static int GetLeveIDByContent(string content)
    {
        if (string.IsNullOrEmpty(content))
        {
            return -1;
        }

        int levelID;
        int index = content.IndexOf('#');
        if (index > 0 && int.TryParse(content.Substring(0, index), out levelID))
        {
            return levelID;
        }
        return -1;
    }

    /// <summary>
    /// True when no board is saved: null, "", "{}", or a string whose board part is empty, as
    /// "1##" after the last word of a level.
    /// </summary>
    public static bool CheckLevelContentEmpty(string content)
    {
        if (string.IsNullOrEmpty(content) || content.Equals("{}"))
        {
            return true;
        }

        string[] parts = content.Split('#');
        return parts.Length < 2 || parts[1].Length == 0;
    }

    public static string GetStringByContentArray(int[] unitIds)
    {
        var sb = new StringBuilder();
        foreach (int unitId in unitIds)
        {
            sb.Append(GetCharByUnitId(unitId));
        }
        return sb.ToString();
    }
}
