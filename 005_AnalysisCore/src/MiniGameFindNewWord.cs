/*
 * Runs a word-memory game: each round adds one unused word from a difficulty-graded set, lays out
 * every word chosen so far on a grid, and the player must click the word that is new. Start reads
 * the game id, builds the grid and calls nextRound, which picks the word and runs the
 * ResetWordItems coroutine to swap in the new items. A click goes to OnWordRight, which pays coins
 * and starts the next round, or to OnWordWrong, which ends the game unless the tutorial is active.
 * usedWordList drives both the items shown and the win check, and nowTeachStep chooses the message
 * text and layout while the tutorial runs.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UI.Particles;
using UnityEngine;
using UnityEngine.UI;

using SelbeRix.Utils;

public class MiniGameFindNewWord : BaseView {

    private enum DisplayType
    {
        StartTip = 0,
        Right,
        Wrong,
        Win,
        Lose,
        Next
    }

    /// <summary>
    /// InitGridPos takes the smaller value of each pair, so there are always 5 rows and, for any
    /// non-negative level, 4 columns.
    /// </summary>
    private const int maxRowCount = 9;
    private const int maxColCount = 4;
    private const int minRowCount = 5;
    private const int minColCount = 4;

    /// <summary>
    /// Spacing in local units between the centres of neighbouring cells.
    /// </summary>
    private const float IntervalX = 228f;
    private const float IntervalY = 119f;

    private int gameID = -1;
    public Transform contentLayer;
    public GameObject miniGameWordItemPrefab;
    public Text textTip;
    public Text gameScore;
    public CanvasGroup canvasGroup;

    public Text gameTitle;
    //信息显示
    public Text displayInfo;
    public GameObject displayInfoGo;
    public Image displayImg;
    public CanvasGroup infoCg;

    public Button closeBtn;
    public Button quitBtn;

    public GameObject winParticle;
    public GameObject loseParticle;
    public GameObject startParticle;

    public Text cheatTxt;

    /*
     * 网格布局参数
     */
    private Vector3 zeroLocalPos;//以这个点为第0行第0列起点
    private int RowCount = 5;
    private int ColCount = 4;

    private string newWord;
    /// <summary>
    /// Holds only the items on screen in the current round; clearAllWordItem empties it.
    /// </summary>
    private List<MiniGameWordItem> wordItemList = new List<MiniGameWordItem>();
    /// <summary>
    /// Cell ids 0 to RowCount*ColCount-1; its count is also the number of words needed to win.
    /// </summary>
    private List<int> gridIDList = new List<int>();
    /// <summary>
    /// Words in the order they were picked; the last entry is always the current newWord.
    /// </summary>
    private List<string> usedWordList = new List<string>();
    /// <summary>
    /// The item showing newWord, which is highlighted after a losing click.
    /// </summary>
    private MiniGameWordItem rightWordItem;

    private OneMiniGame curGame;

    //coin的父节点
    public Transform coinContainer;
    //即将被释放的CoinManager的父节点
    private Transform coinMgrParent;
    //即将被释放的CoinManager
    private CoinManager curCoinMgr;

    /// <summary>
    /// The round number, which is also the number of items shown in that round and the score
    /// displayed.
    /// </summary>
    private int currentCount = 0;

    private bool _isNowTeaching = true;
    public void Start()
    {
        curGame = null;
        gameID = -1;
        ButtonMsgMark.RegisterButtonEvent4View(this);
        RaiseCoinManager();
        // gameID has to be set before nextRound, because UpdateTeachStatus looks up the game
        // definition by gameID.
        updateByTranmitVO();
        InitParticle();
        InitGameData();
        SetCheat();
        // The info text starts hidden so that the first message fades in.
        infoCg.alpha = 0;
        currentCount = 0;
        nextRound(true);

        StartCoroutine(PlayStartEffect());
    }

    /// <summary>
    /// 把CoinManager挂载到当前的contentLayer下，避免和RunAnimationOnExit的timeScale冲突导致加金币问题
    /// </summary>
    private void RaiseCoinManager() {
        if (CoinManager.Current != null)
        {
            // The former parent is remembered so that ReleaseCoinManager can put the CoinManager
            // back on exit.
            curCoinMgr = CoinManager.Current;
            coinMgrParent = CoinManager.Current.parent;

            CoinManager.Current.parent = coinContainer;
            curCoinMgr.transform.SetParent(coinContainer);
        }
    }

    /// <summary>
    /// 释放挂载到当前contentLayer下的CoinManager
    /// </summary>
    private void ReleaseCoinManager() {
        if (curCoinMgr != null)
        {
            if (coinMgrParent != null)
            {
                curCoinMgr.transform.SetParent(coinMgrParent);
                curCoinMgr.parent = coinMgrParent;
            }
            else
            {
                // With no former parent to return to, the moved CoinManager is destroyed instead.
                Destroy(curCoinMgr.gameObject);
                curCoinMgr = null;
            }
        }
    }

    private void SetCheat()
    {
        if (MiniGamesMgr.Instance.IsCheat)
        {
            cheatTxt.gameObject.SetActive(true);
        }else
        {
            cheatTxt.gameObject.SetActive(false);
        }
    }

    IEnumerator PlayStartEffect()
    {
        startParticle.gameObject.SetActive(true);
        AudioUtils.PlaySound(Audios.start_level.ToString());
        yield return new WaitForSeconds(2);
        startParticle.gameObject.SetActive(false);
    }

    private void InitParticle()
    {
        winParticle.SetActive(false);
        loseParticle.SetActive(false);
    }

    private void InitGameData() {
        curGame = MiniGamesMgr.Instance.CurMiniGameData;
        int diffLevel = curGame.gameLevel;

        InitTeaching();
        // The grid size must be set before initGridIDList, which sizes the cell id list from
        // RowCount*ColCount.
        InitGridPos(diffLevel);
        initGridIDList();
        SetTeachBgAndTextAlign();
        SetCloseBtn();
    }

    void SetTeachBgAndTextAlign()
    {
        if (IsNowTeaching())
        {
            displayImg.enabled = true;
            displayInfo.alignment = TextAnchor.MiddleLeft;
        }
        else
        {
            displayInfo.alignment = TextAnchor.LowerCenter;
            displayImg.enabled = false;
        }
    }

    private void SetTitle()
    {
        string titleKey = string.Format("minigame_game_title_{0}", gameID);
        gameTitle.text = DictLocalizationMgr.GetText(titleKey);
    }

    private void InitGridPos(int level)
    {
        Debugger.LogD("curDiffLevel: " + level);
        
        RowCount = Mathf.Min(maxRowCount, minRowCount);
        ColCount = Mathf.Min(maxColCount, minColCount + level);
        // The first cell is offset so the grid is centred on the origin: with 4 columns and 5 rows
        // it sits at (-1.5*228, -2*119) = (-342, -238).
        zeroLocalPos = new Vector3(-(ColCount * 0.5f - 0.5f) * IntervalX, -(RowCount * 0.5f - 0.5f) * IntervalY);
    }

    private void initGridIDList() {
        // The list is filled only while empty, so calling this again adds no duplicate ids.
        if (gridIDList.Count <= 0)
        {
            for (int i = 0; i < ColCount * RowCount; i++)
            {
                gridIDList.Add(i);
            }
        }
    }

    void updateByTranmitVO() {
        if (TranmitData.hashTable["id"] != null)
        {
            // The entrance dialog stores this value as an int, so the unboxing cast matches.
            gameID = (int)TranmitData.hashTable["id"];
            Debugger.LogD("cur gameId: " + gameID);
            SetTitle();
        }
    }

    private void nextRound(bool firstEnter = false)
    {
        // The count goes up before the pick, so round n shows n words: the n-1 earlier words plus
        // the new one.
        currentCount++;
        UpdateTeachStatus();
        //此词对应gridIDList中的词个数
        int gridCount = ColCount * RowCount;
        List<string> wordList = DictMiniGameMgr.getWordSetByType(GetWordLevel(currentCount, gridCount));
        do
        {
            // Picks are retried until they hit a word not yet used in this game.
            int index = UnityEngine.Random.Range(0, wordList.Count);
            newWord = wordList[index];
        } while (usedWordList.Contains(newWord));
        usedWordList.Add(newWord);

        cheatTxt.text = newWord;
        StartCoroutine(ResetWordItems());
    }

    private MiniGameWordSetType GetWordLevel(int roundCount, int totalCount) {
        // With 20 cells the band width is 6.67: rounds 1 to 6 give index 0 (simple), rounds 7 to
        // 13 give 1 (normal, since 13/6.67 = 1.95), and round 14 onward gives hard.
        float averageCount = totalCount / 3.0f;
        int levelIndex = Mathf.FloorToInt(roundCount / averageCount);
        if (levelIndex < 1)
        {
            return MiniGameWordSetType.simple;
        }else if (levelIndex < 2)
        {
            return MiniGameWordSetType.normal;
        }else
        {
            return MiniGameWordSetType.hard;
        }
    }

    private void SetCloseBtn()
    {
        if (IsNowTeaching() && !IsWin())
        {
            closeBtn.gameObject.SetActive(false);
        }else
        {
            closeBtn.gameObject.SetActive(true);
        }
    }

    IEnumerator ResetWordItems()
    {
        // Input stays blocked for the 1.5 seconds it takes to remove the old items, show the
        // prompt and create the new ones, and is released before the enter animations start.
        AddFocusBlock();
        yield return new WaitForSeconds(0.5f);
        clearAllWordItem();
        SetDisplayInfo(DisplayType.Next);
        yield return new WaitForSeconds(1.0f);
        GenerateWordItem(currentCount);
        RemoveFocusBlock();
        StartCurWordItemAnim();
    }

    private void SetDisplayInfo(DisplayType type, bool useAnim = true)
    {
        string content = null;
        switch (type)
        {
            case DisplayType.Next:
                if (IsNowTeaching())
                {
                    string stepKey = string.Format("minigame_step_{0}", nowTeachStep);
                    content = string.Format(DictLocalizationMgr.GetText(stepKey), newWord);
                }
                else
                {
                    content = string.Format(DictLocalizationMgr.GetText("minigame_newword"), newWord);
                }
                break;
            case DisplayType.Right:
                content = string.Format(DictLocalizationMgr.GetText("minigame_right"), newWord);
                break;
            case DisplayType.Wrong:
                if (IsNowTeaching())
                {
                    content = string.Format(DictLocalizationMgr.GetText("minigame_step_wrong"), newWord);
                }
                else
                {
                    content = string.Format(DictLocalizationMgr.GetText("minigame_wrong"), newWord);
                }
                break;
            case DisplayType.StartTip:
                content = string.Format(DictLocalizationMgr.GetText("minigame_step_wrong"), newWord);
                break;
            case DisplayType.Win:
                content = string.Empty;
                break;
            case DisplayType.Lose:
                content = string.Empty;
                break;
            default:
                break;
        }
        // If the text is already showing, nothing changes, so the same message does not fade out
        // and in again.
        if (displayInfo.text.Equals(content))
        {
            return;
        }
        if (useAnim)
        {
            // A running fade is killed first so that an older message cannot overwrite a newer one
            // when its fade completes.
            if (tween != null)
            {
                tween.Kill();
                tween = null;
            }
            tween = infoCg.DOFade(0, 0.6f).OnComplete(() =>
            {
                displayInfo.text = content;
                var maxStep = DictMiniGameMgr.GetMiniGameByID((MiniGameID)gameID).maxTeachStep;
                // Once the tutorial steps are passed or the game is won, the layout switches to
                // the normal centred style while the text is hidden.
                if (nowTeachStep > maxStep || IsWin())
                {
                    SetTeachBgAndTextAlign();
                }
                tween = infoCg.DOFade(1, 0.5f);
            });
        }
        else
        {
            displayInfo.text = content;
        }
    }
    private void clearAllWordItem()
    {
        foreach (MiniGameWordItem wordItem in wordItemList)
        {
            wordItem.StartExitAnim(true);
        }
        wordItemList.Clear();
    }

    private void GenerateWordItem(int count) {
        // The first count words of usedWordList, that is every word picked so far, are each placed
        // on one of the randomly picked cell ids.
        List<int> pickedGridIDs = Utility.getRandomList(this.gridIDList, count);
        for (int i = 0; i < count; i++)
        {
            int gridID = pickedGridIDs[i];

            GameObject go = Instantiate(miniGameWordItemPrefab);
            go.transform.SetParent(contentLayer, false);
            go.transform.localPosition = getPosByGridID(gridID);

            MiniGameWordItem wordItem = go.GetComponent<MiniGameWordItem>();
            wordItem.InitData(usedWordList[i], this);
            wordItem.callOnClick = OnWordItemClick;
            wordItemList.Add(wordItem);

            if (usedWordList[i] == newWord)
            {
                rightWordItem = wordItem;
            }
        }
    }

    private void StartCurWordItemAnim(Action callback = null)
    {
        if (wordItemList == null || wordItemList.Count == 0)
            return;
            for (int i = 0, max = wordItemList.Count; i < max; i++)
            {
                if (wordItemList[i] != null)
                {
                    wordItemList[i].SetNormal();
                    wordItemList[i].StartEnterAnim();
                }
            }
        
        // A delegate to a static method has a null Target, so only instance callbacks are run.
        if(callback !=null && callback.Target !=null)
            callback();
    }

    public void OnWordItemClick(MiniGameWordItem wordItem) {
        if (wordItem.Word.Equals(newWord))
        {
            // 找到正确的新词
            StartCoroutine(OnWordRight(wordItem));
        }else
        {
            StartCoroutine(OnWordWrong(wordItem));
        }
    }

    private void ClearWordItemInteract() {
        if (wordItemList == null || wordItemList.Count == 0)
            return;
        for (int i = 0, max = wordItemList.Count; i < max; i++)
        {
            if (wordItemList[i] != null)
            {
                wordItemList[i].callOnClick = null;
            }
        }
    }

    void SetGameOverQuitBtn() {
        displayInfoGo.SetActive(false);
        quitBtn.gameObject.SetActive(true);
    }

    IEnumerator OnWordWrong(MiniGameWordItem wordItem)
    {
        AudioUtils.PlaySound(Audios.minigame_wrong.ToString());
        // A wrong click is fatal only outside the tutorial; during the tutorial the items replay
        // their animations and a hint replaces the prompt.
        _isDead = IsNowTeaching() ? false : true;
        wordItem.SetWrong();

        if (IsNowTeaching())
        {
            StartCurWordItemAnim();
            SetDisplayInfo(DisplayType.StartTip);
        }

        yield return new WaitForSeconds(0.5f);
        // Losing sequence: block input and clear the message, detach the click handlers, reveal
        // the right item after 0.5 s, then report the loss after another 1.5 s and show the quit
        // button.
        if (IsDead() && !IsNowTeaching())
        {
            AddFocusBlock();
            SetDisplayInfo(DisplayType.Lose);
            ClearWordItemInteract();//防止继续操作
            
            
            yield return new WaitForSeconds(0.5f);
            if (rightWordItem != null)
            {
                rightWordItem.SetRight(true);
            }

            yield return new WaitForSeconds(1.5f);
            MiniGamesMgr.Instance.GameOver(false);
            
            SetGameOverQuitBtn();
            loseParticle.SetActive(true);
            RemoveFocusBlock();
        }
        
        yield return new WaitForSeconds(1);
        // Runs on both paths, so after a loss the close button is shown even if the tutorial had
        // hidden it.
        SetCloseBtn();
    }

    IEnumerator OnWordRight(MiniGameWordItem wordItem)
    {
        UpdateScores();
        // Each correct word pays the game's eachWordReward in coins at once, and the fly animation
        // is only visual.
        int reward = DictMiniGameMgr.GetMiniGameByID((MiniGameID)gameID).eachWordReward;
        ItemDataMgr.Instance.AddItem(ItemType.coin, reward, ItemSourceType.FromMiniGame, (MiniGameID)gameID);
        ParticlesMngr.instance.PlayFlyCoinAnim(wordItem.transform, CoinManager.Current.coinIcon.transform, reward, CurveManager.instance.coinFly, null, intervalTime: 0.2f);//预制在GameCanvas下的CoinManager
        
        SetCloseBtn();
        // IsWin is already true during the final round, so the correct click in that round ends
        // the game as a win.
        if (IsWin())
        {
            AddFocusBlock();
            SetDisplayInfo(DisplayType.Win);
            wordItem.SetRight(false);
            ClearWordItemInteract();//防止继续操作
            
            MiniGamesMgr.Instance.GameOver(true);
            AudioUtils.PlaySound(Audios.minigame_success.ToString());
            SetGameOverQuitBtn();
            winParticle.SetActive(true);
        }else
        {
            AudioUtils.PlaySound(Audios.minigame_right.ToString());
            wordItem.SetRight(false);
        }
        // After one second the next round begins, unless the game was won.
        yield return new WaitForSeconds(1f);

        if (IsWin())
        {
       
        }else
        {
            nextRound();
        }
    }

    private void UpdateTeachStatus()
    {
        if (IsNowTeaching())
        {
            // The step is advanced only while the tutorial is running and is reported each time.
            nowTeachStep++;
            GTADataMgr.Instance.OnMinigameTeachStep(nowTeachStep);
        }

        int maxCount = DictMiniGameMgr.GetMiniGameByID((MiniGameID)gameID).maxTeachStep;
        // When the step passes the game's maxTeachStep, the manager is told the whole tutorial is
        // finished.
        if (nowTeachStep > maxCount || IsWin())
        {
            MiniGamesMgr.Instance.FinishAllTeachStep();
        }
    }

    private void UpdateScores() {
        MiniGamesMgr.Instance.AddScore(1);
        string tip = DictLocalizationMgr.GetText("minigame_game_score");
        // The score shown is the round number, not the manager's accumulated score.
        gameScore.text = string.Format(tip, currentCount);
    }

    private void MiniGameQuitCallBack(Hashtable resultTable)
    {
        int result = (int)resultTable["result"];
        switch (result)
        {
            // Only a confirmation from the quit dialog logs the quit and closes the game; cancel
            // leaves the game running.
            case TransmitKeyValue.VALUE_SUCCESS:
                if (curGame != null) {
                    GTADataMgr.Instance.OnMinigameQuit((MiniGameID)gameID, curGame.gameTimes, MiniGamesMgr.Instance.GetScore());
                }
                RunAnimationOnExit();
                break;
            default:
                break;
        }
    }

    #region 点击事件
    public void On_BtnClose_Click(GameObject go)
    {
        // While the game is still in progress, closing asks for confirmation through
        // MinigameQuitDialog; after a win or a loss it exits at once.
        if (!IsWin() && !IsDead())
        {
            GameViewMgr.Instance.PopupDialogByDef("MinigameQuitDialog", null, MiniGameQuitCallBack);
        }
        else
        {
            RunAnimationOnExit();
        }
    }

    #endregion
    #region 工具
    /// <summary>
    /// 根据格子编号获取在布局中的位置
    /// </summary>
    /// <param name="gridID"></param>
    /// <returns></returns>
    private Vector3 getPosByGridID(int gridID)
    {
        // Ids run row by row: with 4 columns, id 6 is row 1, column 2, at (-342+456, -238+119) =
        // (114, -119).
        int rowIndex = gridID / ColCount;
        int colIndex = gridID % ColCount;
        return zeroLocalPos + new Vector3(colIndex * IntervalX, rowIndex * IntervalY);
    }
    #endregion

    #region 生命周期
    /// <summary>
    /// 需要等进入动画完毕后，才表示进入完成
    /// </summary>
    public override void RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();
    }

    public override void RunAnimationOnExit()
    {
        base.RunAnimationOnExit();

        DialogAnim dialogAnim = GetComponent<DialogAnim>();
        dialogAnim.Exit();
    }

    public override void OnEnterAnimationOver()
    {
        base.OnEnterAnimationOver();
        updateByTranmitVO();
    }

    public override void OnExitAnimationOver()
    {
        base.OnExitAnimationOver();
        // The CoinManager is handed back before this view is removed.
        ReleaseCoinManager();
        GameViewMgr.Instance.RemoveDialog(this);
    }

    public override void AddFocusBlock()
    {
        base.AddFocusBlock();
        canvasGroup.interactable = false;
    }

    public override bool RemoveFocusBlock()
    {
        // Interaction returns only when the base class reports the block is lifted.
        if (base.RemoveFocusBlock())
        {
            canvasGroup.interactable = true;
        }
        return IsFocused;
    }
    #endregion

    #region 教学逻辑
    private int nowTeachStep = 0;
    private const int totalTeachStep = 4;
    private bool IsNowTeaching()
    {
        return !MiniGamesMgr.Instance.CheckTeachFinished();
    }

    private bool _isWin = false;
    private bool IsWin()
    {
        // The win condition is that as many words have been picked as there are grid cells, which
        // is 20 for a 5 by 4 grid.
        return usedWordList.Count >= gridIDList.Count;
    }

    private bool _isDead = false;
    private bool IsDead()
    {
        return _isDead;
    }

    internal bool IsGameOver() {
        return IsWin() || IsDead();
    }

    private void InitTeaching() {
        nowTeachStep = 0;
    }
    #endregion

    private DG.Tweening.Tween tween;
}
