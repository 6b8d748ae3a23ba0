/*
 * Builds, on first access, a fixed catalogue of 40 packs with 5 themes each and 5 levels per
 * theme, numbering levels 1 to 1000 in order. Init fills the flat packs, themes and levels lists
 * and two lookup maps in one nested pass. The query methods then slice those flat lists by
 * zero-based pack or theme index, so list order is what ties a level to its theme and pack.
 */
using System.Collections.Generic;


public class LevelStatistic
{
    private static LevelStatistic instance;
    /// <summary>
    /// The first read creates the instance and runs Init, so every query sees filled lists.
    /// </summary>
    public static LevelStatistic Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelStatistic();
                instance.Init();
            }
            return instance;
        }
    }

    private Dictionary<string, List<int>> themeAndLevels;
    public Dictionary<string, List<int>> ThemeAndLevels { get { return themeAndLevels; } }
    /// <summary>
    /// Keys run 1 to 40, while GetThemesByPack and GetStartPackByTopLevel use zero-based pack
    /// indices.
    /// </summary>
    private Dictionary<int, List<string>> packsAndThemes;
    public Dictionary<int, List<string>> PacksAndThemes { get { return packsAndThemes; } }

    /// <summary>
    /// The slicing methods use these, but Init's loops use literal counts, so both must stay equal.
    /// </summary>
    public const int themeNumPerPack = 5;
    public const int levelNumPerTheme = 5;

    public readonly List<int> levels = new List<int>();
    public readonly List<string> packs = new List<string>();
    public readonly List<string> themes = new List<string>();

    public int topLevel = 0;
    public int totalLevels = 0;

    private void Init()
    {
        themeAndLevels = new Dictionary<string, List<int>>();
        packsAndThemes = new Dictionary<int, List<string>>();
        for (int packIndex = 1; packIndex <= 40; packIndex++)
        {
            string pack = string.Format("pack{0}", packIndex);
            if (!packsAndThemes.ContainsKey(packIndex))
                packsAndThemes.Add(packIndex, new List<string>());
            packs.Add(pack);
            for (int themeIndex = 1; themeIndex <= 5; themeIndex++)
            {
                string theme = string.Format("{0}_theme{1}", pack, themeIndex);
                packsAndThemes[packIndex].Add(theme);
                if (!themeAndLevels.ContainsKey(theme))
                    themeAndLevels.Add(theme, new List<int>());
                themes.Add(theme);
                for (int levelIndex = 1; levelIndex <= 5; levelIndex++)
                {
                    // levels.Count + 1, read before the add, is the running level number:
                    // pack1_theme1 gets 1 to 5, and pack2_theme1 gets 26 to 30.
                    themeAndLevels[theme].Add(levels.Count + 1);
                    levels.Add(levels.Count + 1);
                }
            }
        }

        totalLevels = 1000;
    }

    public string GetStartPackByTopLevel(int topLevel, out int packIndex)
    {
        int levelsPerPack = 25;
        // 25 levels per pack. Gives ceiling(topLevel/25) − 1 as a zero-based index: level 25 → 0,
        // 26 → 1, 1000 → 39. Level 0 and levels past 1000 give -1 and null.
        int index = topLevel / levelsPerPack + (topLevel % levelsPerPack == 0 ? 0 : 1) - 1;
        if (index >= 0 && Instance.packs.Count > index)
        {
            packIndex = index;
            return Instance.packs[index];
        }
        else
        {
            packIndex = -1;
            return null;
        }
    }

    /// <summary>
    /// pack is zero-based, so 0 gives pack1_theme1 to pack1_theme5. It returns false only for a
    /// null list; an index past 39 makes the list indexer throw.
    /// </summary>
    public bool GetThemesByPack(int pack, ref List<string> result)
    {
        if (result == null)
            return false;
        result.Clear();
        int begin = pack * themeNumPerPack;
        for (int i = begin; i < begin + themeNumPerPack; i++)
        {
            result.Add(Instance.themes[i]);
        }
        return true;
    }

    /// <summary>
    /// theme is zero-based, so 2 gives levels 11 to 15.
    /// </summary>
    public bool GetLevelssByTheme(int theme, ref List<int> result)
    {
        if (result == null)
            return false;
        result.Clear();
        int begin = theme * levelNumPerTheme;
        for (int i = begin; i < begin + levelNumPerTheme; i++)
        {
            result.Add(Instance.levels[i]);
        }
        return true;
    }

    public bool GetLevelsByThemeName(string themeName, ref List<int> levels)
    {
        if (levels == null)
            return false;

        levels.Clear();
        // An unknown name makes IndexOf return -1, giving a start of -5, and the indexer throws.
        return GetLevelssByTheme(instance.themes.IndexOf(themeName), ref levels);
    }
}
