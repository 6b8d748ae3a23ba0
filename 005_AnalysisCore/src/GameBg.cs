/*
 * Keeps a background Image in step with the level being played. It works out a sprite name on
 * Start and on each Msg_LevelOnLoad message, and loads the sprite only when that name changes. The
 * static helpers turn a pack id into a sprite file name and an atlas name.
 */
using System;
using System.Collections.Generic;
using SelbeRix.App;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameBg : MonoBehaviour, IMessageObserver
{
    public Image gameBg;
    public GameBgType gameBgType;

    private string _bgName = string.Empty;
    
    // Use this for initialization
    void Start () {
        MessageEventMgr.Instance.RegisterObserver(this);
        UpdateGameBg();
    }

    void OnDestroy () {
        MessageEventMgr.Instance.RemoveObserver(this);
    }
	
    // Update is called once per frame
    void Update () {
        
    }

    /// <summary>
    /// Later rules override earlier ones. It starts with the current pack's bg. A Top item then
    /// uses the top level's pack, or the first pack if that level is not found, and a Daily item
    /// uses the current month's bg. Daily game mode then sets the month's bg again, whatever
    /// gameBgType is. An empty result falls back to game_bg_1.
    /// </summary>
    void UpdateGameBg()
    {
       

        string bgSpriteName = string.Empty;
        DictPack dictPack = Singleton<LevelDataMgr>.Instance.CurDictPack;
        if(dictPack != null)
        {
            bgSpriteName = dictPack.bg;
        }
        if (gameBgType == GameBgType.Top)
        {
            DictLevel dictLevel = DictLevelMgr.GetDictLeveByID(Singleton<LevelDataMgr>.Instance.TopLevelID);
            if (dictLevel != null)
            {
                dictPack = DictLevelMgr.GetDictPackByID(dictLevel.packId);
            }
            else
            {
                dictPack = DictLevelMgr.GetDictPackByID(GameConst.PackID_FirstPack);
            }
            bgSpriteName = dictPack.bg;
        }
        else if (gameBgType == GameBgType.Daily)
        {
            int monthId = Singleton<DailyPuzzleMgr>.Instance.CurrentMonthlyData().monthID;
            DictPuzzleMonth dictMonth =
                DictDailyPuzzleMgr.GetPuzzleMonthByID(monthId);
            if (dictMonth != null)
            {
                bgSpriteName = dictMonth.bg;
            }
        }

		if(GameApp.Mode == GameMode.Daily)
		{
			Debugger.LogD("daily mode");
			int monthId = Singleton<DailyPuzzleMgr>.Instance.CurrentMonthlyData().monthID;
			Debugger.LogD("monthID:" + monthId);
			DictPuzzleMonth dictMonth =
				DictDailyPuzzleMgr.GetPuzzleMonthByID(monthId);
			if (dictMonth != null)
			{
				bgSpriteName = dictMonth.bg;
			}
		}
        

        if (bgSpriteName.Length <= 0)
        {
            Debugger.LogDError("bgSpriteName is null");
            bgSpriteName = "game_bg_1";
        }

        // _bgName starts empty and the name is never empty here, so the first call always loads.
        // Later calls with the same name skip both the load and the asset unload.
        if (!_bgName.Equals(bgSpriteName))
        {
            _bgName = bgSpriteName;
            gameBg.sprite = Singleton<SpriteMgr>.Instance.loadGameBgSprite(_bgName, false);   
            Resources.UnloadUnusedAssets();
        }
    }

    public IList<string> ListNotificationInterests()
    {
        IList<string> notiList = new List<string>();
        notiList.Add(GameEventType.Msg_LevelOnLoad);
        return notiList;
    }

    public void handleNotification(MessageEvent notification)
    {
        switch (notification.Name)
        {
            case GameEventType.Msg_LevelOnLoad:
                UpdateGameBg();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the same atlas name for every packId.
    /// </summary>
    public static string GetGameBgAtlasNameByPackId(int packId)
    {
        return "game_bg_set";
    }

    public static string GetGameBgSpriteNameByPackId(int packId)
    {
        
        DictPack dictPack = DictLevelMgr.GetDictPackByID(packId);
        string bgPic = dictPack.bg;
        // Appends the extension only when it is missing, so bg_3 becomes bg_3.png and bg_3.png
        // stays as it is.
        if (!bgPic.EndsWith(".png"))
        {
            bgPic += ".png";
        }
        return bgPic;
    }
}
