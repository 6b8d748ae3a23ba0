/*
 * Builds and drives the scrolling level-select list. A coroutine instantiates one LevelSelectBoard
 * per board definition, finds the board and pack the player has reached, selects them and scrolls
 * to them. Board, pack and level clicks come back through callbacks passed to each board: they
 * change CurrentSelect, expand or collapse details, and, for playable levels, set the current
 * level and leave for the playground. Navigation on exit reads the "to" entry of TranmitData.
 * Messages refresh the boards, move the selected-level highlight and may pop the daily reward.
 * Update animates the scroll position set by AlignViewTo.
 */
using DG.Tweening;
using SelbeRix.Analytics;
using SelbeRix.Notification;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectScreen2 : BaseView, IMessageObserver
{
    public ScrollRect scrollView;
    LevelSelectBoard currentSelect;
    public LevelSelectBoard CurrentSelect
    {
        get
        {
            return currentSelect;
        }
        set
        {
            currentSelect = value;
        }
    }

    [HideInInspector]
    public List<LevelSelectBoard> boards;

    public GameObject packPrefab;
    public RectTransform packsContainer;
    public VerticalLayoutGroup packsLayout;

    [HideInInspector]
    [NonSerialized]
    public LevelDataMgr levelDataMgr;

    [HideInInspector]
    public Image backGround;
    public List<Sprite> boardBgSprite;
    public List<Sprite> levelCmplSprite;

    [HideInInspector]
    public GameObject selectLevelEffect;

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static LevelSelectScreen2 instance;

    public Image btnHomeBg;
    public Image btnSetupBg;
    public Button btnMiniCoin;

    /// <summary>
    /// Board holding the player's furthest progress; falls back to the first board when none
    /// matches.
    /// </summary>
    public LevelSelectBoard topBoard;
    /// <summary>
    /// Pack on topBoard that is highlighted or unlocked on entry; filled with topBoard's first pack
    /// only when still null.
    /// </summary>
    public PackInfoBehaviour topPack;

    void Awake()
    {
        instance = this;
        levelDataMgr = Singleton<LevelDataMgr>.Instance;
        ButtonMsgMark.RegisterButtonEvent4View(this);
        MessageEventMgr.Instance.RegisterObserver(this);
    }

    void Start()
    {
        InitData();
        InitMiniGameBtn();
    }

    void InitData()
    {
        StartCoroutine(CreateUI());
    }

    void InitMiniGameBtn()
    {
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

    #region video reward
    void On_btn_MiniCoin_Click(GameObject p_go)
    {
        Hashtable ht = new Hashtable();
        ht["from"] = MiniGameOpenSrc.SelectScreen;
        BaseView dlg = GameViewMgr.Instance.PopupDialogByDef("MiniGameEntranceDialog", ht);
        if (!EventDataMgr.Instance.IsTeachMiniGameEntrance)
        {
            //显示高亮
            MiniGameEntranceDialog entDlg = dlg.GetComponent<MiniGameEntranceDialog>();
            Transform entCont = entDlg.miniGameItemContainer;

            BaseView teach = GameViewMgr.Instance.PopupDialogByDef("MiniGameEntranceTeachDialog");
            teach.GetComponent<MiniGameEntranceTeachDialog>().ReorderHighLightLayer(entCont);
            EventDataMgr.Instance.IsTeachMiniGameEntrance = true;
        }
    }

    #endregion

    /// <summary>
    /// When GameConst.LoadingOnEnterLevelSelectScreen is set, a loading indicator is shown and the
    /// loop yields a frame whenever i is a multiple of 10. With 25 boards it pauses after boards 0,
    /// 10 and 20. Without the flag all boards are built in one frame.
    /// </summary>
    IEnumerator CreateUI()
    {
        boards = new List<LevelSelectBoard>();
        List<DictBoard> boardsData = DictLevelMgr.GetDictBoardList();
        bool finishAllLevel = this.levelDataMgr.CheckPassWholeGame();

        if (GameConst.LoadingOnEnterLevelSelectScreen)
        {
            LoadingMgr.ShowLoading();
        }

        for (int i = 0, iMax = boardsData.Count; i < iMax; i++)
        {
            int countPerFrame = 10;

            GameObject go = Instantiate<GameObject>(packPrefab);
            go.name = boardsData[i].name;
            LevelSelectBoard board = go.GetComponent<LevelSelectBoard>();
            board.owner = this;

            go.transform.SetParent(packsContainer, false);
            // The last argument marks the final board in the list (i == iMax - 1).
            board.SetBoardData(this.levelDataMgr, boardsData[i], OnClickLevelItem, OnClickPack, OnClickBoard, i == iMax - 1);
            boards.Add(board);

            // When the whole game is passed no board is matched, so the fallback below makes the
            // first board the top board.
            if (!finishAllLevel && board.data.id == levelDataMgr.TopDictBoard.id)
            {
                topBoard = board;
            }

            if (GameConst.LoadingOnEnterLevelSelectScreen && i % countPerFrame == 0)
            {
                yield return null;
            }
        }
        // 取consts的topdictboard             
        if (topBoard == null)
        {
            topBoard = boards[0];
        }

        if (topPack == null)
        {
            topPack = topBoard.themesBehaviours[0];
        }

        // Selection, scrolling, unlock effect and finish check run only after every board exists,
        // because AlignViewTo needs the board index and container height.
        SelectBoard(topBoard);
        AlignViewTo(CurrentSelect, true);
        updateColorTheme();
        CheckUnlockEffect();

        CheckFinishGame();

        if (GameConst.LoadingOnEnterLevelSelectScreen)
        {
            LoadingMgr.CancelLoading();
        }

        yield return true;
    }

    /// <summary>
    /// Pack 1, or a pack whose "packN_played" event was triggered, is shown directly as already
    /// unlocked. Any other pack plays its unlock effect instead. The board detail opens one frame
    /// later, and only while the game is not fully passed.
    /// </summary>
    void CheckUnlockEffect()
    {
        if (topPack.data.id == 1 || EventDataMgr.IsEventTriggered(string.Format("pack{0}_played", topPack.data.id)))
        {
            // Passes false only for pack 1 once the whole game is passed, and true in every other
            // case.
            topPack.ShowInfo(topPack.data.id == 1 && levelDataMgr.CheckPassWholeGame() ? false : true);
            topBoard.CurrentShown = topPack;
            if (!levelDataMgr.CheckPassWholeGame())
            {
                GameUtils.WaitForFramesDo(1, () =>
                {
                    topBoard.ShowMyDetail(0);
                });
            }
        }
        else
        {
            topPack.PlayEffect();
        }
    }

    void CheckFinishGame()
    {
        // The event key includes the total level count, so the dialog shows once per total. For
        // example, "finish_ver500_poped" at 500 levels; a different total makes a new key and the
        // dialog shows again.
        if (levelDataMgr.CheckPassWholeGame() && !EventDataMgr.IsEventTriggered(string.Format("finish_ver{0}_poped", DictLevelMgr.GetLevelTotalCount())))
        {
            GameViewMgr.Instance.PopupDialogByDef("FinishGameDialog");
            EventDataMgr.TriggerEvent(string.Format("finish_ver{0}_poped", DictLevelMgr.GetLevelTotalCount()));
        }
    }

    public void SelectBoard(LevelSelectBoard target)
    {
        CurrentSelect = target;
    }

    /// <summary>
    /// Creates TranmitData and its table if missing, then records HomeScreen as the destination
    /// that RunAnimationOnExit reads once the transition ends.
    /// </summary>
    void On_btnBack_Click()
    {
        if (TranmitData == null)
            TranmitData = new TransmitVO();
        if (TranmitData.hashTable == null)
            TranmitData.hashTable = new Hashtable();
        TranmitData.hashTable["to"] = "HomeScreen";
        RunAnimationOnExit();
    }

    void On_btnMenu_Click()
    {
        GameViewMgr.Instance.PopupDialogByDef("SettingDialog");
    }

    /// <summary>
    /// Jumps back to the top board: collapses another open board, selects the top board, shows the
    /// top pack's info and expands its detail with a 0.2 delay.
    /// </summary>
    void On_btnLocate_Click()
    {
        for (int i = 0; i < boards.Count; i++)
        {
            if (boards[i].data.id == topBoard.data.id)
            {
                if (currentSelect != null && currentSelect != boards[i])
                {
                    currentSelect.HideMyDetail(0);
                }

                SelectBoard(boards[i]);
                topPack.ShowInfo();
                currentSelect.ShowMyDetail(0.2f);
                break;
            }
        }
    }

    void OnClickLevelItem(LevelItemBehaviour levelItem)
    {
        // Only levels up to TopLevelID can be entered. The focus block stops further clicks while
        // the exit transition runs.
        if (levelItem.levelData.id <= levelDataMgr.TopLevelID)
        {
            AddFocusBlock();
            Singleton<LevelDataMgr>.Instance.CurrentLevelID = levelItem.levelData.id;
            GameBGMMgr.PlayMusicFadein(GameBGMType.InGame, true, 3.0f);

            if (TranmitData.hashTable == null)
            {
                TranmitData.hashTable = new Hashtable();
            }

            TranmitData.hashTable["to"] = "PlayGroundScreen";
            RunAnimationOnExit();
        }
    }

    // Setp1: 选中第三层的某个主题
    void OnClickPack(PackInfoBehaviour target)
    {
        // Locked packs ignore clicks. Otherwise the previously open board is collapsed if
        // different, and its shown pack is reset to its unlocked state before the new pack becomes
        // the shown one.
        if (target.Unlocked)
        {
            if (currentSelect != null && currentSelect != target.myBoard)
            {
                currentSelect.HideMyDetail(-1);
            }

            if (currentSelect != null && currentSelect.CurrentShown != null)
            {
                currentSelect.CurrentShown.SetPackState(currentSelect.CurrentShown.unlockedUI);
            }

            SelectBoard(target.myBoard);
            target.myBoard.CurrentShown = target;
            target.ShowInfo();
            target.myBoard.ShowMyDetail(-1);
        }
    }

    // Setp0: 首先选中哪一行大主题
    void OnClickBoard(LevelSelectBoard target)
    {
        // Clicking the already selected board re-expands it, defaulting its shown pack to the
        // first one.
        if (currentSelect == target)
        {
            target.ShowMyDetail(-1);
            if (target.CurrentShown == null)
            {
                target.CurrentShown = target.themesBehaviours[0];
            }
            target.CurrentShown.ShowInfo();
        }
        else
        {
            // A different board can be opened only if its id does not exceed the top board's id,
            // or the whole game is passed. The top board opens on topPack, and any other board
            // opens on its first pack.
            if (levelDataMgr.CheckPassWholeGame() || target.data.id <= levelDataMgr.TopDictBoard.id)
            {
                if (currentSelect != null)
                {
                    currentSelect.HideMyDetail(-1);
                }

                SelectBoard(target);

                if (target == topBoard)
                {
                    target.CurrentShown = topPack;
                }
                else
                {
                    target.CurrentShown = target.themesBehaviours[0];
                }
                target.CurrentShown.ShowInfo();

                target.ShowMyDetail(-1);
            }
        }
    }

    //滑动
    // Step2: 找到目标行（a）在屏幕中展示（承接step0）
    public void AlignViewTo(LevelSelectBoard target, bool quickLocate = false)
    {
        // Computes the distance from the container top to where the board's centre should sit in
        // mid-viewport, plus a 160 margin. Boards with 5 or fewer levels use the half-extended
        // height. Hypothetical sizes: index 2 with 200 per row and spacing, viewport 1000, board
        // 600. That gives 400+500+300+160 = 1360, which exceeds 1000. With a 3000 container the
        // value is 1 - 360/2000 = 0.82.
        int toShowIndex = boards.IndexOf(target);
        float viewportHeight = scrollView.viewport.rect.height;
        float boardFullHeight = LevelSelectBoard.fullyExtendedHeight;

        if (DictLevelMgr.GetDictLevelListByBoardID(target.data.id).Count <= 5)
        {   // 每行结束补充一个额外的高度
            boardFullHeight = LevelSelectBoard.halfExtendedHeight;
        }

        // Forces a layout pass so viewport and container rects reflect the boards just created
        // before they are measured.
        Canvas.ForceUpdateCanvases();
        float distanceToCenterUpperLimit = toShowIndex * LevelSelectBoard.noExtendedHeight
                                            + toShowIndex * LevelSelectBoard.spacing
                                            + 0.5f * viewportHeight
                                            + 0.5f * boardFullHeight
                                            + 160f;

        // A normalized position of 1 is the top of the list in ScrollRect. A distance that fits
        // inside the viewport keeps the list at the top.
        float alignValue = (distanceToCenterUpperLimit > viewportHeight) ? 1 - (distanceToCenterUpperLimit - viewportHeight) / (packsContainer.rect.height - viewportHeight) : 1;

        alignValue = Mathf.Clamp01(alignValue);

        if (!float.IsInfinity(alignValue))
        {
            // quickLocate jumps at once; otherwise Update moves the view to targetValue over
            // several frames.
            if (quickLocate)
            {
                Canvas.ForceUpdateCanvases();
                scrollView.verticalNormalizedPosition = alignValue;
                
                isSliding = false;
                Canvas.ForceUpdateCanvases();
            }
            else
            {
                targetValue = alignValue;
                isSliding = true;
            }

        }
    }

    bool isSliding;
    public float targetValue;

    public void OnMoreCoinClick()
    {
        GameViewMgr.Instance.PopupDialogByDef("ShopDialog");
    }

    // 入场动画
    public override void RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();

        ScreenTransitEffect.TransitScreen(false, () =>
        {
            OnEnterAnimationOver();
        });
    }

    // 退场动画
    public override void RunAnimationOnExit()
    {
        base.RunAnimationOnExit();

        // After the transition, navigates to whatever screen is stored under "to". Without that
        // entry the screen just stays.
        ScreenTransitEffect.TransitScreen(true, () =>
        {
            if (TranmitData != null && TranmitData.hashTable != null && TranmitData.hashTable["to"] != null)
            {
                GameViewMgr.Instance.GotoScreenByName(TranmitData.hashTable["to"].ToString());
            }
        });
    }

    public override void OnEnterAnimationOver()
    {
        base.OnEnterAnimationOver();
    }

    public override void OnExitAnimationOver()
    {
        base.OnExitAnimationOver();
    }

    void updateColorTheme()
    {
        var curTheme = LevelDataMgr.Instance.TopColorTheme;
    }
    #region Notification Observer
    public void handleNotification(MessageEvent notification)
    {
        
        // The daily reward dialog is considered only on a pack unlock where TopLevelID equals
        // firstDailyRewardLevel + 1; for example, a value of 9 needs top level 10. It is skipped
        // if today's "date/got" event is already triggered. Local notifications are registered
        // when the dialog closes.
        if (notification.Name == "on_after_unlock_pack" && DictGameConstMgr.GetValueByKey<int>("firstDailyRewardLevel") + 1 == Singleton<LevelDataMgr>.Instance.TopLevelID)
        {
            if (!EventDataMgr.IsEventTriggered(DateTime.Now.ToString("yyyy-MM-dd") + "/got"))
            {
                GameViewMgr.Instance.PopupDialogByDef("DailyRewardDialog", null, (Hashtable h) =>
                {
                    LocalNotifyServices.RegisterLocal();
                });
            }
        }

        if (notification.Name == "onAfterUpdateLocalData")
        {
            UpdateData();
        }
        if (notification.Name == "onAfterAfterShowBoardDetail")
        {
            CheckSelectedLevelEffect(notification.Body as LevelSelectBoard);
        }
    }
    /// <summary>
    /// Reparents the highlight effect under the level item whose id equals TopLevelID. Passing
    /// false keeps its local layout relative to the new parent.
    /// </summary>
    public void CheckSelectedLevelEffect(LevelSelectBoard target)
    {
        if (target != null && target.levels != null)
        {
            for (int i = 0; i < target.levels.Count; i++)
            {
                if (target.levels[i].levelData != null && target.levels[i].levelData.id == levelDataMgr.TopLevelID)
                {
                    selectLevelEffect.transform.SetParent(target.levels[i].current.transform, false);
                    selectLevelEffect.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes every board after local data changes and picks the new top board. When the game is
    /// fully passed, topBoard keeps its previous value. The old board is collapsed only if the top
    /// board moved. The highlight is hidden until a later "onAfterAfterShowBoardDetail" places it
    /// again.
    /// </summary>
    void UpdateData()
    {
        LevelSelectBoard old = currentSelect;
        bool finished = levelDataMgr.CheckPassWholeGame();
        for (int i = 0; i < boards.Count; i++)
        {
            boards[i].UpdateData();
            if (!finished && boards[i].data.id == levelDataMgr.TopDictBoard.id)
            {
                topBoard = boards[i];
            }
        }
        if (topBoard == null)
        {
            topBoard = boards[0];
        }
        if (topPack == null)
        {
            topPack = topBoard.themesBehaviours[0];
        }
        if (topBoard.data.id != old.data.id)
        {
            old.HideMyDetail(0);
        }
        selectLevelEffect.SetActive(false);
        SelectBoard(topBoard);
        AlignViewTo(topBoard, true);
        CheckUnlockEffect();
    }

    #endregion


    void Update()
    {
        // Disabling the ScrollRect during the slide stops user dragging from fighting the
        // animation. Each frame moves deltaTime*5 of the remaining gap, about 8% at 60 fps, and
        // snaps once within 0.001.
        if (isSliding)
        {
            scrollView.enabled = false;
            scrollView.verticalNormalizedPosition = Mathf.Lerp(scrollView.verticalNormalizedPosition, targetValue, Time.deltaTime * 5.0f);
            if (Mathf.Abs(scrollView.verticalNormalizedPosition - targetValue) < 0.001f)
            {
                scrollView.verticalNormalizedPosition = targetValue;
                isSliding = false;

                scrollView.enabled = true;
            }
        }

        // Pressing V scrolls the list by a tenth of its range through the scrollbar.
        if (Input.GetKeyDown(KeyCode.V))
        {
            scrollView.verticalScrollbar.value -= 0.1f;
        }
    }

    #region Notification Observer
    public IList<string> ListNotificationInterests()
    {
        IList<string> list = new List<string>();
        list.Add("on_after_unlock_pack");//MessageType.MSG_NORMAL_LEVEL_WIN跟显示主题解锁效果有冲突，后者比较合理
        list.Add("onAfterUpdateLocalData");
        list.Add("onAfterAfterShowBoardDetail");
        return list;
    }

    void OnDestroy()
    {
        MessageEventMgr.Instance.RemoveObserver(this);
    }

    #endregion
    public override void AddFocusBlock()
    {
        base.AddFocusBlock();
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
