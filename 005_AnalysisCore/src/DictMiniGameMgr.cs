using SelbeRix.Utils;
using System;
using System.Collections.Generic;

/// <summary>
/// One mini game row of dict_mini_game: id is a MiniGameID, entranceCost is in mini-game coins,
/// unlockLevel the top level that opens it, maxLevel the highest difficulty, maxTeachStep the
/// tutorial rounds, eachWordReward the coins paid for each right word.
/// </summary>
[Serializable]
public class DictMiniGame
{
    public int id;
    public int entranceCost;
    public int unlockLevel;
    public int maxLevel;
    public int maxTeachStep;
    public int eachWordReward;
}

/// <summary>
/// Mini games and their word sets, loaded once from Resources/Data/dict_mini_game. Each word set
/// (type = MiniGameWordSetType) must hold more words than the rounds that draw from it.
/// </summary>
public static class DictMiniGameMgr
{
    [Serializable]
    private class DictMiniGameWordSet
    {
        public int type;
        public List<string> words;
    }

    [Serializable]
    private class DictMiniGameData
    {
        public List<DictMiniGame> gameList;
        public List<DictMiniGameWordSet> wordSetList;
    }

    public static Dictionary<int, DictMiniGame> s_miniGameMap = new Dictionary<int, DictMiniGame>();
    private static Dictionary<int, List<string>> s_wordSetMap = new Dictionary<int, List<string>>();

    public static void LoadDictData()
    {
        var data = Utility.JsonToClass<DictMiniGameData>(Utility.loadText("dict_mini_game"));
        s_miniGameMap.Clear();
        foreach (var game in data.gameList)
        {
            s_miniGameMap[game.id] = game;
        }
        s_wordSetMap.Clear();
        foreach (var wordSet in data.wordSetList)
        {
            s_wordSetMap[wordSet.type] = wordSet.words;
        }
        Debugger.LogD("DictMiniGameMgr LoadDictData: " + s_miniGameMap.Count + " games, " + s_wordSetMap.Count + " word sets");
    }

    /// <summary>
    /// Null for a game the table lacks.
    /// </summary>
    public static DictMiniGame GetMiniGameByID(MiniGameID id)
    {
        DictMiniGame game;
        s_miniGameMap.TryGetValue((int)id, out game);
        return game;
    }

    public static List<string> getWordSetByType(MiniGameWordSetType type)
    {
        return s_wordSetMap[(int)type];
    }
}
