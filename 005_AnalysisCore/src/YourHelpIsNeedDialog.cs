using UnityEngine;
using UnityEngine.UI;
using SelbeRix.App;
using SelbeRix.Analytics;
/// <summary>
/// Privacy-consent dialog; accept or refuse sends analytics and closes it.
/// </summary>
public class YourHelpIsNeedDialog : BaseView {
	
	public CanvasGroup canvasGroup;
	void Start () {
		
	}
	
	void Update () {
		
	}
	//call it when the screen appear or reappear
	public override void     RunAnimationOnEnter()
	{
		base.RunAnimationOnEnter();
	}
	//call it when the screen disappear
	public override void     RunAnimationOnExit()
	{
		base.RunAnimationOnExit();
	}
	//Call by double buffer class after the animation out playback is over
	public override void     OnEnterAnimationOver()
	{
		base.OnEnterAnimationOver();
	}
	public override void AddFocusBlock()
	{
		base.AddFocusBlock();
		this.canvasGroup.interactable = false;
		this.canvasGroup.blocksRaycasts = false;
	}
	//return value is indicate chane active state or not
	public override bool RemoveFocusBlock()
	{
		if (base.RemoveFocusBlock())
		{
			this.canvasGroup.interactable = true;
			this.canvasGroup.blocksRaycasts = true;
		}
		return this.IsFocused;
	}
	public void OnAccept()
	{
		Debug.Log("OnAccept");
		// Passes false with "dgpr_manualSelectResult" on accept; listeners read that value.
		MessageEventMgr.Instance.SendNotification("dgpr_manualSelectResult", false, string.Empty);
		GameAnalytics.TrackService.LogGDPRPageAnswer(1, true);
		GameViewMgr.Instance.RemoveDialog(this);
	}
	public void OnRefuse()
	{
        Debug.Log("OnRefuse");
		GameAnalytics.TrackService.LogGDPRPageShow(2);
		// The follow-up dialog opens before this one is removed, so it stays on the dialog stack
		// when focus is restored.
		GameViewMgr.Instance.PopupDialogByDef("HelpSupportDialog");
		GameAnalytics.TrackService.LogGDPRPageAnswer(1, false);
        GameViewMgr.Instance.RemoveDialog(this);
	}
}
