/*
 * Supplies analytics with live game state, reading it from singleton managers, the view manager
 * and the Facebook service on each property access and storing nothing itself. Level values depend
 * on GameApp.Mode: normal play reads level progress, daily mode reads the daily puzzle record, and
 * any other mode yields 0.
 */
using System;
using UnityEngine;
using SelbeRix.Facebook;
using SelbeRix.Common;

public class GameTrackData : IGameTrackData
{
    public int CurLevel
    {
        get
        {
            if(GameApp.Mode == GameMode.Normal)
            {
                return Singleton<LevelDataMgr>.Instance.CurrentLevelID;
            }else if(GameApp.Mode == GameMode.Daily)
            {
                return Singleton<DailyPuzzleMgr>.Instance.DailyPuzzleDataRecord.currentDayID;
            }
            return 0;
        }
    }

    public int MaxLevel
    {
        get
        {
            if (GameApp.Mode == GameMode.Normal)
            {
                return Singleton<LevelDataMgr>.Instance.TopLevelID;
            }
            else if (GameApp.Mode == GameMode.Daily)
            {
                // In daily mode the maximum comes from game constants rather than the player's
                // record.
                return DictGameConstMgr.GetLastDailyPuzzleLevelID();
            }
            return 0;
        }
    }

    public string FacebookId
    {
        get
        {
            return FacebookService.GetUserId();
        }
    }

    public string CurrentScreen
    {
        get
        {
            return GameViewMgr.Instance.CurrentScreenName;
        }
    }

    public string PreviousScreen
    {
        get
        {
            return GameViewMgr.Instance.PreViewScreenName;
        }
    }

    public string ViewFrom
    {
        get
        {
            // CurrentActiveView() is dereferenced directly, so a view must be active whenever this
            // is read.
            return GameViewMgr.Instance.CurrentActiveView().name;
        }
    }

    public string ItemInfo
    {
        get
        {
            // Yields name,count pairs joined by semicolons, e.g. coin 120, hint 3, clue 0, shuffle
            // 2 gives "coin,120;hint,3;clue,0;shuffle,2".
            return String.Format("coin,{0};hint,{1};clue,{2};shuffle,{3}", Singleton<ItemDataMgr>.Instance.Coin, Singleton<ItemDataMgr>.Instance.Hint,
                Singleton<ItemDataMgr>.Instance.Clue, Singleton<ItemDataMgr>.Instance.Shuffle);
        }
    }
    public string TokenCoinInfo
    {
        get
        {
            // Uses a colon separator, unlike ItemInfo, e.g. "coin:120".
            return String.Format("coin:{0}",   Singleton<ItemDataMgr>.Instance.Coin);
        }
    }
}
