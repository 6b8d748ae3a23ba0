/*
 * Presents a privacy consent choice and reports it as a "dgpr_manualSelectResult" notification. It
 * then logs the answer to analytics and removes the dialog at once, without an exit animation.
 * Accept sends false and Refuse sends true, so the payload is true when consent was refused. The
 * details link opens a stored privacy address when one exists, or a built-in one otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.Analytics.GameAnalytics;
using SelbeRix.Analytics;

public class HelpSupportDialog : BaseView {
	
	/// <summary>
	/// Turned off during a focus block and back on only when the base class reports the block
	/// lifted.
	/// </summary>
	public CanvasGroup canvasGroup;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public override void RunAnimationOnEnter ()
	{
		base.RunAnimationOnEnter ();
	}
	
	public override void RunAnimationOnExit ()
	{
		base.RunAnimationOnExit ();
	}
	
	public override void OnEnterAnimationOver ()
	{
		base.OnEnterAnimationOver ();
	}
	
	public override void AddFocusBlock ()
	{
		base.AddFocusBlock ();
		this.canvasGroup.interactable = false;
		this.canvasGroup.blocksRaycasts = false;
	}
	
	public override bool RemoveFocusBlock ()
	{
		if (base.RemoveFocusBlock ()) {
			this.canvasGroup.interactable = true;
			this.canvasGroup.blocksRaycasts = true;
		}
		return IsFocused;
	}
	
	public void OnAccept()
	{
		MessageEventMgr.Instance.SendNotification ("dgpr_manualSelectResult", false, string.Empty);
		// The flag here records acceptance, the opposite of the notification payload above.
		GameAnalytics.TrackService.LogGDPRPageAnswer (2,true);
		GameViewMgr.Instance.RemoveDialog(this);
	}

	public void OnRefuse()
	{
		MessageEventMgr.Instance.SendNotification ("dgpr_manualSelectResult", true, string.Empty);
		GameAnalytics.TrackService.LogGDPRPageAnswer (2,false);
		GameViewMgr.Instance.RemoveDialog(this);
	}

    public void ClickDetails()
    {
        string url = "http://www.wordpuzzle.example/privacy/";
        // A non-empty stored "gdpr_privacy_url" takes precedence over the built-in address.
        string privacyUrl = SelbeRix.Utils.DataStorage.GetString(SelbeRix.App.AppService.CATEG_APPPARAMS, "gdpr_privacy_url", null);
        if (!string.IsNullOrEmpty(privacyUrl))
        {
            url = privacyUrl;
        }
        Application.OpenURL(url);
    }

}
