using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Play: a level loaded on the play screen, words traced on it and checked, the level won and the next one
// loaded; bonus words found on the board and their reward collected. The screen is built by PlayFixture.
public class PlayTests
{
    // Level 5 (rain, snow, cloud, wind, fog) as the top level, on the play screen, its start played out.
    static PlayFixture.Play OpenLevel5()
    {
        var level = Singleton<LevelDataMgr>.Instance;
        level.TopLevelID = 5;
        level.CurrentLevelID = 5;
        var play = PlayFixture.Open();
        GameWorld.Run(3f);
        return play;
    }

    static string[] AnswerWords(PlayFixture.Play play) =>
        play.Answers.GetComponentsInChildren<AnswerWordItem>().Select(a => a.Content).ToArray();

    [Fact]
    public void Level1LoadsDesignedAndAHalfPlayedLevelLoadsSaved()
    {
        string log = GameWorld.Capture(() =>
        {
            GameWorld.Start();
            var play = PlayFixture.Open();
            GameWorld.Run(3f);
            var level = Singleton<LevelDataMgr>.Instance;
            Assert.Equal(1, level.CurLevelInfo.Id);
            Assert.Equal(level.GetInitLevelInfoByID(1).Maps.Count, play.Controller.UsingCharButtonList.Count);
            Assert.Equal("LEVEL 1", play.UI.textTitle.text);

            // Level 5 half played: one word found, then a new start of the program over the same saves.
            string saves = GameWorld.Start();
            play = OpenLevel5();
            level = Singleton<LevelDataMgr>.Instance;
            var rewards = level.GetLevelRewardContentList().ToList();
            PlayFixture.Trace(play, new[] { 1000, 1001, 1002, 1003 });
            GameWorld.Run(1f);
            string board = level.CurLevelInfo.GetDataString();

            GameWorld.Start(saves);
            level = Singleton<LevelDataMgr>.Instance;
            Assert.Equal(5, level.CurrentLevelID);
            play = PlayFixture.Open();
            GameWorld.Run(3f);
            Assert.Equal(board, level.CurLevelInfo.GetDataString());
            Assert.Equal(16, play.Controller.UsingCharButtonList.Count);
            Assert.DoesNotContain(play.Controller.UsingCharButtonList, b => b.ButtonID == 1000);
            Assert.Equal(new[] { "RAIN" }, level.GetAllFoundWord());
            Assert.Equal(new[] { "RAIN" }, AnswerWords(play));
            Assert.Equal(rewards.Except(new[] { 1000, 1001, 1002, 1003 }), level.GetLevelRewardContentList());
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void RightWordsAreFoundWrongOnesRefusedAndTheWonLevelLeadsToTheNext()
    {
        string log = GameWorld.Capture(() =>
        {
            GameWorld.Start();
            var summary = PlayFixture.RegisterDialog<LevelSummaryDialog>("LevelSummaryDialog");
            summary.gameObject.AddComponent<AnimFrameEventSender>();
            var play = OpenLevel5();
            var level = Singleton<LevelDataMgr>.Instance;
            var items = Singleton<ItemDataMgr>.Instance;

            // Not a word ("SNO"), and a first letter missed: the board stays as it was.
            int coins = items.Coin;
            PlayFixture.Trace(play, new[] { 2000, 2001, 2002 });
            PlayFixture.Trace(play, new[] { 1001, 1002, 1003 });
            GameWorld.Run(1f);
            Assert.Equal(20, level.CurLevelInfo.Maps.Count);
            Assert.Equal(20, play.Controller.UsingCharButtonList.Count);
            Assert.Empty(level.GetAllFoundWord());
            Assert.False(play.Controller.IsPress);

            // Every word in turn, as the hint finds it; a word's reward cells pay their coins.
            var found = new List<string>();
            int rewardCells = 0;
            while (level.CurLevelInfo.Maps.Count > 0)
            {
                var path = PlayFixture.WordPath();
                rewardCells += path.Count(level.CheckRewardCell);
                found.Add(PlayFixture.Spell(path));
                PlayFixture.Trace(play, path);
                GameWorld.Run(1.5f);
                Assert.Equal(found, level.GetAllFoundWord());
            }
            Assert.Equal(5, found.Count);
            Assert.True(rewardCells > 0);
            Assert.Equal(coins + rewardCells * DictGameConstMgr.GetCoinCountPerSubscript(), items.Coin);
            Assert.Equal(found, AnswerWords(play));

            // Won: the summary opens, the top level moves on; "next level" loads level 6.
            GameWorld.Run(3f);
            var dialog = GameViewMgr.Instance.GetTopDialog() as LevelSummaryDialog;
            Assert.NotNull(dialog);
            Assert.Equal(6, level.TopLevelID);
            dialog.On_ButtonNextLevel_Click(null);
            dialog.GetComponent<AnimFrameEventSender>().SendAnimFrameEvent("PlayExitAnimOver");
            GameWorld.Run(3f);
            Assert.Null(GameViewMgr.Instance.GetTopDialog());
            Assert.Equal(6, level.CurrentLevelID);
            Assert.Equal(6, level.CurLevelInfo.Id);
            Assert.Equal(level.CurLevelInfo.Maps.Count, play.Controller.UsingCharButtonList.Count);
            Assert.Empty(level.GetAllFoundWord());
            Assert.True(play.PlayGround.IsFocused);
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void BonusWordsTracedOnTheBoardFillTheBarAndItsRewardIsCollected()
    {
        string log = GameWorld.Capture(() =>
        {
            // A player with 8 bonus words toward the bar (the game's own save record).
            string saves = GameWorld.Start();
            var record = new RecordExtraWordData { collectCount = 8, collectCountTotal = 8, isTeachFirstExtraWord = true };
            SelbeRix.Utils.DataStorage.SetString(RecordKey.RecordFile_ExtraWord, RecordKey.RecordKey_Object, Utility.classToJson(record), true);
            GameWorld.Start(saves);
            var dialog = PlayFixture.RegisterDialog<ExtraWordCollectionDialog>("ExtraWordCollectionDialog");
            PlayFixture.AddButton(dialog, "btnGetReward", "ButtonReward");
            var play = OpenLevel5();
            var extra = Singleton<ExtraWordMgr>.Instance;
            var items = Singleton<ItemDataMgr>.Instance;
            var level = Singleton<LevelDataMgr>.Instance;
            Assert.True(play.UI.btnExtraCollection.gameObject.activeSelf);

            // "WIN" and "WON" count, "WIN" again does not; the board keeps its letters.
            PlayFixture.Trace(play, new[] { 4000, 4001, 4002 });
            PlayFixture.Trace(play, new[] { 4000, 4001, 4002 });
            Assert.Equal(9, extra.CollectCountTotal);
            Assert.False(extra.CheckNoWordRewardFull());
            PlayFixture.Trace(play, new[] { 4000, 2002, 2001 });
            GameWorld.Run(2f);
            Assert.Equal(10, extra.CollectCountTotal);
            Assert.True(extra.CheckNoWordRewardFull());
            Assert.Equal(20, level.CurLevelInfo.Maps.Count);
            Assert.Empty(level.GetAllFoundWord());
            Assert.Equal(2, level.GetTopLevelExtraWordCount());

            // The collection button opens the dialog with its full bar; its reward button pays the coins.
            int coins = items.Coin;
            PlayFixture.Click(play.UI.btnExtraCollection);
            GameWorld.Run(1f);
            var open = Assert.IsType<ExtraWordCollectionDialog>(GameViewMgr.Instance.GetTopDialog());
            Assert.True(open.btnGetReward.gameObject.activeSelf);
            PlayFixture.Click(open.btnGetReward);
            GameWorld.Run(3f);
            Assert.Null(GameViewMgr.Instance.GetTopDialog());
            Assert.Equal(coins + extra.GetCoinRewardCount(), items.Coin);
            Assert.False(extra.CheckNoWordRewardFull());
            Assert.Equal(0f, extra.getRewardProgressPercentage());
            Assert.Equal(10, extra.CollectCountTotal);
            Assert.True(play.PlayGround.IsFocused);
        });
        Assert.DoesNotContain("[Exception]", log);
    }

    [Fact]
    public void TheBoardsTilesCellsAndBackgroundsHoldUpWhenReused()
    {
        string log = GameWorld.Capture(() =>
        {
            GameWorld.Start();
            var play = OpenLevel5();

            // A hinted tile handed out again by the pool, pressed, then let go: plain, not hinted.
            var tile = PlayFixture.Button(play, 1001);
            tile.OnHinted();
            tile.IRecycledReset();
            tile.InitWithButtonID(1001);
            tile.OnEffectivePress(0);
            tile.OnCancelPress();
            Assert.Equal(CharButton.State.Unpressed, tile.state);

            // A letter that starts no word, pressed with no colour given: pressed, with its effect.
            tile = PlayFixture.Button(play, 1002);
            tile.OnEffectivePress();
            Assert.Equal(CharButton.State.Pressed, tile.state);
            Assert.Equal(1, tile.coverImage.transform.childCount);

            // A cell's world position is its local one placed through the grid, wherever the grid is.
            var grid = play.Controller.basicGrid;
            grid.transform.localPosition = new Vector3(100, 0, 0);
            Assert.Equal(grid.transform.TransformPoint(grid.GetCell3DPositon(tile.real_coordinate, true)),
                grid.GetCell3DPositon(tile.real_coordinate, false));

            // A map with no filled cell: no outline, and nothing drawn.
            var outline = (CellBgController4)play.Controller.cellBgController;
            var mesh = outline.polyMesh.GetComponent<MeshFilter>();
            Assert.NotNull(mesh.mesh);
            outline.GenerateByMapArr(new int[3, 3]);
            Assert.Null(mesh.mesh);

            // The piece background: a second layout replaces the first one's pieces (one cell: 8).
            var pieces = new GameObject("CellBg2").AddComponent<CellBgController2>();
            var piece = new GameObject("Piece");
            pieces.pointPrefabs = Enumerable.Repeat(piece, 16).ToArray();
            pieces.horiPrefabs = pieces.vertPrefabs = Enumerable.Repeat(piece, 8).ToArray();
            pieces.bgLayer = new GameObject("BgLayer").transform;
            pieces.gameController = play.Controller;
            pieces.GenerateByMapArr(new int[,] { { 1, 1 }, { 0, 1 } });
            pieces.GenerateByMapArr(new int[,] { { 1 } });
            Assert.Equal(8, pieces.bgLayer.childCount);

            // A cell item set up again: a corner absent the first time shows the second time.
            var item = PlayFixture.Wire(new GameObject("CellBgItem3").AddComponent<CellBgItem3>());
            item.edgeSprs = new Sprite[3];
            item.cornerSprs = new Sprite[8];
            var init = typeof(CellBgItem3).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic);
            init.Invoke(item, new object[] { new CellBgController3.GridInfo() });
            init.Invoke(item, new object[] { new CellBgController3.GridInfo { topLeft = CellBgController3.CornerDetail.HasTop } });
            Assert.True(item.topLeft.gameObject.activeSelf);
        });
        Assert.DoesNotContain("[Exception]", log);
    }
}
