using DG.Tweening;
using SelbeRix.Analytics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelbeRix.Notification;
using SelbeRix.Word.DB;
using SelbeRix.Word;
using SelbeRix.Utils;
using UnityEngine;

public class GameController : MonoBehaviour, IMessageObserver
{
    #region
    public class ErrorWordRecord
    {
        private const int MaxWordCount = 3;

        List<string> recentWord = new List<string>();

        public void AddPressedRecord(string strPressed)
        {
            if (strPressed.Length < 2)
            {
                return;
            }

            if (recentWord.Count < MaxWordCount)
            {
                recentWord.Add(strPressed);
            }
            else
            {
                recentWord.RemoveAt(0);
                recentWord.Add(strPressed);
            }

            if (IsRepeatedly())
            {
                ShowErrorWordMessage();
            }
        }

        public void ClearList()
        {
            recentWord.Clear();
        }

        private bool IsRepeatedly()
        {
            if (recentWord.Count != MaxWordCount)
            {
                return false;
            }
            string token = recentWord[0];
            foreach (string word in recentWord)
            {
                if (token != word)
                {
                    return false;
                }
            }
            return true;
        }

        private void ShowErrorWordMessage()
        {
            string word = recentWord[0];
            string msg = DictLocalizationMgr.GetText("extra_word_found");
            msg = string.Format(msg, word);
            ParticlesMngr.instance.ShowUrgentMsg(msg);
        }

    }
    #endregion

    private GameUI _gameUI = null;

    public GameUI GameUI
    {
        get
        {
            if (_gameUI == null)
            {
                _gameUI = FindObjectOfType<GameUI>();
            }
            return _gameUI;
        }
    }

    public GameObject charButtonPrefab;

    private Coroutine moveCoroutine = null;
    private Coroutine shuffleCoroutine = null;

    public Grid2D basicGrid;
    public Transform lowerLayer;
    public Transform teachLayer;
    public CanvasGroup m_canvasGroup;
    public GameObject answerObj;

    public int tryCount;
    private int _clickTime;
    private float hori_Offset;

    public TeachController teachController;
    public AutoSlideTip autoSlideTip;
    public HintController hintController;
    public CellBgControllerBase cellBgController;

    private MonoRecyclablePool<CharButton> charButtonPool = new MonoRecyclablePool<CharButton>();
    private List<CharButton> usingCharButtonList = new List<CharButton>();
    private List<CharButton> pressedButtonList = new List<CharButton>();
    public bool IsPress
    {
        get
        {
            return (startCoordinate.x != -1);
        }
    }
    public List<CharButton> UsingCharButtonList
    {
        get { return usingCharButtonList; }
    }
    private Vec2 startCoordinate = new Vec2(-1, -1);
    private Vec2 newestRectifyCoordinate = new Vec2(-1, -1);

    public LevelInfo CurLevelInfo
    {
        get
        {
            return LevelDataMgr.Instance.CurLevelInfo;
        }
    }

    private float _lastPressedTime = 0;
    public float LastPressedTime
    {
        get
        {
            return _lastPressedTime;
        }
        set
        {
            _lastPressedTime = value;
        }
    }


    private void Start()
    {
        MessageEventMgr.Instance.RegisterObserver(this);
    }

    private void OnDestroy()
    {
        MessageEventMgr.Instance.RemoveObserver(this);
    }

    private void Update()
    {
        OnFinishSelect();
    }

    private void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            GameUtils.WaitForFramesDo(1, () =>
            {
                OnFinishSelect(true);
            });
        }
    }

    #region 
    public void InitData()
    {
        teachController.InitData();
    }

    private void InitGame(LoadLevelResultType loadLevelResultType)
    {
        StopAllCoroutines();

        SetGrid2D(new Vec2(CurLevelInfo.MapX, CurLevelInfo.MapY));
        InitCharacterButtons(loadLevelResultType);
    }

    private void SetGrid2D(Vec2 map_size)
    {
        basicGrid.SetGrid2D(map_size.x, map_size.y);
        lowerLayer.localScale = basicGrid.GetPlayGroundScale();
        GameUI.playGroudScaleLayer.localScale = lowerLayer.localScale;
        GameEffect.Instance.playGroundScaleLayer.localScale = lowerLayer.localScale;
        teachController.teachUpperLayer.localScale = lowerLayer.localScale;
    }

    private void InitCharacterButtons(LoadLevelResultType loadLevelResultType)
    {
        ReleaseAllCharButtons();
        GenerateCellBg();
        GenerateCharButtons(LoadCharButtonType.Init, loadLevelResultType);
    }

    private void ReleaseAllCharButtons()
    {
        while (usingCharButtonList.Count != 0)
        {
            ReleaseCharacterButton(usingCharButtonList[0]);
        }
    }

    private void GenerateCellBg()
    {
        int[,] gridBgMatrix = new int[CurLevelInfo.MapY, CurLevelInfo.MapX];

        int levelID = LevelDataMgr.Instance.CurLevelInfo.Id;
        LevelInfo levelInfo = LevelDataMgr.Instance.GetInitLevelInfoByID(levelID);
        int cellTotalCount = levelInfo.Keys.Count;
        GameUI.WordsTotalCountInThisLevel = cellTotalCount;

        foreach (ContentInfo inf in levelInfo.Maps)
        {
            gridBgMatrix[inf.Y, inf.X] = 1;
        }

        hori_Offset = CalcHoriOffset(gridBgMatrix);
        basicGrid.Hori_GridOffset = hori_Offset;
        cellBgController.GenerateByMapArr(gridBgMatrix);
    }

    private float CalcHoriOffset(int[,] gridBgMatrix)
    {
        bool isLeft = true;
        bool isRight = true;
        for (int i = 0; i < gridBgMatrix.GetLength(0); i++)
        {
            if (i % 2 == 0)
            {
                if (isLeft)
                {
                    if (gridBgMatrix[i, 0] != 0)
                    {
                        isLeft = false;
                    }
                }
            }
            else if (i % 2 == 1)
            {
                if (isRight)
                {
                    if (gridBgMatrix[i, gridBgMatrix.GetLength(1) - 1] != 0)
                    {
                        isRight = false;
                    }
                }
            }
        }


        if (isLeft != isRight)
        {
            if (isLeft)
            {
                return -0.25f;
            }
            else
            {
                return 0.25f;
            }
        }
        return 0;
    }

    private void GenerateCharButtons(LoadCharButtonType loadType, LoadLevelResultType loadLevelResultType)
    {
        List<int> grid_init_id_list = new List<int>();
        foreach (ContentInfo c in CurLevelInfo.Maps)
        {
            grid_init_id_list.Add(c.id);
        }
        GenerateCharButtonsByCellIdList(grid_init_id_list, loadLevelResultType);

        CharButton.ResetGlobalColorIndex();
    }

    private void GenerateCharButtonsByCellIdList(List<int> cellIdList, LoadLevelResultType loadLevelResultType)
    {
        foreach (int cellId in cellIdList)
        {
            ContentInfo ci = LevelDataMgr.Instance.CurLevelInfo.Maps.Find(obj => (obj.id == cellId));
            if (ci == null)
            {
                Debugger.LogDError("cellId is not exist in maps " + cellId);
                continue;
            }

            Vec2 coo = new Vec2(ci.X, ci.Y);
            if (ci != null)
            {
                char aimChar = WordHelp.GetCharByUnitId(ci.UnitId);
                if (aimChar != '-')
                {
                    CharButton cb = GetCharacterButton(ci.id, coo);
                    cb.InitWithButtonID(ci.id);
                    cb.transform.SetParent(lowerLayer, true);
                    cb.transform.localPosition = basicGrid.GetCell3DPositon(coo, true);

                    if (GameApp.Mode == GameMode.Normal)
                    {
                        SetRewardToCharButton(cb, loadLevelResultType);
                    }
                }
            }
        }

        foreach (CharButton cb in usingCharButtonList)
        {
            cb.SetInnerScale(basicGrid.GridScale);
        }
    }

    private void SetRewardToCharButton(CharButton charButton, LoadLevelResultType loadLevelResultType)
    {
        if (LevelDataMgr.Instance.CheckRewardCell(charButton.ButtonID))
        {
            if (LevelDataMgr.Instance.IsTopLevel() && loadLevelResultType == LoadLevelResultType.Designed)
            {
                charButton.SetReward(true, false);
            }
            else
            {
                charButton.SetReward(true, true);
            }

        }
    }

    private void SetRewardToCharButtonOnDailyPuzzle()
    {
        foreach (CharButton cb in UsingCharButtonList)
        {
            if (DailyPuzzleMgr.Instance.CheckRewardCell(cb.ButtonID))
            {
                cb.SetReward(true, true);
            }
        }
    }

    public void LoadLevelFromWordSDK(GameMode gameMode, LoadLevelType loadType)
    {
        int levelID = LevelDataMgr.Instance.CurrentLevelID;
        if (gameMode == GameMode.Daily)
        {
            if (DailyPuzzleMgr.Instance.isFirstDailyPuzzleDay())
            {
                levelID = GameConst.DailyPuzzleLevelID_ForTeach;
            }
            else
            {
                levelID = DailyPuzzleMgr.Instance.DailyPuzzleDataRecord.currentDayID;
            }
        }

        LoadLevelResultType loadLevelResultType = LevelDataMgr.Instance.LoadLevel(gameMode, levelID, loadType);

        ReloadLevel(loadLevelResultType, loadType);
    }

    public void ReloadLevel(LoadLevelResultType loadLevelResultType, LoadLevelType loadType)
    {
        InitGame(loadLevelResultType);
        StartCoroutine(LevelStart(loadLevelResultType, loadType));
    }

    private IEnumerator LevelStart(LoadLevelResultType loadLevelResultType, LoadLevelType loadType)
    {
        int levelID = LevelDataMgr.Instance.CurLevelInfo.Id;

        SetAllCharButtonInitPosBeforeLevelStart(loadLevelResultType);

        yield return new WaitForSeconds(GameConst.TimeDuration_Tiny);
        GameViewMgr.Instance.CurrentScreen.AddFocusBlock();

        MessageEventMgr.Instance.SendNotification("msg_level_on_load", null);
        MessageEventMgr.Instance.SendNotification("msg_color_theme_changed", null);
        SetAllCharButtonEnable(false);

        //Analytics
        LevelBeginType type = LevelBeginType.FirstBegin;
        switch (loadLevelResultType)
        {
            case LoadLevelResultType.Designed:
                {
                    if (loadType == LoadLevelType.Normal)
                    {
                        type = LevelBeginType.FirstBegin;
                    }
                    if (loadType == LoadLevelType.Restart)
                    {
                        type = LevelBeginType.Retry;
                    }
                }
                break;
            case LoadLevelResultType.None:
                type = LevelBeginType.FirstBegin;
                break;
            case LoadLevelResultType.Saved:
                type = LevelBeginType.ManualResume;
                break;
        }

        // gta-tracking
        GTADataMgr.Instance.OnLevelBegin(levelID, type, ItemDataMgr.Instance.Coin.ToString());

        if (loadLevelResultType == LoadLevelResultType.Designed)
        {
            if (GameApp.Mode == GameMode.Normal && LevelDataMgr.Instance.CurrentLevelID == GameConst.LevelID_FirstLevel && LevelDataMgr.Instance.IsTopLevel())
            {
                SetAllCharButtonInitPosBeforeLevelStart(LoadLevelResultType.Saved);
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                AudioUtils.PlaySound(Audios.start_level.ToString());
                MessageEventMgr.Instance.SendNotification("msg_effect_level_start", null);

                yield return new WaitForSeconds(0.6f);

                MessageEventMgr.Instance.SendNotification("msg_levelstart_ani_over", null);

                CharacterButtonInitTween(0.3f);
                yield return new WaitForSeconds(1.5f);
            }
        }

        GameViewMgr.Instance.CurrentScreen.RemoveFocusBlock();
        if (hintController.CheckGameStuckNow()) //关卡如果初始就是一个Stuck的关卡,需要触发一下shuffle
        {
            MessageEventMgr.Instance.SendNotification("msg_game_got_stuck", null);
        }

        if (GameApp.Mode == GameMode.Normal)
        {
            if (LevelDataMgr.Instance.IsTopLevel())
            {
                ProcessGameTeach(levelID);
            }
        }
        else if (GameApp.Mode == GameMode.Daily)
        {
            ProcessGameTeachDailyPuzzle(levelID);
        }
        SetAllCharButtonEnable(true);

        if (GameApp.Mode == GameMode.Normal)
        {
            if (!DictGameConstMgr.CheckForceTeachLevel(levelID))
            {
                LevelDataMgr.Instance.SaveTopLevelContent();
            }
        }
        else if (GameApp.Mode == GameMode.Daily)
        {
            DailyPuzzleMgr.Instance.SaveTopLevelContent();
        }
    }

    private void SetAllCharButtonEnable(bool isEnabled)
    {
        foreach (CharButton cb in usingCharButtonList)
        {
            cb.SetTriggerEnable(isEnabled);
        }
    }

    public CharButton GetCharacterButton(int cellID, Vec2 coordinate)
    {
        CharButton result = GetExposedCharacterButtonByCellID(cellID);
        if (result == null)
        {
            result = GetRecycableCharacterButton(coordinate);
            if (result == null)
            {
                result = AddNewCharacterButton(coordinate);
            }

            if (!usingCharButtonList.Contains(result))
            {
                usingCharButtonList.Add(result);
            }
        }
        return result;
    }

    public CharButton GetCharButtonByPos(Vec2 coordinate)
    {
        foreach (CharButton btn in usingCharButtonList)
        {
            if (Vec2.Vec2Equal(btn.real_coordinate, coordinate))
            {
                return btn;
            }
        }
        Debug.LogError("no such button with ID: " + coordinate);
        return null;
    }

    public CharButton GetCharButtonByID(int charButtonID)
    {
        foreach (CharButton btn in usingCharButtonList)
        {
            if (btn.ButtonID == charButtonID)
            {
                return btn;
            }
        }
        Debug.LogError("no such button with ID: " + charButtonID);
        return null;
    }

    private CharButton GetExposedCharacterButton(Vec2 coordinate)
    {
        return charButtonPool.GetExposedObject(
            delegate (CharButton a)
            {
                return Vec2.Vec2Equal(coordinate, a.real_coordinate);
            });
    }

    private CharButton GetExposedCharacterButtonByCellID(int cellID)
    {
        return charButtonPool.GetExposedObject(
            delegate (CharButton a)
            {
                return (cellID == a.ButtonID);
            });
    }

    private CharButton GetRecycableCharacterButton(Vec2 coordinate)
    {
        CharButton result = charButtonPool.GetRecyclableObject();
        if (result != null)
        {
            result.real_coordinate = coordinate;
            result.SetUnrecyclable();
            result.SetExposed();
        }
        return result;
    }

    private CharButton AddNewCharacterButton(Vec2 coordinate)
    {
        CharButton result = Instantiate(charButtonPrefab).GetComponent<CharButton>();
        result.transform.SetParent(lowerLayer);
        result.transform.localScale = Vector3.one;
        result.real_coordinate = coordinate;

        result.triggerArea.Add(ManualOnCharacterButtonClick, result, EventActionType.OnDown);
        result.triggerArea.Add(ManualOnCharacterButtonPointerEnter, result, EventActionType.OnEnter);

        charButtonPool.AddWithIRecycledInit(result);

        return result;
    }

    private void ReleaseCharacterButton(CharButton target, bool set_disable_directly = true)
    {
        if (usingCharButtonList.Contains(target))
        {
            target.SetReward(false);
            target.ButtonID = 0;
            usingCharButtonList.Remove(target);
        }

        target.SetUnexposed();

        if (set_disable_directly)
        {
            target.SetDisableAndRecycable();
        }
    }
    #endregion

    #region 
    public void ManualOnCharacterButtonClick(CharButton cb)
    {
        if (teachController != null && teachController.SimulatePlaying)
        {
            teachController.StopSimulatePlay();
        }

        if (autoSlideTip != null && autoSlideTip.AutoSlidePlaying)
        {
            autoSlideTip.StopSimulatePlay();
        }

        AudioOnCharButtonClickHandle();
        AutoOnCharacterButtonClick(cb, true);
    }

    public void AutoOnCharacterButtonClick(CharButton cb, bool callByManual = false)
    {
        if (moveCoroutine != null)
        {
            StopCoroutine(moveCoroutine);
            ResetAllButtonsPosition();
        }

        if (!IsPress)
        {
            Vec2 aim_coord = cb.real_coordinate;
            startCoordinate = aim_coord;
            newestRectifyCoordinate = aim_coord;
            OnSlideNewCharButton(cb, callByManual);
        }

        _lastPressedTime = Time.time;
    }

    public void ManualOnCharacterButtonPointerEnter(CharButton cb)
    {
        if (!Input.GetMouseButton(0))
        {
            return;
        }

        if (teachController != null && teachController.SimulatePlaying)
        {
            teachController.StopSimulatePlay();
            ManualOnCharacterButtonClick(cb);
        }
        else
        {
            AudioOnCharButtonClickHandle();
            AutoOnCharacterButtonPointerEnter(cb, true);
        }
    }

    public void AutoOnCharacterButtonPointerEnter(CharButton cb, bool callByManual = false)
    {
        if (!IsPress)
        {
            AutoOnCharacterButtonClick(cb, callByManual);
            return;
        }

        OnSlideNewCharButton(cb, callByManual);
        _lastPressedTime = Time.time;
    }

    private void ResetAllButtonsPosition()
    {
        foreach (ContentInfo ci in CurLevelInfo.Maps)
        {
            Vec2 coo = new Vec2(ci.X, ci.Y);
            if (ci != null && WordHelp.GetCharByUnitId(ci.UnitId) != '-')
            {
                CharButton cb = GetCharButtonByPos(coo);
                cb.SetTweenComplete();
                cb.transform.localPosition = basicGrid.GetCell3DPositon(coo, true);
            }
        }
    }

    private void OnSlideNewCharButton(CharButton newCharButton, bool byManual)
    {
        if (pressedButtonList.Count == 0)
        {
            if (newCharButton.IsTheFirstLetter())//当前按下的是首字母
            {
                AddCharButtonIntoPressedList(newCharButton);

                if (byManual)
                {
                    AudioOnCharButtonClick(0);
                }
                MessageEventMgr.Instance.SendNotification("msg_onFirstLetterPress", null);
            }
            else
            {
                string msg = DictLocalizationMgr.GetText("incorrect_start_cell");
                ParticlesMngr.instance.AddMsgOnlyWhenFree(msg);
            }
        }
        else
        {
            int currentColorIndex = pressedButtonList[0].ColorIndex;
            if (pressedButtonList.Contains(newCharButton))
            {
                if (GameConst.InterruptPressedPath)
                {
                    int index = pressedButtonList.IndexOf(newCharButton);
                    int aimIndex = index + 1;
                    while (aimIndex < pressedButtonList.Count)
                    {
                        CharButton cb = pressedButtonList[aimIndex];
                        cb.OnCancelPress();
                        pressedButtonList.Remove(cb);
                    }
                }
            }
            else
            {
                CharButton lastCharButton = pressedButtonList[pressedButtonList.Count - 1];
                bool canConnect = CheckConnectAvailble(lastCharButton, newCharButton);
                if (canConnect)
                {
                    if (!newCharButton.IsTheFirstLetter())
                    {
                        if (byManual)
                        {
                            AudioOnCharButtonClick(pressedButtonList.Count);
                        }

                        AddCharButtonIntoPressedList(newCharButton, currentColorIndex);
                        newCharButton.ShowConnectFrom(lastCharButton);
                    }
                }
                else
                {
                    return;
                }
            }
        }

        Hashtable hash = new Hashtable();
        hash["pressed_word"] = GetPressedString();
        MessageEventMgr.Instance.SendNotification("msg_pressed_new_button", hash);
    }

    private void AddCharButtonIntoPressedList(CharButton newCell, int colorIndex = -1)
    {
        newCell.OnEffectivePress(colorIndex);
        pressedButtonList.Add(newCell);

        // play press effect
        if (colorIndex == -1)
        {
            colorIndex = newCell.ColorIndex;
        }
        StartCoroutine(GameEffect.Instance.PlayEffectPressed(newCell.transform.position, colorIndex));
    }

    private bool CheckConnectAvailble(CharButton from, CharButton to)
    {
        Vector2 from_Aim = new Vector2(from.real_coordinate.x, from.real_coordinate.y);
        Vector2 to_Aim = new Vector2(to.real_coordinate.x, to.real_coordinate.y);

        if (from.real_coordinate.y % 2 != 0)
        {
            from_Aim.x += 0.5f;
        }
        if (to.real_coordinate.y % 2 != 0)
        {
            to_Aim.x += 0.5f;
        }
        float x_dif = Math.Abs(from_Aim.x - to_Aim.x);
        float y_dif = Math.Abs(from_Aim.y - to_Aim.y);
        float r = (float)Math.Sqrt((x_dif) * (x_dif) + (y_dif) * (y_dif));

        return (r < 1.2f);
    }

    public void ResetPressedButtons()
    {
        _lastPressedTime = Time.time;
        foreach (CharButton btn in pressedButtonList)
        {
            btn.transform.localPosition = basicGrid.GetCell3DPositon(btn.real_coordinate, true);
            btn.OnCancelPress();
        }
        pressedButtonList.Clear();
    }

    public void OnFinishSelect(bool force = false)
    {
        if (teachController.SimulatePlaying)
        {
            return;
        }

        if (autoSlideTip.AutoSlidePlaying)
        {
            return;
        }

        AnswerResult answerResult = AnswerResult.EmptyString;

        if (IsPress)
        {
            if (Input.GetMouseButtonUp(0) || force)
            {
                tryCount++;

                string string_pressed = GetPressedString();
                if (string_pressed.Length >= GameConst.WordMinLength)
                {
                    if (IsRightAnswer())
                    {
                        answerResult = AnswerResult.Correct;
                        StartCoroutine(OnRightAnswer());
                    }
                    else if (ExtraWordDB.CheckExtraWord(string_pressed))
                    {
                        OnExtraWord(string_pressed, out answerResult);
                    }
                    else
                    {
                        answerResult = AnswerResult.NotAWord;
                    }
                }
                else
                {
                    if (string_pressed.Length == 1)
                    {
                        answerResult = AnswerResult.OneLetter;
                    }
                    else if (string_pressed.Length == 2)
                    {
                        answerResult = AnswerResult.TwoLetter;
                    }
                    else
                    {
                        answerResult = AnswerResult.EmptyString;
                    }

                    OnTooShortAnswer(answerResult);
                }

                if (answerResult != AnswerResult.Correct)
                {
                    OnErrorAnswer(answerResult);
                }

                OnFinishSelectEnd();
            }
        }
    }

    public void OnFinishSelectEnd()
    {
        startCoordinate = new Vec2(-1, -1);
        newestRectifyCoordinate = new Vec2(-1, -1);
        MessageEventMgr.Instance.SendNotification("msg_onReleaseFromLastLetter", null);
    }
    #endregion
    #region AnswerScore
    private void OnErrorAnswer(AnswerResult answerResult)
    {
        AudioOnErrorAnswer();

        ResetPressedButtons();

        MessageEventMgr.Instance.SendNotification("msg_on_answer_incorrect", answerResult);
    }

    private void OnTooShortAnswer(AnswerResult answerResult)
    {
        if (answerResult == AnswerResult.TwoLetter)
        {
            string msg = DictLocalizationMgr.GetText("too_short_word_found");
            ParticlesMngr.instance.ShowUrgentMsg(msg);
        }
    }

    private bool IsRightAnswer()
    {
        return CurLevelInfo.TryUseKey(GetPressContentInfoArray().ToArray());
    }

    private IEnumerator OnRightAnswer()
    {
        SetAllCharButtonEnable(false);
        GameViewMgr.Instance.CurrentScreen.AddFocusBlock();
        Debugger.LogD("add block on rightanswer");
        AudioOnRightAnswer(0, true);

        var pressedWord = GetPressedString();
        var removedContentList = GetPressContentInfoArray();

        List<Vec2Path> moveVerticalList = new List<Vec2Path>();
        List<Vec2Path> moveHorizonalList = new List<Vec2Path>();
        LevelDataMgr.Instance.UseKey(removedContentList.ToArray(), moveVerticalList, moveHorizonalList);

        if (GameApp.Mode == GameMode.Normal)
        {
            LevelDataMgr.Instance.FoundCorrectNewWord(pressedWord);
        }
        else if (GameApp.Mode == GameMode.Daily)
        {
            DailyPuzzleMgr.Instance.FoundCorrectNewWord(pressedWord);
        }


        List<int> rewardCellIdList = GetRightAnswerReward();
        CollectRightAnswerReward(rewardCellIdList);

        RemovePressdButton();
        pressedButtonList.Clear();

        if (teachController != null && teachController.IsTeaching)
        {
            teachController.SetNextWordToTeachingLayer();
        }

        yield return new WaitForSeconds(0.2f);

        SetAllCharButtonEnable(true);

        if (GameApp.Mode == GameMode.Normal)
        {
            int levelID = LevelDataMgr.Instance.CurrentLevelID;
            if (!DictGameConstMgr.CheckForceTeachLevel(levelID))
            {
                LevelDataMgr.Instance.SaveTopLevelContent();
            }
        }
        else if (GameApp.Mode == GameMode.Daily)
        {
            DailyPuzzleMgr.Instance.SaveTopLevelContent();
        }


        Hashtable msgBody = new Hashtable();
        msgBody["pressed_word"] = pressedWord;
        MessageEventMgr.Instance.SendNotification("msg_on_answer_correct", msgBody);

        bool isWin = IsWin();
        bool isStuck = hintController.CheckGameStuckNow();
        bool isStuckIndeed = hintController.CheckGameStuckIndeed();

        if (isWin)
        {
            if (GameCombo.Instance.IsShowingCombo)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                if (GameApp.Mode == GameMode.Normal)
                {
                    if (LevelDataMgr.Instance.IsTopLevel())
                    {
                        yield return new WaitForSeconds(1f);
                    }
                }
                else if (GameApp.Mode == GameMode.Daily)
                {
                    yield return new WaitForSeconds(1f);
                }
            }


            if (GameApp.Mode == GameMode.Normal)
            {
                GTADataMgr.Instance.OnLevelEnd(LevelEndType.Win);
                if (LevelDataMgr.Instance.IsTopLevel())
                {
                    GTADataMgr.Instance.OnPassOrRestartTopLevel(EndLevelType.Pass, LevelDataMgr.Instance.GetTopLevelDuration());
                }
            }

            StartCoroutine(OnWin());

        }
        else if (isStuck)
        {
            yield return new WaitForSeconds(0.5f);

            GameViewMgr.Instance.CurrentScreen.RemoveFocusBlock();

            // 需要触发一下shuffle
            MessageEventMgr.Instance.SendNotification("msg_game_got_stuck", null);
            Debugger.LogD("remove block on rightanswer shuffle...");
        }
        else
        {
            GameViewMgr.Instance.CurrentScreen.RemoveFocusBlock();
            Debugger.LogD("remove block on rightanswer normal...");
        }

        if (isStuckIndeed)
        {
            // 需要触发一下FFP
            MessageEventMgr.Instance.SendNotification("msg_game_got_stuck_indeed", null);
        }
    }

    private void ProcessWinOrStuck()
    {
    }

    private void OnExtraWord(string pressedWord, out AnswerResult answerResult)
    {
        if (BuildSettings.IsDebug)
        {
            Debugger.LogD(pressedWord + " is extraWord");
        }
        if (ExtraWordMgr.Instance.CheckNewExtraWord(pressedWord))
        {
            bool can_add_new_extra = ExtraWordMgr.Instance.AddNewExtraWord(pressedWord);
            if (!can_add_new_extra)
            {
                answerResult = AnswerResult.NotAWord;
                return;
            }

            List<GameObject> gameObjectList = new List<GameObject>();
            GameObject prefab = PrefabMgr.Instance.loadItemPrefab("CharButtonFly");
            foreach (CharButton btn in pressedButtonList)
            {
                GameObject go = Instantiate(prefab);
                go.transform.position = btn.transform.position;

                CharButtonFly cbf = go.GetComponent<CharButtonFly>();
                cbf.UpdateInfo(btn.character, pressedButtonList[0].ColorIndex, btn.GetInnerScale());

                gameObjectList.Add(go);
            }
            StartCoroutine(GameUI.StartExtraWordFly(gameObjectList));

            answerResult = AnswerResult.ExtraWord;

            AudioUtils.PlaySound(Audios.extra_word.ToString());
        }
        else
        {
            string msg = DictLocalizationMgr.GetText("extra_word_found");
            msg = string.Format(msg, pressedWord);
            ParticlesMngr.instance.ShowUrgentMsg(msg);
            answerResult = AnswerResult.ExtraWordRepeat;
        }
    }

    private void RemovePressdButton()
    {
        List<int> cellIdList = GetPressCellIdList();

        RemoveCharButtonByIdList(cellIdList, RemoveCharButtonType.RightAnswer);
    }

    public enum RemoveCharButtonType
    {
        RightAnswer,
        Shuffle,
    }
    public void RemoveCharButtonByIdList(List<int> cellIdList, RemoveCharButtonType removeCharButtonType)
    {
        bool effectOnColumn = true;
        int colorIndex = 0;
        if (removeCharButtonType == RemoveCharButtonType.RightAnswer)
        {
            CharButton BtnA = GetCharButtonByID(cellIdList[0]);
            CharButton BtnB = GetCharButtonByID(cellIdList[1]);
            colorIndex = BtnA.ColorIndex;
            if (BtnA.real_coordinate.x != BtnB.real_coordinate.x)
            {
                effectOnColumn = false;
            }
        }

        foreach (int cellId in cellIdList)
        {
            CharButton btn = GetCharButtonByID(cellId);
            ReleaseCharacterButton(btn, false);
            btn.OnEliminateTween();

            // play incentive effect
            if (removeCharButtonType == RemoveCharButtonType.RightAnswer)
            {

#if UNITY_ANDROID
            StartCoroutine(GameEffect.Instance.PlayEffectCharButtonRemove(btn.transform.position, btn.GetInnerScale(), !effectOnColumn, colorIndex));
#else
                StartCoroutine(GameEffect.Instance.PlayEffectCharButtonRemove(btn.transform.position, btn.GetInnerScale(), !effectOnColumn, colorIndex));
#endif
            }
        }
    }

    private List<int> GetRightAnswerReward()
    {
        List<int> rewardCellIdList = new List<int>();

        foreach (CharButton charButton in pressedButtonList)
        {
            if (charButton.WithReward)
            {
                rewardCellIdList.Add(charButton.ButtonID);
            }
        }
        return rewardCellIdList;
    }
    #endregion

    #region Shuffle
    public void Shuffle()
    {
        StartCoroutine(StartShuffle());

        AudioUtils.PlaySound(Audios.shuffle1.ToString());
    }

    private void DropDownAndMerge(List<Vec2Path> moveVerticalList, List<Vec2Path> moveHorizonalList)
    {
        List<CharacterButtonTweenStruct> verticalTweens = new List<CharacterButtonTweenStruct>();
        foreach (Vec2Path movePath in moveVerticalList)
        {
            CharButton moveButton = GetCharButtonByID(movePath.moveCellID);
            moveButton.real_coordinate = new Vec2(movePath.to.x, movePath.to.y);
            verticalTweens.Add(new CharacterButtonTweenStruct(moveButton, basicGrid.GetCell3DPositon(new Vec2(movePath.to.x, movePath.to.y), true)));
        }

        List<CharacterButtonTweenStruct> horizontalTweens = new List<CharacterButtonTweenStruct>();
        foreach (Vec2Path movePath in moveHorizonalList)
        {
            CharButton moveButton = GetCharButtonByID(movePath.moveCellID);
            moveButton.real_coordinate = new Vec2(movePath.to.x, movePath.to.y);
            horizontalTweens.Add(new CharacterButtonTweenStruct(moveButton, basicGrid.GetCell3DPositon(new Vec2(movePath.to.x, movePath.to.y), true)));
        }

        if (moveCoroutine != null)
        {
            StopCoroutine(moveCoroutine);
        }
        if (shuffleCoroutine != null)
        {
            StopCoroutine(shuffleCoroutine);
        }
        moveCoroutine = StartCoroutine(ExcuteRightAnswerTweens(verticalTweens, horizontalTweens));
    }

    private void RerangeLevel(List<Vec2Path> movePathList)
    {
        List<CharacterButtonTweenStruct> shuffleTweens = new List<CharacterButtonTweenStruct>();
        foreach (Vec2Path movePath in movePathList)
        {
            CharButton moveButton = GetCharButtonByID(movePath.moveCellID);
            moveButton.real_coordinate = new Vec2(movePath.to.x, movePath.to.y);
            shuffleTweens.Add(new CharacterButtonTweenStruct(moveButton, basicGrid.GetCell3DPositon(new Vec2(movePath.to.x, movePath.to.y), true)));
        }

        if (moveCoroutine != null)
        {
            StopCoroutine(moveCoroutine);
        }
        if (shuffleCoroutine != null)
        {
            StopCoroutine(shuffleCoroutine);
        }
        shuffleCoroutine = StartCoroutine(ExcuteShuffleTweens(shuffleTweens));
    }

    private IEnumerator StartShuffle()
    {
        GameViewMgr.Instance.CurrentScreen.AddFocusBlock();

        foreach (CharButton charButton in usingCharButtonList)
        {
            charButton.OnShuffleDisappearTween();

            if (charButton.IsTheFirstLetter())
            {
                if (charButton.WithReward)
                {
                    charButton.SetReward(false, true);
                }
            }
        }

        yield return new WaitForSeconds(0.5f);
        GameViewMgr.Instance.CurrentScreen.RemoveFocusBlock();

        Hashtable table = new Hashtable();
        table.Add("pressed_word", string.Empty);
        MessageEventMgr.Instance.SendNotification("msg_pressed_new_button", table);

        StartShuffleAsync();
    }

    private async Task StartShuffleAsync()
    {
        ReleaseAllCharButtons();
        GameViewMgr.Instance.CurrentScreen.AddFocusBlock();
        List<Vec2Path> moveVerticalList = new List<Vec2Path>();
        List<int> createList = new List<int>();
        List<int> removeList = new List<int>();
        await LevelDataMgr.Instance.Shuffle(moveVerticalList, createList, removeList);
        GenerateCharButtons(LoadCharButtonType.Shuffle, LoadLevelResultType.Saved);

        foreach (CharButton charButton in usingCharButtonList)
        {
            if (LevelDataMgr.Instance.CheckRewardCell(charButton.ButtonID))
            {
            }
        }

        foreach (CharButton charButton in usingCharButtonList)
        {
            charButton.OnShuffleAppearTween();
        }

        AudioUtils.PlaySound(Audios.shuffle2.ToString());

        if (GameApp.Mode == GameMode.Normal)
        {
            if (!DictGameConstMgr.CheckForceTeachLevel(LevelDataMgr.Instance.CurrentLevelID))
            {
                LevelDataMgr.Instance.SaveTopLevelContent();
            }
        }
        else if (GameApp.Mode == GameMode.Daily)
        {
            DailyPuzzleMgr.Instance.SaveTopLevelContent();
        }

        MessageEventMgr.Instance.SendNotification("msg_shuffle_over", null);

        await Task.Delay(TimeSpan.FromSeconds(0.5));
        GameViewMgr.Instance.CurrentScreen.RemoveFocusBlock();

        if (hintController.CheckGameStuckNow())
        {
            MessageEventMgr.Instance.SendNotification("msg_game_got_stuck", null);
        }
        if (hintController.CheckGameStuckIndeed())
        {
            MessageEventMgr.Instance.SendNotification("msg_game_got_stuck_indeed", null);
        }
    }

    private IEnumerator ExcuteRightAnswerTweens(List<CharacterButtonTweenStruct> verticalTweens, List<CharacterButtonTweenStruct> horizontalTweens)
    {
        yield return new WaitForSeconds(0.3f);

        if (verticalTweens != null && verticalTweens.Count != 0)
        {
            foreach (CharacterButtonTweenStruct cbts in verticalTweens)
            {
                cbts.charButton.DOKill();
                cbts.charButton.OnMoveTween(cbts.targetPos);
            }
            yield return new WaitForSeconds(MonoSingleton<GameTween>.Instance.character_button_fall_time);
        }

        if (horizontalTweens != null && horizontalTweens.Count != 0)
        {
            foreach (CharacterButtonTweenStruct cbts in horizontalTweens)
            {
                cbts.charButton.DOKill();
                cbts.charButton.OnMoveTween(cbts.targetPos);
            }
        }

        yield return true;
    }

    private IEnumerator ExcuteShuffleTweens(List<CharacterButtonTweenStruct> shuffleTweens)
    {
        if (shuffleTweens != null && shuffleTweens.Count != 0)
        {
            foreach (CharacterButtonTweenStruct cbts in shuffleTweens)
            {
                cbts.charButton.DOKill();
                cbts.charButton.OnMoveTween(cbts.targetPos);
            }
        }

        yield return true;
    }

    public void CollectRightAnswerReward(List<int> rewardCellIdList)
    {
        if (rewardCellIdList.Count > 0)
        {
            foreach (int cellId in rewardCellIdList)
            {
                CharButton charButton = GetCharButtonByID(cellId);
                if (charButton.NormalCoin != null)
                {
                    ParticlesMngr.instance.PlayFlyCoinAnim(charButton.transform, CoinManager.Current.coinIcon, 1, CurveManager.instance.coinFly, null, intervalTime: 0.2f);
                }
                else if (charButton.PuzzleStar != null)
                {
                    charButton.PuzzleStar.ResetParentAndFlyToTarget(_gameUI.playGroudScaleLayer, _gameUI.puzzleStarIcon.transform.position);
                }
                else
                {
                    Debugger.LogDError("no any reward here: " + cellId);
                }
            }

            // gta-tracking
            GTADataMgr.Instance.CellRewardCount += rewardCellIdList.Count;

            if (GameApp.Mode == GameMode.Normal)
            {
                ItemDataMgr.Instance.AddItem(ItemType.coin, rewardCellIdList.Count * DictGameConstMgr.GetCoinCountPerSubscript()
                    , ItemSourceType.FromCellReward);
                LevelDataMgr.Instance.CollectLevelRewardByCellIdList(rewardCellIdList);
            }
            else if (GameApp.Mode == GameMode.Daily)
            {
                DailyPuzzleMgr.Instance.AddPuzzleStar(rewardCellIdList.Count, ItemSourceType.FromDailyPuzzle);
                DailyPuzzleMgr.Instance.CollectLevelRewardByCellIdList(rewardCellIdList);
            }
        }
    }
    #endregion

    #region Win
    public bool IsWin()
    {
        return CurLevelInfo.Maps.Count <= 0;
    }

    public IEnumerator OnWin()
    {
        if (GameApp.Mode == GameMode.Normal)
        {
            cellBgController.Clear();
            bool isPassedBefore = LevelDataMgr.Instance.CheckLevelPassedBefore();
            bool isLastLevelOfPack = LevelDataMgr.Instance.CheckLastLevelOfPack();
            bool willGetReward = false;
            if (!isPassedBefore && isLastLevelOfPack)
            {
                willGetReward = true;
            }

            yield return new WaitForSeconds(0.5f);
            GameViewMgr.Instance.CurrentScreen.RemoveFocusBlock();
            Debugger.LogD("remove block on rightanswer win...");

            Hashtable table = new Hashtable();
            table.Add("reward", willGetReward);
            table.Add("is_top_level", LevelDataMgr.Instance.IsTopLevel());

            //克隆GameController中的所有词条
            var answerItems = answerObj.GetComponentsInChildren<AnswerWordItem>(true);
            //现禁用脚本防止克隆
            for (int i = 0; i < answerItems.Length; i++)
            {
                answerItems[i].enabled = false;
            }
            var answersObj = Instantiate(answerObj, answerObj.transform.parent);
            //移除克隆中的词条脚本
            var answerItemsClone = answersObj.GetComponentsInChildren<AnswerWordItem>(true);
            for (int i = 0; i < answerItemsClone.Length; i++)
            {
                Destroy(answerItemsClone[i]);
            }

            answersObj.SetActive(false);
            for (int i = 0; i < answerItems.Length; i++)
            {
                answerItems[i].enabled = true;
            }
            table.Add("obj", answersObj);

            GameViewMgr.Instance.PopupDialogByDef("LevelSummaryDialog", table, LevelSummaryCallBack);

            LevelDataMgr.Instance.PassCurrentLevel();

            MessageEventMgr.Instance.SendNotification("msg_normal_level_win", null);
            yield return true;
        }
        else if (GameApp.Mode == GameMode.Daily)
        {
            yield return StartCoroutine(ShowDailyPuzzleSummary(true));
        }
    }

    void LevelSummaryCallBack(Hashtable resultTable)
    {
        LevelSummaryDialog.LevelSummaryState summaryState =
            (LevelSummaryDialog.LevelSummaryState)resultTable["result"];
        switch (summaryState)
        {
            case LevelSummaryDialog.LevelSummaryState.Back:
                GameUI.GotoLevelSelectView();
                break;
            case LevelSummaryDialog.LevelSummaryState.NextLevel:
                LevelDataMgr.Instance.CurrentLevelID = LevelDataMgr.Instance.CurrentLevelID + 1;
                StartCoroutine(LoadLevelFromWordSDKAfterAWhile());
                break;
            default:
                break;
        }
    }

    private IEnumerator LoadLevelFromWordSDKAfterAWhile()
    {
        yield return new WaitForSeconds(0.01f);
        LoadLevelFromWordSDK(GameMode.Normal, LoadLevelType.Normal);
    }

    public IEnumerator ShowDailyPuzzleSummary(bool isWin)
    {
        if (isWin)
        {
            yield return new WaitForSeconds(1.5f);
        }
        _gameUI.FadeAllExceptBg(false);

        int starCountOfThisMonth = DailyPuzzleMgr.Instance.GetCurrentMonthlyStar();
        int starCountOfToday = 0;
        if (isWin)
        {
            starCountOfToday = DailyPuzzleMgr.Instance.DailyPuzzleDataRecord.startCountToday;
        }

        Hashtable table = new Hashtable();
        table["daily_star_start"] = starCountOfThisMonth;
        table["daily_star_get"] = starCountOfToday;
        table["daily_is_win"] = isWin;

        if (isWin)
        {
            GameViewMgr.Instance.PopupDialogByDef("DailySummaryDialog", table);
            DailyPuzzleMgr.Instance.OnPassDailyPuzzle();
        }
        else
        {
            GameViewMgr.Instance.PopupDialogByDef("DailySummaryDialog", table, DailyPuzzleCallBack);
        }
        yield return true;
    }

    void DailyPuzzleCallBack(Hashtable resultTable)
    {
        _gameUI.FadeAllExceptBg(true);
    }

    #endregion

    #region Util
    private string GetPressedString()
    {
        string pressedWord = string.Empty;
        for (int i = 0; i < pressedButtonList.Count; ++i)
        {
            pressedWord += LevelDataMgr.Instance.GetCharValueByCellId(pressedButtonList[i].ButtonID).ToString();
        }
        return pressedWord;
    }

    private List<TileInfo> GetPressContentInfoArray()
    {
        List<TileInfo> removedInfoList = new List<TileInfo>();
        for (int i = 0; i < pressedButtonList.Count; i++)
        {
            removedInfoList.Add(LevelDataMgr.Instance.GetContentInfoByVec2(pressedButtonList[i].real_coordinate));
        }
        return removedInfoList;
    }

    private List<int> GetPressCellIdList()
    {
        List<int> cellIdList = new List<int>();
        foreach (CharButton btn in pressedButtonList)
        {
            cellIdList.Add(btn.ButtonID);
        }
        return cellIdList;
    }
    private enum LoadCharButtonType
    {
        Init,
        Shuffle
    }

    private class CharacterButtonTweenStruct
    {
        public CharButton charButton;
        public Vector3 targetPos;
        public int tweenScale;
        public CharacterButtonTweenStruct()
        {
        }
        public CharacterButtonTweenStruct(CharButton tween_object, Vector3 target_position, int tween_scale = 1)
        {
            charButton = tween_object;
            targetPos = target_position;
            tweenScale = tween_scale;
        }
    }

    #endregion

    #region Teach
    private void EventFirstGame()
    {
        GameViewMgr.Instance.PopupDialogByDef("FirstGameDialog", null);
    }

    private bool EventReverseNotify()
    {
        if (LevelDataMgr.Instance.CurrentLevelID == 11)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region Notification
    public IList<string> ListNotificationInterests()
    {
        IList<string> ret = new List<string>
        {
            "msg_onAfterShuffle"
        };
        return ret;
    }

    public void handleNotification(MessageEvent notification)
    {
        switch (notification.Name)
        {
            case "msg_onAfterShuffle":
                break;
            default:
                break;
        }
    }
    #endregion

    #region Teach

    private void ProcessGameTeach(int levelId)
    {
        switch (levelId)
        {
            case GameConst.LevelID_Teach_SlideWord:
                GTADataMgr.Instance.OnFinishedTeach(TeachStepID.ForceSlideLetters);
                GTADataMgr.Instance.LogStartTutorial();
                teachController.TeachingModeEntrance(0);

                break;
            case GameConst.LevelID_Teach_ForceClue:

                if (!EventDataMgr.Instance.IsTeachTriggeredForceClue)
                {
                    MessageEventMgr.Instance.SendNotification("msg_teach_force_use_clue", null);
                }

                break;
            case GameConst.LevelID_Teach_HintAndShuffle:
                if (!EventDataMgr.Instance.IsTeachTriggeredHintAndShuffle)
                {
                    MessageEventMgr.Instance.SendNotification("msg_teach_hint_and_shuffle", null);
                }
                break;
            case GameConst.LevelID_Teach_LevelGridReward:
                if (!EventDataMgr.Instance.IsTeachTriggeredLevelGridReward)
                {
                    MessageEventMgr.Instance.SendNotification("msg_teach_level_grid_reward", null);
                    GTADataMgr.Instance.LogCompleteTutorial();
                }
                break;
            default:
                break;
        }

        if (EventDataMgr.Instance.IsUserFromCoronaVersion)
        {
            if (levelId > GameConst.LevelID_Teach_HintAndShuffle)
            {
                if (!EventDataMgr.Instance.IsTeachTriggeredHintAndShuffle)
                {
                    MessageEventMgr.Instance.SendNotification("msg_teach_hint_and_shuffle", null);
                }
            }
        }
    }

    private void ProcessGameTeachDailyPuzzle(int levelID)
    {
        if (levelID == GameConst.DailyPuzzleLevelID_ForTeach)
        {
            MessageEventMgr.Instance.SendNotification("msg_teach_daily_puzzle_gameplay", null);
        }
    }

    private void ProcessGameGTA(int levelId)
    {
    }
    #endregion

    #region Audio
    private void AudioOnCharButtonClickHandle()
    {

    }
    private void AudioOnCharButtonClick(int index)
    {
        int count = 11;
        int modIndex = (index % count);
        AudioUtils.PlaySound(((Audios)((int)(Audios.huaci_1) + modIndex)).ToString());
    }

    private void AudioOnErrorAnswer()
    {
        AudioUtils.PlaySound(Audios.huaci_cuowu.ToString());
    }

    private void AudioOnRightAnswer(int index, bool ifLast = false)
    {
        AudioUtils.PlaySound(Audios.huaci_zhengque.ToString());
    }
    #endregion

    #region CharButtonPosControl
    public void SetGameCanvasEnabled(bool p_bEnable)
    {
        if (m_canvasGroup != null)
        {
            m_canvasGroup.interactable = p_bEnable;
        }
    }

    public IEnumerator CharacterButtonInitTweenCoroutine(float start_tween_delay, int frame_interval)
    {
        int button_count = usingCharButtonList.Count;
        int i = -1;

        yield return new WaitForSeconds(start_tween_delay);

        yield return new WaitForSeconds(0.1f);

        while (++i < button_count)
        {
            bool isAudio = i % MonoSingleton<GameTween>.Instance.test_char_init_audio_interval == 0;
            Vec2 dropStartCoordinate = new Vec2(usingCharButtonList[i].real_coordinate.x, usingCharButtonList[i].real_coordinate.y + GameConst.CharButtonInitHeightOffset);
            usingCharButtonList[i].TweenOnInit(basicGrid.GetCell3DPositon(dropStartCoordinate, true),
               basicGrid.GetCell3DPositon(usingCharButtonList[i].real_coordinate, true), 0, isAudio);

            if (frame_interval == 1)
            {
                yield return null;
            }
            else
            {
                for (int j = -1; ++j < frame_interval;)
                {
                    yield return null;
                }
            }
        }

        MessageEventMgr.Instance.SendNotificationWithDelay("msg_levelinitdropover", null, null,
            MonoSingleton<GameTween>.Instance.character_button_init_dur + 0.1f);
        SetGameCanvasEnabled(true);
    }

    private void CharacterButtonInitTween(float start_tween_delay)
    {
        SetGameCanvasEnabled(false);
        usingCharButtonList.Sort((a, b) =>
        {
            if (a.real_coordinate.y == b.real_coordinate.y)
            {
                return a.real_coordinate.x.CompareTo(b.real_coordinate.x);
            }
            return a.real_coordinate.y.CompareTo(b.real_coordinate.y);
        }
        );

        StartCoroutine(CharacterButtonInitTweenCoroutine(start_tween_delay, MonoSingleton<GameTween>.Instance.character_button_init_frame_interval));
    }

    private void SetAllCharButtonInitPosBeforeLevelStart(LoadLevelResultType loadResultType)
    {
        int charButtonCount = usingCharButtonList.Count;
        for (int i = 0; i < charButtonCount; i++)
        {
            Vec2 dropStartCoordinate = new Vec2(usingCharButtonList[i].real_coordinate.x, usingCharButtonList[i].real_coordinate.y);
            if (loadResultType == LoadLevelResultType.Designed)
            {
                dropStartCoordinate = new Vec2(usingCharButtonList[i].real_coordinate.x, usingCharButtonList[i].real_coordinate.y + GameConst.CharButtonInitHeightOffset);
            }
            usingCharButtonList[i].transform.localPosition = basicGrid.GetCell3DPositon(dropStartCoordinate, true);
        }
    }
    #endregion
}
