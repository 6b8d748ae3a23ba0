/*
 * Hosts a game session: Start finds the child GameController, initializes it and loads a level for
 * the current GameApp.Mode. Messages route teaching, stuck and ad-close events to the controller.
 * Focus blocks are mirrored onto the controller's GameUI so play input pauses under dialogs. On
 * exit the screen plays music, runs the transition and navigates to the screen and callback stored
 * in TranmitData.
 */
using SelbeRix.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayGround : BaseView, IMessageObserver
{
    GameController gameController;

    void Awake()
    {
    }

    void Start()
    {
        StartCoroutine(InitData());
        MessageEventMgr.Instance.RegisterObserver(this);
        // The controller must be found and initialized before LoadGame, which calls into it.
        gameController = GetComponentInChildren<GameController>();
        gameController.InitData();
        LoadGame();

        Debugger.LogD("PlayGroud: Start");
    }

    void OnDestroy()
    {
        MessageEventMgr.Instance.RemoveObserver(this);
    }

    IEnumerator InitData()
    {
        Debugger.LogD(DictLocalizationMgr.GetText("Redeem2"));
        yield return true;
    }

    #region h3
    static void BtnHelp()
    {
        GameViewMgr.Instance.PopupDialogByDef("HelpDialog");
    }
    #endregion

    /// <summary>
    /// Normal and Daily both load a normal-type level for their own mode; any other mode loads
    /// nothing.
    /// </summary>
    void LoadGame()
    {
        switch (GameApp.Mode)
        {
            case GameMode.Normal:
                gameController.LoadLevelFromWordSDK(GameMode.Normal, LoadLevelType.Normal);
                break;
            case GameMode.Daily:
                gameController.LoadLevelFromWordSDK(GameMode.Daily, LoadLevelType.Normal);
                break;
            default:
                break;
        }
    }

    public void OpenMentionBar()
    {
    }

    IEnumerator AutoCloseStackMentionBar()
    {
        yield return new WaitForSeconds(0.015f);
    }

    private void OnFirstGamePopupClose()
    {
        // The teaching mode starts with a 0.5 argument after the first-game popup or the reverse
        // notice closes.
        gameController.teachController.TeachingModeEntrance(0.5f);
    }

    private void OnReverseNotifyClose()
    {
        gameController.teachController.TeachingModeEntrance(0.5f);
    }

    private void OnExitADMouseUp()
    {
        // After an interstitial ad closes, the controller finishes the pending selection with
        // false.
        gameController.OnFinishSelect(false);
    }

    #region Win
    string[] _win_sub_titles;
    /// <summary>
    /// Lazily splits the localized "WinSubLevel1" text on '&gt;' once and caches the parts for
    /// later reads.
    /// </summary>
    string[] win_sub_titles
    {
        get
        {
            if (_win_sub_titles == null)
            {
                _win_sub_titles = DictLocalizationMgr.GetText("WinSubLevel1").Split(new char[] { '>' });
            }
            return _win_sub_titles;
        }
    }
    void CloseWinLevel()
    {
        GameUtils.WaitForSecondsDo(1.0f, () =>
        {
        });
    }

    #endregion

    #region Notification Observer

    public IList<string> ListNotificationInterests()
    {
        IList<string> list = new System.Collections.Generic.List<string>();
        list.Add("msg_normal_level_win");
        list.Add("msg_game_got_stuck");
        list.Add("first_game_popup_close");
        list.Add("ReverseNotifyClose");
        list.Add("msg_interstitial_ads_close");
        list.Add("msg_level_on_load");
        return list;
    }

    public void handleNotification(MessageEvent notification)
    {
        switch (notification.Name)
        {
            case "msg_normal_level_win":
                break;
            case "msg_game_got_stuck":
                OpenMentionBar();
                break;
            case "first_game_popup_close":
                OnFirstGamePopupClose();
                break;
            case "ReverseNotifyClose":
                OnReverseNotifyClose();
                break;
            case "msg_interstitial_ads_close":
                OnExitADMouseUp();
                break;
            case "msg_level_on_load":
                break;
            default:
                break;
        }
    }
    #endregion

    public override bool RemoveFocusBlock()
    {
        // GameUI regains focus only when the base block count is released and the controller and
        // its UI exist.
        if (base.RemoveFocusBlock() && gameController != null && gameController.GameUI != null)
        {
            gameController.GameUI.GetFocus();
        }

        Debugger.LogD("playgroud blockcount: " + FocusBlolkCount);
        return IsFocused;
    }

    public override void AddFocusBlock()
    {
        base.AddFocusBlock();
        if (gameController != null && gameController.GameUI != null)
        {
            gameController.GameUI.LoseFocus();
        }
        Debugger.LogD("playgroud blockcount: " + FocusBlolkCount);
    }

    // 入场（播放）动画
    public override void RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();

        // Skips the transition when arriving with no previous screen or from the launch screen.
        if (string.IsNullOrEmpty(GameViewMgr.Instance.PreViewScreenName) || GameViewMgr.Instance.PreViewScreenName.Contains("LaunchScreen"))
        {
            OnEnterAnimationOver();
        }
        else
        {
            ScreenTransitEffect.TransitScreen(false, () =>
            {
                OnEnterAnimationOver();
            });
        }
    }

    // 退场（退出PlayGround）动画
    public override void RunAnimationOnExit()
    {
        base.RunAnimationOnExit();

        // The music fade-in starts before the exit transition, not after it.
        GameBGMMgr.PlayMusicFadein(GameBGMType.InGame, true, 3.0f);

        ScreenTransitEffect.TransitScreen(true, () =>
        {
            OnExitAnimationOver();
        });
    }

    public override void OnEnterAnimationOver()
    {
        base.OnEnterAnimationOver();
    }

    public override void OnExitAnimationOver()
    {
        base.OnExitAnimationOver();
        // The TranmitData table must hold a "to" entry for navigation. Its callBack is passed on
        // to the next screen.
        if (TranmitData.hashTable["to"] != null)
        {
            GameViewMgr.Instance.GotoScreenByName(TranmitData.hashTable["to"].ToString(), null, TranmitData.callBack);

        }
    }
}
