/*
 * Shows extra-word reward progress as a bar scaled from the manager's percentage, next to the coin
 * reward count. The claim button appears only when the manager reports the reward as full. Tapping
 * the background closes the dialog. Claiming collects the reward, flies coins to the counter and
 * exits. Progress is drawn in Start and redrawn after the enter animation, and the dialog removes
 * itself once the exit animation finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExtraWordCollectionDialog : BaseView {

    // UI reference
    public Image imageBg;
    public Text textRewradCount;
    public Image imageBarBg;
    public Image imageBar;
    public Image imageCoinIcon;
    public Button btnGetReward;
    public CanvasGroup cgContent;

    // DATA reference
    private Vector2 _progressBarFullSize;              // the full size for progress (base on extra word total count)
    private RectTransform _progressBarRectTransform;

    void Start () {
        ButtonMsgMark.RegisterButtonEvent4View (this);
        EventTriggerListener.Get (imageBg.gameObject).onClick += On_Close_Click;

        initData ();
        updateByTranmitVO ();
    }

    private void initData () {

        // The background size minus 20 px on each axis gives the bar's full size. A 300x40
        // background gives 280x20, so 50% progress is 140 px wide.
        _progressBarFullSize = imageBarBg.GetComponent<RectTransform> ().sizeDelta - new Vector2 (20, 20);
        _progressBarRectTransform = imageBar.GetComponent<RectTransform> ();

        int count = Singleton<ExtraWordMgr>.Instance.GetCoinRewardCount ();
        textRewradCount.text = count.ToString ();
    }

    void Update () {

    }

    private void updateByTranmitVO () {
        float percentage = Singleton<ExtraWordMgr>.Instance.getRewardProgressPercentage ();
        // Only the width scales with progress. The height stays at the full inner height.
        _progressBarRectTransform.sizeDelta = new Vector2 (percentage * _progressBarFullSize.x, _progressBarFullSize.y);
        // The claim button is visible only while CheckNoWordRewardFull returns true.
        if (Singleton<ExtraWordMgr>.Instance.CheckNoWordRewardFull ()) {
            btnGetReward.gameObject.SetActive (true);
        } else {
            btnGetReward.gameObject.SetActive (false);
        }

    }

    public override bool RemoveFocusBlock () {
        // The null check lets the dialog work without a content group assigned.
        if (base.RemoveFocusBlock () && cgContent != null) {
            cgContent.interactable = true;
            cgContent.blocksRaycasts = true;
        }

        return IsFocused;
    }

    public override void AddFocusBlock () {
        base.AddFocusBlock ();
        if (cgContent != null) {
            cgContent.interactable = false;
            cgContent.blocksRaycasts = false;
        }

    }

    /**
     * event register
     */
    public void On_ButtonReward_Click (GameObject go) {
        // Collects before the coin flight. The exit begins immediately and does not wait for the
        // coins to land.
        Singleton<ExtraWordMgr>.Instance.CollectExtrWordReward ();
        ParticlesMngr.instance.PlayFlyCoinAnim (imageCoinIcon.transform, CoinManager.Current.coinIcon.transform,
            6, CurveManager.instance.coinFly, null, 50, 0.2f);

		this.RunAnimationOnExit();
    }


    public void On_Close_Click (GameObject go) {
        this.RunAnimationOnExit ();
    }

    public override void RunAnimationOnEnter () {
        base.RunAnimationOnEnter ();
    }

    public override void RunAnimationOnExit () {
        base.RunAnimationOnExit ();
        var animator = GetComponent<DialogAnim> ();
        animator.Exit ();

    }

    public override void OnEnterAnimationOver () {
        base.OnEnterAnimationOver ();
        // Redraws progress once the enter animation ends, which also picks up any change made
        // while the dialog was animating in.
        updateByTranmitVO ();
    }

    public override void OnExitAnimationOver () {
        base.OnExitAnimationOver ();
        GameViewMgr.Instance.RemoveDialog (this);
    }
}
