using System;
using System.Collections.Generic;
using System.IO;
using SelbeRix.Ads;
using SelbeRix.Analytics;
using SelbeRix.App;
using SelbeRix.Backdoor;
using SelbeRix.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Services the game leans on: the backdoor commands of the cheat dialog, analytics of a level,
// localized texts, ads as GameApp starts them, and the screens' banner and effects.
public class ServicesTests : IMessageObserver
{
    private readonly List<string> _messages = new List<string>();

    void IMessageObserver.handleNotification(MessageEvent note) { _messages.Add(note.Name); }

    IList<string> IMessageObserver.ListNotificationInterests() { return new List<string> { "msg_cheat_command_over" }; }

    // Runs the body with Console.Out captured into the writer it gets; returns what was written.
    private static string Capture(Action<StringWriter> body)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { body(log); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    // The scene's view manager; its Start would load the launch screen prefab, which is not here.
    private static void HoldViewManager()
    {
        var viewMgr = new GameObject("GameViewMgr").AddComponent<GameViewMgr>();
        Assert.Same(viewMgr, GameViewMgr.Instance);
        viewMgr.enabled = false;
    }

    // Opens CheatDialog as its prefab holds it (CheatDialog + GameBackDoor); the back door listens
    // a second after it starts.
    private static CheatDialog OpenCheatDialog()
    {
        var go = new GameObject("CheatDialog");
        var dialog = go.AddComponent<CheatDialog>();
        go.AddComponent<GameBackDoor>();
        dialog.RunAnimationOnEnter();
        GameWorld.Run(1.1f);
        return dialog;
    }

    // A command as the SDK hands it on, to a freshly opened cheat dialog; frames step after it.
    private static CheatDialog Send(string command, string value = "")
    {
        CheatDialog dialog = OpenCheatDialog();
        BackdoorService.SendCommand(new BackdoorCommand { Command = command, InputValue = value });
        EngineHost.Step();
        return dialog;
    }

    [Fact]
    public void EachBackdoorCommandChangesTheGameAndClosesTheCheatDialog()
    {
        GameWorld.Start();
        HoldViewManager();
        MessageEventMgr.Instance.RegisterObserver(this);
        var level = Singleton<LevelDataMgr>.Instance;
        var items = Singleton<ItemDataMgr>.Instance;
        var mini = Singleton<MiniGamesMgr>.Instance;
        int coin = items.Coin, miniCoin = mini.GetMiniCoinCount(), stars = Singleton<DailyPuzzleMgr>.Instance.CurrentMonthlyData().starCount;
        string log = Capture(_ =>
        {
            try
            {
                Assert.True(Send("GotoLevel", "7") == null); // accepted: the dialog closed itself
                Assert.Equal(7, level.TopLevelID);
                Send("addcoin", "100");
                Assert.Equal(coin + 100, items.Coin);
                Send("subcoin", "30");
                Assert.Equal(coin + 70, items.Coin);
                Send("addminicoin", "5");
                Assert.Equal(miniCoin + 5, mini.GetMiniCoinCount());
                Assert.True(mini.IsCheat);
                Send("addpuzzlestar", "3");
                Assert.Equal(stars + 3, Singleton<DailyPuzzleMgr>.Instance.CurrentMonthlyData().starCount);
                foreach (string c in new[] { "quickpass", "quickhint", "quickstuck", "checkgrid", "clearcd", "showleftcd", "buildtime", "hzadtest" })
                {
                    Send(c);
                }
                Assert.True(level.CheatIsQuickPass && level.CheatIsQuickHint && level.CheatIsQuickStuck && level.CheatIsCheckGrid);
                Assert.Equal(0f, AdsManager.GetLeftNextAdTime());

                Send("deleteitemdata");
                Assert.Equal(DictGameConstMgr.GetValueByKey<int>("initCoinNum"), items.Coin);
                Send("deleteleveldata");
                Assert.Equal(1, level.TopLevelID);
                Singleton<EventDataMgr>.Instance.IsNoAds = true;
                Send("deleteeventdata");
                Assert.False(Singleton<EventDataMgr>.Instance.IsNoAds);
                Send("addcoin", "50");
                Send("deleteallsavedata");
                Assert.Equal(DictGameConstMgr.GetValueByKey<int>("initCoinNum"), items.Coin);

                // The old version's progress: top level 12 and 4 hints, over a fresh start.
                int hints = items.Hint;
                Send("coronadata", "12,4");
                Assert.Equal(12, level.TopLevelID);
                Assert.Equal(12, level.CurrentLevelID);
                Assert.Equal(hints + 4, items.Hint);
            }
            finally { MessageEventMgr.Instance.RemoveObserver(this); }
        });
        Assert.DoesNotContain("[Exception]", log);
        Assert.Equal(19, _messages.Count);
        Assert.Contains("[GTA] item_got {param_1=" + (int)ItemSourceType.FromBackDoor, log);
        Assert.Contains("[Alert] 剩余时间: 0 [Ok]", log);
        Assert.Contains("[Alert] BuildTime", log);
        Assert.DoesNotContain("UnAvailable Command", log);
        EngineHost.Reset();
    }

    [Fact]
    public void BackdoorIgnoresTheServerCodeRefusesUnknownCommandsAndStopsWhenTheDialogCloses()
    {
        GameWorld.Start();
        HoldViewManager();
        var items = Singleton<ItemDataMgr>.Instance;
        int coin = items.Coin;
        string log = Capture(written =>
        {
            // The server's "bdcode" parameter is no command: nothing happens, the dialog stays.
            DataStorage.SetString(AppService.CATEG_APPPARAMS, "bdcode", "letmein", true);
            CheatDialog dialog = Send("LetMeIn");
            Assert.True(dialog != null);
            Assert.DoesNotContain("[Alert]", written.ToString());

            BackdoorService.SendCommand(new BackdoorCommand { Command = "addgems", InputValue = "5" });
            EngineHost.Step();
            Assert.True(dialog != null);
            Assert.Contains("[Alert] UnAvailable Command", written.ToString());

            // Closed by its button: the back door no longer listens.
            dialog.OnCloseDialog();
            EngineHost.Step();
            Assert.True(dialog == null);
            BackdoorService.SendCommand(new BackdoorCommand { Command = "addcoin", InputValue = "100" });

            // Opened, but a command within its first second reaches nobody.
            new GameObject("CheatDialog").AddComponent<CheatDialog>().gameObject.AddComponent<GameBackDoor>();
            EngineHost.Step();
            BackdoorService.SendCommand(new BackdoorCommand { Command = "addcoin", InputValue = "100" });
        });
        Assert.Equal(coin, items.Coin);
        Assert.DoesNotContain("[Exception]", log);
        Assert.DoesNotContain("设置成功", log);
        EngineHost.Reset();
    }

    [Fact]
    public void LevelBegunAndWonLogTheirAnalyticsEvents()
    {
        GameWorld.Start();
        var gta = Singleton<GTADataMgr>.Instance;
        var level = Singleton<LevelDataMgr>.Instance;
        string coin = Singleton<ItemDataMgr>.Instance.Coin.ToString();
        float topDuration = level.GetTopLevelDuration();
        string log = Capture(_ =>
        {
            // As GameController.LevelStart, then play: GameApp's Update ticks the level's time.
            gta.OnLevelBegin(level.CurrentLevelID, LevelBeginType.FirstBegin, coin);
            GameWorld.Run(2f);
            gta.ExtraWordCount++;
            gta.ComboCount++;
            // As GameController on the last word in Normal mode on the top level.
            gta.OnLevelEnd(LevelEndType.Win);
            gta.OnPassOrRestartTopLevel(EndLevelType.Pass, level.GetTopLevelDuration());

            // A daily puzzle level logs no begin event and adds no top-level time.
            GameApp.Mode = GameMode.Daily;
            float after = level.GetTopLevelDuration();
            gta.OnLevelBegin(1, LevelBeginType.Retry, coin);
            GameWorld.Run(0.5f);
            Assert.Equal(after, level.GetTopLevelDuration());
            GameApp.Mode = GameMode.Normal;
        });
        Assert.DoesNotContain("[Exception]", log);
        Assert.Contains("[GTA] level_begin level=1, type=FirstBegin, coin=" + coin, log);
        Assert.DoesNotContain("level_begin level=1, type=Retry", log);
        float duration = level.GetTopLevelDuration() - topDuration;
        Assert.InRange(duration, 1.9f, 2.1f);
        Assert.Contains("[GTA] level_indiedata {param_1=0, param_2=" + level.GetTopLevelExtraWordCount() + ", param_8=0}", log);
        Assert.Contains("[GTA] level_end type=Win, coin=" + coin + ", time=" + level.GetTopLevelDuration() + "," + level.GetTopLevelDurationBeforePass() + ",0", log);
        Assert.Contains("[GTA] toplevel_totaltime {param_1=" + (int)EndLevelType.Pass + ", param_2=" + coin + ", param_3=" + level.GetTopLevelDuration(), log);

        // Two replays of a passed level, each shuffled once after passing: each reports its own one.
        level.TopLevelID = 3;
        level.CurrentLevelID = 1;
        log = Capture(_ =>
        {
            for (int i = 0; i < 2; i++)
            {
                gta.OnLevelBegin(1, LevelBeginType.Retry, coin);
                gta.OnLevelShuffle(LevelShuffleType.AfterPassLevel);
                gta.OnLevelEnd(LevelEndType.Win);
            }
        });
        Assert.Equal(2, log.Split("[GTA] level_indiedata {param_1=1,").Length - 1);
        EngineHost.Reset();
    }

    // The banner, the effects and the star emitter of the screens, the count-down of a discount and
    // a pack thumbnail missing from its atlas.
    [Fact]
    public void BannerEffectsStarsCountDownAndThumbnailShowAsAsked()
    {
        GameWorld.Start();
        var pm = new GameObject("ParticlesMngr").AddComponent<ParticlesMngr>();
        pm.particleLayer = pm.transform;
        pm.messageBody = new GameObject("message").AddComponent<RectTransform>();
        pm.messageText = pm.messageBody.gameObject.AddComponent<Text>();
        var parent = new GameObject("parent").transform;
        EngineHost.RegisterAsset(ParticlesMngr.DYNAMIC_PARTICLE_PATH + "fx_lock", new GameObject("fx_lock"));
        var star = new GameObject("star");
        star.AddComponent<Image>();
        star.AddComponent<StarPartical>();
        var stars = MonoSingleton<UIParticalSystem>.Instance;
        stars.star_prefab = star;
        stars.star_colors = new[] { Color.white };
        stars.interval = 0.1f;
        var countDown = new GameObject("countDown").AddComponent<CountDownTime>();
        countDown.text = countDown.gameObject.AddComponent<Text>();
        string log = Capture(_ =>
        {
            EngineHost.Step();
            // A queued message, then an urgent one: the banner holds the urgent one, a later message shows.
            pm.AddMsg("queued", 0);
            GameWorld.Run(0.2f);
            pm.ShowUrgentMsg("urgent");
            GameWorld.Run(1.5f);
            Assert.Equal(pm.messageOffsetY, pm.messageBody.anchoredPosition.y, 1);
            pm.AddMsg("later", 0);
            Assert.Equal("later", pm.messageText.text);

            // An effect loaded from its folder, and one from the pool: both shown under the parent.
            Assert.Same(parent, pm.PlayParticleAt(Vector3.zero, ParticleType.fx_lock, parent, false).transform.parent);
            GameObject pooled = pm.PlayParticleAt(Vector3.zero, ParticleType.fx_lock, parent, true);
            Assert.True(pooled.activeInHierarchy && pooled.transform.parent == parent);

            // Emission started twice, then ended: no star lives on.
            stars.StartEmit(Vector3.zero, 10f, 0.1f);
            stars.StartEmit(Vector3.zero, 10f, 0.1f);
            GameWorld.Run(0.5f);
            stars.EndEmit();
            GameWorld.Run(2f);
            Assert.DoesNotContain(stars.pool.object_list, s => s.gameObject.activeSelf);

            countDown.SetLeftTime(TimeSpan.FromSeconds(2));
            GameWorld.Run(1.1f);
            Assert.Equal("00:00:01", countDown.text.text);
            GameWorld.Run(3f);
            Assert.Equal("00:00:00", countDown.text.text);
        });
        Assert.DoesNotContain("[Exception]", log);
        Assert.Null(new SpriteMgr().loadPackThumbAtlasSprite("no_such_set", "no_such_thumb", true));
        EngineHost.Reset();
    }

    [Fact]
    public void TextsAreLocalizedAndFormatTextsGetTheirWord()
    {
        GameWorld.Start();
        var label = new GameObject("label").AddComponent<Text>();
        label.gameObject.AddComponent<StringLocalization>().strKey = "game_clue_tip";
        var tmp = new GameObject("tmp").AddComponent<TextMeshProUGUI>();
        tmp.gameObject.AddComponent<StringLocalization>().strKey = "game_shuffle_tip";
        var missing = new GameObject("missing").AddComponent<Text>();
        missing.text = "placeholder";
        missing.gameObject.AddComponent<StringLocalization>().strKey = "no_such_key";

        // The bonus-word teaching dialog fills its text's {0} with the word.
        var teachGo = new GameObject("ExtraWordCollectionTeachDialog");
        var teach = teachGo.AddComponent<ExtraWordCollectionTeachDialog>();
        teach.textContent = new GameObject("content").AddComponent<Text>();
        teach.StrExaWord = "LAMP";
        string log = Capture(_ =>
        {
            teach.RunAnimationOnEnter();
            EngineHost.Step();
        });
        Assert.DoesNotContain("[Exception]", log);
        Assert.Equal("Reveal the clue", label.text);
        Assert.Equal("Shuffle the board", tmp.text);
        Assert.Equal("", missing.text);
        Assert.Equal("LAMP is a bonus word! Collect bonus words to earn coins.", teach.textContent.text);
        EngineHost.Reset();
    }

    [Fact]
    public void AdsStartedByGameAppHaveNothingLoaded()
    {
        GameWorld.Start();
        RewardVideoStatus got = RewardVideoStatus.Successed;
        string log = Capture(written =>
        {
            // startAdsService: the client after 10 s, AdsService and the first fetches after 20 s.
            GameWorld.Run(10.5f);
            Assert.NotNull(GameApp.Instance.adsMgr);
            Assert.DoesNotContain("[Ads] fetch", written.ToString());
            GameWorld.Run(10f);
            AdsManager.ClearAdCDNow();
            Assert.False(AdsManager.IsRewardVideoAvailable(AdTags.rewardForShuffle.ToString()));
            AdsManager.ShowRewardVideo(AdTags.rewardForShuffle.ToString(), s => got = s);
            AdsManager.ShowInterstitial(AdTags.onPassLv.ToString());
        });
        Assert.DoesNotContain("[Exception]", log);
        Assert.Contains("[Ads] fetch interstitial: no ad network", log);
        Assert.Contains("[Ads] fetch reward video: no ad network", log);
        Assert.Contains("[Ads] reward video rewardForShuffle: NotReady", log);
        Assert.DoesNotContain("[Ads] interstitial", log);
        // Nothing shown: no cool-down starts.
        Assert.Equal(RewardVideoStatus.NotReady, got);
        Assert.Equal(0f, AdsManager.GetLeftNextAdTime());
        EngineHost.Reset();
    }
}
