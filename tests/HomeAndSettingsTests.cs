using System;
using System.Collections.Generic;
using System.IO;
using SelbeRix.Mail;
using SelbeRix.Notification;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Settings, the questionnaire, local notifications and the come-back gold, the home pop-up queue and the
// Facebook reward/sync, run through GameViewMgr with the screens and dialogs built as their prefabs would hold
// them (the prefabs registered as the Resources assets PrefabMgr loads).
public class HomeAndSettingsTests : IDisposable
{
    // A screen or dialog of another area: it only records that it was opened.
    public class PlainView : BaseView { }

    static GameObject s_prefabs;

    public void Dispose()
    {
        EngineHost.Reset();
        LocalNotifyServices.SetEnable(1);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static T Part<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

    // A prefab of Resources/Prefabs/<path>: its root under an inactive holder, so it does not run itself.
    static GameObject Prefab(string path, string name)
    {
        var go = Child(s_prefabs, name);
        EngineHost.RegisterAsset("Prefabs/" + path, go);
        return go;
    }

    static DialogAnim Anim(GameObject go)
    {
        var anim = go.AddComponent<DialogAnim>();
        anim.rect = go.AddComponent<RectTransform>();
        anim.animType = DialogAnim.AnimType.ScaleOnly;
        return anim;
    }

    // Scene "MainNew" as the game holds it: GameViewMgr, the coin counter, the fly-coin effects; the launch
    // screen, then the home screen (HomeScreen + HomeScreenHelper) and the dialogs of these jobs as prefabs.
    static void BuildHome()
    {
        s_prefabs = new GameObject("prefabs");
        s_prefabs.SetActive(false);
        Prefab("Screens/LaunchScreen", "LaunchScreen").AddComponent<PlainView>();
        var home = Prefab("Screens/HomeScreen", "HomeScreen");
        var hs = home.AddComponent<HomeScreen>();
        hs.fbBtn = Part<Button>(home, "fbBtn").gameObject;
        hs.btnMiniCoin = Part<Button>(home, "btnMiniCoin");
        hs.btnDailyPuzzle = Part<Button>(home, "btnDailyPuzzle");
        hs.dailyNewTag = Child(home, "dailyNewTag");
        home.AddComponent<HomeScreenHelper>().homeScreen = hs;

        var set = Prefab("Dialogs/SettingDialog", "SettingDialog");
        var sc = set.AddComponent<GameSettingController>();
        foreach (var f in typeof(GameSettingController).GetFields())
        {
            if (f.FieldType == typeof(GameObject)) f.SetValue(sc, Child(set, f.Name));
            else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(sc, Child(set, f.Name).AddComponent(f.FieldType));
        }

        var q = Prefab("Dialogs/QuestionareDialog", "QuestionareDialog");
        var qd = q.AddComponent<QuestionareDialog>();
        Anim(q);
        foreach (var n in new[] { "start", "questionare", "end", "coinAnim" })
            typeof(QuestionareDialog).GetField(n).SetValue(qd, Child(q, n));
        qd.tittle = Part<Text>(q, "tittle"); qd.reward = Part<Text>(q, "reward"); qd.endRewardTex = Part<Text>(q, "endReward");
        qd.rewardCoin = Part<RectTransform>(q, "rewardCoin");
        qd.progress = new GameObject[0];
        qd.options = new QuestionareOption[4];
        qd.optionsText = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            qd.options[i] = Part<QuestionareOption>(q, "option" + i);
            qd.options[i].selectedObj = Child(qd.options[i].gameObject, "on");
            qd.options[i].defaultObj = Child(qd.options[i].gameObject, "off");
            qd.optionsText[i] = Part<Text>(qd.options[i].gameObject, "text");
        }

        var c = Prefab("Dialogs/CompensationMessageDialog", "CompensationMessageDialog");
        var cd = c.AddComponent<CompensationMessageDialog>();
        Anim(c);
        cd.canvasGroup = c.AddComponent<CanvasGroup>();
        cd.textTitle = Part<Text>(c, "title"); cd.textContent = Part<Text>(c, "content");
        cd.coinFlyStartPoint = c.transform;
        var item = Part<CompensationRewardItem>(c, "item");
        item.imageCoin = Part<Image>(item.gameObject, "coin"); item.imageNoads = Part<Image>(item.gameObject, "noads");
        item.imageTopLevel = Part<Image>(item.gameObject, "level"); item.textContent = Part<Text>(item.gameObject, "text");
        cd.rewardItemList = new List<CompensationRewardItem> { item };

        var fb = Prefab("Dialogs/FaceBookConnectedDialog", "FaceBookConnectedDialog");
        var fd = fb.AddComponent<FaceBookConnectedDialog>();
        fd.description = Part<Text>(fb, "description"); fd.giftNum = Part<Text>(fb, "giftNum");
        fd.canvasGroup = fb.AddComponent<CanvasGroup>();
        Prefab("Dialogs/PackageDialog", "PackageDialog").AddComponent<PlainView>();
        Prefab("Dialogs/DailyRewardDialog", "DailyRewardDialog").AddComponent<PlainView>();

        Prefab("DynamicLoadParticles/fx_jinbi_trail", "fx_jinbi_trail");
        Prefab("DynamicLoadParticles/fx_jinbi_hit", "fx_jinbi_hit");
        var pm = new GameObject("ParticlesMngr").AddComponent<ParticlesMngr>();
        pm.particleLayer = pm.transform;
        var coin = new GameObject("Coin").AddComponent<CoinManager>();
        coin.coinText = Part<Text>(coin.gameObject, "coinText");
        coin.coinIcon = coin.transform;
        new GameObject("CurveManager").AddComponent<CurveManager>().coinFly = new CurveFlyConfig { positionTime = 0.2f, radiusTime = 0.2f, rotateTime = 0.2f };
        new GameObject("GameViewMgr").AddComponent<GameViewMgr>();
        GameWorld.Run(0.1f);
        // As GameViewMgr.EnterRealGame does for a player past level 1.
        GameViewMgr.Instance.GotoScreenByName("HomeScreen");
        GameWorld.Run(0.1f);
    }

    static string Capture(Action body)
    {
        string log = GameWorld.Capture(body);
        Assert.DoesNotContain("[Exception]", log);
        return log;
    }

    static T Top<T>() where T : Component => GameViewMgr.Instance.GetTopDialog()?.GetComponent<T>();

    // The game's own notification record, with the day the notifications were last scheduled moved back.
    static void ScheduledDaysAgo(int days)
    {
        string json = DataStorage.GetString("notification_data", "data", "{}");
        var data = JsonUtility.FromJson<GameNotificationMgr.NotificationSaveData>(json);
        data.lastNotificationTime = DateTime.Now.Date.AddDays(-days).ToString("yyyy-MM-dd");
        DataStorage.SetString("notification_data", "data", JsonUtility.ToJson(data), true);
        GameNotificationMgr.Instance.InitData();
    }

    [Fact]
    public void SettingsTogglesAreKeptAndHandedToAudioAndNotifications()
    {
        string dir = GameWorld.Start();
        string log = Capture(() =>
        {
            BuildHome();
            GameViewMgr.Instance.CurrentScreen.SendMessage("On_btn_Setting_Click", null, SendMessageOptions.RequireReceiver);
            GameWorld.Run(0.1f);
            var s = Top<GameSettingController>();
            Assert.True(s.soundSwitch.isOn && s.musicSwitch.isOn && s.notificationSwitch.isOn);
            Assert.False(s.btnHome.activeSelf);           // on the home screen
            Assert.False(s.rateUsBtn.gameObject.activeSelf); // feedback not given yet: feedback shown, rate hidden
            Assert.False(s.faceBookConnneted.activeSelf);    // never signed in to Facebook

            s.soundSwitch.isOn = false; s.OnChangeSound();
            s.musicSwitch.isOn = false; s.OnChangeMusic();
            s.notificationSwitch.isOn = false; s.OnChangeNotify();
            s.OnRateUsClick();                               // no rating before the feedback
            s.OnBtnPrivacy();
            Assert.True(s.soundOff.activeSelf && !s.soundOn.activeSelf && s.musicOff.activeSelf && s.notifyOff.activeSelf);
            s.OnbtnCloseClick();
            GameWorld.Run(0.5f);
            Assert.Null(GameViewMgr.Instance.GetTopDialog());
        });
        var events = Singleton<EventDataMgr>.Instance;
        Assert.False(events.IsSfxOn || events.IsBgmOn || events.IsNotifyOn);
        Assert.Equal(-1, LocalNotifyServices.EnableState);
        Assert.Equal(1, DataStorage.GetInt("audio", "sound_mute", 0));
        Assert.Equal(1, DataStorage.GetInt("audio", "music_mute", 0));
        Assert.Contains("close_notify", log);
        Assert.Contains("Application.OpenURL: http://www.wordpuzzle.example/privacy/", log);
        Assert.DoesNotContain("[App] rate app", log);

        // A new start over the same saves: the dialog shows the kept choices and hands them on again.
        GameWorld.Start(dir);
        LocalNotifyServices.SetEnable(1);
        Capture(() =>
        {
            BuildHome();
            GameViewMgr.Instance.PopupDialogByDef("SettingDialog");
            GameWorld.Run(0.1f);
            var s = Top<GameSettingController>();
            Assert.False(s.soundSwitch.isOn || s.musicSwitch.isOn || s.notificationSwitch.isOn);
        });
        Assert.Equal(-1, LocalNotifyServices.EnableState);
    }

    [Fact]
    public void FeedbackQuestionnairePaysItsRewardOnceThenRatingOpens()
    {
        GameWorld.Start();
        Singleton<EventDataMgr>.Instance.OnRecommendGift();   // nothing else pops up on the home screen today
        var items = Singleton<ItemDataMgr>.Instance;
        int coins = items.Coin;
        string log = Capture(() =>
        {
            BuildHome();
            GameViewMgr.Instance.PopupDialogByDef("SettingDialog");
            GameWorld.Run(0.1f);
            Top<GameSettingController>().OnFeedbackClick();
            GameWorld.Run(0.5f);
            var q = Top<QuestionareDialog>();
            Assert.Equal("+50", q.reward.text);
            q.SendMessage("On_btnStart_Click", null, SendMessageOptions.RequireReceiver);
            Assert.Equal("How do you like the game?", q.tittle.text);
            Assert.False(q.options[3].gameObject.activeSelf);   // question 1 has three options
            foreach (int pick in new[] { 0, 1, 3 })
            {
                q.options[pick].OnPointerClick(null);
                GameWorld.Run(0.4f);
            }
            Assert.True(q.end.activeSelf && !q.questionare.activeSelf);
            GameWorld.Run(0.6f);
            Assert.Equal(coins + 50, items.Coin);
            Assert.True(Singleton<EventDataMgr>.Instance.IsFeedBackFinished);
            q.SendMessage("On_btnRate_Click", null, SendMessageOptions.RequireReceiver);
            GameWorld.Run(2f);
            Assert.Null(GameViewMgr.Instance.GetTopDialog());

            // Feedback finished: settings now offers Rate, which opens the store page.
            GameViewMgr.Instance.PopupDialogByDef("SettingDialog");
            GameWorld.Run(0.1f);
            var s = Top<GameSettingController>();
            Assert.True(s.rateUsBtn.gameObject.activeSelf && !s.feedBackBtn.gameObject.activeSelf);
            s.OnRateUsClick();
            GameWorld.Run(0.5f);
        });
        Assert.Contains("[GTA] feedback {val_1=1,2,4, val_2=1}", log);
        Assert.Equal(2, log.Split("[App] rate app").Length - 1);
        Assert.Equal(coins + 50, items.Coin);
    }

    [Fact]
    public void NotificationsAreScheduledOnPauseAndComebackGoldFollowsTheDaysAway()
    {
        GameWorld.Start();
        var mgr = GameNotificationMgr.Instance;
        Assert.Equal(0, mgr.GetTodayRewardGold());   // nothing scheduled yet
        LocalNotifyServices.Notifications.Clear();
        EngineHost.SendApplicationPause(true);       // the player leaves: the reminders are set
        var all = LocalNotifyServices.Notifications;
        Assert.Equal("id1 id2 id3 id4 id10 id15 id30", string.Join(" ", all.ConvertAll(n => n.id)));  // days with a type of their own
        Assert.True(all.TrueForAll(n => n.hour == 18 && n.title == "Word Puzzle" && n.repeatMode == NotifyRepeatMode.Day));

        Assert.Equal(0, mgr.GetTodayRewardGold());   // same day
        ScheduledDaysAgo(-2);                        // clock set back
        Assert.Equal(0, mgr.GetTodayRewardGold());
        ScheduledDaysAgo(2);                         // days 1..3 carry no gold
        Assert.Equal(0, mgr.GetTodayRewardGold());
        ScheduledDaysAgo(12);                        // day 12 copies day 10
        Assert.Equal(300, mgr.GetTodayRewardGold());
        ScheduledDaysAgo(45);                        // capped at day 30
        Assert.Equal(500, mgr.GetTodayRewardGold());
        mgr.SetTodayRewarded();
        Assert.Equal(0, mgr.GetTodayRewardGold());   // once a day

        // Four rewards in all: after them, what is scheduled carries no gold.
        for (int i = 0; i < 3; i++) mgr.SetTodayRewarded();
        mgr.AddAllNotifications();
        ScheduledDaysAgo(5);
        Assert.Equal(0, mgr.GetTodayRewardGold());
    }

    [Fact]
    public void HomeQueueShowsMailThenComebackGoldThenPackageThenDailyReward()
    {
        string dir = GameWorld.Start();
        Singleton<LevelDataMgr>.Instance.TopLevelID = 5;
        GameNotificationMgr.Instance.AddAllNotifications();   // what the last session left when it paused
        ScheduledDaysAgo(5);                                   // day 5 copies day 4: 200 gold
        MailService.AddMail(new MailData { title = "Sorry", message = "A gift for the outage", mailSource = "server", mailId = "m1",
            actions = "[{\"action\":\"coin\",\"value\":300},{\"action\":\"topLevel\",\"value\":8}]" });
        var items = Singleton<ItemDataMgr>.Instance;
        int coins = items.Coin;
        Capture(() =>
        {
            BuildHome();
            GameWorld.Run(1.5f);
            Assert.Null(GameViewMgr.Instance.GetTopDialog());  // the queue waits 2 s
            GameWorld.Run(0.6f);
            var c = Top<CompensationMessageDialog>();          // the mail first: paid on open and marked read
            Assert.Equal("A gift for the outage", c.textContent.text);
            Assert.Equal("+300", c.rewardItemList[0].textContent.text);
            Assert.Equal(coins + 300, items.Coin);
            Assert.Equal(8, Singleton<LevelDataMgr>.Instance.TopLevelID);
            Assert.Empty(MailService.GetAllUnreadMail());
            c.On_btnClaim_Click(null);
            GameWorld.Run(2.5f);
            c = Top<CompensationMessageDialog>();              // then the come-back gold
            Assert.Equal("Welcome back! Here is a gift for you.", c.textContent.text);
            Assert.Equal("+200", c.rewardItemList[0].textContent.text);
            Assert.Equal(coins + 500, items.Coin);
            c.On_btnClaim_Click(null);
            GameWorld.Run(2.5f);
            Assert.Equal("PackageDialog", GameViewMgr.Instance.GetTopDialog().name);
            var package = GameViewMgr.Instance.GetTopDialog();
            GameViewMgr.Instance.RemoveDialog(package);        // as the package dialog closes
            package.TranmitData.callBack(null);
            Assert.Equal("DailyRewardDialog", GameViewMgr.Instance.GetTopDialog().name);
        });

        // Back home the same day: a mail that only removes ads (no value, as in its example); no second come-back gold.
        GameWorld.Start(dir);
        MailService.AddMail(new MailData { title = "Sorry", message = "No ads", mailSource = "server", mailId = "m2", actions = "[{\"action\":\"noads\"}]" });
        Capture(() =>
        {
            BuildHome();
            GameWorld.Run(2.1f);
            Assert.True(Singleton<EventDataMgr>.Instance.IsNoAds);
            Top<CompensationMessageDialog>().On_btnClaim_Click(null);
            GameWorld.Run(2.5f);
            Assert.Equal("PackageDialog", GameViewMgr.Instance.GetTopDialog().name);
        });
        Assert.Equal(coins + 500, items.Coin);
    }

    [Fact]
    public void FacebookNeverSignedInKeepsTheTopLevelForALaterSyncAndTheRewardDialogPays()
    {
        string dir = GameWorld.Start();
        var events = Singleton<EventDataMgr>.Instance;
        var items = Singleton<ItemDataMgr>.Instance;
        Capture(() =>
        {
            BuildHome();
            Assert.True(GameViewMgr.Instance.CurrentScreen.GetComponent<HomeScreen>().fbBtn.activeSelf);
            Singleton<LevelDataMgr>.Instance.TopLevelID = 7;   // SyncData: not signed in, nothing sent
            GameApp.Instance.syncDataMgr.CompareAndSyncData(); // the cloud answers no data: nothing changes
        });
        Assert.Equal(7, Singleton<LevelDataMgr>.Instance.TopLevelID);
        Assert.True(events.IsTopLevelNeedSynced);
        GameWorld.Start(dir);
        Assert.True(events.IsTopLevelNeedSynced);

        // The reward dialog GameApp.OnLogOver opens once signed in: "firstConnected" coins.
        int coins = items.Coin;
        Capture(() =>
        {
            BuildHome();
            GameViewMgr.Instance.PopupDialogByDef("FaceBookConnectedDialog");
            GameWorld.Run(0.1f);
            Assert.Equal("100", Top<FaceBookConnectedDialog>().giftNum.text);
        });
        Assert.Equal(coins + 100, items.Coin);
        Assert.True(events.HasGotFBReward);
    }
}
