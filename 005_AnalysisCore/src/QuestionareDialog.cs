/*
 * Runs a short multiple-choice questionnaire loaded from the "dict_questionare" text config, then
 * grants a coin reward. The start panel leads into the question panel. Each option tap highlights
 * the choice, blocks input and, after 0.3 seconds, records the answer and advances. Moving past
 * the last question shows the end panel and pays the reward. The answers, stored as 1-based option
 * numbers, are sent with a "feedback" analytics event by On_btnLaterEnd_Click and
 * On_btnRate_Click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SelbeRix.App;
using SelbeRix.Common;
using SelbeRix.Utils;
public class QuestionareDialog : BaseView {

    public const string questionConfigPath = "dict_questionare";

    public CanvasGroup cgContent;
    AllQuestions allQuestions;
    /// <summary>
    /// Starts at -1 before the start button is pressed, and each advance adds one. A value equal to
    /// the question count means the end panel is shown.
    /// </summary>
    int index = -1;
    public Text tittle;
    public GameObject start;
    public GameObject questionare;
    public GameObject end;
    public QuestionareOption[] options;

    public GameObject[] progress;
    public Text[] optionsText;
    /// <summary>
    /// Holds the selected option's 1-based id. The values 0 (initially) and -1 (after each advance)
    /// both mean nothing is selected, and the range checks on options skip them.
    /// </summary>
    int currentSelected = 0;
    /// <summary>
    /// One slot per question, in config order; a question never answered keeps the default 0.
    /// </summary>
    int[] answers;
    public Text reward;
    public GameObject coinAnim;
    public RectTransform rewardCoin;
    public Text endRewardTex;
    // Use this for initialization
    void Start() {
        coinAnim.SetActive(false);
        ButtonMsgMark.RegisterButtonEvent4View(this);
        // Loaded in Start, so the question list and answers array exist only from then on, and the
        // button handlers need both.
        allQuestions = Utility.JsonToClass<AllQuestions>(Utility.loadText(QuestionareDialog.questionConfigPath));
		for (int i = 0; i < options.Length; i++)
		{
			// Every option routes to OnSelectChanged, which identifies the choice by the option's
			// id, not by its array slot.
			options[i].OnClick = OnSelectChanged;
		}
        answers = new int[allQuestions.dataList.Count];
        reward.text = string.Format("+{0}",DictGameConstMgr.GetValueByKey<int>("feedbackReward"));
        endRewardTex.text = reward.text;
    }

    void On_btnStart_Click()
    {
        start.gameObject.SetActive(false);
        questionare.gameObject.SetActive(true);
        index++;
        OnIndexChanged(index);
    }

    void On_btnLaterStart_Click()
    {
        RunAnimationOnExit();
    }

    void On_btnLaterEnd_Click()
    {
        Dictionary<SelbeRix.Common.ParamKey, string> eventParams = new Dictionary<SelbeRix.Common.ParamKey, string>();
        // Answers are joined with commas in question order; for example, three questions answered
        // 2, 1 and 4 give "2,1,4". val_2 is "0" here and "1" from the rate button.
        eventParams.Add(ParamKey.val_1, string.Join(",", answers));
        eventParams.Add(ParamKey.val_2, "0");
        Debugger.LogDWarning("Game Gta Data upload feedback laster");
        GameApp.Instance.gtaService.LogEvent("feedback", eventParams);
        RunAnimationOnExit();
    }

    void On_btnNext_Click()
    {
        // Stores the current choice before advancing. From the last question this moves index to
        // the question count, which OnIndexChanged treats as finished.
        answers[index] = currentSelected;
        index++;
        OnIndexChanged(index);
    }

    public void OnSelectChanged(QuestionareOption option)
    {
        // Input stays blocked during the 0.3 second delay so a second tap can't reselect or
        // advance twice; OnIndexChanged lifts the block.
        AddFocusBlock();
        if (currentSelected > 0 && currentSelected <= options.Length)
        {
            options[currentSelected-1].OnDeSelected();
        }
        currentSelected = option.id;
        // OnIndexChanged gives the slots ids 1 to 4, so id-1 is the option's position in options.
        options[currentSelected-1].OnSelected();
        GameUtils.WaitForSecondsDo(0.3f, () =>
        {
            On_btnNext_Click();
        });
    }

    void OnIndexChanged(int currentIndex) {
        RemoveFocusBlock();

        if (currentSelected > 0 && currentSelected <= options.Length)
        {
            options[currentSelected - 1].OnDeSelected();
        }
        currentSelected = -1;
        // Progress markers are switched on and never off, so one more accumulates per step; an
        // index beyond the array is ignored.
        if (progress.Length > currentIndex && progress[currentIndex] != null) {
            progress[currentIndex].SetActive(true);

        }
        if (currentIndex < allQuestions.dataList.Count)
        {
            Question question = allQuestions.dataList[currentIndex];
            tittle.text = DictLocalizationMgr.GetText(question.tittle);
            // Each of the four slots is shown only when its option key is non-empty, and it gets
            // id 1 to 4 by position, so options and optionsText need at least four entries.
            if (!string.IsNullOrEmpty(question.option1))
            {
                options[0].gameObject.SetActive(true);
                optionsText[0].text = DictLocalizationMgr.GetText(question.option1);
                options[0].id = 1;
            }
            else {
                options[0].gameObject.SetActive(false);

            }
            if (!string.IsNullOrEmpty(question.option2))
            {
                options[1].gameObject.SetActive(true);
                optionsText[1].text = DictLocalizationMgr.GetText(question.option2);
                options[1].id = 2;
            }
            else
            {
                options[1].gameObject.SetActive(false);

            }
            if (!string.IsNullOrEmpty(question.option3))
            {
                options[2].gameObject.SetActive(true);
                optionsText[2].text = DictLocalizationMgr.GetText(question.option3);
                options[2].id = 3;
            }
            else
            {
                options[2].gameObject.SetActive(false);

            }
            if (!string.IsNullOrEmpty(question.option4))
            {
                options[3].gameObject.SetActive(true);
                optionsText[3].text = DictLocalizationMgr.GetText(question.option4);
                options[3].id = 4;
            }
            else
            {
                options[3].gameObject.SetActive(false);

            }
        }
        else {
            coinAnim.SetActive(true);
            end.SetActive(true);
            questionare.SetActive(false);
            // After 0.5 seconds the feedbackReward coins are added, a coin flight plays from
            // rewardCoin to the coin counter, and the feedback is marked finished.
            GameUtils.WaitForSecondsDo(0.5f, () => {
                Singleton<ItemDataMgr>.Instance.AddItem(ItemType.coin, DictGameConstMgr.GetValueByKey<int>("feedbackReward"), ItemSourceType.FromFeedback, MiniGameID.None);
                ParticlesMngr.instance.PlayFlyCoinAnim(rewardCoin, CoinManager.Current.coinIcon.transform, 6, CurveManager.instance.coinFly, null, 50, 0.2f);
                Singleton<EventDataMgr>.Instance.IsFeedBackFinished = true;

            });
        }
    }

    //return value is indicate chane active state or not
    public override bool RemoveFocusBlock()
    {
        // cgContent is re-enabled only when the base call reports a state change; the method
        // returns the focus state either way.
        if (base.RemoveFocusBlock())
        {
            if (cgContent != null)
            {
                cgContent.interactable = true;
                cgContent.blocksRaycasts = true;
            }
        }
        return this.IsFocused;
    }

    void On_btnRate_Click() {
        Dictionary<SelbeRix.Common.ParamKey, string> eventParams = new Dictionary<SelbeRix.Common.ParamKey, string>();
        eventParams.Add(ParamKey.val_1, string.Join(",", answers));
        eventParams.Add(ParamKey.val_2, "1");
        Debugger.LogDWarning("Game Gta Data upload feedback rate");
        GameApp.Instance.gtaService.LogEvent("feedback", eventParams);
        RateReview.RateApp();
        Singleton<GTADataMgr>.Instance.LogRated();
        RunAnimationOnExit();
    }

    public override void AddFocusBlock()
    {
        base.AddFocusBlock();
        if (cgContent != null)
        {
            cgContent.interactable = false;
            cgContent.blocksRaycasts = false;
        }
    }

    //call it when the screen appear or reappear
    public override void RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();
    }

    //call it when the screen disappear
    public override void RunAnimationOnExit()
    {
        base.RunAnimationOnExit();
        // The exit is driven by the DialogAnim component on this object, which must be present.
        DialogAnim anim = base.GetComponent<DialogAnim>();
        anim.Exit();
    }


    //Call by double buffer class after the animation out playback is over
    public override void OnEnterAnimationOver()
    {
        base.OnEnterAnimationOver();
    }

    //Call by double buffer class after the animation out playback is over
    public override void OnExitAnimationOver()
    {
        base.OnExitAnimationOver();
        // The caller's callback, if any, receives null before the dialog is removed from the
        // manager's stack.
        if (TranmitData.callBack != null)
        {
            TranmitData.callBack(null);
        }
        GameViewMgr.Instance.RemoveDialog(this);
    }

    [System.Serializable]
    public class AllQuestions {
        public List<Question> dataList;
    }
    [System.Serializable]
    public class Question {
        /// <summary>
        /// The text fields are localization keys passed to DictLocalizationMgr.GetText; an empty
        /// option key hides that slot.
        /// </summary>
        public string id;
        public string tittle;
        public string option1;
        public string option2;
        public string option3;
        public string option4;
    }
}
