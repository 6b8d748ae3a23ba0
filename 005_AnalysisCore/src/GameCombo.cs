/*
 * Tracks runs of consecutive correct answers in a level and plays combo feedback for them. The
 * component registers with MessageEventMgr in Start and reacts to level-load, correct, incorrect
 * and win messages through handleNotification. A correct answer first arms the combo at count 1.
 * Each later correct answer raises the count, updates the GTADataMgr totals, and plays an
 * encourage animation and a praise sound chosen by the count. A level load, a win or a NotAWord
 * result resets the count, and the combo stays disabled in the first level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;

public class GameCombo : MonoBehaviour, IMessageObserver {
    public static GameCombo Instance {
        get {
            return s_instance;
        }
    }

    /// <summary>
    /// Becomes true once the count reaches 2, which is the second consecutive correct answer and
    /// the first one that calls showCombo.
    /// </summary>
    public bool IsShowingCombo {
        get {
            if (_continuousRightAnswerCount >= 2) {
                return true;
            }

            return false;
        }
    }

    void Awake() {
        // Instance is set here and cleared in OnDestroy, so it is null outside this object's
        // lifetime.
        s_instance = this;
    }

    void Start() {
        MessageEventMgr.Instance.RegisterObserver(this);
        InitData();
    }

    void OnDestroy() {
        s_instance = null;
        MessageEventMgr.Instance.RemoveObserver(this);
    }

    void Update() {
    }

    void InitData() {
        _hideFullScreenCombo();
    }

    void _processOnLoadLevel() {
        // The reset runs before the enable flag is chosen, so a combo never carries over from the
        // previous level.
        OnBreakCombo();
        if (Singleton<LevelDataMgr>.Instance.CurrentLevelID == GameConst.LevelID_FirstLevel) {
            _isComboEnabledInThisLevel = false;
        }
        else {
            _isComboEnabledInThisLevel = true;
        }
    }

    void OnCorrectAnswer() {
        if (_isComboEnabledInThisLevel == false) {
            return;
        }

        // For example, the first correct answer only sets the count to 1. The second sets it to 2,
        // adds one to ComboCount and records a maximum of at least 1, because GetComboLength
        // returns 1.
        if (_isComboTriggered) {
            _continuousRightAnswerCount++;
            // * Save data
            Singleton<GTADataMgr>.Instance.ComboCount++;
            if (Singleton<GTADataMgr>.Instance.ComboMaxLength < GetComboLength()) {
                Singleton<GTADataMgr>.Instance.ComboMaxLength = GetComboLength();
            }

            showCombo();
        }
        else {
            // * First combo
            _continuousRightAnswerCount = 1;
            _isComboTriggered = true;
        }
    }

    void OnBreakCombo() {
        _continuousRightAnswerCount = 0;
        _isComboTriggered = false;
    }

    void _hideFullScreenComboWithAni() {
        // Scales up over 1.5 seconds, then restores the scale to one before deactivating, so the
        // next showing starts at normal size.
        fullScreenEffect.transform.DOScale(1.5f * Vector3.one, 1.5f).OnComplete(
            () => {
                fullScreenEffect.transform.localScale = Vector3.one;
                _hideFullScreenCombo();
            }
        );
    }


    void _hideFullScreenCombo() {
        fullScreenEffect.SetActive(false);
    }

    void showCombo() {
        showComboEncourageTip();
        // Sound steps up one enum value per extra correct answer, starting at combo1 for
        // count 2 and capped at combo4; e.g. count 4 gives combo3. Relies on the
        // praise sounds being consecutive in Audios.
        var newSoundIndex = (int) Audios.combo1 + _continuousRightAnswerCount - 2;
        if (newSoundIndex > (int) Audios.combo4) {
            newSoundIndex = (int) Audios.combo4;
        }

        AudioUtils.PlaySound(((Audios) Enum.ToObject(typeof(Audios), newSoundIndex)).ToString());
    }

    void showComboEncourageTip() {
        // Clamped to 0 through 3: a count of 2 gives index 0, and 7 or more gives 3.
        // encourageEffectArray therefore needs at least four entries.
        var indexEncourageTip = _continuousRightAnswerCount - 2;
        if (indexEncourageTip < 0) {
            indexEncourageTip = 0;
        }

        if (indexEncourageTip > 3) {
            indexEncourageTip = 3;
        }

        StartCoroutine(showComboEncourageTipByGo(encourageEffectArray[indexEncourageTip]));
    }

    IEnumerator showComboEncourageTipByGo(GameObject p_go) {
        // The object is hidden again after 2 seconds only when an Animator is found in its
        // children. Otherwise it stays active and an error is logged.
        p_go.gameObject.SetActive(true);
        var animator = p_go.GetComponentInChildren<Animator>();
        if (animator != null) {
            animator.Play("Ani_great");
            yield return new WaitForSeconds(2f);
            p_go.gameObject.SetActive(false);
        }
        else {
            Debugger.LogDError("Animator is null");
        }
    }


    /// <summary>
    /// Counts the correct answers after the first in the run, so a count of 3 gives 2. It returns 0
    /// before a combo is armed.
    /// </summary>
    public int GetComboLength() {
        if (_isComboTriggered) {
            return _continuousRightAnswerCount - 1;
        }

        return 0;
    }

    #region Message

    private static GameCombo s_instance = null;

    public GameController gameController;

    //Combo Animation
    private bool _isComboTriggered;
    private int _continuousRightAnswerCount;
    public GameObject[] encourageEffectArray;
    public GameObject fullScreenEffect;

    private bool _isComboEnabledInThisLevel;

    public IList<string> ListNotificationInterests() {
        IList<string> lstInterests = new List<string>();
        lstInterests.Add("msg_level_on_load");
        lstInterests.Add("msg_on_answer_correct");
        lstInterests.Add("msg_on_answer_incorrect");
        lstInterests.Add("msg_normal_level_win");
        return lstInterests;
    }

    public void handleNotification(MessageEvent notification) {
        switch (notification.Name) {
            case "msg_level_on_load":
                _processOnLoadLevel();
                break;
            case "msg_on_answer_correct":
                OnCorrectAnswer();
                break;
            case "msg_on_answer_incorrect":
                // Body is cast to AnswerResult. Only NotAWord breaks the combo; any other
                // incorrect result leaves the count unchanged.
                var answerResult = (AnswerResult) notification.Body;
                if (answerResult == AnswerResult.NotAWord) {
                    OnBreakCombo();
                }

                break;
            case "msg_normal_level_win":
                OnBreakCombo();
                break;
        }
    }

    #endregion
}
