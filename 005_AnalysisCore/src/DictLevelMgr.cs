/*
 * Builds id lookups over the levels, packs and boards parsed from one JSON table, and answers
 * hierarchy queries: a level points to its pack by packId, and a pack to its board by boardId.
 * LoadDictData must run before any other method, because every method reads the static fields it
 * sets. The maps and the lists hold the same row objects.
 */
using SelbeRix.Utils;
using System;
using System.Collections.Generic;

/// <summary>
/// Levels, packs and boards, loaded once from Resources/Data/dict_level. Rows are shared
/// instances, so callers may compare them by reference.
/// </summary>
public static class DictLevelMgr
{
    [Serializable]
    private class DictLevelData
    {
        public List<DictLevel> levelList;
        public List<DictPack> packList;
        public List<DictBoard> boardList;
    }

    private static DictLevelData s_data;
    private static Dictionary<int, DictLevel> s_levelMap;
    private static Dictionary<int, DictPack> s_packMap;
    private static Dictionary<int, DictBoard> s_boardMap;

    public static void LoadDictData()
    {
        s_data = Utility.JsonToClass<DictLevelData>(Utility.loadText("dict_level"));
        s_levelMap = new Dictionary<int, DictLevel>();
        foreach (var level in s_data.levelList)
        {
            // A later row with the same id replaces the earlier one in the map, but both stay in
            // levelList.
            s_levelMap[level.id] = level;
        }
        s_packMap = new Dictionary<int, DictPack>();
        foreach (var pack in s_data.packList)
        {
            s_packMap[pack.id] = pack;
        }
        s_boardMap = new Dictionary<int, DictBoard>();
        foreach (var board in s_data.boardList)
        {
            s_boardMap[board.id] = board;
        }
        Debugger.LogD("DictLevelMgr LoadDictData: " + s_levelMap.Count + " levels, " + s_packMap.Count + " packs");
    }

    public static int GetLevelTotalCount()
    {
        // Counts list rows, not distinct ids, so it can exceed the map's count when ids repeat.
        return s_data.levelList.Count;
    }

    /// <summary>
    /// Null for an id past the last level.
    /// </summary>
    public static DictLevel GetDictLeveByID(int levelId)
    {
        DictLevel level;
        // TryGetValue leaves level null on a miss, so an unknown id gives null rather than an
        // exception.
        s_levelMap.TryGetValue(levelId, out level);
        return level;
    }

    public static DictPack GetDictPackByID(int packId)
    {
        DictPack pack;
        s_packMap.TryGetValue(packId, out pack);
        return pack;
    }

    public static DictPack GetDictPackByLevelID(int levelId)
    {
        var level = GetDictLeveByID(levelId);
        return level == null ? null : GetDictPackByID(level.packId);
    }

    public static DictBoard GetDictBoardByLevelID(int levelId)
    {
        // Resolves level to pack to board, and returns null at the first missing link.
        var pack = GetDictPackByLevelID(levelId);
        if (pack == null)
        {
            return null;
        }
        DictBoard board;
        s_boardMap.TryGetValue(pack.boardId, out board);
        return board;
    }

    public static List<DictBoard> GetDictBoardList()
    {
        return s_data.boardList;
    }

    public static List<DictPack> GetDictPakcListByBoardID(int boardId)
    {
        // FindAll builds a new list in table order on each call, unlike GetDictBoardList, which
        // hands out the shared list.
        return s_data.packList.FindAll(pack => pack.boardId == boardId);
    }

    public static List<DictLevel> GetDictLevelListByPackID(int packId)
    {
        return s_data.levelList.FindAll(level => level.packId == packId);
    }

    public static List<DictLevel> GetDictLevelListByBoardID(int boardId)
    {
        return s_data.levelList.FindAll(level => GetDictPackByID(level.packId).boardId == boardId);
    }

    /// <summary>
    /// 0-based position of the level in its pack, e.g. the first level of a pack gives 0.
    /// </summary>
    public static int GetLevelIndexInPack(int levelId)
    {
        var level = GetDictLeveByID(levelId);
        // The index is taken within table order: for a pack whose rows are levels 5, 6, 7 in that
        // order, level 7 gives 2.
        return GetDictLevelListByPackID(level.packId).IndexOf(level);
    }
}
