/*
 * Debug overlay for the word game that shows cheat buttons according to LevelDataMgr cheat flags
 * and the debug build setting, and runs test helpers from them. Start registers it as a message
 * observer and hooks up its buttons, and OnDestroy removes the observer. Level-load and
 * correct-answer messages reset keyword state and run the hint coroutine, and
 * "msg_cheat_command_over" refreshes button visibility. The Test methods call other managers or
 * send game messages to exercise features by hand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Utils;
using SelbeRix.Word;

public class GameWordTipDebugInfo : MonoBehaviour, IMessageObserver
    {
    /// <summary>
    /// Panel that _updateHintWords shows in debug builds and _hideContent hides.
    /// </summary>
    public CanvasGroup m_cgContent;
    public Text m_textTips;

    /// <summary>
    /// Parent for the grid-label copies made by TestShowCurrenLevelInfo; tempCharButton is the
    /// template that gets cloned.
    /// </summary>
    public Transform tempCharLayer;
    public TempCharButton tempCharButton;

    public Button btnTestFunc;
    public Button btnHint;
    public Button btnPass;
    public Button btnStuck;
    public Button btnGrid;

    //引用
    public GameController gameController;


    //private field
    bool _isLosedFocus = false;
    /// <summary>
    /// Keywords that _getHintWordsWithColor colors; cleared on each level load.
    /// </summary>
    List<string> keyWordList = new List<string>();
    /// <summary>
    /// OnDestroy removes the observer registered here.
    /// </summary>
    void Start()
    {
        //注册消息
        MessageEventMgr.Instance.RegisterObserver(this);

        ButtonMsgMark.RegisterButtonEvent4View(this);

        updateButtonState();

        _initData();

    }

    void OnDestroy()
    {
        //取消注册
        MessageEventMgr.Instance.RemoveObserver(this);
    }

    void _initData()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Each cheat button is shown only while its flag is on. The grid button is also shown in any
    /// debug build, and the test button only in debug builds. This runs at Start and again when a
    /// cheat command finishes, so newly toggled flags take effect.
    /// </summary>
    void updateButtonState()
    {
        if (Singleton<LevelDataMgr>.Instance.CheatIsQuickPass)
        {
            btnPass.gameObject.SetActive(true);
        }
        else
        {
            btnPass.gameObject.SetActive(false);
        }

        if (Singleton<LevelDataMgr>.Instance.CheatIsQuickHint)
        {
            btnHint.gameObject.SetActive(true);
        }
        else
        {
            btnHint.gameObject.SetActive(false);
        }

        if (Singleton<LevelDataMgr>.Instance.CheatIsQuickStuck)
        {
            btnStuck.gameObject.SetActive(true);
        }
        else
        {
            btnStuck.gameObject.SetActive(false);
        }

        if (Singleton<LevelDataMgr>.Instance.CheatIsCheckGrid || BuildSettings.IsDebug)
        {
            btnGrid.gameObject.SetActive(true);
        }
        else
        {
            btnGrid.gameObject.SetActive(false);
        }
        if (BuildSettings.IsDebug)
        {
            btnTestFunc.gameObject.SetActive(true);
        }
        else
        {
            btnTestFunc.gameObject.SetActive(false);
        }

    }

    void _hideContent()
    {
        m_cgContent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Debug builds show the panel and wait GameConst.TimeDuration_Tiny. Other builds yield once
    /// and end, so leaving a level is not held up.
    /// </summary>
    IEnumerator _updateHintWords()
    {
        if (BuildSettings.IsDebug)
        {
            m_cgContent.gameObject.SetActive(true);
            yield return new WaitForSeconds(GameConst.TimeDuration_Tiny);
        }
        else
        {
            //demo模式下 出关不要卡顿是重点
            yield return true;
        }



    }

    void _initKeyWords()
    {
        m_textTips.text = string.Empty;
        keyWordList.Clear();
    }

    /// <summary>
    /// Each keyword is green if it matches one of usedKeys (converted to strings by WordHelp) and
    /// red otherwise. Example: keywords CAT and DOG with only CAT used give "&lt;color=green&gt;CAT
    /// &lt;/color&gt;&lt;color=red&gt;DOG &lt;/color&gt;". A null usedKeys makes every keyword red.
    /// </summary>
    string _getHintWordsWithColor(List<int[]> usedKeys)
    {
        List<string> tempSolutionKeyList = new List<string>();
        if (usedKeys != null)
        {
            foreach (var item in usedKeys)
            {
                tempSolutionKeyList.Add(WordHelp.GetStringByContentArray(item));
            }
        }

        string textWithColor = string.Empty;

        foreach (var item in keyWordList)
        {
            if (tempSolutionKeyList.Contains(item))
            {
                textWithColor += "<color=green>" + item + " </color>";
            }
            else
            {
                textWithColor += "<color=red>" + item + " </color>";
            }
        }
        return textWithColor;
    }

    #region IMessageObserver Methods
    /// <summary>
    /// The three message names that handleNotification switches on.
    /// </summary>
    public IList<string> ListNotificationInterests()
    {
        IList<string> ret = new List<string>();

        ret.Add("msg_level_on_load");
        ret.Add("msg_on_answer_correct");
        ret.Add("msg_cheat_command_over");

        return ret;
    }

    public void handleNotification(MessageEvent notification)
    {
        switch (notification.Name)
        {
            case "msg_level_on_load":
                // Keywords are cleared before the coroutine starts, so a new level begins with an
                // empty list.
                _initKeyWords();
                StartCoroutine(_updateHintWords());
                break;
            case "msg_on_answer_correct":
                StartCoroutine(_updateHintWords());
                break;
            case "msg_cheat_command_over":
                updateButtonState();
                break;
            default:
                break;
        }
    }
    #endregion

    /// <summary>
    /// Wins the level at once: every cell id of the current map is removed as a right answer, then
    /// OnWin runs as a coroutine.
    /// </summary>
    private void On_btnQuickPass_Click(GameObject p_go)
    {
        List<int> allCellIds = new List<int>();
        foreach (var item in Singleton<LevelDataMgr>.Instance.CurLevelInfo.Maps)
        {
            allCellIds.Add(item.id);
        }
        gameController.RemoveCharButtonByIdList(allCellIds, GameController.RemoveCharButtonType.RightAnswer);

        StartCoroutine(gameController.OnWin());
    }

    private void On_btnQuickHint_Click(GameObject p_go)
    {

        // Each click calls UseHint(false) ten times.
        for (int i = 0; i < 10; i++)
        {
            gameController.hintController.UseHint(false);
        }
    }

    private void On_btnQuickStuck_Click(GameObject p_go)
    {
        TestTriggerNoSolution();
    }

    private void On_btnCheckGrid_Click(GameObject p_go)
    {
        TestShowCurrenLevelInfo();
    }

    /// <summary>
    /// Logs the click, then runs TestAddPuzzleStar.
    /// </summary>
    private void On_btnTestFunc_Click(GameObject p_go)
    {
        Debug.Log("On_btn_TestFunc_Click...");
        TestAddPuzzleStar();
    }


    void TestSaveCurrentLevelData()
    {
    }

    void TestSaveItemData()
    {
    }

    void TestSaveEventData()
    {
        Singleton<EventDataMgr>.Instance.IsSfxOn = true;
    }

    void TestAudio()
    {
        AudioUtils.PlaySound("add_move");
    }

    /// <summary>
    /// The Substring start comes from Range(0, 9), an int from 0 to 8, so the word is a suffix of
    /// "ABCDEFGHIJK" between 11 and 3 letters long: start 8 gives "IJK". The word is added as an
    /// extra word and then sent as "pressed_word" with a correct-answer message, which also starts
    /// _updateHintWords here.
    /// </summary>
    void TestAnswerArea()
    {
        System.Collections.Hashtable data = new System.Collections.Hashtable();
        string text = "ABCDEFGHIJK".Substring(UnityEngine.Random.Range(0, 9));
        data["pressed_word"] = text;

        Singleton<ExtraWordMgr>.Instance.AddNewExtraWord(text);
        MessageEventMgr.Instance.SendNotification("msg_on_answer_correct", data);
    }

    /// <summary>
    /// Adds ten random suffixes of the same string as extra words.
    /// </summary>
    void TestExtraWord()
    {
        for (int i = 0; i < 10; i++)
        {
            System.Collections.Hashtable data = new System.Collections.Hashtable();
            string text = "ABCDEFGHIJK".Substring(UnityEngine.Random.Range(0, 9));
            data["pressed_word"] = text;

            Singleton<ExtraWordMgr>.Instance.AddNewExtraWord(text);
        }
    }

    void TestDictData()
    {
        var clueCost = DictGameConstMgr.GetValueByKey<float>("clueCost");
        UnityEngine.Debug.Log("clueCost: " + clueCost);

        var dailyReward = DictGameConstMgr.GetValueByKey<string>("dailyReward");
        UnityEngine.Debug.Log("dailyReward: " + dailyReward);

        var clueNumFromTutorial = DictGameConstMgr.GetValueByKey<int>("clueNumFromTutorial");
        UnityEngine.Debug.Log("clueNumFromTutorial: " + clueNumFromTutorial);

        var totalLevelCount = DictLevelMgr.GetLevelTotalCount();
        UnityEngine.Debug.Log("totalLevelCount: " + totalLevelCount);

        var levelList = DictLevelMgr.GetDictLevelListByPackID(GameConst.PackID_FirstPack);
        Debugger.LogD("levelListCount: " + levelList.Count);
    }

    /// <summary>
    /// Grants 100 coins with no source and no mini game.
    /// </summary>
    void TestAddCoin()
    {
        Singleton<ItemDataMgr>.Instance.AddItem(ItemType.coin, 100, ItemSourceType.FromNone, MiniGameID.None);
    }

    void TestTeachForceUseClue()
    {
        MessageEventMgr.Instance.SendNotification("msg_teach_force_use_clue", null);
    }

    void TestTeachForHintAndShuffle()
    {
        MessageEventMgr.Instance.SendNotification("msg_teach_hint_and_shuffle", null);
    }

    void TestTriggerNoSolution()
    {
        MessageEventMgr.Instance.SendNotification("msg_game_got_stuck", null);
    }

    void TestDiscountCard()
    {
        Singleton<ItemDataMgr>.Instance.AddItemByID(10, ItemSourceType.FromBackDoor);
    }

    void TestAddMiniCoin()
    {
        // Plays the mini-coin fly animation toward the mini-coin button; TestAddPuzzleStar flies a
        // puzzle star to the same button.
        ButterflyCoinItem.TestResetParentAndFlyToTarget(gameController.GameUI.playGroudScaleLayer, gameController.GameUI.btnMiniCoin.transform.position);
    }
    void TestAddPuzzleStar()
    {
        PuzzleStarItem.TestResetParentAndFlyToTarget(gameController.GameUI.playGroudScaleLayer, gameController.GameUI.btnMiniCoin.transform.position);
    }

    /// <summary>
    /// Logs Utility.GetDayID for local now and UTC now together so the two can be compared.
    /// </summary>
    void TestDateTime()
    {
        System.DateTime timeNow = System.DateTime.Now;
        System.DateTime timeNowUtc = System.DateTime.UtcNow;

        var dayIdNow = Utility.GetDayID(timeNow);

        Debugger.LogD("dayIDNow: " + dayIdNow + " " + timeNow.ToString());

        var dayIdUtcNow = Utility.GetDayID(timeNowUtc);
        Debugger.LogD("dayIDUtcNow: " + dayIdUtcNow + "  " + timeNowUtc.ToString());
    }

    /// <summary>
    /// Clears tempCharLayer, then places a labelled copy of tempCharButton on each map cell,
    /// showing the letter for that cell's UnitId.
    /// </summary>
    void TestShowCurrenLevelInfo()
    {
        Utility.RemoveAllChildren(tempCharLayer);
        foreach (var item in Singleton<LevelDataMgr>.Instance.CurLevelInfo.Maps)
        {
            var tempGo = GameObject.Instantiate(tempCharButton.gameObject);
            tempGo.transform.SetParent(tempCharLayer, false);
            Vector3 tempOffsetPos = new Vector3(-23, 23, 0);
            // The offset (-23, 23, 0) divided by 100 gives (-0.23, 0.23, 0), which moves each
            // label up and left of the cell's 3D position.
            tempGo.transform.localPosition = (tempOffsetPos / 1.0f) / 100f + gameController.basicGrid.GetCell3DPositon(new Vec2(item.X, item.Y), true);
            string txt = string.Empty + WordHelper.GetCharByUnitId(item.UnitId);
            tempGo.transform.GetComponent<TempCharButton>().SetCharValue(txt);
        }
    }

    /// <summary>
    /// Alternates between TopViewLoseFocus and TopViewGetFocus on successive calls; _isLosedFocus
    /// records which one ran last.
    /// </summary>
    void TestFocus()
    {
        if (_isLosedFocus)
        {
            GameViewMgr.Instance.TopViewGetFocus();
            _isLosedFocus = false;
        }
        else
        {
            GameViewMgr.Instance.TopViewLoseFocus();
            _isLosedFocus = true;
        }
    }

    /// <summary>
    /// Reads two app parameters, each defaulting to 0 when absent.
    /// </summary>
    void TestParamFile()
    {
        var harderLevel = SelbeRix.Utils.DataStorage.GetInt(SelbeRix.App.AppService.CATEG_APPPARAMS, "harderLevel", 0);
        Debugger.LogD("parameter<harderLevel>: " + harderLevel);

        var firstPopAdLevel = SelbeRix.Utils.DataStorage.GetInt(SelbeRix.App.AppService.CATEG_APPPARAMS, "firstPopAdLv", 0);
        Debugger.LogD("parameter<fistAdLevel>: " + firstPopAdLevel);
    }

    /// <summary>
    /// Looks up a fixed fridge magnet ID and logs the coin reward count for argument 2.
    /// </summary>
    void TestDailyPuzzle()
    {
        var tempFridgeMagnet = DictDailyPuzzleMgr.GetFridgeMagnetByID(20180702);
        var rewardCount = DictGameConstMgr.GetPuzzleMagnetCoinRewardCount(2);
        Debugger.LogD("puzzleStart reward count: " + rewardCount);
    }
}
