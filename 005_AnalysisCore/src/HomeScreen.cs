/*
 * Drives the home menu: on start it shows the Facebook button only while the user is logged out,
 * hides the mini-game and daily-puzzle entries, and fades in the in-game music. Play and
 * daily-puzzle clicks set GameApp.Mode and start the exit transition. When the transition ends,
 * OnExitAnimationOver reads that mode to choose the next screen. The screen also listens for the
 * "fbConnected" message to hide the Facebook button. Its CanvasGroup is toggled by the focus-block
 * overrides so the menu ignores input while blocked.
 */
using SelbeRix.Analytics;
using SelbeRix.Facebook;
using SelbeRix.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomeScreen : BaseView, IMessageObserver
{
    public Image btnSettingBg;

    [SerializeField] public GameObject fbBtn;
    public Button btnMiniCoin;

    [HideInInspector]
    public UnityEngine.UI.Button btnDailyPuzzle;

    [HideInInspector]
    public UnityEngine.GameObject dailyNewTag;

    [HideInInspector]
    public CanvasGroup ui;

    private void Awake()
    {
        // Registration happens in Awake so both button events and message observation are in place
        // before Start runs; the observer is removed again in OnDestroy.
        ButtonMsgMark.RegisterButtonEvent4View(this);
        MessageEventMgr.Instance.RegisterObserver(this);
    }

    void Start()
    {
        InitState();
        InitMiniGameBtn();
        InitDailyPuzzle();
        GameBGMMgr.PlayMusicFadein(GameBGMType.InGame, true, 0.7f);
    }

    void InitMiniGameBtn()
    {
        // Both branches hide the button, so the mini-game entry stays hidden whatever TopLevelID
        // is.
        if (LevelDataMgr.Instance.TopLevelID >= 4)
        {
            btnMiniCoin.gameObject.SetActive(false);
        }
        else
        {
            //隐藏入口按钮
            btnMiniCoin.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Hides the daily-puzzle button and its "new" tag unconditionally.
    /// </summary>
    public void InitDailyPuzzle()
    {
        btnDailyPuzzle.gameObject.SetActive(false);
        dailyNewTag.gameObject.SetActive(false);
    }
    #region video reward

    void On_btn_MiniCoin_Click(GameObject p_go)
    {
        Hashtable ht = new Hashtable();
        ht["from"] = MiniGameOpenSrc.HomeScreen;
        BaseView dlg = GameViewMgr.Instance.PopupDialogByDef("MiniGameEntranceDialog", ht);
        // The teaching overlay is shown only the first time; setting IsTeachMiniGameEntrance
        // afterwards keeps later clicks from showing it again.
        if (!EventDataMgr.Instance.IsTeachMiniGameEntrance)
        {
            //显示高亮
            MiniGameEntranceDialog entDlg = dlg.GetComponent<MiniGameEntranceDialog>();
            Transform entCont = entDlg.miniGameItemContainer;

            BaseView teach = GameViewMgr.Instance.PopupDialogByDef("MiniGameEntranceTeachDialog");
            // The overlay is handed the entrance dialog's item container so it can highlight the
            // items of the dialog that was just opened.
            teach.GetComponent<MiniGameEntranceTeachDialog>().ReorderHighLightLayer(entCont);
            EventDataMgr.Instance.IsTeachMiniGameEntrance = true;
        }
    }

    #endregion

    /// <summary>
    /// Asks DailyPuzzleMgr whether the daily puzzle can be played now. Any non-empty message key it
    /// returns is shown in a localized message dialog, whatever the result. The boolean is passed
    /// back unchanged to the click handler.
    /// </summary>
    bool CheckDailyTimeAvailable()
    {
        string messageKey = string.Empty;
        bool result = DailyPuzzleMgr.Instance.CheckDailyTimeAvailable(out messageKey);
        if (messageKey.Length > 0)
        {
            Hashtable msgTable = new Hashtable { { "content", DictLocalizationMgr.GetText(messageKey) } };
            var dlg = GameViewMgr.Instance.PopupDialogByDef("SimpleMessageDialog", msgTable, (Hashtable resultTable) =>
            {

            });

        }
        return result;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            GameViewMgr.Instance.GotoScreenByName("LevelSelectScreen2");
        }
    }
    #region State

    private void InitState()
    {
        var curTheme = LevelDataMgr.Instance.TopColorTheme;
        fbBtn.SetActive(!FacebookService.IsLoggedIn());
    }
    #endregion
    #region OnClick

    void On_btn_play_Click(GameObject go)
    {
        GTADataMgr.Instance.LogPlayGame();

        // Setting the mode before RunAnimationOnExit matters, because OnExitAnimationOver branches
        // on GameApp.Mode once the transition finishes.
        GameApp.Mode = GameMode.Normal;
        RunAnimationOnExit();
    }

    void On_btn_dailyPuzzle_Click(GameObject go)
    {
        if (!CheckDailyTimeAvailable())
        {
            return;
        }
        // daily
        GameApp.Mode = GameMode.Daily;
        // Entry bookkeeping runs only for an unpassed puzzle; a passed puzzle goes straight to the
        // exit, and OnExitAnimationOver sends it to DailyPuzzleScreen.
        if (!DailyPuzzleMgr.Instance.DailyPuzzleDataRecord.isPass)
        {
            DailyPuzzleMgr.Instance.OnEnterDailyPuzzle();
        }
        RunAnimationOnExit();
    }

    void On_btn_Setting_Click(GameObject p_go)
    {
        GameViewMgr.Instance.PopupDialogByDef("SettingDialog");
    }

    void On_btn_Shop_Click(GameObject p_go)
    {
        GameViewMgr.Instance.PopupDialogByDef("ShopDialog");
    }

    void On_btnMoreCoin_Click()
    {
        GameViewMgr.Instance.PopupDialogByDef("ShopDialog");
    }

    public void OnBtnFaceBookClick()
    {
        AudioUtils.PlaySound(Audios.tanchuang.ToString());
    }
    #endregion

    // 入场（进入HomeScreen）动画
    public override void RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();

        // No transition is played when there is no previous screen or the previous one was the
        // launch screen; the enter-finished step runs immediately instead.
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

    // 退场（退出HomeScreen）动画
    public override void RunAnimationOnExit()
    {
        base.RunAnimationOnExit();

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
        if (GameApp.Mode == GameMode.Normal)
        {
            // Normal play always resumes at the highest reached level. For example, with 500
            // levels in total and TopLevelID 501 after finishing them all, the check below resets
            // CurrentLevelID to the first level.
            LevelDataMgr.Instance.CurrentLevelID = LevelDataMgr.Instance.TopLevelID;
            if (LevelDataMgr.Instance.CurrentLevelID > DictLevelMgr.GetLevelTotalCount())
            {   // 通关时，点击new game会报错，在这里强制让levelid等于1
                LevelDataMgr.Instance.CurrentLevelID = GameConst.LevelID_FirstLevel;
            }
            GameViewMgr.Instance.GotoScreenByName("PlayGroundScreen");
        }
        else if (GameApp.Mode == GameMode.Daily)
        {
            // An unpassed daily puzzle opens the playground, and a passed one opens the daily
            // puzzle screen instead.
            if (!DailyPuzzleMgr.Instance.DailyPuzzleDataRecord.isPass)
            {
                GameViewMgr.Instance.GotoScreenByName("PlayGroundScreen");
            }
            else
            {
                GameViewMgr.Instance.GotoScreenByName("DailyPuzzleScreen");
            }
        }

        GameBGMMgr.PlayMusicFadein(GameBGMType.InGame, true, 3.0f);

    }

    /// <summary>
    /// Only "fbConnected" is acted on. It hides the Facebook button and logs a completed
    /// registration.
    /// </summary>
    public void handleNotification(MessageEvent notification)
    {
        Debug.LogError("Receive msg: " + notification.Name);
        if (notification.Name == "fbConnected")
        {
            fbBtn.SetActive(false);
            GTADataMgr.Instance.LogCompletedRegistration();
        }
    }

    /// <summary>
    /// Lists the messages this observer subscribes to, which is only "fbConnected".
    /// </summary>
    public IList<string> ListNotificationInterests()
    {
        IList<string> interests = new List<string>();
        interests.Add("fbConnected");
        return interests;
    }

    void OnDestroy()
    {
        MessageEventMgr.Instance.RemoveObserver(this);
    }

    public override void AddFocusBlock()
    {
        base.AddFocusBlock();
        // GetAddComponent adds a CanvasGroup if none exists. Turning off interactable and
        // blocksRaycasts stops the whole screen from taking input while a focus block is held.
        CanvasGroup cg = GameUtils.GetAddComponent<CanvasGroup>(this.gameObject);
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    public override bool RemoveFocusBlock()
    {
        // Input is re-enabled only when the base class reports the block was released; the focus
        // state is returned either way.
        if (base.RemoveFocusBlock())
        {
            CanvasGroup cg = GameUtils.GetAddComponent<CanvasGroup>(this.gameObject);
            cg.interactable = true;
            cg.blocksRaycasts = true;
        }
        return IsFocused;
    }
}
