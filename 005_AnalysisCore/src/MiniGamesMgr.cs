/*
 * Tracks mini game coins and per-game records (plays, tutorial flag, scores, level) and saves them
 * as JSON through DataStorage after most changes. A session starts with EnterMiniGame, which sets
 * the current game, charges its entrance cost and counts a play. AddScore calls follow, and
 * GameOver may raise the level and reports the result. CurMiniGameData looks up the record for the
 * current game id on every read, so it is null until a record exists for that id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using SelbeRix.Utils;
using SelbeRix.Analytics;
using Facebook.Unity;


/// <summary>
/// Holds one saved record per game id; its fields start at zero and MiniGamesMgr fills them in.
/// </summary>
[Serializable]
public class OneMiniGame
{
    public int gameID; //游戏id
    public int teachStep; //教学步骤
    public int gameTimes; //游戏次数
    public int maxScore; //最高得分
    public int totalScore; //总得分
    public int gameLevel;

    public OneMiniGame(int miniGameID)
    {
        this.gameID = miniGameID;
    }
}

// 小游戏整体数据
[Serializable]
class MiniGamesData
{
    public int miniCoinCount;
    public List<OneMiniGame> miniGamesDataList = new List<OneMiniGame>();
}


public class MiniGamesMgr : Singleton<MiniGamesMgr>
{
    //Data
    private MiniGamesData _miniGamesData = new MiniGamesData();

    private MiniGameID _curMiniGameID;
    private int _curScore = 0;
    // 作弊开关
    private bool _isCheat = false;

    public bool IsCheat { get { return _isCheat; } set { _isCheat = value; } }

    #region 初始化

    public void InitData()
    {
        Debugger.LogD("MiniGamesMgr InitData...");
        _loadDataFromRecord();
    }

    // 获取玩家道具总量
    public int GetMiniCoinCount()
    {
        if(_miniGamesData != null)
            return _miniGamesData.miniCoinCount;

        return 0;
    }

    private bool UseCoin(int useCount)
    {
        // A cost of zero always succeeds while the balance is not negative.
        if(GetMiniCoinCount() < useCount)
            return false;

        AddMiniCoin(-useCount);

        return true;
    }


    #endregion

    // 玩家小游戏数据记录类
    // 序列化游戏相关数据
    private void _loadDataFromRecord()
    {
        // The "{}" default means nothing is stored yet, and in that case fresh data is created and
        // saved at once.
        string data = DataStorage.GetString("mini_game_data", "data", "{}");
        if (!data.Equals("{}"))
        {
            _miniGamesData = Utility.JsonToClass<MiniGamesData>(data);
        }
        else
        {
            _initRecordData();
        }
    }

    private void _saveDataToRecord()
    {
        string data = Utility.classToJson<MiniGamesData>(_miniGamesData);
        DataStorage.SetString("mini_game_data", "data", data, true);
    }

    private void _initRecordData()
    {
        _miniGamesData = new MiniGamesData();
        _saveDataToRecord();

    }

    // 当前游戏数据
    public OneMiniGame CurMiniGameData { get { return _miniGamesData.miniGamesDataList.Find(obj => obj.gameID == (int)_curMiniGameID); } }


    // 增加道具 /消耗道具
    public void AddMiniCoin(int coinCount, ItemSourceType sourceType = ItemSourceType.FromGame, MiniGameID gameID = MiniGameID.None)
    {
        _miniGamesData.miniCoinCount += coinCount;
        _saveDataToRecord();
        // Negative amounts spend coins; only positive gains are reported to GTADataMgr.
        if(coinCount > 0)
        {
            GTADataMgr.Instance.OnGotItem(ItemType.miniCoin, coinCount, sourceType, gameID);
        }
    }

    #region 游戏逻辑接口
    /// <summary>
    /// 进入游戏
    /// </summary>
    /// <param name="miniGameID">游戏ID</param>
    public void EnterMiniGame(MiniGameID miniGameID, MiniGameOpenSrc src)
    {
        _curMiniGameID = miniGameID;
        _curScore = 0;

        var dictMiniGame = DictMiniGameMgr.GetMiniGameByID(_curMiniGameID);
        int coinCost = dictMiniGame.entranceCost;
        // 判断是否有足够的金币进入
        if(!UseCoin(coinCost))
        {
            // This return leaves the records unchanged and skips the save, but the current id and
            // score were already replaced above.
            return;
        }

        OneMiniGame gameData = _miniGamesData.miniGamesDataList.Find(obj => obj.gameID == (int)_curMiniGameID);
        if(gameData == null)
        {
            gameData = new OneMiniGame((int)_curMiniGameID);
            _miniGamesData.miniGamesDataList.Add(gameData);
        }
        CurMiniGameData.gameTimes++;

        // The balance passed is the amount before paying: with 10 coins and a cost of 3, it
        // reports 10.
        GTADataMgr.Instance.OnMinigameBegin(_curMiniGameID, GetMiniCoinCount() + coinCost, CurMiniGameData.gameTimes,src);

        _saveDataToRecord();

        Debugger.LogD($"GameStart: teachStep:{CurMiniGameData.teachStep} gameTime: {CurMiniGameData.gameTimes} maxScore:{CurMiniGameData.maxScore} totalScore:{CurMiniGameData.totalScore} gameLevel:{CurMiniGameData.gameLevel}");

    }

    /// <summary>
    /// 检查教学是否完成
    /// </summary>
    public bool CheckTeachFinished()
    {
        return CurMiniGameData.teachStep == 1;
    }

    public void FinishAllTeachStep()
    {
        // This change reaches storage only with a later save, such as AddScore or GameOver.
        CurMiniGameData.teachStep = 1;
    }

    /// <summary>
    /// 小游戏每次得分
    /// </summary>
    /// <param name="score"></param>
    public void AddScore(int score)
    {
        _curScore += score;
        // Every call saves. maxScore follows the running session score: scores of 5 and then 7
        // against a stored maxScore of 10 give a session score of 12, which becomes the new
        // maxScore.
        CurMiniGameData.totalScore += score;
        if(_curScore > CurMiniGameData.maxScore)
        {
            CurMiniGameData.maxScore = _curScore;
        }
        _saveDataToRecord();
    }

    public int GetScore()
    {
        return _curScore;
    }

    /// <summary>
    /// 游戏结束  保存相关数据
    /// </summary>
    /// <param name="isWin">是否胜利结束</param>
    public void GameOver(bool isWin = false)
    {
        int maxLevel = DictMiniGameMgr.GetMiniGameByID(_curMiniGameID).maxLevel;
        if(isWin)
        {
            // Each win raises the level by one up to the table's maxLevel: with maxLevel 5, level
            // 4 becomes 5 and level 5 stays 5.
            CurMiniGameData.gameLevel = Mathf.Min(maxLevel, CurMiniGameData.gameLevel + 1);
        }
        CurMiniGameData.maxScore = Mathf.Max(_curScore, CurMiniGameData.maxScore);
        _saveDataToRecord();

        GTADataMgr.Instance.OnMinigameEnd(_curMiniGameID, CurMiniGameData.gameTimes, _curScore, isWin);
        Debugger.LogD($"GameOver: teachStep:{CurMiniGameData.teachStep} gameTime: {CurMiniGameData.gameTimes} maxScore:{CurMiniGameData.maxScore} totalScore:{CurMiniGameData.totalScore} gameLevel:{CurMiniGameData.gameLevel}");
    }
    #endregion


    // 清除所有小游戏数据
    public void ResetMiniGamesData()
    {
        // Replaces all data, the coin balance included, with an empty set and saves it.
        _initRecordData();
    } // ResetMiniGamesData



}
