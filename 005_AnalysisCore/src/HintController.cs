/*
 * Picks the word the player should find next from the level's hints and reveals its letter buttons
 * on request, paying with a hint item or coins when asked to. Level load, shuffle and correct
 * answers arrive as notifications and reset the chosen word and its cell ids. A reveal runs as a
 * coroutine that records each highlighted button so it can be cancelled later. After a reveal, if
 * no new button press arrives, Update clears and replays the highlight every second, and a wrong
 * answer replays it at once.
 */
using DG.Tweening;
using SelbeRix.Utils;
using SelbeRix.Word;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HintController : MonoBehaviour,IMessageObserver
{
    public GameController gameController;
    public CanvasGroup hintCanvasGroup;
    public GameObject hintButton;
    public GameObject hintMoreButton;
    public Text hintCountText;
    public ButtonWithCountAndCostItem btnWithCountAndCost;

    /// <summary>
    /// Number of letters of _curWord revealed so far in one-letter mode; in whole-word mode it is
    /// the loop cursor and ends equal to the word length.
    /// </summary>
    int _nextHintedIndex = 0;
    bool _usedHintThisStep = false;
    /// <summary>
    /// Set when a reveal coroutine finishes and cleared by any new button press; together with a
    /// used hint it arms the timed replay in Update.
    /// </summary>
    private bool needShowAgainLater = false;
    private string _curWord = string.Empty;
    /// <summary>
    /// Equals _curWord when the word came from the super hint list, and is empty when it came from
    /// the normal list or no hint was found.
    /// </summary>
    private string _superWord = string.Empty;
    private List<int> _hintWordPath = new List<int>();
    private List<CharButton> _hintedCharButtonList = new List<CharButton>();
    
    const float ShowHintLetterCellInterval = 0.5f;
    const float ShowHintAgainStayDuration = 1f;
    /// <summary>
    /// Seconds counted toward the next replay; set back to 0 whenever replay is not armed.
    /// </summary>
    float _showHintReadyTime = 0;
    Coroutine coroutineForHint;

    public bool UsedHintThisStep
    {
        get { return _usedHintThisStep; }
    }

    public List<int> HintWordPath
    {
        get { return _hintWordPath; }
    }

    void Start()
    {
        MessageEventMgr.Instance.RegisterObserver(this);
    }

    private void OnDestroy()
    {
        MessageEventMgr.Instance.RemoveObserver(this);
    }
    void Update()
    {
        // Example: with a hint shown and no press, after about 1 s of frames the highlights are
        // cancelled and redrawn, then the count starts again from 0.
        if (_usedHintThisStep && needShowAgainLater)
        {
            _showHintReadyTime += Time.deltaTime;
            if (_showHintReadyTime >= ShowHintAgainStayDuration)
            {
                _showHintReadyTime = 0;
                CancelAllHintedButton();
                TryToReShowHint();
            }
        }
        else {
            _showHintReadyTime = 0;
        }
    }


    /// <summary>
    /// The reveal count is reset before the next word is fetched, so the new word starts with no
    /// letters shown.
    /// </summary>
    public void OnRightAnswer()
    {
        _nextHintedIndex = 0;
        CancelAllHintedButton();
        GetNextWordPath();
        GenerateRewardWhenDailyPuzzle();
    }

    /// <summary>
    /// Does the same reset as a correct answer; a finished shuffle reuses it.
    /// </summary>
    public void OnReloadInit()
    {
        _nextHintedIndex = 0;
        CancelAllHintedButton();
        GetNextWordPath();
        GenerateRewardWhenDailyPuzzle();

    }
    public void OnShuffleOver() {
        OnReloadInit();
    }

    private void GenerateRewardWhenDailyPuzzle() {

        if (GameApp.Mode == GameMode.Daily)
        {
            int starCoinCellId = -1;

            // Random.Range with ints excludes its upper bound, so the index runs from 1 to Count-1
            // and the first cell never gets the reward; a one-letter word gets none.
            if (_hintWordPath.Count > 1)
            {
                int index = Random.Range(1, _hintWordPath.Count);
                starCoinCellId = _hintWordPath[index];
            }

            // Only ids above 0 pass, so a cell with id 0 is never given the reward.
            if (starCoinCellId > 0 )
            {
                Singleton<DailyPuzzleMgr>.Instance.GenerateLevelRewardIfNecessary(starCoinCellId);
                MessageEventMgr.Instance.SendNotification("msg_on_puzzle_star_coin_appear", null, string.Empty);
            }
        }

        // In normal mode the word becomes the next answer tip, empty when no hint word was found.
        if (GameMode.Normal == GameApp.Mode)
        {
            GameNotificationMgr.Instance.NextAnswerTip = _curWord;
        }
    }


    /// <summary>
    /// The running reveal is stopped first so it cannot add buttons after the list is cleared; a
    /// button in its elimination tween is cancelled with false, any other with true.
    /// </summary>
    void CancelAllHintedButton()
    {
        if (coroutineForHint != null)
        {
            StopCoroutine(coroutineForHint);
            coroutineForHint = null;
        }
        foreach (var elem in _hintedCharButtonList)
        {
            if (elem.state == CharButton.State.EliminateTween)
                elem.OnCancelHinted(false);
            else
                elem.OnCancelHinted(true);
        }
        _hintedCharButtonList.Clear();
    }

    /// <summary>
    /// The old word and path are cleared before the win check, so after a win both stay empty and
    /// UseHint returns at once. Super hints take priority over normal hints, and only the first
    /// entry of the chosen list is used.
    /// </summary>
    void GetNextWordPath()
    {
        _usedHintThisStep = false;

        _curWord = string.Empty;
        bool useNormalHint = false;
        _hintWordPath.Clear();

        if (gameController.IsWin())
        {
            return;
        }

        // get super hint
        List<ContentInfo[]> hintList = Singleton<LevelDataMgr>.Instance.CurLevelInfo.SuperHint();

        if (hintList.Count <= 0)
        {
            Debugger.LogD("no super hint, try to use normal hint");
            // try to get original hint
            hintList = Singleton<LevelDataMgr>.Instance.CurLevelInfo.Hint();
            useNormalHint = true;
        }
        else
        {
            Debugger.LogD("use super hint");
        }

        // Reached when both lists are empty; _curWord then stays empty, which CheckGameStuckNow
        // reports.
        if (hintList.Count <= 0)
        {
            Debugger.LogD("game get stuck");
        }
        else
        {
            ContentInfo[] firstWordHint = hintList[0];
            if (firstWordHint.Length > 0)
            {
                foreach (var item in firstWordHint)
                {
                    // Letters and ids are added in the same order, so _hintWordPath[i] is the cell
                    // of _curWord[i].
                    _curWord += Singleton<LevelDataMgr>.Instance.GetCharValueByCoordinate(new Vec2(item.X, item.Y));
                    _hintWordPath.Add(item.id);
                }
            }
            else
            {
                Debug.LogError("first hint lenght is 0");
            }
        }

        if (useNormalHint)
        {
            _superWord = string.Empty;
        }
        else
        {
            _superWord = _curWord;
        }
    }

    /// <summary>
    /// True when no hint word was found in either list.
    /// </summary>
    public bool CheckGameStuckNow()
    {
        return _curWord.Length <= 0;
    }

    /// <summary>
    /// True when the super hint list gave nothing, even if a normal hint word exists.
    /// </summary>
    public bool CheckGameStuckIndeed()
    {
        return _superWord.Length <= 0;
    }

    /// <summary>
    /// Moving the button to the end of its parent's children draws it above its siblings; -1 is
    /// passed as the colour index outside whole-word mode.
    /// </summary>
    void ExcuteHintEffect(CharButton target, int colorIndex = -1)
    {
        target.transform.SetAsLastSibling();
        target.OnHinted(colorIndex);
    }

    /// <summary>
    /// A free call skips payment. A paid call uses one hint item if there is one, otherwise spends
    /// the discounted coin price when affordable; if neither works it opens the shop and reveals
    /// nothing.
    /// </summary>
    public void UseHint(bool withCost)
    {
        // No hints while the tutorial is running.
        if (gameController.teachController.IsTeaching)
        {
            return;
        }

        //判断是否有提示
        //判断提示是否为空
        
        if (_hintWordPath.Count <= 0 || string.IsNullOrEmpty(_curWord) || _nextHintedIndex >= _curWord.Length || (GameConst.HintWholeWord && _usedHintThisStep))
        {
            // Nothing to reveal: there is no word, or every letter is already shown (in whole-word
            // mode, once a hint ran this step, while the word is still being shown too).
            return;
        }

        if (!withCost)
        {
            _usedHintThisStep = true;
            AudioUtils.PlaySound(Audios.hint.ToString());
            coroutineForHint = StartCoroutine(_hint());
            return;
        }

        if (withCost)
        {
            //有足够的HINT道具，则直接使用
            if (Singleton<ItemDataMgr>.Instance.Hint>=1)
            {
                Singleton<ItemDataMgr>.Instance.UseItem(ItemType.hint, 1);
               
                Singleton<GTADataMgr>.Instance.OnUseItem(ItemType.hint, 1, ItemSourceType.FromInitRecord, false);
                _usedHintThisStep = true;
                AudioUtils.PlaySound(Audios.hint.ToString());
                coroutineForHint = StartCoroutine(_hint());
            }
            //否则弹出商店购买
            else
            {
                // Example: with a price of 100 and 80 coins, the shop dialog opens and no hint
                // state changes.
                int costCoin = Singleton<ItemDataMgr>.Instance.HintCostAfterDiscount();
                if (Singleton<ItemDataMgr>.Instance.Coin >= costCoin)
                {
                    Singleton<ItemDataMgr>.Instance.UseItem(ItemType.coin, costCoin);
                    Singleton<GTADataMgr>.Instance.OnUseItem(ItemType.hint, 1, ItemSourceType.FromSpendingCoin, false);
                    _usedHintThisStep = true;
                    AudioUtils.PlaySound(Audios.hint.ToString());
                    coroutineForHint = StartCoroutine(_hint());
                    return;
                }

                GameViewMgr.Instance.PopupDialogByDef("ShopDialog");
               
            }

        }

    }

    /// <summary>
    /// Replays only after a hint was used this step; a running reveal is stopped first so two
    /// reveals do not draw over each other.
    /// </summary>
    public void TryToReShowHint()
    {
        if (_usedHintThisStep)
        {
            if (coroutineForHint != null) {
                StopCoroutine(coroutineForHint);
                coroutineForHint = null;
            }

            this.coroutineForHint = StartCoroutine(_hint(true));
            
        }
    }

    IEnumerator _hint(bool replay = false)
    {
        string strPressed = string.Empty;
        Hashtable table = new Hashtable();
        // Whole-word mode reveals every letter 0.5 s apart in the first button's colour and
        // broadcasts the growing word as if pressed. The other mode reveals one letter per use, and
        // a replay shows again the letters revealed so far.
        if (GameConst.HintWholeWord)
        {
            int colorIndex = gameController.GetCharButtonByID(_hintWordPath[0]).ColorIndex;
            CharButton lastCharButton = null;
            // Starting from 0 makes a replay draw the whole word again.
            _nextHintedIndex = 0;
            while (_nextHintedIndex < _curWord.Length)
            {
                CharButton target = gameController.GetCharButtonByID(_hintWordPath[_nextHintedIndex]);
                ExcuteHintEffect(target, colorIndex);
                if (_nextHintedIndex > 0)
                {
                    // Every letter after the first is drawn connected to the previous one.
                    target.ShowConnectFrom(lastCharButton);
                }
                _hintedCharButtonList.Add(target);
                lastCharButton = target;
                strPressed += target.character;
                table["pressed_word"] = strPressed;
                MessageEventMgr.Instance.SendNotification("msg_pressed_new_button", table, string.Empty);
                yield return new WaitForSeconds(ShowHintLetterCellInterval);
                _nextHintedIndex++;
            }  
        }
        else
        {
            // Without replay, i starts at the old count and the count grows by one, so only the
            // next letter is drawn: with 2 shown, i is 2 and the count becomes 3. With replay, i
            // runs from 0 to count-1 and redraws every revealed letter.
            for (int i = replay ? 0 : _nextHintedIndex++; i < _nextHintedIndex; i++)
            {
                CharButton target = gameController.GetCharButtonByID(_hintWordPath[i]);
                ExcuteHintEffect(target, -1);
                _hintedCharButtonList.Add(target);
            }
        }

        // Arms the timed replay; in whole-word mode each broadcast press above cleared this flag,
        // so it is only armed after the last letter.
        needShowAgainLater = true;

        yield return true;
    }

    public void HintButtonSet()
    {
    }

    /// <summary>
    /// True once every letter is revealed, and also when the word is empty.
    /// </summary>
    bool IsCurWordHintOver()
    {
        return _nextHintedIndex >= _curWord.Length;
    }

    public IList<string> ListNotificationInterests()
    {
        IList<string> noticationList = new List<string>();
        noticationList.Add("msg_level_on_load");
        noticationList.Add("msg_shuffle_over");
        noticationList.Add("msg_on_answer_correct");
        noticationList.Add("msg_on_answer_incorrect");
        noticationList.Add("msg_onFirstLetterPress");
        noticationList.Add("msg_pressed_new_button");
        return noticationList;
    }

    public void handleNotification(MessageEvent notification)
    {
        switch (notification.Name)
        {
            case "msg_level_on_load":
                OnReloadInit();
                break;
            case "msg_shuffle_over":
                OnShuffleOver();
                break;
            case "msg_on_answer_correct":
                OnRightAnswer();
                break;
            case "msg_on_answer_incorrect":
                {
                    // A wrong answer replays the hint at once, unless the result is an empty
                    // string.
                    AnswerResult resultType = (AnswerResult)(notification.Body);
                    if (resultType != AnswerResult.EmptyString)
                    {
                        TryToReShowHint();
                    }
                    break;
                }
            case "msg_onFirstLetterPress":
                // Starting a new selection removes the hint highlights.
                CancelAllHintedButton();
                break;
            case "msg_pressed_new_button":
                {
                    // Any press stops the timed replay until the next reveal finishes.
                    needShowAgainLater = false;
                    break;
                }
            default:
                break;
        }
    }
}
