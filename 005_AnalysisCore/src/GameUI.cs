/*
 * Drives the in-level HUD of a word puzzle: it sets up the hint, shuffle and clue buttons, the
 * title, the daily-puzzle star bar and the extra-word button, and reacts to game events delivered
 * through MessageEventMgr. Start registers this object as an observer and caches the button
 * helpers and their original positions. It then configures the view for the current GameApp.Mode,
 * and each later level load arrives as msg_level_on_load and reruns the same setup. A click either
 * spends an owned item or opens a cost dialog whose callback logs analytics and applies the
 * effect. Tutorial notifications grant items and open teaching dialogs, while _blockButtonEvent
 * and _timeSinceLastCorrectAnswer are shared with the click handlers and Update's idle reminder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using SelbeRix.IAP;
using SelbeRix.Facebook;
using SelbeRix.Ads;
using System;
using SelbeRix.Utils;
using SelbeRix.Analytics;
using SelbeRix.Analytics.GTA;

public class GameUI : MonoBehaviour,IMessageObserver
{

    public GameController gameController;
    /// <summary>
    /// Fades the whole HUD: Awake sets its alpha to 0 and Start sets it back to 1 after setup, and
    /// LoseFocus and GetFocus switch its input on and off.
    /// </summary>
    public CanvasGroup cgGameUI;

    public Text textTitle;
    public Text textGoldCoinCount;
    public Image  imageClueIcon;
    public Button btnMiniCoin;
    public GameObject miniCoinHitEffect;

    public Transform dailyPuzzleProgressLayer;
    public Transform puzzleStarIcon;
    public Image    puzzleStarProgressBar;
    public Text     textPuzzleStarProgress;
    public GameObject puzzleStartHitEffect;
    
    public Button btnShowClue;
    public CanvasGroup cgClueTip;
    public Text textClueContent;
    public GameObject showClueEffect;

    public Button btnHint;
    public Button btnShuffle;
    public Button btnSetting;
    public Button btnMore;
    public Button btnExtraCollection;
    
    public Transform extraWordIcon;
    public RectTransform clueContentMask;
    public Transform bottomRightLayer;
    public Transform clueTipLayer;
    public Transform bottomMidPointTemp;

    public Transform playGroudScaleLayer;
    public Transform screenPositionForTeachCoinReward;
    
    public CanvasGroup _cgAnswerArea;
    public CanvasGroup _cgGameController;
    public List<CanvasGroup> _fadeEffectCGList;

    /// <summary>
    /// Full width of the clue tip mask; UpdateDailyPuzzleProgress also uses it as the full width of
    /// the star progress bar.
    /// </summary>
    const float ClueBgWidth = 460f;
    const float ClueBgHeight = 132f;
    const float ButtonWidth = 140;

    
    /// <summary>
    /// Helpers fetched in InitButtonState; UpdateButtonState and the once-a-second discount refresh
    /// need them to be set first.
    /// </summary>
    ButtonWithCountAndCostItem _buttonWithCountAndCostHint;
    ButtonWithCountAndCostItem _buttonWithCountAndCostShuffle;
    ButtonWithCountAndCostItem _buttonWithCountAndCostClue;
    Transform _transIconForHint;
    Transform _transIconForShuffle;
    Transform _transIconForClue;
    /// <summary>
    /// Rest position for the reminder shake, taken from the hint icon in InitButtonState and
    /// applied to whichever icon _remindUseClueOrHint shakes.
    /// </summary>
    Vector3 _shakeIconOriginalPos;

    /// <summary>
    /// While true, every On_btn handler returns at once; it is set for as long as the
    /// hint-and-shuffle teaching dialog is open.
    /// </summary>
    bool _blockButtonEvent;
    /// <summary>
    /// Seconds since the last correct answer; msg_on_answer_correct and each level load reset it,
    /// and Update uses it to time the idle reminder.
    /// </summary>
    float _timeSinceLastCorrectAnswer;

    /// <summary>
    /// Saved before any clue animation moves the button, so later resets return it to its layout
    /// position.
    /// </summary>
    Vector3 _clueBtnPositionOriginal;
    Vector3 _bottomRightPositionOriginal;

    int _wordsCountInThisLevel;
    /// <summary>
    /// Number of words in the level; UpdateDailyPuzzleProgress uses it as the denominator of the
    /// star progress.
    /// </summary>
    public int WordsTotalCountInThisLevel { get { return _wordsCountInThisLevel; } set { _wordsCountInThisLevel = value; } }

    #region mono
    void Awake()
    {
        // Kept hidden until Start has configured buttons and text, so the unconfigured layout is
        // not shown for a frame.
        cgGameUI.alpha = 0;
    }

    void Start()
    {
        
        // Subscribes to the names listed in ListNotificationInterests; OnDestroy removes the
        // observer again.
        MessageEventMgr.Instance.RegisterObserver(this);
        ButtonMsgMark.RegisterButtonEvent4View(this);

        // InitButtonState must run before anything that touches the cached button helpers,
        // including the repeating discount refresh started below.
        InitButtonState();
        UpdateTitleInfo();
        InitDailyPuzzle();
        InitCanvasGroup();
        // Runs immediately and then every second for the life of the component, keeping discount
        // badges, countdowns and the hint price current.
        InvokeRepeating("_updateDiscountInfoRepeatedly", 0f,1f);

        cgGameUI.alpha = 1f;
    }
    
    void OnDestroy()
    {
        MessageEventMgr.Instance.RemoveObserver(this);
       
    }

    void Update()
    {
        _timeSinceLastCorrectAnswer += Time.deltaTime;

        // The reminder fires once the player has been idle for more than 20 s without using a hint
        // this step. Subtracting 5 instead of resetting makes it repeat every 5 s after that, for
        // example at 20, 25 and 30 s, until a correct answer resets the timer.
        if (_timeSinceLastCorrectAnswer > 20.0f && !gameController.hintController.UsedHintThisStep)
        {
            StartCoroutine(_remindUseClueOrHint());
            _timeSinceLastCorrectAnswer -= 5.0f;
        }
    }

    #endregion

    #region InitView
    void InitButtonState()
    {
        // Caches the three item-button helpers and their icons; each price is the discounted cost,
        // and both the count and cost layers start hidden until UpdateButtonState runs.
        _buttonWithCountAndCostHint   = btnHint.GetComponent<ButtonWithCountAndCostItem>();
        _buttonWithCountAndCostShuffle= btnShuffle.GetComponent<ButtonWithCountAndCostItem>();
        _buttonWithCountAndCostClue   = btnShowClue.GetComponent<ButtonWithCountAndCostItem>();

        _transIconForHint = btnHint.transform.Find("ImageIcon");
        var shuffleCost = Singleton<ItemDataMgr>.Instance.ShuffleCostAfterDiscount();
        _buttonWithCountAndCostShuffle.SetCostCount(shuffleCost);
        _buttonWithCountAndCostShuffle.ShowCountLayer(false);
        _buttonWithCountAndCostShuffle.ShowCostLayer(false);
        _transIconForShuffle = btnShuffle.transform.Find("ImageIcon");
        var clueCost = Singleton<ItemDataMgr>.Instance.ClueCostAfterDiscount();
        _buttonWithCountAndCostClue.SetCostCount(clueCost);
        _buttonWithCountAndCostClue.ShowCountLayer(false);
        _buttonWithCountAndCostClue.ShowCostLayer(false);
        _transIconForClue = btnShowClue.transform.Find("ImageIcon");
        var hintCost = Singleton<ItemDataMgr>.Instance.HintCostAfterDiscount();
        _buttonWithCountAndCostHint.SetCostCount(hintCost);
        _buttonWithCountAndCostHint.ShowCountLayer(false);
        _buttonWithCountAndCostHint.ShowCostLayer(false);

        // Positions are saved before InitOnLevelLoadOver can shift bottomRightLayer to the middle,
        // so _adjustClueToBottomMid(false) restores the unshifted layout.
        _clueBtnPositionOriginal = btnShowClue.transform.localPosition;
        _bottomRightPositionOriginal = bottomRightLayer.localPosition;

        _shakeIconOriginalPos = _transIconForHint.localPosition; ;

        InitOnLevelLoadOver();
    }

    void InitOnLevelLoadOver()
    {
        // A mode other than Normal or Daily gets neither layout but still gets the effect and
        // timer resets below.
        if (GameApp.Mode== GameMode.Normal)
        {
            InitOnLevelLoadOver_NormalMode();
        }
        else if (GameApp.Mode == GameMode.Daily)
        {
            InitOnLevelLoadOver_DailyMode();
        }

        // Hit effects are hidden and the idle timer is zeroed on every load, so a new level starts
        // without leftover effects or an immediate reminder.
        miniCoinHitEffect.gameObject.SetActive(false);
        puzzleStartHitEffect.gameObject.SetActive(false);
        _timeSinceLastCorrectAnswer = 0;
    }

    void InitOnLevelLoadOver_DailyMode()
    {
        btnMiniCoin.gameObject.SetActive(false);
        UpdateUIButtonsByMode(GameMode.Daily);
    }

    /// <summary>
    /// The normal-mode layout has three cases: the first level, the forced-clue tutorial level, and
    /// every other level.
    /// </summary>
    void InitOnLevelLoadOver_NormalMode()
    {
        if (Singleton<LevelDataMgr>.Instance.TopLevelID<4)
        {
            btnMiniCoin.gameObject.SetActive(false);
        }
        else
        {
            btnMiniCoin.gameObject.SetActive(false);
        }
        // First level played as the top level: all item buttons and the extra-word button are
        // hidden, and the clue strip collapses to zero width unless GameConst.AlwaysShowClue shows
        // the theme name at full width.
        if (Singleton<LevelDataMgr>.Instance.CurrentLevelID == GameConst.LevelID_FirstLevel && Singleton<LevelDataMgr>.Instance.IsTopLevel())
        {
            btnExtraCollection.gameObject.SetActive(false);
            btnHint.gameObject.SetActive(false);
            btnShuffle.gameObject.SetActive(false);
            btnShowClue.gameObject.SetActive(false);
            if (!GameConst.AlwaysShowClue)
            {
                clueContentMask.sizeDelta = new Vector2(0, ClueBgHeight);
            }
            else
            {
                textClueContent.text = Singleton<LevelDataMgr>.Instance.CurLevelInfo.ThemeName;
                clueContentMask.sizeDelta = new Vector2(ClueBgWidth, ClueBgHeight);
            }

        }
        else if (Singleton<LevelDataMgr>.Instance.CurrentLevelID == GameConst.LevelID_Teach_ForceClue && Singleton<LevelDataMgr>.Instance.IsTopLevel())
        {
            // Forced-clue tutorial level as the top level: the extra-word button shows only if
            // words were collected, and the item buttons stay hidden. The theme text opens to full
            // width only after the forced-clue tutorial has been triggered, and the clue area is
            // moved to the bottom middle.
            if (Singleton<LevelDataMgr>.Instance.IsTopLevel() && Singleton<ExtraWordMgr>.Instance.CollectCountTotal > 0)
            {
                btnExtraCollection.gameObject.SetActive(true);
            }
            else
            {
                btnExtraCollection.gameObject.SetActive(false);
            }
            //clue
            btnShowClue.gameObject.SetActive(false);
            textClueContent.text = Singleton<LevelDataMgr>.Instance.CurLevelInfo.ThemeName;
            clueContentMask.sizeDelta = new Vector2(ClueBgWidth, ClueBgHeight);
            if (Singleton<EventDataMgr>.Instance.IsTeachTriggeredForceClue)
            {
                btnShowClue.gameObject.SetActive(false);
                textClueContent.text = Singleton<LevelDataMgr>.Instance.CurLevelInfo.ThemeName;
                clueContentMask.sizeDelta = new Vector2(ClueBgWidth, ClueBgHeight);
            }
            else
            {
                clueContentMask.sizeDelta = new Vector2(0, ClueBgHeight);
            }
            btnHint.gameObject.SetActive(false);
            btnShuffle.gameObject.SetActive(false);
            btnShowClue.gameObject.SetActive(false);

            _adjustClueToBottomMid(true);
        }
        else
        {
            // Any other normal level uses the standard layout that it shares with daily mode.
            UpdateUIButtonsByMode(GameMode.Normal);
        }
    }

    void UpdateUIButtonsByMode(GameMode gameMode)
    {
        // Restores the bottom-right layout first, undoing any centering done for the tutorial
        // level.
        _adjustClueToBottomMid(false);

        btnExtraCollection.gameObject.SetActive(false);
        // The extra-word button appears only when at least one extra word was collected, and in
        // normal mode only on the top level; daily mode does not check the level.
        if (Singleton<ExtraWordMgr>.Instance.CollectCountTotal > 0)
        {
            if (gameMode == GameMode.Normal)
            {
                if (Singleton<LevelDataMgr>.Instance.IsTopLevel())
                {
                    btnExtraCollection.gameObject.SetActive(true);
                }
            }
            else
            {
                btnExtraCollection.gameObject.SetActive(true);
            }
        }

        // If the mode's manager reports that the clue is already revealed for this level, the
        // theme name is shown at full width and the clue button stays hidden.
        if (gameMode == GameMode.Normal && Singleton<LevelDataMgr>.Instance.CheckShowClueTip())
        {
            btnShowClue.gameObject.SetActive(false);
            textClueContent.text = Singleton<LevelDataMgr>.Instance.CurLevelInfo.ThemeName;
            clueContentMask.sizeDelta = new Vector2(ClueBgWidth, ClueBgHeight);
        }
        else if(gameMode == GameMode.Daily&&Singleton<DailyPuzzleMgr>.Instance.CheckShowClueTip())
        {
            btnShowClue.gameObject.SetActive(false);
            textClueContent.text = Singleton<LevelDataMgr>.Instance.CurLevelInfo.ThemeName;
            clueContentMask.sizeDelta = new Vector2(ClueBgWidth, ClueBgHeight);
        }
        else
        {
            // Otherwise the clue button is offered again. An alpha near zero means _showClueTip
            // faded it out after sliding it left, so it is moved back to its saved position before
            // it fades in.
            btnShowClue.gameObject.SetActive(true);
            btnShowClue.interactable = true;
            if (btnShowClue.GetComponent<CanvasGroup>().alpha <= GameConst.MinValue)
            {
                btnShowClue.transform.localPosition = _clueBtnPositionOriginal;
                btnShowClue.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
            }
            else
            {
                btnShowClue.GetComponent<CanvasGroup>().alpha = 1f;
            }
            // A fully shown tip fades out first and only then collapses to zero width, so the text
            // does not vanish abruptly; a partly shown tip collapses at once.
            if (cgClueTip.alpha >= 1)
            {
                cgClueTip.DOFade(0, 0.5f).OnComplete(() =>
                {
                    clueContentMask.sizeDelta = new Vector2(0, ClueBgHeight);
                });
            }
            else
            {
                clueContentMask.sizeDelta = new Vector2(0, ClueBgHeight);
            }
        }

        btnHint.gameObject.SetActive(true);
        btnShuffle.gameObject.SetActive(true);
    }

    void UpdateButtonState()
    {
        // Shows the owned counts from ItemDataMgr on all three buttons; the shuffle and clue cost
        // layers stay hidden here.
        _buttonWithCountAndCostClue.ShowCountLayer(true);
        var clueCount = Singleton<ItemDataMgr>.Instance.Clue;
        _buttonWithCountAndCostClue.SetItemCount(clueCount);

        _buttonWithCountAndCostShuffle.ShowCountLayer(true);
        var shuffleCount = Singleton<ItemDataMgr>.Instance.Shuffle;
        _buttonWithCountAndCostShuffle.SetItemCount(shuffleCount);


        _buttonWithCountAndCostHint.ShowCountLayer(true);
        var hintCount = Singleton<ItemDataMgr>.Instance.Hint;

        _buttonWithCountAndCostHint.SetItemCount(hintCount);
        // The cost layer shows only while hints have run out.
        _buttonWithCountAndCostHint.ShowCostLayer(hintCount <= 0);
    }

    void UpdateTitleInfo()
    {
        if (GameApp.Mode ==GameMode.Normal)
        {
            textTitle.text = "LEVEL " + Singleton<LevelDataMgr>.Instance.CurrentLevelID;
        }
        else if(GameApp.Mode==GameMode.Daily)
        {
            // Daily mode takes its title from DailyPuzzleMgr and centers the title's parent
            // horizontally by setting its local x to 0.
            textTitle.text = Singleton<DailyPuzzleMgr>.Instance.GetLevelTitle();
            Vector3 localPoistion = textTitle.transform.parent.localPosition;
            localPoistion.x = 0;
            textTitle.transform.parent.localPosition = localPoistion;
        }
    }

    void InitDailyPuzzle()
    {
        if (GameApp.Mode == GameMode.Daily)
        {
            // Daily mode starts the star progress at 0/0 with a zero-width bar;
            // UpdateDailyPuzzleProgress fills it in when a level loads or a star lands.
            dailyPuzzleProgressLayer.gameObject.SetActive(true);
            textPuzzleStarProgress.text = "0/0";
            puzzleStarProgressBar.rectTransform.sizeDelta = new Vector2(0, puzzleStarProgressBar.rectTransform.sizeDelta.y);
        }
        else
        {
            dailyPuzzleProgressLayer.gameObject.SetActive(false);
        }
    }

    void InitCanvasGroup()
    {
        // Finds the AnswerArea and GameController siblings by name under the same parent. Clearing
        // the list first keeps repeated calls from adding duplicates to the groups that
        // FadeAllExceptBg fades.
        _cgAnswerArea = transform.parent.Find("AnswerArea").GetComponent<CanvasGroup>();
        _cgGameController = transform.parent.Find("GameController").GetComponent<CanvasGroup>();

        _fadeEffectCGList.Clear();
        _fadeEffectCGList.Add(_cgAnswerArea);
        _fadeEffectCGList.Add(_cgGameController);
        _fadeEffectCGList.Add(cgGameUI);

    }

    void UpdateDailyPuzzleProgress()
    {
        // Stars found today are shown against WordsTotalCountInThisLevel; a count above the total
        // is logged but still drawn.
        int totalCount = _wordsCountInThisLevel;
        int foundedCount = Singleton<DailyPuzzleMgr>.Instance.DailyPuzzleDataRecord.startCountToday;
        if(foundedCount>totalCount)
        {
            SelbeRix.Utils.Debugger.LogDError("puzzleStar is beyond wordsCount");
        }
        textPuzzleStarProgress.text = foundedCount.ToString() + "/" + totalCount.ToString();
        
        // The bar width scales ClueBgWidth by the found fraction in float arithmetic; for example,
        // 3 of 8 words gives 460 * 3 / 8 = 172.5.
        float newWidth = ClueBgWidth * foundedCount / totalCount;
        // Tweens from the current width to the new one over 0.5 s, and the completion handler sets
        // the exact final width again.
        DOTween.To((float value) =>
        {
            puzzleStarProgressBar.rectTransform.sizeDelta = new Vector2(value, puzzleStarProgressBar.rectTransform.sizeDelta.y);
        }, puzzleStarProgressBar.rectTransform.sizeDelta.x, newWidth, 0.5f).OnComplete(()=>
        {
            puzzleStarProgressBar.rectTransform.sizeDelta = new Vector2(ClueBgWidth * foundedCount / totalCount, puzzleStarProgressBar.rectTransform.sizeDelta.y);
        });
    }

    /// <summary>
    /// Called every second through InvokeRepeating. Each button's discount badge follows its
    /// availability flag. For an active discount, the remaining time is the stored expiry, a
    /// Windows file time converted to local time by DateTime.FromFileTime, minus DateTime.Now; it
    /// goes to the button's countdown together with the percentage.
    /// </summary>
    void _updateDiscountInfoRepeatedly()
    {
        bool hintDiscountAvailable = Singleton<ItemDataMgr>.Instance.IsDiscountAvailableForHint();
        bool shuffleDiscountAvailable = Singleton<ItemDataMgr>.Instance.IsDiscountAvailableForShuffle();
        bool clueDiscountAvailable = Singleton<ItemDataMgr>.Instance.IsDiscountAvailableForClue();
        _buttonWithCountAndCostHint.ShowDiscountLayer(hintDiscountAvailable);
        _buttonWithCountAndCostShuffle.ShowDiscountLayer(shuffleDiscountAvailable);
        _buttonWithCountAndCostClue.ShowDiscountLayer(clueDiscountAvailable);

        if (hintDiscountAvailable)
        {
            int percentage = Singleton<ItemDataMgr>.Instance.ItemData.discountPercentageForHint;
            Int64 expireFileTime = Singleton<ItemDataMgr>.Instance.ItemData.disCountPeriodTimeForHint;
            TimeSpan expireTimeSpan = DateTime.FromFileTime(expireFileTime) - DateTime.Now;
            _buttonWithCountAndCostHint.CountDownClick(expireTimeSpan);
            _buttonWithCountAndCostHint.SetDiscount(percentage);
        }
        // The hint price is reset to its discounted cost on every tick, whether or not a discount
        // is active; the shuffle and clue prices are set in InitButtonState.
        _buttonWithCountAndCostHint.SetCostCount(Singleton<ItemDataMgr>.Instance.HintCostAfterDiscount());
        if (shuffleDiscountAvailable)
        {
            int percentage = Singleton<ItemDataMgr>.Instance.ItemData.discountPercentageForShuffle;
            Int64 expireFileTime = Singleton<ItemDataMgr>.Instance.ItemData.disCountPeriodTimeForShuffle;
            TimeSpan expireTimeSpan = DateTime.FromFileTime(expireFileTime) - DateTime.Now;
            _buttonWithCountAndCostShuffle.CountDownClick(expireTimeSpan);
            _buttonWithCountAndCostShuffle.SetDiscount(percentage);
        }
        if (clueDiscountAvailable)
        {
            int percentage = Singleton<ItemDataMgr>.Instance.ItemData.discountPercentageForClue;
            Int64 expireFileTime = Singleton<ItemDataMgr>.Instance.ItemData.disCountPeriodTimeForClue;
            TimeSpan expireTimeSpan = DateTime.FromFileTime(expireFileTime) - DateTime.Now;
            _buttonWithCountAndCostClue.CountDownClick(expireTimeSpan);
            _buttonWithCountAndCostClue.SetDiscount(percentage);
        }
    }

    void _updateColorTheme()
    {
        // Normal mode takes the color theme id from the current dictionary pack; daily mode
        // replaces it with the theme of the current month's puzzle.
        int colorThemeID = Singleton<LevelDataMgr>.Instance.CurDictPack.colorTheme;
        if (GameApp.Mode == GameMode.Daily)
        {
            int monthlyID = Singleton<DailyPuzzleMgr>.Instance.DailyPuzzleDataRecord.currentMonthlyID;
            DictPuzzleMonth puzzleMonthInfo = DictDailyPuzzleMgr.GetPuzzleMonthByID(monthlyID);
            colorThemeID = puzzleMonthInfo.colorTheme;
        }
        var theme = (ColorThemeType)colorThemeID;
    }

    void _adjustClueToBottomMid(bool forceMid)
    {
        if (forceMid)
        {
            // Shifts bottomRightLayer by the world-space offset from clueTipLayer to
            // bottomMidPointTemp, so a clue tip that moves with the layer lands on the marker.
            var offset = bottomMidPointTemp.position - clueTipLayer.position;
            bottomRightLayer.position = offset + bottomRightLayer.position;
        }
        else
        {
            // Restores the local position saved in InitButtonState.
            bottomRightLayer.localPosition = _bottomRightPositionOriginal;
        }
    }

    /// <summary>
    /// Reveals or resets the clue and, in both cases, records the use with the mode's manager.
    /// Everything runs before the single yield, so the animations carry on in DOTween after the
    /// coroutine has ended.
    /// </summary>
    IEnumerator _showClueTip(bool isShow)
    {
        if (isShow)
        {
            // The button is disabled so that a second tap cannot start the reveal again while it
            // animates.
            btnShowClue.interactable = false;
            cgClueTip.alpha = 1;
            AudioUtils.PlaySound(Audios.clue.ToString());

            textClueContent.text = Singleton<LevelDataMgr>.Instance.CurLevelInfo.ThemeName;
            if (showClueEffect != null)
            {
                showClueEffect.SetActive(true);
            }
            // Slides the button 350 units left over about 0.66 s, holds it for 0.3 s and fades it
            // out over 0.3 s, roughly 1.26 s in all; UpdateUIButtonsByMode later detects the zero
            // alpha and brings it back.
            Vector3 localPos = _clueBtnPositionOriginal - new Vector3(350, 0, 0);
            Sequence seqShowClue = DOTween.Sequence();
            seqShowClue.Append(btnShowClue.transform.DOLocalMove(localPos, 0.6564103f)
              .SetEase(Ease.Linear))
              .AppendInterval(0.3f)
              .Append(btnShowClue.GetComponent<CanvasGroup>().DOFade(0, 0.3f));
            seqShowClue.Play();

            seqShowClue.OnComplete(() =>
            {
                if (showClueEffect != null)
                {
                    showClueEffect.SetActive(false);
                }
            });


            // The mask opens from 70 to ClueBgWidth (460) over 0.8 s: the tween writes the local
            // width, and OnUpdate copies it into sizeDelta each frame.
            float width = 70;

            DOTween.To(()=> {
                return width;
            }, x => {
                width = x;
            }, ClueBgWidth, 0.8f).SetEase(Ease.Linear).OnUpdate(()=> {
                clueContentMask.sizeDelta = new Vector2(width, ClueBgHeight);
            });
        }
        else
        {
            // The hide branch collapses the tip and returns the button at once, with no animation.
            clueContentMask.sizeDelta = new Vector2(0, ClueBgHeight);

            btnShowClue.transform.localPosition = _clueBtnPositionOriginal;
        }

        // UseClue goes to LevelDataMgr or DailyPuzzleMgr, whose CheckShowClueTip decides on the
        // next layout whether the clue counts as revealed.
        if (GameApp.Mode == GameMode.Normal)
        {
            Singleton<LevelDataMgr>.Instance.UseClue();
        }
        else if (GameApp.Mode == GameMode.Daily)
        {
            Singleton<DailyPuzzleMgr>.Instance.UseClue();
        }

        yield return true;
    }

    #endregion


    #region  Public Methods
    /// <summary>
    /// Turns off interaction and raycasts on the HUD and broadcasts the loss of focus; GetFocus
    /// reverses both. Both do nothing when cgGameUI is null.
    /// </summary>
    public void LoseFocus()
    {
        if (cgGameUI != null)
        {
            cgGameUI.interactable = false;
            cgGameUI.blocksRaycasts = false;

            MessageEventMgr.Instance.SendNotification("msg_playground_ui_lost_Focus");
        }
    }

    public void GetFocus()
    {
        if (cgGameUI != null)
        {
            cgGameUI.interactable = true;
            cgGameUI.blocksRaycasts = true;

            MessageEventMgr.Instance.SendNotification("msg_playground_ui_got_focus");
        }
    }

    public void FadeAllExceptBg(bool isFadeIn)
    {
        // Fades the answer area, game controller and HUD groups collected by InitCanvasGroup to
        // fully shown or fully hidden over 0.3 s.
        float targetAlpha = isFadeIn ? 1f : 0;

        foreach (CanvasGroup cg in _fadeEffectCGList)
        {
            cg.DOFade(targetAlpha, 0.3f);
        }
    }

    #endregion

    #region 按钮事件

    void On_btn_More_Click(GameObject p_go)
    {
        if (_blockButtonEvent)
            return;
        
        // Normal mode logs the level as left through the back screen and returns to level select;
        // daily mode opens the daily puzzle summary instead.
        if (GameApp.Mode == GameMode.Normal)
        {
           
            Singleton<GTADataMgr>.Instance.OnLevelEnd(LevelEndType.backupScreen);
            GotoLevelSelectView();
        }
        else if (GameApp.Mode == GameMode.Daily)
        {
            StartCoroutine(gameController.ShowDailyPuzzleSummary(false));
        }
    }


    void On_btn_Setting_Click(GameObject p_go)
    {
        if (_blockButtonEvent)
            return;

        GameViewMgr.Instance.PopupDialogByDef("SettingDialog");
    }

    void On_btn_Shop_Click(GameObject p_go)
    {
        if (_blockButtonEvent)
            return;

        GameViewMgr.Instance.PopupDialogByDef("ShopDialog");
    }


    void On_btn_MiniCoin_Click(GameObject p_go)
    {
        if (_blockButtonEvent)
            return;
        // The dialog is told it was opened from inside the game. On the first visit a teaching
        // dialog is placed on top, given the entrance dialog's item container, and the flag is set
        // so that later clicks skip it.
        Hashtable ht = new Hashtable();
        ht["from"] = MiniGameOpenSrc.InGame;
        BaseView view = GameViewMgr.Instance.PopupDialogByDef("MiniGameEntranceDialog",ht);
        if (Singleton<EventDataMgr>.Instance.IsTeachMiniGameEntrance==false)
        {
            Transform itemContainer = view.GetComponent<MiniGameEntranceDialog>().miniGameItemContainer;
            BaseView viewTeach = GameViewMgr.Instance.PopupDialogByDef("MiniGameEntranceTeachDialog");
            viewTeach.GetComponent<MiniGameEntranceTeachDialog>().ReorderHighLightLayer(itemContainer);

            Singleton<EventDataMgr>.Instance.IsTeachMiniGameEntrance = true;
        }
    }

    void On_btn_ExtraCollection_Click(GameObject p_go)
    {
        if (_blockButtonEvent)
            return;

        GameViewMgr.Instance.PopupDialogByDef("ExtraWordCollectionDialog");
    }


    void On_btn_Clue_Click(GameObject p_go)
    {
        if (_blockButtonEvent)
            return;

        // An owned clue is used at once and logged with the FromTeach source. Otherwise the cost
        // dialog is opened with type 4, and the reveal runs only if the dialog's result is true.
        if (Singleton<ItemDataMgr>.Instance.Clue > 0)
        {
            Singleton<ItemDataMgr>.Instance.UseItem(ItemType.clue,1);
            Singleton<GTADataMgr>.Instance.OnUseItem(ItemType.clue,1, ItemSourceType.FromTeach);
            
            StartCoroutine(_showClueTip(true));
        }
        else
        {
            Hashtable table = new Hashtable();
            table.Add("type", 4);
            GameViewMgr.Instance.PopupDialogByDef("GoldCoinOrAdCostDialog", table, resultTable=> {
                //成功的话 使用道具
                bool isSucceed = (bool)resultTable["result"];
				if (isSucceed) {
                    // The source in the result tells whether the player watched a rewarded video
                    // or spent coins; only the analytics event differs between the two.
                    if((ItemSourceType)resultTable["source"]==ItemSourceType.FromRewardVideo)
                    {
                        Singleton<GTADataMgr>.Instance.OnUseItem(ItemType.clue, 1, ItemSourceType.FromRewardVideo);
                      
                    }
                    else
                    {
                        Singleton<GTADataMgr>.Instance.OnUseItem(ItemType.clue, 1, ItemSourceType.FromSpendingCoin);
                    }
                   
                    StartCoroutine(_showClueTip(true));
				}
            });
        }
	}

    //shuffle
    void On_btn_Shuffle_Click(GameObject p_go)
	{
        if (_blockButtonEvent)
            return;

        // Follows the clue flow: an owned shuffle is used at once, otherwise the cost dialog with
        // type 3 decides. The analytics calls record how the shuffle was paid for before
        // gameController.Shuffle runs.
        if (Singleton<ItemDataMgr>.Instance.Shuffle > 0)
        {
            Singleton<ItemDataMgr>.Instance.UseItem(ItemType.shuffle,1);
            Singleton<GTADataMgr>.Instance.OnUseItem(ItemType.shuffle, 1, ItemSourceType.FromTeach);

            Singleton<GTADataMgr>.Instance.OnLevelShuffle(LevelShuffleType.byYou);
            gameController.Shuffle();
        }
		else
		{
            SelbeRix.Utils.Debugger.LogD("show shuffle cost dialog");
            Hashtable table = new Hashtable();
			table.Add("type",3);
            GameViewMgr.Instance.PopupDialogByDef("GoldCoinOrAdCostDialog", table, resultTable=> {
                bool isSucceed = (bool)resultTable["result"];
				if (isSucceed) {
                    if ((ItemSourceType)resultTable["source"] == ItemSourceType.FromRewardVideo)
                    {
                        Singleton<GTADataMgr>.Instance.OnUseItem(ItemType.shuffle, 1, ItemSourceType.FromRewardVideo);
                        Singleton<GTADataMgr>.Instance.OnLevelShuffle(LevelShuffleType.ByMeAndSawAds);
                    }
                    else
                    {
                        Singleton<GTADataMgr>.Instance.OnUseItem(ItemType.shuffle, 1, ItemSourceType.FromSpendingCoin);
                        Singleton<GTADataMgr>.Instance.OnLevelShuffle(LevelShuffleType.ByMeAndSpendCoin);
                    }
                     
					gameController.Shuffle();
				} 
			});
		}
	}

    void On_btn_Hint_Click(GameObject p_go)
    {
        if (_blockButtonEvent)
            return;

        //each use the hint only once in any  step.
        if (gameController.hintController.UsedHintThisStep)
            return;

        // The hint button is disabled for 0.5 s after use, so taps within that window are ignored.
        gameController.hintController.UseHint(true);
        btnHint.interactable = false;

        GameUtils.WaitForSecondsDo(0.5f, () =>
        {
            btnHint.interactable = true;
        });
    }
 
    private void OnDialogCostResult(Hashtable resultTable)
    {
    }
    #endregion
    
    void OnWinLevelClosed()
    {
    }

    public void GotoLevelSelectView()
    {
        // Creates the transmit data and its hashtable when missing, names LevelSelectScreen2 as
        // the destination and starts the playground's exit animation.
        PlayGround pg = GetComponentInParent<PlayGround>();
        if (pg.TranmitData == null) pg.TranmitData = new TransmitVO();
        if (pg.TranmitData.hashTable == null) pg.TranmitData.hashTable = new Hashtable();
        pg.TranmitData.hashTable["to"] = "LevelSelectScreen2";
        pg.RunAnimationOnExit();
    }

    public IEnumerator StartExtraWordFly(List<GameObject> charBtnFlyList)
    {
        // Each object is reparented with its world position kept, pops to 1.2 scale in 0.2 s and
        // holds for 0.2 s. It then flies to the extra-word button over 0.5 s while shrinking to
        // zero and spinning two full turns, and is destroyed 0.515 s after the flight starts, just
        // after those tweens end. All objects animate at the same time and the coroutine yields
        // only once.
        foreach (GameObject go in charBtnFlyList)
        {
            go.transform.SetParent(playGroudScaleLayer, true);
            go.transform.localScale = Vector3.one;
            Sequence seq = DOTween.Sequence();
            seq.Append(go.transform.DOScale(1.2f*Vector3.one, 0.2f)).AppendInterval(0.2f).AppendCallback(() =>
            {
                go.transform.DOMove(btnExtraCollection.transform.position,0.5f);
                go.transform.DOScale(Vector3.zero, 0.5f);
                go.transform.DORotate( new Vector3(0,0,360*2),0.5f,RotateMode.FastBeyond360);

            }).AppendInterval(0.5f + 0.015f).AppendCallback(() =>
            {
                Destroy(go);
            });
            seq.Play();    
        }

        yield return true;
    }

    IEnumerator OnTriggerTeachFirstExtraWord(string strExtraWord)
    {
        // Fades in the extra-word button and blocks input on the current screen for 1 s so the
        // reveal can be seen. It then opens the collection dialog and the teaching dialog over it,
        // passing in that dialog and the word that was found.
        btnExtraCollection.gameObject.SetActive(true);
        btnExtraCollection.GetComponent<CanvasGroup>().alpha = 0;
        btnExtraCollection.GetComponent<CanvasGroup>().DOFade(1, 0.5f);

        GameViewMgr.Instance.CurrentScreen.AddFocusBlock();
        yield return new WaitForSeconds(1f);
        GameViewMgr.Instance.CurrentScreen.RemoveFocusBlock();

        BaseView viewExtraWord = GameViewMgr.Instance.PopupDialogByDef("ExtraWordCollectionDialog");
        BaseView     viewExtraWordTeach = GameViewMgr.Instance.PopupDialogByDef("ExtraWordCollectionTeachDialog");
        viewExtraWordTeach.GetComponent<ExtraWordCollectionTeachDialog>().ExtraWordDialog = viewExtraWord;
        viewExtraWordTeach.GetComponent<ExtraWordCollectionTeachDialog>().StrExaWord = strExtraWord;



    }

    IEnumerator OnTriggerWelcomeAndEnjoy()
    {
        // Shows the localized welcome text; closing the dialog records the enjoy-the-game newbie
        // step.
        Hashtable ht = new Hashtable {{"content", DictLocalizationMgr.GetText("teach_content_step_3")}};


        BaseView viewWelcome = GameViewMgr.Instance.PopupDialogByDef("TitleAndContentDialog", ht,(resultTable)=>
        {
            Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.showTeachEnjoyTheGame);
        });

        yield return true;
    }

    void OnTriggerTeachForceUseClue()
    {
        // Grants the configured number of tutorial clues, refreshes the counts and shows the clue
        // button so the teaching dialog can reorder it; closing the dialog records the forced-clue
        // newbie step.
        int clueNum = DictGameConstMgr.GetValueByKey<int>("clueNumFromTutorial");
        Singleton<ItemDataMgr>.Instance.AddItem(ItemType.clue, clueNum, ItemSourceType.FromTeach);
        UpdateButtonState();
        btnShowClue.gameObject.SetActive(true);
        BaseView viewClueTeachDialog = GameViewMgr.Instance.PopupDialogByDef("ClueTipTeachDialog",null,table=> {
            Singleton<GTADataMgr>.Instance.OnNewbieProgress(NewbieStep.useClueByForce);
        });
        viewClueTeachDialog.GetComponent<ClueTipTeachDialog>().ReorderBtnClue(btnShowClue);
    }


    void OnTriggerTeachHintAndShuffle()
    {
        // Grants tutorial shuffles and coins but hides the shuffle count while the dialog is open;
        // on close, _onHintAndShuffleOver shows the new count with an effect.
        int numShuffle = DictGameConstMgr.GetValueByKey<int>("shuffleNumFromTutorial");
        

        Singleton<ItemDataMgr>.Instance.AddItem(ItemType.shuffle, numShuffle, ItemSourceType.FromTeach);

        int numGold = DictGameConstMgr.GetValueByKey<int>("coinNumFromTutorial");
        Singleton<ItemDataMgr>.Instance.AddItem(ItemType.coin, numGold, ItemSourceType.FromTeach);
        _buttonWithCountAndCostShuffle.ShowCountLayer(false);


        List<Button> listButton = new List<Button>() { btnHint,btnShuffle };

        

        // While the teaching dialog is open, clicks on the HUD buttons are ignored; the dialog's
        // close callback lifts the block.
        _blockButtonEvent = true;
        BaseView viewHintAndShuffle = GameViewMgr.Instance.PopupDialogByDef("HintAndShuffleTeachDialog",null,resultTable=> {

            _blockButtonEvent = false;
            StartCoroutine(_onHintAndShuffleOver());
        });
        viewHintAndShuffle.GetComponent<HintAndShuffleTeachDialog>().ReorderCharButton(listButton);


        
    }

    void OnTriggerTeachLevelGridReward()
    {
        // Collects the char buttons in use that carry a reward so the teaching dialog can reorder
        // them.
        List<CharButton> listReward = new List<CharButton>();

        foreach (CharButton button in gameController.UsingCharButtonList)
        {
            if (button.WithReward)
            {
                listReward.Add(button);
            }
        }
        BaseView viewTeach = GameViewMgr.Instance.PopupDialogByDef("LevelGridRewardTeachDialog");
        viewTeach.GetComponent<LevelGridRewardTeachDialog>().ReorderCharButton(listReward);

    }

    void OnTriggerTeachNoAds()
    {
        GameViewMgr.Instance.PopupDialogByDef("NoAdsTeachDialog");
    }

    IEnumerator OnTriggerTeachDailyPuzzleGamePlay()
    {
        // Runs only while IsTeachDailyPuzzleGame is false. After a 2 s input block, the char
        // buttons along the hint controller's word path are collected in order and passed to the
        // daily teaching dialog, and the flag is set.
        if (Singleton<DailyPuzzleMgr>.Instance.IsTeachDailyPuzzleGame == false)
        {
            GameViewMgr.Instance.CurrentScreen.AddFocusBlock();
            yield return new WaitForSeconds(2f);
            GameViewMgr.Instance.CurrentScreen.RemoveFocusBlock();

            List<CharButton> hintPathButtonList = new List<CharButton>();
            foreach (int id in gameController.hintController.HintWordPath)
            {
                CharButton cb = gameController.GetCharButtonByID(id);
                hintPathButtonList.Add(cb);
            }

            BaseView viewLevelGridReward = GameViewMgr.Instance.PopupDialogByDef("LevelGridRewardTeachDailyPuzzleDialog");
            viewLevelGridReward.GetComponent<LevelGridRewardTeachDialog>().ReorderCharButton(hintPathButtonList);
            Singleton<DailyPuzzleMgr>.Instance.IsTeachDailyPuzzleGame = true;
            
        }
    }

    void OnTriggerOnNoSolution()
    {
        // With auto shuffle switched on, the stuck board is shuffled for free and counted as an
        // automatic shuffle for the mode's top level.
        if(GameConst.AutoShuffleOnGameStuck)
        {
            Singleton<GTADataMgr>.Instance.OnLevelShuffle(LevelShuffleType.ByAuto);
            if (GameApp.Mode == GameMode.Normal)
            {
                Singleton<LevelDataMgr>.Instance.AddTopLevelShuffleCountByAuto(1);
            }
            else if (GameApp.Mode == GameMode.Daily)
            {
                Singleton<DailyPuzzleMgr>.Instance.AddTopLevelShuffleCountByAuto(1);
            }
            gameController.Shuffle();
        }
        else
        {
            // Otherwise the no-solution dialog decides; on success the payment source is logged as
            // a stuck-game use and the board is shuffled.
            BaseView viewNoSolution = GameViewMgr.Instance.PopupDialogByDef("NoSolutionDialog", null, resultTable =>
            {
                //成功的话 使用道具
                bool isSucceed = (bool)resultTable["result"];
                if (isSucceed)
                {
                    if ((ItemSourceType)resultTable["source"] == ItemSourceType.FromRewardVideo)
                    {
                        Singleton<GTADataMgr>.Instance.OnUseItem(ItemType.shuffle, 1, ItemSourceType.FromRewardVideo, isGameStuck: true);
                        Singleton<GTADataMgr>.Instance.OnLevelShuffle(LevelShuffleType.byNoSolutionSawAds);
                    }
                    else
                    {
                        Singleton<GTADataMgr>.Instance.OnUseItem(ItemType.shuffle, 1, ItemSourceType.FromSpendingCoin, isGameStuck: true);
                        Singleton<GTADataMgr>.Instance.OnLevelShuffle(LevelShuffleType.byNoSolutionSpendCoin);
                    }
                    gameController.Shuffle();
                }
                else
                {
                    // Declining restarts the level in the active mode; a normal level's remaining
                    // rewards are cleared first.
                    if (GameApp.Mode == GameMode.Normal)
                    {
                        Singleton<LevelDataMgr>.Instance.ClearLevelRewardLeft();
                    }
                    Singleton<GTADataMgr>.Instance.OnLevelEnd(LevelEndType.back);
                    gameController.LoadLevelFromWordSDK(GameApp.Mode, LoadLevelType.Restart);
                    // Restarting the top level in normal mode also reports how long that level has
                    // been played.
                    if (GameApp.Mode == GameMode.Normal && Singleton<LevelDataMgr>.Instance.IsTopLevel())
                    {
                        Singleton<GTADataMgr>.Instance.OnPassOrRestartTopLevel(EndLevelType.Restart, Singleton<LevelDataMgr>.Instance.GetTopLevelDuration());
                    }
                }
            });
        }
    }


  
    IEnumerator _remindUseClueOrHint()
    {
        // Clue and hint are chosen 50/50 only while the clue tip is not yet shown, because
        // Random.Range(0, 2) returns 0 or 1. Once the clue is revealed, the hint icon is the one
        // that shakes.
        bool shakeClue = false;

        if (!Singleton<LevelDataMgr>.Instance.CheckShowClueTip())
        {
            shakeClue = UnityEngine.Random.Range(0, 2) == 0;
             
        }

        Transform transformShake = _transIconForHint;

        if (shakeClue)
        {
            transformShake = _transIconForClue;
        }
        // The icon is put back at the saved rest position before each shake so overlapping
        // reminders cannot drift it. DOLocalMoveX to x = 8 with 4 yoyo loops moves it out and back
        // twice and ends where it started.
        transformShake.localPosition = _shakeIconOriginalPos;
        transformShake.DOLocalMoveX(8, 0.1f).SetLoops(4, LoopType.Yoyo);

        yield return true;
    }


    #region fanzy lizards

    IEnumerator _onHintAndShuffleOver()
    {
        // Refreshes the counts and shows a hit effect over the shuffle count that is destroyed
        // after 1 s. After 0.5 s it flies 5 coins from the tutorial reward point to the coin
        // counter.
        UpdateButtonState();
        GameObject hitGo = GameObject.Instantiate(GameEffect.Instance.effectSuperscriptHit);
        hitGo.SetActive(true);
        hitGo.transform.parent = btnShuffle.GetComponent<ButtonWithCountAndCostItem>().countLayer;
        hitGo.transform.localPosition = btnShuffle.GetComponent<ButtonWithCountAndCostItem>().textCount.transform.localPosition;
        hitGo.transform.localScale = Vector3.one;

        AudioUtils.PlaySound(Audios.jiaobiao_02.ToString());
        GameUtils.WaitForSecondsDo(1f, () =>
        {
            GameObject.Destroy(hitGo);
        });
        yield return new WaitForSeconds(0.5f);

        ParticlesMngr.instance.PlayFlyCoinAnim(screenPositionForTeachCoinReward, CoinManager.Current.coinIcon.transform ,5, CurveManager.instance.coinFly, null, 50, 0.2f);
    }

    IEnumerator _extraWordIconStartShake()
    {
        // Waits 1 s, then plays a 0.55 s squash-and-stretch; DOKill and the scale reset keep an
        // earlier shake from adding to the scale.
        yield return new WaitForSeconds(1f);
        if (extraWordIcon != null)
        {
            extraWordIcon.transform.localScale = Vector3.one;
            extraWordIcon.DOKill();
            Sequence seqExtraWordBtnScale = DOTween.Sequence();
            seqExtraWordBtnScale.Append(extraWordIcon.DOScale(new Vector3(1.2f, 0.8f, 1), 0.2f))
                 .Append(extraWordIcon.DOScale(new Vector3(0.8f, 1.2f, 1), 0.1f))
                 .Append(extraWordIcon.DOScale(new Vector3(1.1f, 0.9f, 1), 0.15f))
                 .Append(extraWordIcon.DOScale(new Vector3(1, 1, 1), 0.1f));
            seqExtraWordBtnScale.Play();
        }

        // Schedules a check for 3.5 s later unless one is already pending. If the collection is
        // still full, CheckExtraWordFull restarts this coroutine, so the icon shakes about every
        // 4.5 s while that lasts.
        if (!IsInvoking("CheckExtraWordFull"))
        {
            Invoke("CheckExtraWordFull",3.5f);
        }

         
    }

    void OnCollectExtraWord()
    {
        StartCoroutine(_extraWordIconStartShake());
    }

    IEnumerator OnMiniCoinFlyOver()
    {
        // The hit effect stays on for 1.5 s after the coin lands.
        miniCoinHitEffect.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        miniCoinHitEffect.SetActive(false);
    }

    IEnumerator OnPuzzleStarFlyOver()
    {
        // The progress bar is refreshed as the star lands, and the hit effect then shows for 1.5
        // s.
        UpdateDailyPuzzleProgress();
        puzzleStartHitEffect.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        puzzleStartHitEffect.SetActive(false);
    }
    void CheckExtraWordFull()
    {
        if (Singleton<ExtraWordMgr>.Instance.CheckNoWordRewardFull())
        {
            StartCoroutine(_extraWordIconStartShake());
        }
    }
    #endregion

    void OnStartLevelAniOver()
    {
        // Normal mode only. The no-ads tutorial shows once an interstitial ad has closed, unless
        // ads are already removed. Otherwise the daily reward dialog opens on the level after
        // firstDailyRewardLevel (5 gives top level 6) if its mark is not yet triggered, and
        // closing that dialog registers local notifications.
        if(GameApp.Mode== GameMode.Normal)
        {
            if (Singleton<EventDataMgr>.Instance.IsTriggerAds&&!Singleton<EventDataMgr>.Instance.IsTeachTriggerNoAds&&!Singleton<EventDataMgr>.Instance.IsNoAds)
            {
                OnTriggerTeachNoAds();
                Singleton<EventDataMgr>.Instance.IsTeachTriggerNoAds = true;
            }
            else if ((DictGameConstMgr.GetValueByKey<int>("firstDailyRewardLevel") + 1 == Singleton<LevelDataMgr>.Instance.TopLevelID) && EventDataMgr.IsEventTriggered(Utility.GetDailyRewardMarkString()) == false)
            {
                GameViewMgr.Instance.PopupDialogByDef("DailyRewardDialog", null, (h) =>
                {
                    SelbeRix.Notification.LocalNotifyServices.RegisterLocal();
                });
            }
        }
    }

    void OnLevelWin()
    {
        // Clears the pending next-answer notification text when a normal level is won.
        if (GameApp.Mode == GameMode.Normal)
        {
            //Notification
            GameNotificationMgr.Instance.NextAnswerTip = string.Empty;
        }
    }



    #region Notification && Observer



    public IList<string> ListNotificationInterests()
    {
        // Names this observer subscribes to; handleNotification dispatches them, and a name
        // without a case there is ignored.
        IList<string> interests = new List<string>();

        //1.Define all the Notification this instance will handle
        interests.Add("msg_level_on_load");
        interests.Add("msg_levelstart_ani_over");
        interests.Add("msg_levelinitdropover");
        interests.Add("msg_normal_level_win");
        interests.Add("msg_on_answer_correct");
        interests.Add("msg_game_got_stuck");

        interests.Add("first_game_popup_close");
        interests.Add("ReverseNotifyClose");


        //广告
        interests.Add("msg_interstitial_ads_close");
        interests.Add("msg_reward_ads_close");

        interests.Add("msg_goldcoin_count_changed");
        interests.Add("msg_clue_count_changed");
        interests.Add("msg_shuffle_count_changed");
        interests.Add("msg_hint_count_changed");

        interests.Add("msg_color_theme_changed");

        interests.Add("msg_teach_force_slide_over");

        interests.Add("msg_teach_first_extra_word");

        interests.Add("msg_teach_force_use_clue");

        interests.Add("msg_teach_hint_and_shuffle");

        interests.Add("msg_teach_level_grid_reward");

        interests.Add("msg_on_collect_extra_word");
        interests.Add("msg_on_get_extra_word_reward");
        interests.Add("msg_on_minicoin_fly_over");
        interests.Add("msg_on_puzzle_star_fly_over");
        interests.Add("msg_on_puzzle_star_coin_appear");

        interests.Add("msg_teach_daily_puzzle_gameplay");

        return interests;
    }

    public void handleNotification(MessageEvent notification)
    {
        switch (notification.Name)
        {
            // A level load reruns the layout first, then refreshes the title, the item counts and
            // the star progress for the new level.
            case "msg_level_on_load":
                InitOnLevelLoadOver();
                UpdateTitleInfo();
                UpdateButtonState();
                UpdateDailyPuzzleProgress();
                break;
            case "msg_levelstart_ani_over":
                OnStartLevelAniOver();
                break;
            case "msg_normal_level_win":
                OnLevelWin();
                break;
            // Resetting the idle timer postpones the hint reminder in Update.
            case "msg_on_answer_correct":
                _timeSinceLastCorrectAnswer = 0;
                break;

            // Reports the stuck level to analytics before offering a shuffle or a restart.
            case "msg_game_got_stuck":
                Singleton<GTADataMgr>.Instance.OnLevelStuck();
                OnTriggerOnNoSolution();
                break;

            case "first_game_popup_close":
                break;
            case "ReverseNotifyClose":
                break;

            // ads
            case "msg_interstitial_ads_close":
                // Records that an interstitial was shown, which lets OnStartLevelAniOver offer the
                // no-ads tutorial.
                Singleton<EventDataMgr>.Instance.IsTriggerAds = true;
                break;

            case "msg_clue_count_changed":
            case "msg_shuffle_count_changed":
            case "msg_hint_count_changed":
                UpdateButtonState();
                break;
            case "msg_color_theme_changed":
                _updateColorTheme();
                break;
            case "msg_teach_force_slide_over":

                StartCoroutine(OnTriggerWelcomeAndEnjoy());
                break;
            case "msg_teach_first_extra_word":
                string strExtraWord = notification.Body.ToString();
                StartCoroutine(OnTriggerTeachFirstExtraWord(strExtraWord));
                break;
            // Each tutorial case runs its trigger and then sets its event flag;
            // InitOnLevelLoadOver_NormalMode reads IsTeachTriggeredForceClue to keep the clue
            // expanded when the level reloads.
            case "msg_teach_force_use_clue":
                OnTriggerTeachForceUseClue();
                Singleton<EventDataMgr>.Instance.IsTeachTriggeredForceClue = true;
                break;
            case "msg_teach_hint_and_shuffle":
                OnTriggerTeachHintAndShuffle();
                Singleton<EventDataMgr>.Instance.IsTeachTriggeredHintAndShuffle = true;
                break;
            case "msg_teach_level_grid_reward":
                OnTriggerTeachLevelGridReward();
                Singleton<EventDataMgr>.Instance.IsTeachTriggeredLevelGridReward = true;
                break;
            case "msg_on_collect_extra_word":
                OnCollectExtraWord();
                break;
            // Taking an extra-word reward checks fullness again, which restarts the icon shake
            // only if the collection is still full.
            case "msg_on_get_extra_word_reward":
                CheckExtraWordFull();
                break;
            case "msg_on_minicoin_fly_over":
                StartCoroutine(OnMiniCoinFlyOver());
                break;
            case "msg_on_puzzle_star_fly_over":
                StartCoroutine(OnPuzzleStarFlyOver());
                break;
            case "msg_on_puzzle_star_coin_appear":
                break;
            case "msg_teach_daily_puzzle_gameplay":
				StartCoroutine (OnTriggerTeachDailyPuzzleGamePlay());
                break;
        }
    }
    #endregion
}
