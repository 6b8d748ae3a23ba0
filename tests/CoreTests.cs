/*
 * Runs xUnit tests against the word-puzzle core: a test reloads WordDB from one of two level
 * files, takes a LevelInfo by id and drives it through UseKey, Hint, Shuffle, GoBack and save and
 * restore, checking the board cells and key states after the steps. Words are entered as TileInfo
 * chains built from board cells, mostly through Designed. WordDB is static, so Dispose, which
 * xUnit calls after every test, loads the file matching LevelDataMgr's mode again. A few tests
 * also cover the encryption, MD5, random-order and reverse-index helpers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelbeRix.Word;
using SelbeRix.Word.DB;
using SelbeRix.Word.WordMJ;
using Xunit;

// The word-puzzle core (002) as 005 calls it, on the shipped Resources/WordGameData files.
public class CoreTests : System.IDisposable
{
    const string Normal = "WordGameData/LevelDataJson";
    const string Daily = "WordGameData/LevelDataJson_DailyPuzzle";

    // The database is left as LevelDataMgr last loaded it, since it reloads only on a change of mode.
    public void Dispose()
    {
        // Daily is picked only for the DailyPuzzle content type; every other type maps to Normal.
        WordDB.ReLoad(Singleton<LevelDataMgr>.Instance.CurWordDBContentType == WordDBContentType.DailyPuzzle ? Daily : Normal);
    }

    static LevelInfo Level(int id, string file = Normal)
    {
        // ReLoad runs before every lookup, so the level comes from the named file whatever an
        // earlier test loaded.
        WordDB.ReLoad(file);
        return WordDB.GetLevelInfo(id);
    }

    static TileInfo[] Tiles(IEnumerable<ContentInfo> cells)
    {
        // Only X and Y are kept, in the order the cells are given, which is the order the word is
        // traced in.
        return cells.Select(c => new TileInfo { X = c.X, Y = c.Y }).ToArray();
    }

    // The designed chain of key k: its cells carry ids (k+1)*1000 + letter index.
    static TileInfo[] Designed(LevelInfo level, int k)
    {
        // For k = 1, ids 2000 to 2999 give 2 under integer division and are taken; sorting by id
        // puts the first letter's cell first.
        return Tiles(level.Maps.Where(c => c.id / 1000 == k + 1).OrderBy(c => c.id));
    }

    static string Word(ContentInfo[] chain)
    {
        return WordMJTools.GetStringByContentArray(chain);
    }

    static List<string> Letters(IEnumerable<int> unitIds)
    {
        // The letters are sorted, so two lists compare equal when they hold the same letters in
        // any order, as is needed after a shuffle moves cells.
        return unitIds.Select(WordHelper.GetCharByUnitId).Select(c => c.ToString()).OrderBy(c => c).ToList();
    }

    [Fact]
    public void ReLoadAndGetLevelInfoReadTheShippedLevels()
    {
        var level = Level(1);
        Assert.True(WordDB.IsLoad);
        // The normal file's levels run 1 to 12 with no gap, so id 13 at the end must give null.
        Assert.Equal(Enumerable.Range(1, 12), WordDB.LevelList.levelList.Select(l => l.Id));
        // Level 1 has the keys WORD and GAMES: 4 + 5 = 9 letters, matching the 9 cells checked
        // next.
        Assert.Equal(new[] { "WORD", "GAMES" }, level.Keys.Select(k => new string(k.UnitIds.Select(WordHelper.GetCharByUnitId).ToArray())));
        Assert.Equal(9, level.Maps.Count);
        // Two lookups must give separate key objects, so playing one LevelInfo cannot change
        // another.
        Assert.NotSame(level.Keys[0], WordDB.GetLevelInfo(1).Keys[0]);
        Assert.Null(WordDB.GetLevelInfo(13));
    }

    [Fact]
    public void EveryShippedLevelPlaysThroughAndShuffles()
    {
        foreach (var file in new[] { Normal, Daily })
        {
            WordDB.ReLoad(file);
            Assert.NotEmpty(WordDB.LevelList.levelList);
            foreach (var id in WordDB.LevelList.levelList.Select(l => l.Id))
            {
                var level = WordDB.GetLevelInfo(id);
                // Every designed word, built with the same id rule as Designed, must be among the
                // hint words.
                var hints = level.Hint().Select(Word).ToList();
                for (int k = 0; k < level.Keys.Count; k++)
                {
                    Assert.Contains(Word(level.Maps.Where(c => c.id / 1000 == k + 1).OrderBy(c => c.id).ToArray()), hints);
                }
                // A second lookup is shuffled, which leaves the first level as loaded for the
                // designed chains below.
                var shuffled = WordDB.GetLevelInfo(id);
                shuffled.Shuffle(0f, 1f, 2);
                // The shuffle must keep one cell for every letter of every key.
                Assert.Equal(level.Keys.Sum(k => k.UnitIds.Length), shuffled.Maps.Count);
                for (int k = 0; k < level.Keys.Count; k++)
                {
                    // Keys are used in index order; the message names the level and key that
                    // failed.
                    Assert.True(level.UseKey(Designed(level, k)), "level " + id + " key " + k);
                }
                // Once every key is used, the board must be empty.
                Assert.Empty(level.Maps);
            }
        }
    }

    [Fact]
    public void TryUseKeyAndUseKeyTakeARealWordAndRefuseAWrongOne()
    {
        var level = Level(1);
        // Four cells in row 3, x from 0 to 3, which the checks below expect to be key 0, WORD.
        var word = new[] { new TileInfo { X = 0, Y = 3 }, new TileInfo { X = 1, Y = 3 }, new TileInfo { X = 2, Y = 3 }, new TileInfo { X = 3, Y = 3 } };
        // A three-cell prefix and the same cells traced backwards must both be refused, and a
        // refused UseKey must leave all 9 cells.
        Assert.False(level.TryUseKey(word.Take(3).ToArray()));
        Assert.False(level.TryUseKey(word.Reverse().ToArray()));
        Assert.False(level.UseKey(word.Take(3).ToArray()));
        Assert.Equal(9, level.Maps.Count);
        Assert.True(level.TryUseKey(word));
        Assert.True(level.UseKey(word));
        Assert.Equal(KeyState.Used, level.Keys[0].State);
        // 9 cells less WORD's 4 leaves 5.
        Assert.Equal(5, level.Maps.Count);
    }

    [Fact]
    public void HintAndSuperHintListPlayableWords()
    {
        var level = Level(1);
        // Sorted, so the check holds whatever order Hint lists the words in.
        Assert.Equal(new[] { "GAMES", "WORD" }, level.Hint().Select(Word).OrderBy(w => w));
        var super = level.SuperHint();
        Assert.NotEmpty(super);
        // Each SuperHint chain is only tried; the next check requires every key still Unused, so
        // TryUseKey must not use a key.
        Assert.All(super, chain => Assert.True(level.TryUseKey(Tiles(chain))));
        Assert.All(level.Keys, k => Assert.Equal(KeyState.Unused, k.State));
    }

    [Fact]
    public void ShuffleKeepsEveryUnusedWordOnTheBoard()
    {
        var level = Level(5);
        // Key 2 is used first, so every shuffle runs with one word already off the board.
        Assert.True(level.UseKey(Designed(level, 2)));
        for (int n = 0; n < 10; n++)
        {
            level.Shuffle(0f, 1f, 2);
            var unused = level.Keys.Where(k => k.State == KeyState.Unused).ToList();
            Assert.Equal(Letters(unused.SelectMany(k => k.UnitIds)), Letters(level.Maps.Select(c => c.UnitId)));
            // No two cells may share a position.
            Assert.Equal(level.Maps.Count, level.Maps.Select(c => (c.X, c.Y)).Distinct().Count());
            var hints = level.Hint().Select(Word).ToList();
            Assert.All(unused, k => Assert.Contains(new string(k.UnitIds.Select(WordHelper.GetCharByUnitId).ToArray()), hints));
        }
    }

    [Fact]
    public void GetDataStringThenInitRestoresAHalfPlayedBoard()
    {
        var level = Level(3);
        Assert.True(level.UseKey(Designed(level, 1)));
        var saved = level.GetDataString();
        // The saved form starts with the level id and a # separator.
        Assert.StartsWith("3#", saved);
        var restored = new LevelInfo();
        Assert.Equal(ResultType.SUCCESS, restored.Init(saved));
        Assert.Equal(WordMJTools.ConvertLevelContentToString(level.Maps), WordMJTools.ConvertLevelContentToString(restored.Maps));
        Assert.Equal(level.Keys.Select(k => k.State), restored.Keys.Select(k => k.State));
        Assert.Equal("Pets", restored.ThemeName);
        // Together with key 1 used above, these finish level 3.
        foreach (var k in new[] { 0, 2, 3 })
        {
            Assert.True(restored.UseKey(Designed(restored, k)));
        }
        // With every key used, only the id and two empty parts between # separators remain.
        Assert.Equal("3##", restored.GetDataString());
    }

    [Fact]
    public void GoBackUndoesTheLastWord()
    {
        var level = Level(2);
        var before = WordMJTools.ConvertLevelContentToString(level.Maps);
        Assert.True(level.UseKey(Designed(level, 0)));
        Assert.True(level.GoBack());
        Assert.Equal(before, WordMJTools.ConvertLevelContentToString(level.Maps));
        Assert.Equal(KeyState.Unused, level.Keys[0].State);
        // A second GoBack, with the one word already undone, must return false.
        Assert.False(level.GoBack());
    }

    [Fact]
    public void MapAnalyticsExploresALevelWithoutTouchingIt()
    {
        var level = Level(2);
        var result = level.GetMapAnalytics();
        Assert.True(result.PathCount > 1);
        Assert.InRange(result.DeathRate, 0f, 1f);
        // For example, 3 dead-end paths out of 12 would give a DeathRate of 0.25.
        Assert.Equal(result.NoPathCount / (float)result.PathCount, result.DeathRate);
        Assert.Contains(result.UseKeyPathRecoderList, r => !r.isNokey && r.keyPathList.Count == 3);
        // The level itself must be untouched: all 12 cells on the board and every key unused.
        Assert.Equal(12, level.Maps.Count);
        Assert.All(level.Keys, k => Assert.Equal(KeyState.Unused, k.State));
        // A new analysis of the returned MapCloneInfo must count the same paths, so the clone
        // holds the board as it was analysed.
        Assert.Equal(result.PathCount, new MapInfoAnalyticsTool(result.MapCloneInfo).GetResult().PathCount);
    }

    [Fact]
    public void EncryptScriptRoundTripsAndPassesPlainTextThrough()
    {
        // The é makes the round trip cover a character that takes more than one UTF-8 byte.
        var text = "{\"levelList\":[]} é";
        var encoded = Encoding.UTF8.GetString(EncryptScript.EncypeDataWithKey(text, EncryptScript.DefaultKey));
        Assert.StartsWith("ENCODE16", encoded);
        // The 8-character prefix is cut off before the body is checked against the input.
        Assert.NotEqual(text, encoded.Substring(8));
        Assert.Equal(text, EncryptScript.DecryptByKey(encoded, EncryptScript.DefaultKey));
        // Text without the prefix must come back unchanged.
        Assert.Equal(text, EncryptScript.DecryptByKey(text, EncryptScript.DefaultKey));
    }

    [Fact]
    public void Md5OfAKnownString()
    {
        // The known MD5 of "abc", in uppercase hex.
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Md5.GetMD5HashFromString("abc"));
        // Slip: a file was opened for writing too, so a read-only one (as /sys files are, even to root) gave no hash.
        string readOnly = "/sys/class/net/lo/address";
        // Hashing the file's text must equal hashing the file itself; the path is one that Linux
        // provides.
        Assert.Equal(Md5.GetMD5HashFromString(System.IO.File.ReadAllText(readOnly)), Md5.GetMD5HashFromFile(readOnly));
    }

    // Slip: Next(0, nums - 1) never picked the last free slot, so two keys always kept their order.
    [Fact]
    public void RandomKeyOrderReachesEveryOrder()
    {
        var orders = Enumerable.Range(0, 300).Select(_ => string.Join("", WordMJTools.GetIndexRandomNum(0, 3))).Distinct().ToList();
        // Six distinct strings means all 3! = 6 orders of three indices turned up in 300 draws.
        Assert.Equal(6, orders.Count);
    }

    // Slip: a single reverse index with no separator was dropped.
    [Fact]
    public void SingleReverseIndexIsKept()
    {
        Assert.Equal(new[] { 1 }, WordMJTools.GetReverseIntListByJson("1"));
        Assert.Equal(1f / 6f, Level(11).ReverseRate);
    }
}
