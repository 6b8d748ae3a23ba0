/*
 * Reads the dictionary-backed managers after one full game start, and compares what they return
 * with fixed values. The constructor runs GameWorld.Start before every fact. Edits to the
 * dictionary data will fail these checks.
 */
using Xunit;

// The dictionary managers (Resources/Data/dict_*) as the game's own managers read them.
public class DictTests
{
    public DictTests()
    {
        GameWorld.Start();
    }

    [Fact]
    public void LevelResolvesItsPackBoardAndPlaceInPack()
    {
        var levels = Singleton<LevelDataMgr>.Instance;
        // Level 8 is expected in pack 3 and board 2, at index 1 within the pack. Level 9 ends that
        // pack, and the level table holds 12 levels in all.
        levels.CurrentLevelID = 8;
        Assert.Equal(3, levels.CurDictPack.id);
        Assert.Equal(2, levels.CurDictBoard.id);
        Assert.Equal(1, DictLevelMgr.GetLevelIndexInPack(levels.CurrentLevelID));
        Assert.False(levels.CheckLastLevelOfPack());
        levels.CurrentLevelID = 9;
        Assert.True(levels.CheckLastLevelOfPack());
        Assert.Equal(12, DictLevelMgr.GetLevelTotalCount());
    }

    [Fact]
    public void ItemCostsComeFromTheConstants()
    {
        var items = Singleton<ItemDataMgr>.Instance;
        Assert.Equal(DictGameConstMgr.GetValueByKey<int>("hintCost"), items.HintCostAfterDiscount());
        Assert.Equal(30, items.HintCostAfterDiscount());
        Assert.Equal(20, items.ShuffleCostAfterDiscount());
        Assert.Equal(60, items.ClueCostAfterDiscount());
    }

    [Fact]
    public void LevelStatisticFindsTheStartPackOfATopLevel()
    {
        Assert.Equal("pack2", LevelStatistic.Instance.GetStartPackByTopLevel(26, out int packIndex));
        Assert.Equal(1, packIndex);
        // No level reached yet: no pack.
        Assert.Null(LevelStatistic.Instance.GetStartPackByTopLevel(0, out packIndex));
        Assert.Equal(-1, packIndex);
    }

    [Fact]
    public void MissingLocalizationKeyGivesEmptyText()
    {
        // A key that is missing yields an empty string, not null. The second text is a format
        // string, and the level number fills it.
        Assert.Equal("", DictLocalizationMgr.GetText("no_such_key"));
        Assert.Equal("Level 3", string.Format(DictLocalizationMgr.GetText("level_summary_level_tip"), 3));
    }
}
