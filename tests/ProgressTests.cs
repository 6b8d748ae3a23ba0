using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Progress and economy: level select, pack reward, items and discount cards, the daily reward,
// the shop and its purchases, and the save kept across a new start.
public class ProgressTests
{
    private static GameObject Go(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    private static T Ui<T>(string name, Transform parent) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    // What scene "MainNew" holds beside the screens: the view manager (held, as its Start would load
    // the launch screen prefab), the particle layer, the coin counter and the coin-flight curve.
    // The particle prefabs the flights use stand as blank objects.
    private static CoinManager BuildSceneParts()
    {
        var viewMgr = new GameObject("GameViewMgr").AddComponent<GameViewMgr>();
        Assert.Same(viewMgr, GameViewMgr.Instance);
        viewMgr.enabled = false;
        var particles = Ui<ParticlesMngr>("ParticlesMngr", null);
        particles.particleLayer = particles.transform;
        particles.screenCenter = particles.transform;
        particles.defaultCoinBtn = Go("DefaultCoin", particles.transform);
        var coins = Ui<CoinManager>("Coins", null);
        coins.coinText = Ui<Text>("Text", coins.transform);
        coins.coinIcon = Go("Icon", coins.transform).transform;
        new GameObject("Curves").AddComponent<CurveManager>().coinFly = new CurveFlyConfig();
        // The pack thumbs atlas (art, not here) as blank sprites.
        EngineHost.RegisterAsset("Sprites/PackThumb/game_bg_thumb_set_1", new Sprite { name = "game_bg_thumb_1.png" });
        EngineHost.Step();
        foreach (var type in new[] { ParticleType.fx_lock, ParticleType.fx_jinbi_trail, ParticleType.fx_jinbi_hit })
        {
            particles.indexedParticles[type] = new GameObject(type.ToString());
        }
        return coins;
    }

    // The board prefab as LevelSelectScreen2 instantiates it: pass tag, title, backgrounds, two pack
    // slots and three level items; kept under an inactive holder so that only its copies run.
    private static GameObject BuildBoardPrefab()
    {
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var board = Ui<LevelSelectBoard>("Board", holder.transform);
        board.passTag = Go("PassTag", board.transform);
        board.title = Ui<Text>("Title", board.transform);
        board.boardBg = Ui<Image>("Bg", board.transform);
        board.boardMaskBg = Ui<Image>("MaskBg", board.transform);
        board.indexes = new[] { Ui<Image>("Index", board.transform) };
        board.levelsContainer = Go("Levels", board.transform);
        board.themesBehaviours = new List<PackInfoBehaviour>();
        for (int i = 0; i < 2; i++)
        {
            var pack = Ui<PackInfoBehaviour>("Pack" + i, board.transform);
            pack.lockedUI = Go("locked", pack.transform);
            Go("lock", pack.lockedUI.transform);
            pack.selectedUI = Go("selected", pack.transform);
            pack.unlockedUI = Go("unlocked", pack.transform);
            pack.image = Ui<Image>("Thumb", pack.transform);
            pack.index = Go("Index", pack.transform);
            board.themesBehaviours.Add(pack);
        }
        board.levels = new List<LevelItemBehaviour>();
        for (int i = 0; i < 3; i++)
        {
            var level = Ui<LevelItemBehaviour>("Level" + i, board.levelsContainer.transform);
            level.future = Go("future", level.transform);
            level.pastImg = Ui<Image>("past", level.transform);
            level.past = level.pastImg.gameObject;
            level.current = Go("current", level.transform);
            level.lockImg = Go("lockImg", level.transform);
            level.levelIdUI = Ui<Text>("Id", level.transform);
            board.levels.Add(level);
        }
        return board.gameObject;
    }

    [Fact]
    public void LevelSelectShowsBoardsPacksAndLevelsAndOpensOnlyUnlockedOnes()
    {
        GameWorld.Start();
        var levels = Singleton<LevelDataMgr>.Instance;
        for (int id = 1; id <= 4; id++)
        {
            levels.CurrentLevelID = id;
            levels.PassCurrentLevel();
        }
        Assert.Equal(5, levels.TopLevelID);
        Assert.Equal(2, levels.TopDictPack.id);

        LevelSelectScreen2 screen = null;
        string log = GameWorld.Capture(() =>
        {
            BuildSceneParts();
            // As GameViewMgr.GotoScreenByName("LevelSelectScreen2") brings the screen in.
            screen = Ui<LevelSelectScreen2>("LevelSelectScreen2", null);
            screen.scrollView = Ui<ScrollRect>("Scroll", screen.transform);
            screen.scrollView.viewport = (RectTransform)Go("Viewport", screen.scrollView.transform).transform;
            screen.packsContainer = (RectTransform)Go("Boards", screen.transform).transform;
            screen.packPrefab = BuildBoardPrefab();
            screen.boardBgSprite = new List<Sprite> { null };
            screen.levelCmplSprite = new List<Sprite> { null };
            screen.selectLevelEffect = Go("Parrot", screen.transform);
            screen.btnMiniCoin = Ui<Button>("MiniCoin", screen.transform);
            screen.TranmitData = new TransmitVO();
            screen.RunAnimationOnEnter();
            // Pack 2 is reached for the first time, so its unlock effect plays.
            GameWorld.Run(5f);
        });
        Assert.DoesNotContain("[Exception]", log);

        Assert.Equal(2, screen.boards.Count);
        Assert.Equal("board_name_2", screen.boards[1].name);
        LevelSelectBoard board1 = screen.boards[0], board2 = screen.boards[1];
        PackInfoBehaviour pack1 = board1.themesBehaviours[0], pack2 = board1.themesBehaviours[1];
        Assert.Same(board1, screen.topBoard);
        Assert.Same(pack2, screen.topPack);
        Assert.Same(board1, screen.CurrentSelect);
        Assert.True(EventDataMgr.IsEventTriggered("pack2_played"));
        Assert.True(pack1.Unlocked && pack2.Unlocked);
        Assert.False(board2.themesBehaviours[0].Unlocked);
        Assert.Same(pack2, board1.CurrentShown);
        Assert.True(pack2.selectedUI.activeSelf);
        // Levels 4, 5, 6 of pack 2: passed, the top one, still to come.
        Assert.Equal(new[] { 4, 5, 6 }, board1.levels.ConvertAll(l => l.levelData.id));
        Assert.True(board1.levels[0].past.activeSelf);
        Assert.True(board1.levels[1].current.activeSelf);
        Assert.True(board1.levels[2].future.activeSelf);
        // Only the level still to come shows the lock.
        Assert.Equal(new[] { false, false, true }, board1.levels.ConvertAll(l => l.lockImg.activeSelf));
        Assert.True(screen.IsFocused);

        log = GameWorld.Capture(() =>
        {
            // A locked pack and a board past the top one do nothing; nor does a level still to come.
            board2.themesBehaviours[0].OnPointerClick(null);
            board2.OnPointerClick(null);
            Assert.Same(board1, screen.CurrentSelect);
            int current = levels.CurrentLevelID;
            board1.levels[2].OnPointerClick(null);
            Assert.Equal(current, levels.CurrentLevelID);
            Assert.True(screen.IsFocused);

            // Pack 1 shows its levels, all passed; a click on level 3 starts it.
            pack1.OnPointerClick(null);
            Assert.Same(pack1, board1.CurrentShown);
            Assert.Equal(new[] { 1, 2, 3 }, board1.levels.ConvertAll(l => l.levelData.id));
            Assert.True(board1.levels.TrueForAll(l => l.past.activeSelf));
            board1.levels[2].OnPointerClick(null);
            Assert.Equal(3, levels.CurrentLevelID);
            Assert.False(screen.IsFocused);
            // A level missing from the pack's list hides its item; a missing level item is passed over.
            LevelItemBehaviour item = board1.levels[2];
            pack1.myLevels[1] = null;
            board1.levels[2] = null;
            pack1.ShowInfo();
            Assert.False(board1.levels[1].gameObject.activeSelf);
            board1.levels[2] = item;
            GameWorld.Run(0.5f);
        });
        // The screen hands on to the play screen once the transition is black.
        Assert.Equal("PlayGroundScreen", screen.TranmitData.hashTable["to"]);
        Assert.Contains("gotoscreen start", log);
    }

    [Fact]
    public void PackRewardIsPaidOnlyOnTheFirstPassOfAPacksLastLevel()
    {
        GameWorld.Start();
        var levels = Singleton<LevelDataMgr>.Instance;
        var items = Singleton<ItemDataMgr>.Instance;
        for (int id = 1; id <= 2; id++)
        {
            levels.CurrentLevelID = id;
            Assert.False(levels.CheckLastLevelOfPack());
            levels.PassCurrentLevel();
        }

        // As GameController.OnWin hands the summary its table, then passes the level.
        LevelSummaryDialog Win(int levelId)
        {
            levels.CurrentLevelID = levelId;
            var holder = new GameObject("Dialogs");
            holder.SetActive(false);
            var dialog = Ui<LevelSummaryDialog>("LevelSummaryDialog", holder.transform);
            dialog.cgContent = dialog.gameObject.AddComponent<CanvasGroup>();
            dialog.rewardLayer = Go("Reward", dialog.transform).transform;
            dialog.textRewardCoinCount = Ui<Text>("Coins", dialog.transform);
            dialog.progressGo = Go("Progress", dialog.transform);
            dialog.progressImg = Ui<Image>("Bar", dialog.transform);
            dialog.btnNextLevel = Ui<Button>("Next", dialog.transform);
            dialog.btnReward = Ui<Button>("Reward", dialog.transform);
            var table = new Hashtable();
            table["reward"] = !levels.CheckLevelPassedBefore() && levels.CheckLastLevelOfPack();
            table["is_top_level"] = levels.IsTopLevel();
            dialog.TranmitData = new TransmitVO { hashTable = table };
            dialog.UpdateByViewVO();
            levels.PassCurrentLevel();
            return dialog;
        }

        int coins = items.Coin;
        var first = Win(3);
        Assert.Equal(coins + 20, items.Coin);
        Assert.Equal("+20", first.textRewardCoinCount.text);
        Assert.Equal(4, levels.TopLevelID);
        // Played again, the pack's last level pays nothing.
        Win(3);
        Assert.Equal(coins + 20, items.Coin);
        Assert.Equal(4, levels.TopLevelID);
    }

    [Fact]
    public void ItemsAreAddedAndUsedAndADiscountCardLowersCostsUntilItsTimeIsPast()
    {
        string dir = GameWorld.Start();
        var items = Singleton<ItemDataMgr>.Instance;
        Assert.Equal(100, items.Coin);
        Assert.Equal(30, items.HintCostAfterDiscount());

        items.AddItem(ItemType.hint, 2, ItemSourceType.FromIap);
        items.UseItem(ItemType.hint, 1);
        items.UseItem(ItemType.coin, 30);
        // Spending more than is held empties the stock; the whole request counts as spent.
        items.UseItem(ItemType.shuffle, 5);
        Assert.Equal(1, items.Hint);
        Assert.Equal(70, items.Coin);
        Assert.Equal(0, items.Shuffle);
        Assert.Equal(30, Singleton<EventDataMgr>.Instance.CoinSpendCount);

        // Item 1 is 20 coins; item 11 a hint card at 50% of the price; item 10 a card for all three at 70%.
        items.AddItemByID(1, ItemSourceType.FromDailyReward);
        Assert.Equal(90, items.Coin);
        items.AddItemByID(11, ItemSourceType.FromDailyReward);
        Assert.True(items.IsDiscountAvailableForHint());
        Assert.False(items.IsDiscountAvailableForShuffle());
        Assert.Equal(15, items.HintCostAfterDiscount());
        Assert.Equal(20, items.ShuffleCostAfterDiscount());
        items.AddItemByID(10, ItemSourceType.FromDailyReward);
        Assert.Equal(21, items.HintCostAfterDiscount());
        Assert.Equal(14, items.ShuffleCostAfterDiscount());
        Assert.Equal(42, items.ClueCostAfterDiscount());

        // The card's end is kept in the save record; written a second into the past there, the
        // prices are back at a new start, while the clue card's end stays ahead.
        var record = Utility.JsonToClass<RecordItemData>(DataStorage.GetString(RecordKey.RecordFile_Item, RecordKey.RecordKey_Object, "{}"));
        record.disCountPeriodTimeForHint = DateTime.Now.AddSeconds(-1).ToFileTime();
        record.disCountPeriodTimeForShuffle = record.disCountPeriodTimeForHint;
        DataStorage.SetString(RecordKey.RecordFile_Item, RecordKey.RecordKey_Object, Utility.classToJson(record), true);
        GameWorld.Start(dir);
        Assert.False(items.IsDiscountAvailableForHint());
        Assert.Equal(30, items.HintCostAfterDiscount());
        Assert.Equal(20, items.ShuffleCostAfterDiscount());
        Assert.Equal(42, items.ClueCostAfterDiscount());
        Assert.Equal(90, items.Coin);
    }

    [Fact]
    public void DailyRewardPaysAWeightedCoinGiftMarksTheDayAndClosesAfterTheClaim()
    {
        GameWorld.Start();
        var items = Singleton<ItemDataMgr>.Instance;
        var events = Singleton<EventDataMgr>.Instance;
        // "dailyReward" weights 40,30,20,7,3 over items 1..5; weights must be 1..100 and sum to 100.
        Assert.Equal(-1, Utility.GetRandomIndexByWeights(new List<int> { 50, 40 }));
        var counts = new int[5];
        for (int i = 0; i < 2000; i++) counts[Utility.GetRandomIndexByWeights(new List<int> { 40, 30, 20, 7, 3 })]++;
        Assert.True(counts[0] > counts[1] && counts[1] > counts[2] && counts[2] > counts[3] && counts[4] > 0);
        Assert.False(EventDataMgr.IsEventTriggered(Utility.GetDailyRewardMarkString()));

        int coins = items.Coin;
        Hashtable back = null;
        DailyRewardDialog dialog = null;
        string log = GameWorld.Capture(() =>
        {
            CoinManager counter = BuildSceneParts();
            // The dialog as its prefab holds it, brought in as GameViewMgr.PopupDialogByDef does.
            dialog = Ui<DailyRewardDialog>("DailyRewardDialog", null);
            dialog.description = Ui<Text>("Description", dialog.transform);
            dialog.giftNum = Ui<Text>("GiftNum", dialog.transform);
            dialog.giftImg = Ui<Image>("GiftImg", dialog.transform);
            dialog.layout = dialog.gameObject.AddComponent<HorizontalLayoutGroup>();
            dialog.claimBtn = Go("Claim", dialog.transform);
            dialog.coinGiftIcon = Go("CoinIcon", dialog.transform);
            dialog.propGiftIcon = Go("PropIcon", dialog.transform);
            dialog.canvasGroup = dialog.gameObject.AddComponent<CanvasGroup>();
            dialog.selections = new List<Button>();
            dialog.anims = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                dialog.selections.Add(Ui<Button>("Card" + i, dialog.transform));
                dialog.anims.Add(Go("Anim" + i, dialog.transform));
            }
            var anim = dialog.gameObject.AddComponent<DialogAnim>();
            anim.rect = (RectTransform)dialog.transform;
            dialog.TranmitData = new TransmitVO { hashTable = new Hashtable(), callBack = h => back = h };
            dialog.RunAnimationOnEnter();
            anim.Enter();
            EngineHost.Step();

            // The gift is given when the dialog starts; the card picked only shows it.
            Assert.Contains(items.Coin - coins, new[] { 20, 30, 50, 80, 100 });
            dialog.OnSelectGift(1);
            GameWorld.Run(2f);
            Assert.Equal("+" + (items.Coin - coins), dialog.giftNum.text);
            Assert.True(dialog.claimBtn.activeSelf);
            dialog.OnbtnClaimClick();
            GameWorld.Run(4f);
            Assert.Equal(items.Coin.ToString(), counter.coinText.text);
        });
        Assert.DoesNotContain("[Exception]", log);
        Assert.NotNull(back);
        Assert.True(dialog == null);
        Assert.True(EventDataMgr.IsEventTriggered(Utility.GetDailyRewardMarkString()));
        Assert.Equal(1, events.DailyRewardTimes);
    }

    [Fact]
    public void ShopCreditsAPurchaseOnlyWhenTheStoreDeliversOne()
    {
        GameWorld.Start();
        var items = Singleton<ItemDataMgr>.Instance;
        var events = Singleton<EventDataMgr>.Instance;
        int coins = items.Coin;
        ShopDialog shop = null;
        PackageDialog package = null;
        bool packageClosed = false;
        string log = GameWorld.Capture(() =>
        {
            CoinManager counter = BuildSceneParts();
            // Shop rows as the prefab holds them, each naming its product.
            shop = Ui<ShopDialog>("ShopDialog", null);
            shop.oneOffTittle = Go("OneOff", shop.transform);
            shop.coinGlow = new List<GameObject>();
            shop.canvasGroup = shop.gameObject.AddComponent<CanvasGroup>();
            shop.allItems = new List<IAPItems>();
            foreach (var key in new[] { "pkg_once_2", "pkg_coin_1", "pkg_noads", "pkg_gone" })
            {
                var row = Ui<IAPItems>(key, shop.transform);
                row.data = new SelbeRix.IAP.IAPInfoResource { iap_key = key };
                row.mainGoodsNum = Ui<Text>("Num", row.transform);
                row.currentcyNum = Ui<Text>("Price", row.transform);
                row.subGoodsNum = new List<Text> { Ui<Text>("SubNum", row.transform) };
                row.subGoodsIcon = new List<Image> { Ui<Image>("SubIcon", row.transform) };
                shop.allItems.Add(row);
            }
            package = Ui<PackageDialog>("PackageDialog", null);
            package.canvasGroup = package.gameObject.AddComponent<CanvasGroup>();
            package.iapBtn = package.gameObject.AddComponent<SelbeRix.IAP.HiSDKIAPButton>();
            package.plus = Go("Plus", package.transform);
            package.noAds = Go("NoAds", package.transform);
            package.coinNum = Ui<Text>("Coins", package.transform);
            package.MidPos = Go("Mid", package.transform).transform;
            package.tagInfo = Ui<Text>("Tag", package.transform);
            package.discount = Go("Discount", package.transform);
            package.gameObject.AddComponent<DialogAnim>().rect = (RectTransform)package.transform;
            package.TranmitData = new TransmitVO { callBack = h => packageClosed = true };
            GameWorld.Run(1f);

            Assert.Equal("600", shop.allItems[0].mainGoodsNum.text);
            Assert.Equal("200", shop.allItems[1].mainGoodsNum.text);
            Assert.False(shop.allItems[3].gameObject.activeSelf);
            // The first one-off package not yet bought is offered.
            Assert.Equal("1200", package.coinNum.text);
            Assert.Equal("pkg_once_3", package.iapBtn.iapInfo.iap_key);
            // Nothing is bought while the store answers nothing.
            Assert.Equal(coins, items.Coin);

            // The store delivers a purchase of the 600-coin package without ads.
            new GameIAPDelegate().OnPurchaseArrived("pkg_once_2");
            Assert.Equal(coins + 600, items.Coin);
            Assert.True(events.IsNoAds);
            Assert.True(EventDataMgr.IsEventTriggered("pkg_once_2_bought"));
            Assert.Equal(600, events.CoinCountFromIap);
            Assert.Equal(1, events.IapSuccessTimes);
            Assert.False(shop.allItems[0].gameObject.activeSelf);
            Assert.False(shop.allItems[2].gameObject.activeSelf);
            Assert.True(shop.allItems[1].gameObject.activeSelf);
            // The coins fly to the counter, then the package dialog closes.
            GameWorld.Run(4f);

            // Delivered while no coin counter is shown, a purchase is still credited and counted.
            counter.gameObject.SetActive(false);
            new GameIAPDelegate().OnPurchaseArrived("pkg_coin_1");
            Assert.Equal(coins + 800, items.Coin);
            Assert.Equal(2, events.IapSuccessTimes);
        });
        Assert.DoesNotContain("[Exception]", log);
        Assert.True(packageClosed);
        Assert.True(package == null);
    }

    [Fact]
    public void AllProgressIsKeptEncryptedAcrossANewStart()
    {
        string dir = GameWorld.Start();
        var levels = Singleton<LevelDataMgr>.Instance;
        var items = Singleton<ItemDataMgr>.Instance;
        levels.CurrentLevelID = 1;
        levels.PassCurrentLevel();
        // Level 2 is loaded, a bonus word found on it, and its board saved, as play does.
        levels.CurrentLevelID = 2;
        Assert.Equal(LoadLevelResultType.Designed, levels.LoadLevel(GameMode.Normal, 2));
        Singleton<ExtraWordMgr>.Instance.IsExtraWordBlock = false;
        Assert.True(Singleton<ExtraWordMgr>.Instance.AddNewExtraWord("GAME"));
        int extraWords = levels.GetTopLevelExtraWordCount();
        levels.SaveTopLevelContent();
        items.AddItem(ItemType.coin, 55, ItemSourceType.FromDailyReward);
        items.AddItem(ItemType.clue, 3, ItemSourceType.FromDailyReward);
        items.AddItemByID(12, ItemSourceType.FromDailyReward);
        EventDataMgr.TriggerEvent(Utility.GetDailyRewardMarkString());

        // A release build writes the save through EncryptScript, never as plain text.
        Assert.False(BuildSettings.IsDebug);
        string saved = File.ReadAllText(Path.Combine(dir, "datastorage.dat"));
        Assert.DoesNotContain("goldCoin", saved);
        Assert.DoesNotContain(RecordKey.RecordFile_Item, saved);

        GameWorld.Start(dir);
        Assert.Equal(155, items.Coin);
        Assert.Equal(3, items.Clue);
        Assert.True(items.IsDiscountAvailableForShuffle());
        Assert.Equal(10, items.ShuffleCostAfterDiscount());
        Assert.Equal(2, levels.TopLevelID);
        Assert.Equal(2, levels.CurrentLevelID);
        Assert.Equal(extraWords, levels.GetTopLevelExtraWordCount());
        Assert.Equal(LoadLevelResultType.Saved, levels.LoadLevel(GameMode.Normal, 2));
        Assert.False(Singleton<ExtraWordMgr>.Instance.CheckNewExtraWord("GAME"));
        Assert.True(EventDataMgr.IsEventTriggered(Utility.GetDailyRewardMarkString()));
    }

    // The cell background's outline (CellBgController4 hands DrawPolyMesh the board's outline): a
    // line in world space runs round the whole outline and back to its start.
    [Fact]
    public void PolygonOutlineIsDrawnWholeAndKeepsItsPoints()
    {
        GameWorld.Start();
        var go = new GameObject("PolyMesh", typeof(MeshFilter), typeof(LineRenderer));
        var poly = go.AddComponent<DrawPolyMesh>();
        poly.lineRenderer = go.GetComponent<LineRenderer>();
        poly.SetPolyPoints(new List<Vector3> { new Vector3(0, 0), new Vector3(100, 0), new Vector3(100, 100), new Vector3(0, 100) }, false);
        Assert.Equal(4, poly.points.Count);
        Assert.Equal(5, poly.lineRenderer.positionCount);
    }
}
