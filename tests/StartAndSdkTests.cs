using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Assets.EvneTia.SDK.MapAnalytics;
using SelbeRix.App;
using SelbeRix.Device.Android;
using SelbeRix.Utils;
using SelbeRix.Word;
using SelbeRix.Word.DB;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The start (scenes "Launch" and "MainNew", built as example/Program.cs builds them), navigation, the restart
// after a pause, and the SDK parts the other tests leave out (KeyPathRecoder's rules, DeviceService through the
// Android bridge stand-in, the Utility helpers).
public class StartAndSdkTests
{
    // Steps until scene "MainNew" is up (a GameViewMgr other than `old`) and its launch-screen load has run.
    static GameViewMgr StepUntilMain(GameViewMgr old = null)
    {
        for (int i = 0; i < 600; i++)
        {
            EngineHost.Step();
            var mgr = UnityEngine.Object.FindObjectOfType<GameViewMgr>();
            if (mgr != null && mgr != old)
            {
                EngineHost.StepFrames(3);
                return mgr;
            }
        }
        return null;
    }

    static string StartScenes()
    {
        EngineHost.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        GameApp.Mode = GameMode.Normal;
        Program.RegisterScenes();
        SceneManager.LoadScene(GameConst.SceneName_Launch);
        return dir;
    }

    // The launch screen's script where its prefab would stand: its Start sets consent and calls EnterRealGame.
    static void RunLaunchScreen(GameViewMgr mgr)
    {
        var go = new GameObject(GameViewMgr.LaunchScreen);
        go.transform.SetParent(mgr.m_screenParent, false);
        go.AddComponent<LaunchScreen>();
        EngineHost.Step();
    }


    static int Exceptions(string log) => log.Split('\n').Count(l => l.StartsWith("[Exception]"));

    sealed class Listener : IMessageObserver
    {
        public readonly List<string> Heard = new List<string>();
        public void handleNotification(MessageEvent note) { Heard.Add(note.Name); }
        public IList<string> ListNotificationInterests() => new List<string> { "msg_game_restart", "msg_pop_dialog" };
    }

    // Issue 8: the start's scenes, stepped, bring GameApp and every manager's data up from the shipped data; the
    // launch screen then gives consent and enters the game on its first-run branch (level 1: the play screen).
    [Fact]
    public void StartScenesBringTheGameUpAndEnterLevelOne()
    {
        GameViewMgr mgr = null;
        string log = GameWorld.Capture(() =>
        {
            StartScenes();
            mgr = StepUntilMain();
            RunLaunchScreen(mgr);
        });

        string data = Path.Combine(AppContext.BaseDirectory, "Resources", "Data");
        var levels = JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "dict_level.json"))).RootElement.GetProperty("levelList");
        var consts = JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "dict_game_const.json"))).RootElement.GetProperty("dataList");
        string initCoin = consts.EnumerateArray().First(e => e.GetProperty("key").GetString() == "initCoinNum").GetProperty("value").GetString();

        Assert.NotNull(mgr);
        Assert.Null(UnityEngine.Object.FindObjectOfType<GameLaunch>());          // the splash went with scene "Launch"
        Assert.NotNull(FadeTransition.instance);                                  // the fader was kept
        Assert.Same(UnityEngine.Object.FindObjectOfType<GameApp>(), GameApp.Instance);
        Assert.Equal(levels.GetArrayLength(), DictLevelMgr.GetLevelTotalCount());
        Assert.Equal(1, Singleton<LevelDataMgr>.Instance.TopLevelID);
        Assert.Equal(int.Parse(initCoin), Singleton<ItemDataMgr>.Instance.Coin);
        Assert.True(AppService.IsUserSetGdpr() && !AppService.IsGdprOpen());
        Assert.Equal(1, Singleton<LevelDataMgr>.Instance.CurrentLevelID);
        // What can't run here: the screens are prefabs (LaunchScreen, then PlayGroundScreen), missing in this build.
        Assert.Contains("Prefabs/Screens/LaunchScreen does not exists.", log);
        Assert.Contains("Prefabs/Screens/PlayGroundScreen does not exists.", log);
        Assert.DoesNotContain("Prefabs/Screens/HomeScreen", log);
        Assert.Equal(2, Exceptions(log));                                         // the two Instantiate(null), only
        Assert.Equal(2, log.Split('\n').Count(l => l.Contains("The Object you want to instantiate is null")));
    }

    // Navigation: a dialog as its prefab holds it (script + DialogAnim), entered as PopupDialogByDef enters it,
    // keeps its focus blocked until the enter animation ends; closing removes and destroys it. PopupDialogByDef
    // itself stops at the missing prefab.
    [Fact]
    public void DialogFocusBlocksAndRemoveDialog()
    {
        StartScenes();
        var mgr = StepUntilMain();
        var listener = new Listener();
        MessageEventMgr.Instance.RegisterObserver(listener);

        string log = GameWorld.Capture(() => Assert.Throws<ArgumentException>(() => mgr.PopupDialogByDef(GameViewMgr.CheatDialog)));
        Assert.Contains("Prefabs/Dialogs/CheatDialog does not exists.", log);
        Assert.Empty(listener.Heard);
        Assert.Null(mgr.GetTopDialog());

        var go = new GameObject(GameViewMgr.CheatDialog);
        go.SetActive(false);
        var dialog = go.AddComponent<CheatDialog>();
        var anim = go.AddComponent<DialogAnim>();
        anim.rect = go.AddComponent<RectTransform>();
        anim.canvasGroup = go.AddComponent<CanvasGroup>();
        go.transform.SetParent(mgr.m_dialogParent, false);
        go.SetActive(true);
        dialog.TranmitData = new TransmitVO { hashTable = null };
        dialog.RunAnimationOnEnter();
        ((IDialogAnim)anim).Enter();
        Assert.False(dialog.IsFocused);
        GameWorld.Run(0.1f);
        Assert.False(dialog.IsFocused);
        GameWorld.Run(0.2f);
        Assert.True(dialog.IsFocused);
        Assert.Equal(1f, anim.canvasGroup.alpha, 3);
        Assert.Equal(Vector3.one, anim.rect.localScale);

        dialog.OnCloseDialog();
        EngineHost.Step();
        Assert.True(dialog == null);
        Assert.Null(mgr.GetTopDialog());
        Assert.Null(mgr.CurrentActiveView());
    }

    // Restart: a short pause only asks for an interstitial (none here); the restart the long branch runs
    // (transitionScene("Launch")) brings the whole chain up again over the same saves, and EnterRealGame then
    // takes the home-screen branch for a player past level 1.
    [Fact]
    public void ShortPauseKeepsTheGameAndARestartReloadsItOverTheSaves()
    {
        string log = GameWorld.Capture(() =>
        {
            StartScenes();
            var mgr = StepUntilMain();
            var listener = new Listener();
            MessageEventMgr.Instance.RegisterObserver(listener);
            Singleton<LevelDataMgr>.Instance.TopLevelID = 3;
            var app = GameApp.Instance;

            EngineHost.SendApplicationPause(true);
            GameWorld.Run(1f);
            EngineHost.SendApplicationPause(false);
            GameWorld.Run(1f);
            Assert.Empty(listener.Heard);
            Assert.Same(app, GameApp.Instance);
            Assert.Same(mgr, UnityEngine.Object.FindObjectOfType<GameViewMgr>());
            MessageEventMgr.Instance.RemoveObserver(listener);

            FadeTransition.instance.transitionScene(GameConst.SceneName_Launch, 0.5f, 0.5f);
            var mgr2 = StepUntilMain(mgr);
            Assert.NotNull(mgr2);
            Assert.NotSame(app, GameApp.Instance);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<FadeTransition>());
            Assert.Equal(3, Singleton<LevelDataMgr>.Instance.TopLevelID);
            RunLaunchScreen(mgr2);
        });
        Assert.Contains("Prefabs/Screens/HomeScreen does not exists.", log);
        Assert.DoesNotContain("PlayGroundScreen", log);
        Assert.Equal(3, Exceptions(log));   // LaunchScreen twice and HomeScreen: the missing prefabs
    }

    // KeyPathRecoder: a board whose words are all used but tiles remain is a dead end; an empty board is not;
    // a recorder stops at once when the shared list already holds more than 100 paths.
    [Fact]
    public void KeyPathRecoderMarksDeadEndsAndStopsPast100Paths()
    {
        GameWorld.Start();
        Singleton<LevelDataMgr>.Instance.LoadLevel(GameMode.Normal, 2);
        MapInfo map = Singleton<LevelDataMgr>.Instance.CurLevelInfo.GetMapAnalytics().MapCloneInfo;

        var stuck = (MapInfo)map.Clone();
        stuck.Keys.ForEach(k => k.State = KeyState.Used);
        var result = new MapInfoAnalyticsTool(stuck).GetResult();
        Assert.Equal(1, result.PathCount);
        Assert.Equal(1, result.NoPathCount);
        Assert.Equal(1f, result.DeathRate);

        var done = (MapInfo)stuck.Clone();
        done.CurrentMapContentList.Clear();
        Assert.Equal(0f, new MapInfoAnalyticsTool(done).GetResult().DeathRate);

        var full = Enumerable.Range(0, 101).Select(_ => (KeyPathRecoder)null).ToList();
        var recorder = new KeyPathRecoder(map, full, 0, new List<ContentInfo[]>());
        recorder.StartUseKey(map);
        Assert.Equal(101, full.Count);
        Assert.Empty(recorder.keyPathList);
        Assert.Equal(0, recorder.step);
    }

    // DeviceService over the Android bridge stand-in: country (read once), install and update times as seconds
    // since them, phone for the stand-in's 1080x1920 screen at 420 dpi (2.6 x 4.6 inches), tablet past 5 inches.
    [Fact]
    public void DeviceServiceReadsCountryInstallTimesAndPhoneClass()
    {
        var device = new DeviceService();
        int now = TimeUtils.GetUtcDtSec();
        Assert.Equal(AndroidUtils.GetCountryCode(), device.CountryCode);
        Assert.InRange(device.TimeToFirstInstall, now - (int)(AndroidUtils.GetFirstInstalltime() / 1000), now + 2 - (int)(AndroidUtils.GetFirstInstalltime() / 1000));
        Assert.InRange(device.TimeToLastUpdate, now - (int)(AndroidUtils.GetLastUpdatetime() / 1000), now + 2 - (int)(AndroidUtils.GetLastUpdatetime() / 1000));
        Assert.True(device.TimeToFirstInstall >= 0);
        Assert.Equal(1, device.DeviceType);
        Assert.Equal(1, device.DeviceModelClass);
        Assert.Equal(SystemInfo.deviceModel + " " + SystemInfo.operatingSystem, device.OSVersion);
        EngineHost.SetScreen(1536, 2048, 264f);
        Assert.Equal(2, device.DeviceType);
        EngineHost.Reset();
    }

    // The Utility helpers' rules as the game calls them (daily reward weights, random reward cells, day ids,
    // the backdoor's id lists, the data loader's missing file), and a move path's steps.
    [Fact]
    public void UtilityHelpersFollowTheirRules()
    {
        Assert.Equal(-1, Utility.GetRandomIndexByWeights(new[] { 50, 40 }));       // not summing to 100
        Assert.Equal(-1, Utility.GetRandomIndexByWeights(new[] { 0, 100 }));       // a weight below 1
        Assert.Equal(0, Utility.GetRandomIndexByWeights(new List<int> { 100 }));
        var picks = Enumerable.Range(0, 400).Select(_ => Utility.GetRandomIndexByWeights(new[] { 10, 30, 60 })).ToList();
        Assert.Equal(new[] { 0, 1, 2 }, picks.Distinct().OrderBy(i => i));
        Assert.True(picks.Count(i => i == 2) > picks.Count(i => i == 0));

        var cells = Enumerable.Range(1, 6).ToList();
        Assert.Empty(Utility.getRandomList(cells, 0));
        Assert.Same(cells, Utility.getRandomList(cells, 6));
        var two = Utility.getRandomList(cells, 2);
        Assert.Equal(2, two.Distinct().Count());
        Assert.All(two, c => Assert.Contains(c, cells));
        // Slip: picks were told apart by value, so repeated values left too few to pick and it never returned.
        Assert.Equal(3, Utility.getRandomList(new List<int> { 7, 7, 7, 8 }, 3).Count);
        // Slip: a path that starts where it ends divided by its zero length.
        Assert.Equal("2*3", new Vec2Path(new Vec2(2, 3), new Vec2(2, 3)).GetMidVecByIndex(0).ToString());

        var day = new DateTime(2024, 3, 9);
        Assert.Equal(20240309, Utility.GetDayID(day));
        Assert.Equal(9, Utility.GetDayByDayID(Utility.GetDayID(day)));
        Assert.Equal(3, Utility.GetMonthByMonthID(Utility.GetMonthID(day)));
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd") + "/got", Utility.GetDailyRewardMarkString());
        Assert.Equal(new List<int> { 1, 2, 3 }, Utility.splitStringToIntList("1,,2,3"));

        Assert.NotNull(Utility.loadText("dict_questionare"));
        string log = GameWorld.Capture(() => Assert.Null(Utility.loadText("no_such_file")));
        Assert.Contains("error in loadText file: no_such_file", log);
    }
}
