/*
 * Runs the extra-word, event-flag and daily-puzzle managers over a save folder of their own, and
 * checks that what they save survives a simulated restart. The constructor points the persistent
 * data path at a fresh temp folder, loads the dictionaries the managers read, and initialises the
 * level and item singletons. Each fact calls InitData and changes state. It then calls
 * DataStorage.SetEncrypt(false) and InitData again, so the managers re-read their saves. In the
 * bonus-word fact, the class also registers itself as a message observer to record the manager's
 * messages in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelbeRix.Utils;
using Xunit;

// The game's own managers (ExtraWordMgr, EventDataMgr, DailyPuzzleMgr) over a fresh save folder.
public class GameMgrTests : IMessageObserver
{
    /// <summary>
    /// Holds the messages received while registered, in arrival order. Assertions compare their
    /// names and bodies by position.
    /// </summary>
    private readonly List<MessageEvent> _messages = new List<MessageEvent>();

    public GameMgrTests()
    {
        // xUnit creates a new instance for every fact, so each fact starts over an empty folder
        // with no saved data.
        string dir = Path.Combine(Path.GetTempPath(), "gamemgr-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        DataStorage.SetEncrypt(false); // a new start on the fresh folder

        DictLevelMgr.LoadDictData();
        DictLocalizationMgr.LoadDictData();
        DictGameConstMgr.LoadDictData();
        DictDailyPuzzleMgr.LoadDictData();
        GameApp.Mode = GameMode.Normal;
        Singleton<LevelDataMgr>.Instance.InitData();
        Singleton<ItemDataMgr>.Instance.InitData();
    }

    void IMessageObserver.handleNotification(MessageEvent note) { _messages.Add(note); }

    IList<string> IMessageObserver.ListNotificationInterests()
    {
        return new List<string> { "msg_on_collect_extra_word", "msg_teach_first_extra_word", "msg_on_get_extra_word_reward" };
    }

    [Fact]
    public void BonusWordIsCountedAndItsRewardPaysCoins()
    {
        var extra = Singleton<ExtraWordMgr>.Instance;
        extra.InitData();
        Assert.True(ExtraWordDB.CheckExtraWord("GAME"));
        Assert.False(ExtraWordDB.CheckExtraWord("QXZ"));

        MessageEventMgr.Instance.RegisterObserver(this);
        try
        {
            // Level 1 (the tutorial) blocks bonus words; a later level's load lifts the block.
            extra.IsExtraWordBlock = true;
            Assert.False(extra.AddNewExtraWord("GAME"));
            extra.IsExtraWordBlock = false;

            // This count is read before the word is added, so the check below can prove it rose by
            // exactly one.
            int levelExtraWords = Singleton<LevelDataMgr>.Instance.GetTopLevelExtraWordCount();
            Assert.True(extra.CheckNewExtraWord("GAME"));
            Assert.True(extra.AddNewExtraWord("GAME"));
            Assert.False(extra.CheckNewExtraWord("GAME"));
            Assert.Equal(1, extra.CollectCountTotal);
            Assert.Equal(levelExtraWords + 1, Singleton<LevelDataMgr>.Instance.GetTopLevelExtraWordCount());
            // The first word collected also posts the teaching message, before the collect
            // message, with the word itself as its body.
            Assert.Equal(new[] { "msg_teach_first_extra_word", "msg_on_collect_extra_word" }, _messages.ConvertAll(m => m.Name));
            Assert.Equal("GAME", _messages[0].Body);

            // Eight more words make nine, one short of a full reward, so progress reads 0.9. The
            // tenth word, MOON, fills it to 1.
            foreach (var word in new[] { "PLAY", "WORD", "CAT", "DOG", "SUN", "TREE", "BOOK", "LAMP" })
            {
                Assert.True(ExtraWordDB.CheckExtraWord(word));
                Assert.True(extra.AddNewExtraWord(word));
            }
            Assert.False(extra.CheckNoWordRewardFull());
            Assert.Equal(0.9f, extra.getRewardProgressPercentage(), 3);
            Assert.True(extra.AddNewExtraWord("MOON"));
            Assert.True(extra.CheckNoWordRewardFull());
            Assert.Equal(1f, extra.getRewardProgressPercentage());

            int coins = Singleton<ItemDataMgr>.Instance.Coin;
            // Collecting pays GetCoinRewardCount coins and resets the progress, so the reward is
            // no longer full.
            extra.CollectExtrWordReward();
            Assert.Equal(coins + extra.GetCoinRewardCount(), Singleton<ItemDataMgr>.Instance.Coin);
            Assert.False(extra.CheckNoWordRewardFull());
            Assert.Equal("msg_on_get_extra_word_reward", _messages[_messages.Count - 1].Name);

            // A new start keeps the count and the found words of this level.
            DataStorage.SetEncrypt(false);
            extra.InitData();
            Singleton<ItemDataMgr>.Instance.InitData();
            Assert.Equal(10, extra.CollectCountTotal);
            Assert.False(extra.CheckNewExtraWord("MOON"));
            Assert.Equal(coins + extra.GetCoinRewardCount(), Singleton<ItemDataMgr>.Instance.Coin);
        }
        finally
        {
            MessageEventMgr.Instance.RemoveObserver(this);
        }
    }

    [Fact]
    public void EventFlagsCountersAndEventsSurviveANewStart()
    {
        var events = Singleton<EventDataMgr>.Instance;
        // A fresh folder starts with ads on, sound on, no events triggered and a gift
        // recommendation due.
        events.InitData();
        Assert.False(events.IsNoAds);
        Assert.True(events.IsSfxOn);
        Assert.False(EventDataMgr.IsEventTriggered("pack2_played"));
        Assert.True(events.CheckShouldRecommendGift());

        events.IsNoAds = true;
        events.IsSfxOn = false;
        ++events.DailyRewardTimes;
        ++events.DailyRewardTimes;
        EventDataMgr.TriggerEvent("pack2_played");
        // OnRecommendGift records that the recommendation was made. That is why
        // CheckShouldRecommendGift is false after the reload.
        events.OnRecommendGift();

        DataStorage.SetEncrypt(false); // a new start reads the saved record
        events.InitData();
        Assert.True(events.IsNoAds);
        Assert.False(events.IsSfxOn);
        Assert.Equal(2, events.DailyRewardTimes);
        Assert.True(EventDataMgr.IsEventTriggered("pack2_played"));
        Assert.False(EventDataMgr.IsEventTriggered("pack3_played"));
        Assert.False(events.CheckShouldRecommendGift());
        Assert.False(events.IsUserFromCoronaVersion);
    }

    [Fact]
    public void DailyPuzzleLoadsTodaysLevel()
    {
        var daily = Singleton<DailyPuzzleMgr>.Instance;
        var levels = Singleton<LevelDataMgr>.Instance;
        daily.InitData();
        try
        {
            // GetCurDay and GetCurMonth follow the local clock. An available day is reported as
            // true with an empty localization key.
            Assert.Equal(DateTime.Now.Day, daily.GetCurDay());
            Assert.Equal(DateTime.Now.Month, daily.GetCurMonth());
            string locKey;
            Assert.True(daily.CheckDailyTimeAvailable(out locKey));
            Assert.Equal("", locKey);

            // The player's first day plays the teaching puzzle.
            daily.OnEnterDailyPuzzle();
            Assert.True(daily.isFirstDailyPuzzleDay());
            // GameApp.Mode is static and shared with other facts. It is switched to Daily before
            // loading and set back to Normal in finally.
            GameApp.Mode = GameMode.Daily;
            Assert.Equal(LoadLevelResultType.Designed, levels.LoadLevel(GameMode.Daily, GameConst.DailyPuzzleLevelID_ForTeach));
            Assert.Equal(GameConst.DailyPuzzleLevelID_ForTeach, levels.CurLevelInfo.Id);

            // Today's own puzzle, and its saved board on the next load.
            int todayLevel = daily.DailyPuzzleDataRecord.currentDayID;
            Assert.Equal(LoadLevelResultType.Designed, levels.LoadLevel(GameMode.Daily, todayLevel));
            Assert.Equal(todayLevel, levels.CurLevelInfo.Id);
            // After SaveTopLevelContent, the same ID loads as Saved rather than Designed, so the
            // stored board is used.
            daily.SaveTopLevelContent();
            Assert.Equal(LoadLevelResultType.Saved, levels.LoadLevel(GameMode.Daily, todayLevel));

            // Stars found today add to the month when the puzzle is passed.
            daily.AddPuzzleStar(DictGameConstMgr.GetPuzzleStarRequireCount(0), ItemSourceType.FromDailyPuzzle);
            Assert.Equal(0, daily.GetCurrentMonthlyStar());
            daily.OnPassDailyPuzzle();
            Assert.True(daily.DailyPuzzleDataRecord.isPass);
            Assert.Equal(DictGameConstMgr.GetPuzzleStarRequireCount(0), daily.GetCurrentMonthlyStar());
            Assert.Equal(daily.GetCurrentMonthFridgeMagnetID(0), Assert.Single(daily.GetAllMagnetsData()).id);

            DataStorage.SetEncrypt(false);
            daily.InitData();
            Assert.True(daily.DailyPuzzleDataRecord.isPass);
            Assert.Single(daily.GetAllMagnetsData());
        }
        finally
        {
            GameApp.Mode = GameMode.Normal;
        }
    }
}
