using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using SelbeRix.Word;
using UnityEngine;
using Xunit;

// Aids in play: hint and super hint, clue, shuffle, the stuck board and its choices, tutorials and the idle
// auto-tip, on the play screen that PlayFixture builds, through the buttons' and messages' entry methods.
public class PlayAidsTests
{
    // Opens the play screen on level id as the player's top level and lets the level start.
    static PlayFixture.Play OpenLevel(int id, float run = 3f)
    {
        var levels = Singleton<LevelDataMgr>.Instance;
        levels.TopLevelID = id;
        levels.CurrentLevelID = id;
        var play = PlayFixture.Open();
        GameWorld.Run(run);
        return play;
    }

    // A dialog prefab, as PopupDialogByDef opens it.
    static T Dialog<T>(string name) where T : BaseView
    {
        var dialog = PlayFixture.RegisterDialog<T>(name);
        // A button of a prefab draws with an Image of its own.
        foreach (var button in dialog.GetComponentsInChildren<UnityEngine.UI.Button>(true)) button.gameObject.AddComponent<UnityEngine.UI.Image>();
        return dialog;
    }

    // The open dialog of that script, if any.
    static T Open<T>() where T : Component => GameViewMgr.Instance.m_dialogParent.GetComponentInChildren<T>();

    // Records the messages of the given names, with their bodies, as the game's observers hear them.
    sealed class Heard : IMessageObserver, IDisposable
    {
        readonly string[] _names;
        public readonly List<(string Name, object Body)> Events = new List<(string, object)>();
        public Heard(params string[] names) { _names = names; MessageEventMgr.Instance.RegisterObserver(this); }
        public IList<string> ListNotificationInterests() => _names;
        // A table body is copied, since a sender may reuse it.
        public void handleNotification(MessageEvent n) => Events.Add((n.Name, n.Body is System.Collections.Hashtable h ? h.Clone() : n.Body));
        public void Dispose() => MessageEventMgr.Instance.RemoveObserver(this);
        public List<object> Bodies(string name) => Events.Where(e => e.Name == name).Select(e => e.Body).ToList();
    }

    // Steps frames until done (at most 10 s of real time): the shuffle's awaited Task.Run runs on a worker thread,
    // and the engine hands its continuation back to the main thread in the loop, as Unity does.
    static void RunUntil(Func<bool> done)
    {
        for (var watch = Stopwatch.StartNew(); !done() && watch.Elapsed.TotalSeconds < 10; Thread.Sleep(5))
        {
            EngineHost.Step();
        }
    }

    // Runs a shuffle to its end: the board given back and the screen's input unblocked.
    static void RunShuffle(Heard heard, int over = -1)
    {
        over = over < 0 ? heard.Bodies("msg_shuffle_over").Count : over;
        RunUntil(() => heard.Bodies("msg_shuffle_over").Count > over && GameViewMgr.Instance.CurrentScreen.IsFocused);
        Assert.True(heard.Bodies("msg_shuffle_over").Count > over, "the shuffle never ended");
    }

    // Each unused word is on the board, the board's buttons are its cells, and one can be traced.
    static void AssertBoardHoldsTheUnusedWords(PlayFixture.Play play)
    {
        var level = Singleton<LevelDataMgr>.Instance.CurLevelInfo;
        var unused = level.Keys.Where(k => k.State == KeyState.Unused).Select(k => new string(k.UnitIds.Select(WordHelper.GetCharByUnitId).ToArray())).ToList();
        Assert.Equal(string.Concat(unused).OrderBy(c => c), level.Maps.Select(c => WordHelper.GetCharByUnitId(c.UnitId)).OrderBy(c => c));
        Assert.Equal(level.Maps.Select(c => (c.id, c.X, c.Y)).OrderBy(c => c),
            play.Controller.UsingCharButtonList.Select(b => (b.ButtonID, b.real_coordinate.x, b.real_coordinate.y)).OrderBy(c => c));
        var traceable = level.Hint().Select(chain => string.Concat(chain.Select(c => WordHelper.GetCharByUnitId(c.UnitId)))).ToList();
        Assert.All(unused, word => Assert.Contains(word, traceable));
        Assert.False(play.Hint.CheckGameStuckNow());
        Assert.Equal(string.Concat(HintPath(play).Select(id => level.Maps.First(c => c.id == id)).Select(c => WordHelper.GetCharByUnitId(c.UnitId))),
            Word(play, HintPath(play)));
    }

    // Saves, as the level's own record (the normal level's unless save is given), its current board with the letters
    // moved between cells so that no word can be traced (a stuck board), as the next load of the top level reads it.
    static void SaveStuckBoard(Action save = null)
    {
        var levels = Singleton<LevelDataMgr>.Instance;
        var maps = levels.CurLevelInfo.Maps;
        var letters = maps.Select(c => c.UnitId).ToList();
        var random = new System.Random(1);
        for (int tries = 0; ; tries++)
        {
            var order = letters.OrderBy(_ => random.Next()).ToList();
            for (int i = 0; i < maps.Count; i++) maps[i].UnitId = order[i];
            var check = levels.GetInitLevelInfoByID(levels.CurLevelInfo.Id);
            check.Init(levels.CurLevelInfo.GetDataString());
            if (check.Hint().Count == 0) break;
            Assert.True(tries < 1000, "no stuck board found");
        }
        (save ?? (() => levels.SaveTopLevelContent()))();
    }

    static int[] HintPath(PlayFixture.Play play) => play.Hint.HintWordPath.ToArray();

    // Steps frames until a dialog of that script opens (at most 10 s of game time); returns it.
    static T Opened<T>() where T : Component
    {
        for (int frame = 0; Open<T>() == null && frame < 600; frame++) EngineHost.Step();
        return Open<T>();
    }

    static string Word(PlayFixture.Play play, IEnumerable<int> cells) => string.Concat(cells.Select(id => PlayFixture.Button(play, id).character));

    [Fact]
    public void HintIsPaidWithAnItemThenWithCoinsAtTheDiscountThenRefused()
    {
        string log = GameWorld.Capture(() =>
        {
            GameWorld.Start();
            var play = OpenLevel(6);
            var items = Singleton<ItemDataMgr>.Instance;
            var level = Singleton<LevelDataMgr>.Instance.CurLevelInfo;

            // A hint item is spent first; the hint shows the whole next word, letter by letter.
            items.AddItem(ItemType.hint, 1, ItemSourceType.FromTeach);
            var path = HintPath(play);
            Assert.Contains(level.SuperHint(), chain => chain.Select(c => c.id).SequenceEqual(path));
            using var pressed = new Heard("msg_pressed_new_button");
            PlayFixture.Click(play.UI.btnHint);
            GameWorld.Run(3f);
            Assert.Equal(0, items.Hint);
            Assert.Equal(100, items.Coin);
            var shown = pressed.Bodies("msg_pressed_new_button").Select(b => (string)((System.Collections.Hashtable)b)["pressed_word"]).ToList();
            Assert.Equal(Enumerable.Range(1, path.Length).Select(n => Word(play, path.Take(n))), shown.Take(path.Length));
            // Only one hint a step.
            PlayFixture.Click(play.UI.btnHint);
            Assert.Equal(100, items.Coin);

            // The word traced, the next hint is paid in coins, at half price with a hint discount card.
            PlayFixture.Trace(play, path);
            GameWorld.Run(2f);
            Assert.False(play.Hint.UsedHintThisStep);
            items.AddItemByID(11, ItemSourceType.FromTeach);
            Assert.Equal(15, items.HintCostAfterDiscount());
            int coins = items.Coin;
            PlayFixture.Click(play.UI.btnHint);
            GameWorld.Run(3f);
            Assert.Equal(coins - 15, items.Coin);
            Assert.True(play.Hint.UsedHintThisStep);

            // The card expired, the full price is asked; with too few coins the shop opens and no hint runs.
            items.ItemData.disCountPeriodTimeForHint = DateTime.Now.AddSeconds(-1).ToFileTime();
            Assert.Equal(30, items.HintCostAfterDiscount());
            PlayFixture.Trace(play, HintPath(play));
            GameWorld.Run(2f);
            items.UseItem(ItemType.coin, items.Coin - 29);
            Dialog<ShopDialog>("ShopDialog");
            PlayFixture.Click(play.UI.btnHint);
            GameWorld.Run(1f);
            Assert.Equal(29, items.Coin);
            Assert.False(play.Hint.UsedHintThisStep);
            Assert.NotNull(Open<ShopDialog>());
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void HintUsedTwiceIsPaidOnceAndALetterHintReplaysItsLetter()
    {
        string log = GameWorld.Capture(() =>
        {
            GameWorld.Start();
            var play = OpenLevel(6);
            var items = Singleton<ItemDataMgr>.Instance;
            Func<int[], IEnumerable<int>> hinted = path => path.Where(id => PlayFixture.Button(play, id).hintImage.gameObject.activeSelf);

            // A second use while the word is being shown is refused, and not paid.
            items.AddItem(ItemType.hint, 2, ItemSourceType.FromTeach);
            var path = HintPath(play);
            play.Hint.UseHint(true);
            play.Hint.UseHint(true);
            GameWorld.Run(0.6f * path.Length);
            Assert.Equal(1, items.Hint);
            Assert.Equal(path, hinted(path));

            // Letter by letter, the replay each second shows the same first letter, never the next ones.
            GameConst.HintWholeWord = false;
            try
            {
                PlayFixture.Trace(play, path);
                GameWorld.Run(2f);
                path = HintPath(play);
                play.Hint.UseHint(true);
                GameWorld.Run(path.Length + 1.5f);
                Assert.Equal(new[] { path[0] }, hinted(path));
            }
            finally { GameConst.HintWholeWord = true; }
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void ClueIsRefusedThenPaidInCoinsAndShowsTheThemeNameForGood()
    {
        string log = GameWorld.Capture(() =>
        {
            string dir = GameWorld.Start();
            var play = OpenLevel(6);
            var items = Singleton<ItemDataMgr>.Instance;
            var levels = Singleton<LevelDataMgr>.Instance;
            Assert.False(levels.CheckShowClueTip());
            Dialog<GoldCoinOrAdCostDialog>("GoldCoinOrAdCostDialog");

            // No clue item: the cost dialog asks for coins; closed, nothing is spent or shown.
            PlayFixture.Click(play.UI.btnShowClue);
            GameWorld.Run(1f);
            Open<GoldCoinOrAdCostDialog>().On_Close_Click(null);
            GameWorld.Run(1f);
            Assert.Null(Open<GoldCoinOrAdCostDialog>());
            Assert.Equal(100, items.Coin);
            Assert.False(levels.CheckShowClueTip());

            // Paid: the theme name is shown and the clue stays used on this level.
            PlayFixture.Click(play.UI.btnShowClue);
            GameWorld.Run(1f);
            Open<GoldCoinOrAdCostDialog>().On_ButtonCoin_Click(null);
            GameWorld.Run(2f);
            Assert.Equal(40, items.Coin);
            Assert.Equal(levels.CurLevelInfo.ThemeName, play.UI.textClueContent.text);
            Assert.NotEmpty(play.UI.textClueContent.text);
            Assert.True(levels.CheckShowClueTip());
            GameWorld.Start(dir);
            Assert.True(Singleton<LevelDataMgr>.Instance.CheckShowClueTip());
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void ShuffleWithAnItemThenWithCoinsKeepsEveryUnusedWordOnTheBoard()
    {
        string log = GameWorld.Capture(() =>
        {
            GameWorld.Start();
            var play = OpenLevel(6);
            var items = Singleton<ItemDataMgr>.Instance;
            var levels = Singleton<LevelDataMgr>.Instance;
            using var heard = new Heard("msg_shuffle_over", "msg_game_got_stuck");
            PlayFixture.Trace(play, HintPath(play));
            GameWorld.Run(2f);
            Assert.Single(levels.CurLevelInfo.Keys, k => k.State == KeyState.Used);
            int coins = items.Coin;

            // A shuffle item is spent first.
            items.AddItem(ItemType.shuffle, 1, ItemSourceType.FromTeach);
            PlayFixture.Click(play.UI.btnShuffle);
            RunShuffle(heard);
            Assert.Equal(0, items.Shuffle);
            Assert.Equal(coins, items.Coin);
            AssertBoardHoldsTheUnusedWords(play);

            // Then coins, through the cost dialog.
            Dialog<GoldCoinOrAdCostDialog>("GoldCoinOrAdCostDialog");
            PlayFixture.Click(play.UI.btnShuffle);
            GameWorld.Run(1f);
            Open<GoldCoinOrAdCostDialog>().On_ButtonCoin_Click(null);
            RunShuffle(heard);
            Assert.Equal(coins - 20, items.Coin);
            AssertBoardHoldsTheUnusedWords(play);
            Assert.Empty(heard.Bodies("msg_game_got_stuck"));
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void StuckBoardIsShuffledByItselfOrOffersCoinsOrARestart()
    {
        string log = GameWorld.Capture(() =>
        {
            GameWorld.Start();
            var levels = Singleton<LevelDataMgr>.Instance;
            var items = Singleton<ItemDataMgr>.Instance;
            levels.TopLevelID = 6;
            levels.CurrentLevelID = 6;
            levels.LoadLevel(GameMode.Normal, 6);
            SaveStuckBoard();
            using var heard = new Heard("msg_shuffle_over", "msg_game_got_stuck");

            // Loaded stuck, the board is found stuck and shuffled by itself (GameConst.AutoShuffleOnGameStuck).
            var play = OpenLevel(6, 0f);
            RunShuffle(heard, 0);
            Assert.Single(heard.Bodies("msg_game_got_stuck"));
            Assert.Equal(1, levels.GetTopLevelShuffleCountByAuto());
            AssertBoardHoldsTheUnusedWords(play);

            // Without the automatic shuffle the no-solution dialog offers a shuffle for coins ...
            GameConst.AutoShuffleOnGameStuck = false;
            try
            {
                Dialog<NoSolutionDialog>("NoSolutionDialog");
                SaveStuckBoard();
                play.Controller.LoadLevelFromWordSDK(GameMode.Normal, LoadLevelType.Normal);
                GameWorld.Run(3f);
                Assert.Equal(2, heard.Bodies("msg_game_got_stuck").Count);
                int coins = items.Coin;
                Open<NoSolutionDialog>().On_ButtonSpendCoin_Click(null);
                RunShuffle(heard);
                Assert.Equal(coins - 20, items.Coin);
                AssertBoardHoldsTheUnusedWords(play);

                // ... or a restart of the level from its design, its cell rewards dropped.
                SaveStuckBoard();
                play.Controller.LoadLevelFromWordSDK(GameMode.Normal, LoadLevelType.Normal);
                GameWorld.Run(3f);
                Open<NoSolutionDialog>().On_ButtonRestart_Click(null);
                GameWorld.Run(3f);
                Assert.Null(Open<NoSolutionDialog>());
                Assert.Equal(0, levels.CurrentLevelRewardLeft());
                Assert.Equal(levels.GetInitLevelInfoByID(6).GetDataString(), levels.CurLevelInfo.GetDataString());
                Assert.Equal(3, heard.Bodies("msg_game_got_stuck").Count);
            }
            finally { GameConst.AutoShuffleOnGameStuck = true; }
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void StuckDailyPuzzleDeclinedRestartsTheDailyPuzzle()
    {
        string log = GameWorld.Capture(() =>
        {
            GameWorld.Start();
            var levels = Singleton<LevelDataMgr>.Instance;
            var daily = Singleton<DailyPuzzleMgr>.Instance;
            levels.TopLevelID = 6;
            levels.CurrentLevelID = 6;
            levels.LoadLevel(GameMode.Normal, 6);
            levels.SaveTopLevelContent();
            int rewards = levels.CurrentLevelRewardLeft();
            GameApp.Mode = GameMode.Daily;
            daily.OnEnterDailyPuzzle();
            daily.IsTeachDailyPuzzleGame = true;
            var play = PlayFixture.Open();
            foreach (ColorThemeSprite theme in GameSprites.Instance.colorThemeArray)
            {
                theme.btnCircleBg = PlayFixture.Child(GameSprites.Instance.transform, "btnCircleBg", typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
            }
            GameWorld.Run(3f);
            int puzzle = levels.CurLevelInfo.Id;
            GameConst.AutoShuffleOnGameStuck = false;
            try
            {
                // Stuck, the no-solution dialog declined: the daily puzzle loads again; the normal level keeps its rewards.
                Dialog<NoSolutionDialog>("NoSolutionDialog");
                SaveStuckBoard(daily.SaveTopLevelContent);
                play.Controller.LoadLevelFromWordSDK(GameMode.Daily, LoadLevelType.Normal);
                GameWorld.Run(3f);
                Open<NoSolutionDialog>().On_ButtonRestart_Click(null);
                GameWorld.Run(3f);
                Assert.Equal(puzzle, levels.CurLevelInfo.Id);
                Assert.False(play.Hint.CheckGameStuckNow());
                Assert.Equal(rewards, levels.CurrentLevelRewardLeft());
            }
            finally { GameConst.AutoShuffleOnGameStuck = true; }
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void TeachDialogsClosedAtOnceGiveTheirButtonsBack()
    {
        string log = GameWorld.Capture(() =>
        {
            // Level 3: "OK" tapped as the hint and shuffle buttons are handed over; they stay on the play screen.
            string dir = GameWorld.Start();
            Dialog<HintAndShuffleTeachDialog>("HintAndShuffleTeachDialog");
            var play = OpenLevel(3, 0f);
            var parent = play.UI.btnHint.transform.parent;
            Opened<HintAndShuffleTeachDialog>().On_ButtonOk_Click(null);
            GameWorld.Run(2f);
            Assert.Null(Open<HintAndShuffleTeachDialog>());
            Assert.All(new[] { play.UI.btnHint, play.UI.btnShuffle }, b => Assert.Same(parent, b.transform.parent));

            // Level 4: the reward tutorial closed at once leaves its letters on the board, live.
            GameWorld.Start(dir);
            Dialog<LevelGridRewardTeachDialog>("LevelGridRewardTeachDialog");
            Dialog<DailyRewardDialog>("DailyRewardDialog");
            play = OpenLevel(4, 0f);
            Opened<LevelGridRewardTeachDialog>().On_Close_Click(null);
            GameWorld.Run(2f);
            var board = play.Controller.UsingCharButtonList.First(b => !b.WithReward).transform.parent;
            Assert.All(play.Controller.UsingCharButtonList.Where(b => b.WithReward), b => Assert.True(b.transform.parent == board && b.triggerArea.gameObject.activeSelf));
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void Level1TeachesItsTwoWordsThenWelcomes()
    {
        string log = GameWorld.Capture(() =>
        {
            GameWorld.Start();
            Dialog<TitleAndContentDialog>("TitleAndContentDialog");
            PlayFixture.RegisterDialog<LevelSummaryDialog>("LevelSummaryDialog").gameObject.AddComponent<AnimFrameEventSender>();
            var play = OpenLevel(1);
            var items = Singleton<ItemDataMgr>.Instance;
            Assert.True(play.Teach.IsTeaching);
            Assert.False(play.AutoSlide.AutoSlideEnabled);

            // No hint while the tutorial runs.
            items.AddItem(ItemType.hint, 1, ItemSourceType.FromTeach);
            play.Hint.UseHint(true);
            Assert.Equal(1, items.Hint);

            // The taught words, traced on the lifted letters: the first row, then the word with two turns.
            foreach (var cells in new[] { new[] { (0, 3), (1, 3), (2, 3), (3, 3) }, new[] { (3, 2), (2, 2), (1, 2), (1, 1), (2, 1) } })
            {
                GameWorld.Run(3f);
                Assert.All(cells, c => Assert.Same(play.Teach.charButtonLayer, play.Controller.GetCharButtonByPos(new Vec2(c.Item1, c.Item2)).transform.parent));
                PlayFixture.Trace(play, cells.Select(c => play.Controller.GetCharButtonByPos(new Vec2(c.Item1, c.Item2)).ButtonID).ToList());
            }
            GameWorld.Run(3f);
            Assert.Empty(Singleton<LevelDataMgr>.Instance.CurLevelInfo.Maps);
            Assert.False(play.Teach.IsTeaching);
            Assert.Equal(DictLocalizationMgr.GetText("teach_content_step_3"), Open<TitleAndContentDialog>().textContent.text);
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void Levels2To4TeachClueHintAndShuffleAndGridRewardsOnceAndTheIdleTipTracesTheHint()
    {
        string log = GameWorld.Capture(() =>
        {
            string dir = GameWorld.Start();
            var events = Singleton<EventDataMgr>.Instance;
            var items = Singleton<ItemDataMgr>.Instance;

            // Level 2: a clue is given and its button lifted; tapping it shows the theme and closes the tutorial.
            Dialog<ClueTipTeachDialog>("ClueTipTeachDialog");
            var play = OpenLevel(2);
            var clueTeach = Open<ClueTipTeachDialog>();
            Assert.True(events.IsTeachTriggeredForceClue);
            Assert.Equal(1, items.Clue);
            Assert.Same(clueTeach.btnParentLayer, play.UI.btnShowClue.transform.parent);
            PlayFixture.Click(play.UI.btnShowClue);
            GameWorld.Run(2f);
            Assert.Null(Open<ClueTipTeachDialog>());
            Assert.Equal(0, items.Clue);
            Assert.Equal(Singleton<LevelDataMgr>.Instance.CurLevelInfo.ThemeName, play.UI.textClueContent.text);

            // The idle tip (levels 2-5): after a word, 10 s without one make the hand trace the hint word.
            Assert.True(play.AutoSlide.AutoSlideEnabled);
            using var pressed = new Heard("msg_pressed_new_button");
            PlayFixture.Trace(play, HintPath(play));
            GameWorld.Run(1f);
            var path = HintPath(play);
            GameWorld.Run(9f);
            Assert.False(play.AutoSlide.AutoSlidePlaying);
            pressed.Events.Clear();
            GameWorld.Run(2f);
            Assert.True(play.AutoSlide.AutoSlidePlaying);
            Assert.Equal(Word(play, path), (string)((System.Collections.Hashtable)pressed.Bodies("msg_pressed_new_button").Last())["pressed_word"]);

            // Level 3: a shuffle and coins are given, the hint and shuffle buttons lifted; they wait for "OK".
            GameWorld.Start(dir);
            Dialog<HintAndShuffleTeachDialog>("HintAndShuffleTeachDialog");
            int coins = items.Coin;
            play = OpenLevel(3);
            Assert.True(events.IsTeachTriggeredHintAndShuffle);
            Assert.Equal(1, items.Shuffle);
            Assert.Equal(coins + 60, items.Coin);
            var hintAndShuffle = Open<HintAndShuffleTeachDialog>();
            Assert.Same(hintAndShuffle.btnParentLayer, play.UI.btnHint.transform.parent);
            PlayFixture.Click(play.UI.btnShuffle);
            Assert.Equal(1, items.Shuffle);
            hintAndShuffle.On_ButtonOk_Click(null);
            GameWorld.Run(2f);
            Assert.Null(Open<HintAndShuffleTeachDialog>());
            Assert.NotSame(hintAndShuffle.btnParentLayer, play.UI.btnShuffle.transform.parent);

            // Level 4 (where the first daily reward opens too): its reward letters are lifted and shown.
            GameWorld.Start(dir);
            Dialog<LevelGridRewardTeachDialog>("LevelGridRewardTeachDialog");
            Dialog<DailyRewardDialog>("DailyRewardDialog");
            play = OpenLevel(4);
            Assert.True(events.IsTeachTriggeredLevelGridReward);
            var rewards = play.Controller.UsingCharButtonList.Where(b => b.WithReward).ToList();
            Assert.Equal(2, rewards.Count);
            Assert.All(rewards, b => Assert.Same(Open<LevelGridRewardTeachDialog>().btnParentLayer, b.transform.parent));

            // Each tutorial runs once: level 2 again only shows its clue.
            GameWorld.Start(dir);
            play = OpenLevel(2);
            Assert.Null(Open<ClueTipTeachDialog>());
            Assert.Equal(Singleton<LevelDataMgr>.Instance.CurLevelInfo.ThemeName, play.UI.textClueContent.text);
            Assert.Equal(0, Singleton<ItemDataMgr>.Instance.Clue);

            // Once an interstitial has closed, the next level start shows the no-ads tutorial, once.
            Dialog<NoAdsTeachDialog>("NoAdsTeachDialog");
            MessageEventMgr.Instance.SendNotification(GameEventType.Msg_Interstitial_Ads_Close);
            for (int n = 0; n < 2; n++)
            {
                play.Controller.LoadLevelFromWordSDK(GameMode.Normal, LoadLevelType.Restart);
                GameWorld.Run(3f);
                Assert.Equal(n == 0, Open<NoAdsTeachDialog>() != null);
                Open<NoAdsTeachDialog>()?.On_ButtonOk_Click(null);
                GameWorld.Run(1f);
            }
            Assert.True(events.IsTeachTriggerNoAds);
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void FirstBonusWordOpensItsTutorialOverTheCollectionOnce()
    {
        string log = GameWorld.Capture(() =>
        {
            GameWorld.Start();
            PlayFixture.AddButton(Dialog<ExtraWordCollectionDialog>("ExtraWordCollectionDialog"), "btnGetReward", "ButtonReward");
            Dialog<ExtraWordCollectionTeachDialog>("ExtraWordCollectionTeachDialog");
            var play = OpenLevel(5);
            Assert.False(play.UI.btnExtraCollection.gameObject.activeSelf);

            // "WIN" is a bonus word on level 5: the collection button appears, then both dialogs open.
            PlayFixture.Trace(play, new[] { 4000, 4001, 4002 });
            GameWorld.Run(2f);
            Assert.True(play.UI.btnExtraCollection.gameObject.activeSelf);
            var teach = Open<ExtraWordCollectionTeachDialog>();
            Assert.Equal(string.Format(DictLocalizationMgr.GetText("teach_extra_word_tip"), "WIN"), teach.textContent.text);
            Assert.NotNull(Open<ExtraWordCollectionDialog>());

            // Closing the tutorial closes both; the next bonus word opens none.
            teach.On_ButtonOk_Click(null);
            GameWorld.Run(1f);
            Assert.Null(Open<ExtraWordCollectionDialog>());
            PlayFixture.Trace(play, new[] { 4000, 2002, 2001 });
            GameWorld.Run(2f);
            Assert.Null(Open<ExtraWordCollectionTeachDialog>());
            Assert.Equal(2, Singleton<ExtraWordMgr>.Instance.CollectCountTotal);
        });
        Assert.DoesNotContain("[Exception]", log);
    }
}
