/*
 * Shows the summary after a daily puzzle. The start star count, the stars gained and the win flag
 * come from the transmitted hashtable. They drive the calendar, the buttons and a row of magnet
 * items whose progress is split from cumulative star thresholds. If stars were gained,
 * StartAnimCor grants coins for newly reached magnet tiers, plus coins for stars past the final
 * threshold. It then flies a star to the current tier and steps each affected row's progress and
 * state with timed waits, keeping input blocked throughout. Two messages are observed: a
 * screen-transit blackout, which closes the dialog in most cases, and a star-landing event, which
 * plays a hit effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;

public class DailySummaryDialog : BaseView, IMessageObserver {
    private DailyPuzzleMgr dailyMgr => Singleton<DailyPuzzleMgr>.Instance;

    /// <summary>
    /// One magnet row. cur is the number of stars filled within this tier, max is the number of
    /// stars this tier alone needs, and rewardGold is paid when the tier is reached.
    /// </summary>
    public class MagnetItemData {
        public int idx;
        public int cur;
        public int max;
        public int rewardGold;
        public int spriteID;
        public MagnetState state;
    }

    /// <summary>
    /// get marks an earned tier, unlocked marks the tier currently being filled, and locked marks a
    /// later tier.
    /// </summary>
    public enum MagnetState {
        none,
        locked,
        unlocked,
        get
    }

    public CanvasGroup cgContent;

    [Space (10), Header ("header-----")]
    public Text textTitle;

    [Space (10), Header ("magnets-----")]
    public List<DailyMagnetItem> magnetItems;
    public List<Transform> progressMarkPos;

    [Space (10), Header ("calendar-----")]
    public Text month;
    public Text day;

    [Space (10), Header ("description-----")]
    public GameObject descGo;
    public Text description;

    [Space (10), Header ("complete-----")]
    public GameObject todayCmplGo;

    [Space (10), Header ("btns-----")]
    public Button btnHome;
    public Button btnBack;
    public Button btnMagnetHistory;
    public TweenScale btnMagnetHistoryTween;
    public GameObject puzzleStartHitEffect;
    public Button btnSetting;
    public Button btnMoreCoin;
    public Button btnHomeTopLeft;

    public GameObject teachLayer;

    [Space (10), Header ("star res-----")]
    public RectTransform dailyStarContainer;
    private GameObject dailyStarObj;
    public Transform bugTf;

    private int startStar;
    private int getStar;
    private bool isWin;
    private List<int> dailyPuzzleMagnetRequireLevels;
    private List<int> dailyPuzzleMagnetRewardGolds;
    private Transform leafParticleTarget;

    /// <summary>
    /// UpdateByViewVO must run before InitDesc, InitMagnetItems and StartAnim, because all three
    /// read isWin, startStar or getStar.
    /// </summary>
    void Start () {
        ButtonMsgMark.RegisterButtonEvent4View (this);
        // Every optional button and effect starts hidden. InitBtn and UpdateMagnetHistoryBtn show
        // the ones that apply.
        if (btnHome != null) {
            btnHome.gameObject.SetActive (false);
        }
        if (btnBack != null) {
            btnBack.gameObject.SetActive (false);
        }
        if (btnMagnetHistory != null) {
            btnMagnetHistory.gameObject.SetActive (false);
        }

        if (teachLayer != null) {
            teachLayer.gameObject.SetActive (false);
        }
        if (puzzleStartHitEffect != null) {
            puzzleStartHitEffect.gameObject.SetActive (false);
        }

        // Paired with RemoveObserver in OnDestroy.
        MessageEventMgr.Instance.RegisterObserver (this);
        InitThemeState ();
        InitCallendar ();
        UpdateByViewVO ();
        InitDesc ();
        InitMagnetItems ();
        StartAnim ();
    }

    void InitThemeState () {
        _updateColorTheme ();
    }

    void _updateColorTheme () {

        int dailyPuzzleMonthKey = Singleton<DailyPuzzleMgr>.Instance.DailyPuzzleDataRecord.currentMonthlyID;
        var monthlyPuzzle = DictDailyPuzzleMgr.GetPuzzleMonthByID (dailyPuzzleMonthKey);
        // The current monthly puzzle's colorTheme picks one circle background, which is applied to
        // all three round buttons.
        ColorThemeType colorTheme = (ColorThemeType) monthlyPuzzle.colorTheme;
        btnMagnetHistory.image.sprite = GameSprites.Instance.GetBtnCircleBg (colorTheme);
        btnSetting.image.sprite = GameSprites.Instance.GetBtnCircleBg (colorTheme);
        btnHomeTopLeft.image.sprite = GameSprites.Instance.GetBtnCircleBg (colorTheme);
    }

    void InitDesc () {
        if (isWin) {
            descGo.SetActive (true);
            description.text = DictLocalizationMgr.GetText ("dp_summary_desc_1");
        } else {
            descGo.SetActive (false);
        }

    }

    void InitCallendar () {
        int curDay = dailyMgr.GetCurDay ();
        int curMonth = dailyMgr.GetCurMonth ();
        month.text = DictLocalizationMgr.GetText (string.Format ("dp_month_{0}", curMonth));
        day.text = curDay.ToString ();
        textTitle.text = DictLocalizationMgr.GetText (string.Format ("dp_month_full_{0}", curMonth));
    }

    public void UpdateByViewVO () {
        // A missing or null key leaves that field at its default, 0 or false. Present values must
        // be a boxed int or bool, or the cast throws.
        if (TranmitData != null && TranmitData.hashTable != null) {
            if (TranmitData.hashTable["daily_star_start"] != null) {
                startStar = (int) TranmitData.hashTable["daily_star_start"];
            }

            if (TranmitData.hashTable["daily_star_get"] != null) {
                getStar = (int) TranmitData.hashTable["daily_star_get"];
            }

            if (TranmitData.hashTable["daily_is_win"] != null) {
                isWin = (bool) TranmitData.hashTable["daily_is_win"];
            }
        }
    }

    void InitMagnetItems () {
        InitRequireData ();
        InitBtn ();
        UpdateMagnetItemsNow ();
    }

    void ShowTeach () {
        if (!Singleton<DailyPuzzleMgr>.Instance.IsTeachDailySummary) {
            Singleton<DailyPuzzleMgr>.Instance.IsTeachDailySummary = true;
            var cvg = GameUtils.GetAddComponent<CanvasGroup> (teachLayer);
            cvg.alpha = 0;
            teachLayer.gameObject.SetActive (true);
            cvg.DOFade (1, 0.3f);
        }
    }

    public void OnTeachLayerClick () {
        var cvg = GameUtils.GetAddComponent<CanvasGroup> (teachLayer);
        cvg.DOFade (0, 0.3f).OnComplete (() => { teachLayer.gameObject.SetActive (false); });
    }

    void InitRequireData () {
        int magnetCount = GameConst.MonthlyMagnetCount;
        dailyPuzzleMagnetRequireLevels = new List<int> ();
        for (int i = 0; i < magnetCount; i++) {
            // The thresholds are cumulative star totals. GetMagnetItemDatas subtracts each one
            // from the next to get a tier's own size.
            dailyPuzzleMagnetRequireLevels.Add (DictGameConstMgr.GetPuzzleStarRequireCount (i));
        }

        dailyPuzzleMagnetRewardGolds = new List<int> ();
        for (int i = 0; i < magnetCount; i++) {
            dailyPuzzleMagnetRewardGolds.Add (DictGameConstMgr.GetPuzzleMagnetCoinRewardCount (i));
        }
    }

    void InitBtn () {
        if (isWin) {
            btnHome.gameObject.SetActive (true);
        } else {
            btnBack.gameObject.SetActive (true);
        }

        // The completion marker follows the stored pass flag, not isWin.
        bool cleared = Singleton<DailyPuzzleMgr>.Instance.DailyPuzzleDataRecord.isPass;
        todayCmplGo.gameObject.SetActive (cleared);

        UpdateMagnetHistoryBtn ();
    }

    void UpdateMagnetHistoryBtn () {
        var magnetsData = Singleton<DailyPuzzleMgr>.Instance.GetAllMagnetsData ();
        if (magnetsData != null && magnetsData.Count > 0) {
            btnMagnetHistory.gameObject.SetActive (true);

            bool historyTeachSeen = Singleton<DailyPuzzleMgr>.Instance.IsTeachDailyMagnetHistory;
            // The history button pulses until the player has seen the magnet history tutorial.
            if (!historyTeachSeen) {
                btnMagnetHistoryTween.enabled = true;
            } else {
                btnMagnetHistoryTween.enabled = false;
            }

        } else {
            btnMagnetHistory.gameObject.SetActive (false);
            btnMagnetHistoryTween.enabled = false;
        }
    }

    /// <summary>
    /// With nowLevel 2, indices 0 and 1 are get, 2 is unlocked and 3 and above are locked.
    /// </summary>
    MagnetState GetCurState (int idx, int nowLevel) {
        if (idx < nowLevel) { // <now level
            return MagnetState.get;
        } else if (idx == nowLevel) { // now level
            return MagnetState.unlocked;
        } else { // > now level
            return MagnetState.locked;
        }
    }

    int GetNowLevel () {
        // Counts how many thresholds startStar has reached, checking indices 3 down to 0. The
        // threshold list therefore needs at least four entries. With thresholds [5,12,20,30] and
        // 13 stars, index 1 matches first, giving level 2.
        int nowLevel = 0;
        for (int i = 3; i >= 0; --i) {
            if (startStar >= dailyPuzzleMagnetRequireLevels[i]) {
                nowLevel = i + 1;
                break;
            }
        }

        return nowLevel;
    }

    int GetNextLevel () {
        // Works like GetNowLevel but on the total after this game. With 13 start stars and 9
        // gained, 22 reaches index 2, giving level 3.
        int totalStar = startStar + getStar;
        int nxtLevel = 0;
        for (int i = 3; i >= 0; --i) {
            if (totalStar >= dailyPuzzleMagnetRequireLevels[i]) {
                nxtLevel = i + 1;
                break;
            }
        }

        return nxtLevel;
    }

    void UpdateMagnetItemsNow () {
        var dataList = GetMagnetItemDatas ();

        for (int i = 0, imax = magnetItems.Count; i < imax; i++) {
            // Magnet objects beyond the number of data rows are hidden.
            if (i >= dataList.Count) {
                magnetItems[i].gameObject.SetActive (false);
            } else {
                magnetItems[i].InitMagnetItemData (dataList[i]);
            }

        }
    }

    List<MagnetItemData> GetMagnetItemDatas () {
        List<MagnetItemData> list = new List<MagnetItemData> ();

        // Fills each tier in turn from the start stars. With thresholds [5,12,20,30] and 13 stars,
        // the tier sizes are 5, 7, 8 and 10, and the fills are 5, 7, 1 and 0. The states are get,
        // get, unlocked and locked.
        int leftStar = startStar;
        int nowStarLevel = GetNowLevel ();
        int lastStarCount = 0;
        for (int i = 0, imax = GameConst.MonthlyMagnetCount; i < imax; i++) {
            int itemNeedStar = dailyPuzzleMagnetRequireLevels[i] - lastStarCount;
            lastStarCount = dailyPuzzleMagnetRequireLevels[i];
            int cur = 0;
            if (leftStar >= itemNeedStar) {
                cur = itemNeedStar;
                leftStar -= itemNeedStar;
            } else {
                cur = leftStar;
                leftStar = 0;
            }

            MagnetItemData data = new MagnetItemData ();
            data.idx = i;
            data.cur = cur;
            data.max = itemNeedStar;
            data.rewardGold = dailyPuzzleMagnetRewardGolds[i];
            data.spriteID = dailyMgr.GetCurrentMonthFridgeMagnetID (i);
            data.state = GetCurState (i, nowStarLevel);
            list.Add (data);
        }

        return list;
    }

    void StartAnim () {
        // When no stars were gained, no coins or animation run. Only the first-time tutorial may
        // show.
        if (getStar <= 0) {
            ShowTeach ();
            return;
        }

        StartCoroutine (StartAnimCor ());
    }

    IEnumerator StartAnimCor () {
        yield return null;

        // Input stays blocked until the progress animation ends, or until the branch below
        // unblocks it.
        AddFocusBlock ();
        // 1. show UI
        int nowStarLevel = GetNowLevel ();
        int maxStar = dailyPuzzleMagnetRequireLevels[dailyPuzzleMagnetRequireLevels.Count - 1];
        int nextStarLevel = GetNextLevel ();

        int overflowGold;
        // Coins are granted in full here, before any animation plays.
        int allGoldGet = CalcGoldReward (startStar, getStar, nowStarLevel, nextStarLevel, maxStar, out overflowGold);
        if (allGoldGet > 0) {
            Debugger.LogD ("add Gold : " + allGoldGet);
            Singleton<ItemDataMgr>.Instance.AddItem (ItemType.coin, allGoldGet, ItemSourceType.FromDailyPuzzle, MiniGameID.None);
        }

        if (overflowGold > 0) {
            // Only gold from stars past a completed final tier flies as coins, with at most six
            // particles.
            ParticlesMngr.instance.PlayFlyCoinAnim (dailyStarContainer.transform, CoinManager.Current.coinIcon.transform, Math.Min (overflowGold, 6), CurveManager.instance.coinFly, null, 50, 0.2f);
        }

        // 2. play ui anim
        if (nowStarLevel < magnetItems.Count) {
            yield return StartCoroutine (StartProgressAnim ());
        } else {
            RemoveFocusBlock ();
        }
    }

    /// <summary>
    /// Sums rewardGold for each tier from nowStarLevel up to nextStarLevel - 1. With levels 2 and
    /// 3, only tier 2's reward is added. Stars past the final threshold then add
    /// PuzzleStarToGoldFactor each. If the final tier was already done, all gained stars count, and
    /// that amount also becomes overflowGold. Otherwise only the excess counts: 25 start stars plus
    /// 8 gained against a maximum of 30 gives 3 stars' worth. That part is not reported as
    /// overflowGold, so it flies no coins.
    /// </summary>
    int CalcGoldReward (int tempStartStar, int tempGetStar, int nowStarLevel, int nextStarLevel, int maxLevelNeedStar, out int overflowGold) {
        int ret = 0;
        overflowGold = 0;

        for (int i = nowStarLevel; i < nextStarLevel; i++) {
            ret += dailyPuzzleMagnetRewardGolds[i];
        }

        if (tempStartStar >= maxLevelNeedStar) {
            int gold = tempGetStar * GameConst.PuzzleStarToGoldFactor;
            ret += gold;
            overflowGold = gold;
        } else {
            int gold = (tempStartStar + tempGetStar - maxLevelNeedStar) * GameConst.PuzzleStarToGoldFactor;
            if (gold > 0) {
                ret += gold;
            }
        }

        return ret;
    }

    IEnumerator StartProgressAnim () {
        yield return new WaitForSeconds (0.5f);
        var nowStarLevel = GetNowLevel ();
        float bugFlyTime = 1.5f;
        // This is stored so the star-landing message can place the hit effect at the same mark.
        // progressMarkPos must have an entry for every magnet row.
        leafParticleTarget = progressMarkPos[nowStarLevel];
        FlyPuzzleStarItem (progressMarkPos[nowStarLevel].position);

        yield return new WaitForSeconds (bugFlyTime);
        // The new total is applied only after the star lands, so the level and row data recomputed
        // below include the stars just gained.
        startStar += getStar;
        int targetStarLevel = GetNowLevel ();
        var newMagnetDatas = GetMagnetItemDatas ();
        // The loop is inclusive, so the tier that is now partly filled animates too. Going from
        // level 2 to level 3 animates rows 2 and 3. The break stops the loop once every tier is
        // complete.
        while (nowStarLevel <= targetStarLevel) {
            if (nowStarLevel >= magnetItems.Count) {
                break;
            }
            var animItem = magnetItems[nowStarLevel];
            animItem.DoProgressAnim (newMagnetDatas[nowStarLevel]);
            yield return new WaitForSeconds (0.8f);
            // This is started without waiting, so state changes overlap with the next row's
            // progress animation.
            StartCoroutine (ChangeState (nowStarLevel, newMagnetDatas));
            nowStarLevel++;
            yield return new WaitForSeconds (1.5f);
        }
        yield return null;
        RemoveFocusBlock ();
        ShowTeach ();
    }

    private void FlyPuzzleStarItem (Vector3 targetWorldPosition) {
        var starPrefab = Singleton<PrefabMgr>.Instance.loadItemPrefab ("PuzzleStarItem");
        var starObj = Instantiate (starPrefab);
        starObj.transform.position = bugTf.position;
        // The star starts almost invisible at the bug and is reparented to the bug's parent before
        // flying to the target.
        starObj.transform.localScale = 0.01f * Vector3.one;
        var starItem = starObj.GetComponent<PuzzleStarItem> ();
        starItem.ResetParentAndFlyToTarget (bugTf.parent, targetWorldPosition, false);
    }

    IEnumerator ChangeState (int nowStarLevel, List<MagnetItemData> newMagnetDatas) {
        magnetItems[nowStarLevel].ChangeState (newMagnetDatas[nowStarLevel]);
        yield return null;
        // After a row's state changes, the following row also changes state 1.2 s later, unless
        // this row is the last one.
        if (nowStarLevel < magnetItems.Count - 1) {
            var nextIndex = nowStarLevel + 1;
            yield return new WaitForSeconds (1.2f);
            magnetItems[nextIndex].ChangeState (newMagnetDatas[nextIndex], false);
        }
    }

    public void On_btn_Back_Click (GameObject go) {
        RunAnimationOnExit ();
    }

    public void On_btn_Home_Click (GameObject go) {
        // The home screen loads once the transition covers the screen.
        ScreenTransitEffect.TransitScreen (true, () => {
            GameViewMgr.Instance.GotoScreenByName ("HomeScreen");
        });
    }

    public void On_btn_MoreCoin_Click (GameObject go) {
        GameViewMgr.Instance.PopupDialogByDef ("ShopDialog");
    }

    public void On_btn_Setting_Click (GameObject p_go) {
        GameViewMgr.Instance.PopupDialogByDef ("SettingDialog");
    }

    public void On_btn_MagnetCollection_Click (GameObject go) {
        // Refreshes the history button when the popup closes, so its pulse stops once the history
        // tutorial has been seen.
        GameViewMgr.Instance.PopupDialogByDef ("DailyMagnetsHistoryDialog", null, (Hashtable hashtable) => {
            UpdateMagnetHistoryBtn ();
        });
    }

    public override void RunAnimationOnEnter () {
        base.RunAnimationOnEnter ();
    }

    public override void OnEnterAnimationOver () {
        base.OnEnterAnimationOver ();
    }

    public override void OnExitAnimationOver () {
        base.OnExitAnimationOver ();
        GameViewMgr.Instance.RemoveDialog (this);
    }

    public override void RunAnimationOnExit () {
        base.RunAnimationOnExit ();

        // Unlike OnExitAnimationOver, the caller's callback fires as the exit begins, with no
        // data.
        if (TranmitData != null && TranmitData.callBack != null) {
            TranmitData.callBack (null);
        }

        var animator = GetComponent<DialogAnim> ();
        animator.Exit ();
    }

    public override bool RemoveFocusBlock () {
        if (base.RemoveFocusBlock ()) {
            cgContent.interactable = true;
            cgContent.blocksRaycasts = true;
        }
        return IsFocused;
    }

    public override void AddFocusBlock () {
        base.AddFocusBlock ();
        cgContent.interactable = false;
        cgContent.blocksRaycasts = false;
    }

    /// <summary>
    /// Unregisters so a destroyed dialog no longer receives notifications.
    /// </summary>
    private void OnDestroy () {
        MessageEventMgr.Instance.RemoveObserver (this);
    }

    public void handleNotification (MessageEvent notification) {
        if (notification.Name == "msg_on_transit_screen_black") {
            HandleTransitScreenBlack (notification.Type);
        } else if (notification.Name == "msg_on_puzzle_star_fly_over_in_puzzle_summary") {
            HandleParticleEvent (notification.Type);
        }
    }

    private void HandleParticleEvent (string type) {
        if (leafParticleTarget != null) {
            StartCoroutine (PlayLeafParticle ());
        }
    }

    IEnumerator PlayLeafParticle () {
        puzzleStartHitEffect.transform.position = leafParticleTarget.transform.position;
        puzzleStartHitEffect.SetActive (true);
        yield return new WaitForSeconds (1.5f);
        puzzleStartHitEffect.SetActive (false);
    }

    private void HandleTransitScreenBlack (string type) {
        // The dialog is kept only when the current screen is DailyPuzzleScreen and the previous
        // screen was HomeScreen. In every other case it is removed while the screen is black.
        if (GameViewMgr.Instance.CurrentScreen != null && GameViewMgr.Instance.PreViewScreenName != null && GameViewMgr.Instance.CurrentScreen.name.Contains ("DailyPuzzleScreen") && GameViewMgr.Instance.PreViewScreenName.Contains ("HomeScreen")) {
        } else {
            GameViewMgr.Instance.RemoveDialog (this);
        }
    }

    public IList<string> ListNotificationInterests () {
        // These must match the names checked in handleNotification, or those messages never
        // arrive.
        List<string> interests = new List<string> ();
        interests.Add ("msg_on_transit_screen_black");
        interests.Add ("msg_on_puzzle_star_fly_over_in_puzzle_summary");
        return interests;
    }

    [ContextMenu ("Bind Pos")]
    void SetRelatedPos () {
        for (int i = 0, imax = magnetItems.Count; i < imax; i++) {
            progressMarkPos[i].transform.position = magnetItems[i].transform.Find ("details/ProgressGroup/bug").position;
        }
    }
}
