using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The daily puzzle's stars and fridge magnets, and the "find the new word" mini game, through the game's own
// dialogs built on GameObjects of the engine stand-in as their prefabs hold them.
public class DailyAndMiniGameTests
{
    // The scene's objects (PlayFixture.BuildScene) plus a coin counter, with the particle manager's two coin effects.
    private static void BuildCanvas()
    {
        PlayFixture.BuildScene();
        PlayFixture.Wire(new GameObject("CoinManager").AddComponent<CoinManager>());
        EngineHost.Step();
        foreach (var fx in new[] { ParticleType.fx_jinbi_trail, ParticleType.fx_jinbi_hit })
        {
            var effect = new GameObject(fx.ToString()); // as Prefabs/PreLoadParticles/<type> would load
            effect.transform.SetParent(ParticlesMngr.instance.transform, false);
            effect.SetActive(false);
            ParticlesMngr.instance.indexedParticles[fx] = effect;
        }
    }

    // A prefab holding the item script with its fields wired.
    private static GameObject ItemPrefab<T>(string name) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        PlayFixture.RegisterPrefab("Items/" + name, go);
        PlayFixture.Wire(go.AddComponent<T>());
        return go;
    }

    [Fact]
    public void MiniGamePaysItsEntranceThenRewardsRightPicksUntilAWrongPickEndsIt()
    {
        GameWorld.Start();
        var mini = Singleton<MiniGamesMgr>.Instance;
        var items = Singleton<ItemDataMgr>.Instance;
        DictMiniGame dict = DictMiniGameMgr.GetMiniGameByID(MiniGameID.FindNewWord);
        MiniGameFindNewWord game = null;
        MiniGameEntranceDialog entrance = null;

        string log = GameWorld.Capture(() =>
        {
            BuildCanvas();
            Singleton<LevelDataMgr>.Instance.TopLevelID = dict.unlockLevel; // the game is open from this level
            mini.AddMiniCoin(dict.entranceCost + 5);
            int coins = items.Coin;
            PlayFixture.RegisterDialog<MiniGameEntranceDialog>(GameViewMgr.MiniGameEntranceDialog).miniGameItemPrefab =
                ItemPrefab<MiniGameEntranceItem>("MiniGameEntranceItem");
            PlayFixture.RegisterDialog<MiniGameFindNewWord>(GameViewMgr.MiniGameFindNewWordDialog).miniGameWordItemPrefab =
                ItemPrefab<MiniGameWordItem>("MiniGameWordItem");

            // The home screen's mini coin button opens the entrance; its game button pays and opens the game.
            entrance = (MiniGameEntranceDialog)GameViewMgr.Instance.PopupDialogByDef(GameViewMgr.MiniGameEntranceDialog,
                new Hashtable { { "from", MiniGameOpenSrc.HomeScreen } });
            GameWorld.Run(0.5f);
            Assert.Equal(MiniGameOpenSrc.HomeScreen, entrance.curOpenSrc);
            Assert.Equal((dict.entranceCost + 5).ToString(), entrance.textMiniCoinCount.text);
            entrance.GetComponentInChildren<MiniGameEntranceItem>().OnClickStart();
            Assert.Equal(5, mini.GetMiniCoinCount());
            Assert.Equal(1, mini.CurMiniGameData.gameTimes);
            game = (MiniGameFindNewWord)GameViewMgr.Instance.GetTopDialog();
            GameWorld.Run(2f);
            Assert.True(entrance == null); // closed half a second after the game opened

            // Each round shows one more word; picking the new one pays and starts the next round. A wrong pick
            // while teaching (the first rounds) only shows a tip.
            for (int round = 1; round <= 5; round++)
            {
                List<MiniGameWordItem> words = game.contentLayer.GetComponentsInChildren<MiniGameWordItem>().ToList();
                Assert.Equal(round, words.Count);
                Assert.Equal(words.Count, words.Select(w => w.Word).Distinct().Count());
                string newWord = game.cheatTxt.text;
                if (round == 2)
                {
                    words.First(w => w.Word != newWord).OnClick();
                    GameWorld.Run(2f);
                    Assert.False(words[0].IsGameOver());
                }
                words.Single(w => w.Word == newWord).OnClick();
                Assert.Equal(round, mini.GetScore());
                GameWorld.Run(3f);
            }
            Assert.Equal(coins + 5 * dict.eachWordReward, items.Coin);
            Assert.True(mini.CheckTeachFinished());

            // After the teaching, a wrong pick loses: the right word is shown and the game ends.
            List<MiniGameWordItem> last = game.contentLayer.GetComponentsInChildren<MiniGameWordItem>().ToList();
            MiniGameWordItem right = last.Single(w => w.Word == game.cheatTxt.text);
            last.First(w => w != right).OnClick();
            GameWorld.Run(4f);
            Assert.True(right.IsGameOver());
            Assert.Equal(right.rightColor, right.imageBg.color);
            Assert.True(game.quitBtn.gameObject.activeSelf);
            Assert.Equal(5, mini.CurMiniGameData.maxScore);
            Assert.Equal(0, mini.CurMiniGameData.gameLevel);
            game.On_BtnClose_Click(null);
            GameWorld.Run(0.5f);
            Assert.True(game == null);

            // Too few mini coins: the entrance refuses, charging nothing and counting no play.
            entrance = (MiniGameEntranceDialog)GameViewMgr.Instance.PopupDialogByDef(GameViewMgr.MiniGameEntranceDialog);
            GameWorld.Run(0.5f);
            entrance.GetComponentInChildren<MiniGameEntranceItem>().OnClickStart();
            GameWorld.Run(1f);
            Assert.Same(entrance, GameViewMgr.Instance.GetTopDialog());
            Assert.Equal(5, mini.GetMiniCoinCount());
            Assert.Equal(1, mini.CurMiniGameData.gameTimes);
        });
        Assert.DoesNotContain("[Exception]", log);

        // A new start keeps the mini coins and the game's record.
        GameWorld.Start(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH"));
        Assert.Equal(5, mini.GetMiniCoinCount());
        mini.EnterMiniGame(MiniGameID.FindNewWord, MiniGameOpenSrc.InGame);
        Assert.Equal(1, mini.CurMiniGameData.teachStep);
        Assert.Equal(5, mini.CurMiniGameData.totalScore);
    }

    [Fact]
    public void MiniGameEntranceRefusesALockedGameAndItsTeachGivesTheItemsBack()
    {
        GameWorld.Start();
        var mini = Singleton<MiniGamesMgr>.Instance;
        DictMiniGame dict = DictMiniGameMgr.GetMiniGameByID(MiniGameID.FindNewWord);
        string log = GameWorld.Capture(() =>
        {
            BuildCanvas();
            Singleton<LevelDataMgr>.Instance.TopLevelID = dict.unlockLevel - 1;
            mini.AddMiniCoin(dict.entranceCost);
            PlayFixture.RegisterDialog<MiniGameEntranceDialog>(GameViewMgr.MiniGameEntranceDialog).miniGameItemPrefab =
                ItemPrefab<MiniGameEntranceItem>("MiniGameEntranceItem");
            PlayFixture.RegisterDialog<MiniGameEntranceTeachDialog>("MiniGameEntranceTeachDialog");
            var entrance = (MiniGameEntranceDialog)GameViewMgr.Instance.PopupDialogByDef(GameViewMgr.MiniGameEntranceDialog);
            GameWorld.Run(0.5f);

            // Slip: a game above the top level, with coins enough, was neither greyed nor refused.
            MiniGameEntranceItem item = entrance.GetComponentInChildren<MiniGameEntranceItem>();
            Assert.False(item.tween.enabled);
            item.OnClickStart();
            Assert.Equal(dict.entranceCost, mini.GetMiniCoinCount());
            Assert.Same(entrance, GameViewMgr.Instance.GetTopDialog());

            // Slip: the teach closed within half a second took the items into itself when its wait ran out.
            var teach = (MiniGameEntranceTeachDialog)GameViewMgr.Instance.PopupDialogByDef("MiniGameEntranceTeachDialog");
            teach.ReorderHighLightLayer(entrance.miniGameItemContainer);
            teach.On_Close_Click(null);
            GameWorld.Run(1f);
            Assert.Same(entrance.transform, entrance.miniGameItemContainer.parent);
            Assert.True(item.btnStart.interactable);
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void DailyPuzzleStarsFoundOnTheBoardFillTheMonthAndWinMagnets()
    {
        string dir = GameWorld.Start();
        var daily = Singleton<DailyPuzzleMgr>.Instance;
        var items = Singleton<ItemDataMgr>.Instance;
        // A returning player: first daily day yesterday, 4 stars already this month.
        daily.OnEnterDailyPuzzle();
        daily.DailyPuzzleDataRecord.firstDayID = Utility.GetDayID(DateTime.Now.AddDays(-1));
        daily.CurrentMonthlyData().starCount = 4;
        daily.SaveDataToRecord();
        PlayFixture.Play play = null;
        int stars = 0, coins = 0;

        string log = GameWorld.Capture(() =>
        {
            // HomeScreen.On_btn_dailyPuzzle_Click, then the play screen in daily mode.
            string locKey;
            Assert.True(daily.CheckDailyTimeAvailable(out locKey));
            GameApp.Mode = GameMode.Daily;
            daily.OnEnterDailyPuzzle();
            Assert.False(daily.isFirstDailyPuzzleDay());
            var summary = PlayFixture.RegisterDialog<DailySummaryDialog>(GameViewMgr.DailySummaryDialog);
            foreach (Button button in new[] { summary.btnMagnetHistory, summary.btnSetting, summary.btnHomeTopLeft })
            {
                button.image = button.gameObject.AddComponent<Image>(); // its target graphic
            }
            for (int i = 0; i < GameConst.MonthlyMagnetCount; i++)
            {
                summary.magnetItems.Add(PlayFixture.Wire(PlayFixture.Child(summary.transform, "Magnet" + i).AddComponent<DailyMagnetItem>()));
                summary.progressMarkPos.Add(PlayFixture.Child(summary.transform, "Mark" + i).transform);
            }
            var history = PlayFixture.RegisterDialog<DailyMagnetsHistoryDialog>(GameViewMgr.DailyMagnetsHistoryDialog);
            for (int i = 0; i < 9; i++)
            {
                PlayFixture.Wire(PlayFixture.Child(history.itemContainer, "Magnet" + i).AddComponent<MagnetDragItem>());
            }
            play = PlayFixture.Open();
            foreach (ColorThemeSprite theme in GameSprites.Instance.colorThemeArray)
            {
                theme.btnCircleBg = PlayFixture.Child(GameSprites.Instance.transform, "btnCircleBg", typeof(Image)).GetComponent<Image>();
            }
            GameWorld.Run(3f);
            var level = Singleton<LevelDataMgr>.Instance;
            Assert.Equal(daily.DailyPuzzleDataRecord.currentDayID, level.CurLevelInfo.Id);

            // A star sits on one cell of the board at a time; tracing a word over it collects it.
            coins = items.Coin;
            while (level.CurLevelInfo.Maps.Count > 0)
            {
                List<int> starCells = daily.GetLevelRewardContentList().ToList();
                Assert.True(starCells.Count <= 1);
                List<int> path = PlayFixture.WordPath();
                PlayFixture.Trace(play, path);
                if (starCells.Count == 1 && path.Contains(starCells[0]))
                {
                    Assert.False(daily.CheckRewardCell(starCells[0]));
                    stars++;
                }
                Assert.Equal(stars, daily.DailyPuzzleDataRecord.startCountToday);
                GameWorld.Run(2f);
            }
            Assert.True(stars > 0);

            // The win: the summary counts today's stars into the month and pays each magnet crossed.
            GameWorld.Run(8f);
            Assert.True(daily.DailyPuzzleDataRecord.isPass);
            Assert.Equal(4 + stars, daily.GetCurrentMonthlyStar());
            var won = Enumerable.Range(0, GameConst.MonthlyMagnetCount).Where(i => DictGameConstMgr.GetPuzzleStarRequireCount(i) <= 4 + stars).ToList();
            Assert.Equal(won.Select(daily.GetCurrentMonthFridgeMagnetID), daily.GetAllMagnetsData().Select(m => m.id));
            Assert.Equal(coins + won.Sum(DictGameConstMgr.GetPuzzleMagnetCoinRewardCount), items.Coin);
            summary = (DailySummaryDialog)GameViewMgr.Instance.GetTopDialog();
            Assert.True(summary.todayCmplGo.activeSelf);
            Assert.True(summary.btnMagnetHistory.gameObject.activeSelf);

            // The fridge: the won magnets at their saved places; closing it saves them.
            summary.On_btn_MagnetCollection_Click(null);
            GameWorld.Run(0.5f);
            history = (DailyMagnetsHistoryDialog)GameViewMgr.Instance.GetTopDialog();
            MagnetDragItem magnet = history.itemContainer.GetComponentsInChildren<MagnetDragItem>()[0];
            Assert.Equal(daily.GetAllMagnetsData()[0].localPos, magnet.transform.localPosition);
            Assert.True(daily.IsTeachDailyMagnetHistory);
            daily.GetAllMagnetsData()[0].localPos = new Vector3(10, 20, 0);
            history.On_btn_Close_Click();
            GameWorld.Run(0.5f);
            Assert.Same(summary, GameViewMgr.Instance.GetTopDialog());

            // Passing again the same day adds nothing.
            daily.OnPassDailyPuzzle();
            Assert.Equal(4 + stars, daily.GetCurrentMonthlyStar());
        });
        Assert.DoesNotContain("[Exception]", log);

        // A new start keeps the month's stars and the magnets where they were left.
        GameWorld.Start(dir);
        Assert.Equal(4 + stars, daily.GetCurrentMonthlyStar());
        Assert.Equal(new Vector3(10, 20, 0), daily.GetAllMagnetsData()[0].localPos);
        Assert.True(daily.DailyPuzzleDataRecord.isPass);
    }
}
