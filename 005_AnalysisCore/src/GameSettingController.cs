/*
 * A settings panel that slides in horizontally and holds sound, music and notification switches,
 * Facebook connect state, feedback or rating, privacy links and a hidden cheat entry. At Start,
 * InitStates copies the stored switch values onto the toggles, and the toggle handlers then write
 * changes back to EventDataMgr, mute audio and log analytics. Most buttons close the panel. When
 * the home button triggers the close, it stores a target screen in TranmitData, and once the
 * slide-out completes the dialog removes itself and transits to that screen. Between Awake and
 * OnDestroy the panel listens for "fbConnected" to swap the connect button for a connected mark.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SelbeRix.Utils;
using System.Collections.Generic;
using SelbeRix.App;
using SelbeRix.Common;
using SelbeRix.Notification;
using SelbeRix.Facebook;
using SelbeRix.Analytics;
using DG.Tweening;

using BuildSettings = SelbeRix.Utils.BuildSettings;

public class GameSettingController : BaseView, IMessageObserver
{	
	/// <summary>
	/// Static, so once unlocked the cheat entry stays open for every later settings panel in the
	/// session.
	/// </summary>
	public static bool cheatActived = false;

	public Text tittle;
	public Button supportBtn;
	public Button faceBookConnectBtn;
	public Button restoreBtn;
	public Button feedBackBtn;
	public Button rateUsBtn;
	public Toggle soundSwitch;
	public Toggle musicSwitch;
	public Toggle notificationSwitch;	
	public GameObject btnShop;
	public GameObject btnFeedBack;
	public GameObject btnConnectFb;
	public GameObject btnHome;
	public GameObject btnContact;
	public RectTransform container;
	public RectTransform settingRealContainer;

	public GameObject musicOn;
	public GameObject musicOff;
	public GameObject soundOn;
	public GameObject soundOff;
	public GameObject notifyOn;
	public GameObject notifyOff;

	public CanvasGroup canvasGroup;

	public Button cheatButton;
	public GameObject faceBookConnneted;

    /// <summary>
    /// True while a tap sequence on the cheat button is in progress; Update counts leftTime down
    /// only then.
    /// </summary>
    private bool activatingCheat;
    /// <summary>
    /// Seconds allowed between two cheat taps before the count starts over.
    /// </summary>
    private const float cd = 1;
    private int clickCount = 0;
    private float leftTime = cd;

	public Text version;

	public string defaultTittle = "SETTINGS";

	void Awake ()
	{
		MessageEventMgr.Instance.RegisterObserver (this);
	}

	void Start () 
	{

		InitStates ();
		// Debug builds unlock the cheat dialog without the tap sequence.
		if (BuildSettings.IsDebug)
        {
            cheatActived = true;
        }
		version.text = string.Format ("V{0}",Application.version);
	}

    private void Update()
    {
        // Once the cheat is unlocked the countdown stops, so the count can no longer reset.
        if(!cheatActived && activatingCheat)
        {
            leftTime -= Time.deltaTime;
            // Example: taps at 0.0 s and 0.6 s keep the sequence alive; with no further tap by 1.6
            // s, leftTime reaches zero and clickCount drops back to 0.
            if(leftTime <= 0)
            {
                clickCount = 0;
                activatingCheat = false;
            }
        }
    }

    public void OnbtnCloseClick()
    {
        RunAnimationOnExit();
    }
	
	public void OnBtnShopClick()
	{
		GameViewMgr.Instance.PopupDialogByDef ("ShopDialog");
		RunAnimationOnExit();
	}

	public void OnSelectLevelclick()
	{
		RunAnimationOnExit();
		// Goes straight to the screen without ScreenTransitEffect and without setting the "to"
		// target used by the exit path.
		GameViewMgr.Instance.GotoScreenByName ("LevelSelectScreen2");
	}

	public void OBtnHomeClick()
	{
		// At most one of these casts is non-null. The home route is set only when the current
		// screen is play, level select or daily puzzle; otherwise the panel stays open.
		PlayGround playGround = GameViewMgr.Instance.CurrentScreen as PlayGround;
		LevelSelectScreen2 levelSelectScreen = GameViewMgr.Instance.CurrentScreen as LevelSelectScreen2;
		DailyPuzzleScreen dailyPuzzleScreen = GameViewMgr.Instance.CurrentScreen as DailyPuzzleScreen;
		if (playGround != null || levelSelectScreen != null || dailyPuzzleScreen != null) {
			if (TranmitData == null) {
				TranmitData = new TransmitVO();
			}
			
			if (TranmitData.hashTable == null) {
				TranmitData.hashTable = new Hashtable();
			}
			
			// Read when the slide-out completes, which then transits to the home screen.
			TranmitData.hashTable["to"] = "HomeScreen";

			RunAnimationOnExit ();
		}
		// The quit is logged on every tap, whether or not the panel closes.
		Singleton<GTADataMgr>.Instance.OnLevelEnd(LevelEndType.Quit);
	}
	public void OnRateUsClick()
    {
		// Rating is offered only after the feedback questionnaire is done, which is also the only
		// case in which InitStates shows this button.
		if (Singleton<EventDataMgr>.Instance.IsFeedBackFinished) {
			RunAnimationOnExit();
			RateReview.RateApp();
			Singleton<GTADataMgr>.Instance.LogRated();
		}
	}
	
	public void OnFeedbackClick()
	{
		RunAnimationOnExit ();
		GameViewMgr.Instance.PopupDialogByDef ("QuestionareDialog");
	}

    public void OnChangeSound()
    {
        // The private helper applies the change; only this toggle-driven handler also reports it
        // to analytics (false marks sound effects, true marks music in OnChangeMusic).
        _onChangeSound();
		bool isOn = soundSwitch.isOn;
		Singleton<GTADataMgr>.Instance.OnSwitchGameSound(false, isOn);
    }

    /// <summary>
    /// Shared with InitStates, which calls it at startup so the stored state reaches the icons and
    /// the mute setting without an analytics event.
    /// </summary>
    private void _onChangeSound()
    {
        bool isOn = soundSwitch.isOn;
        soundOn.SetActive(isOn);
        soundOff.SetActive(!isOn);
        Singleton<EventDataMgr>.Instance.IsSfxOn = isOn;
        AudioUtils.SetSoundMute(!isOn, "game");
    }

    public void OnChangeMusic()
    {
        _onChangeMusic();
        bool isOn = musicSwitch.isOn;
        Singleton<GTADataMgr>.Instance.OnSwitchGameSound(true, isOn);
    }

    private void _onChangeMusic()
    {
        bool isOn = musicSwitch.isOn;
        musicOn.SetActive(isOn);
        musicOff.SetActive(!isOn);
        Singleton<EventDataMgr>.Instance.IsBgmOn = isOn;
        AudioUtils.SetMusicMute(!isOn, "game");
    }

    public void OnBtnFaceBookClick()
    {
        AudioUtils.PlaySound(Audios.tanchuang.ToString());
    }

    public void OnChangeNotify()
    {
        bool isOn = notificationSwitch.isOn;
        // Logs "close_notify" only when the switch turns notifications off from an on state. When
        // InitStates calls this right after copying the stored value, the two match and nothing is
        // logged.
        if (Singleton<EventDataMgr>.Instance.IsNotifyOn != isOn && !isOn)
        {
            Debugger.LogDWarning("Game Gta Data upload OnChangeNotify");
			GameApp.Instance.gtaService.LogEvent ("close_notify", new Dictionary<ParamKey, string> ());
        }

        notifyOn.SetActive(isOn);
        notifyOff.SetActive(!isOn);
        Singleton<EventDataMgr>.Instance.IsNotifyOn = isOn;
        // Passes 1 to enable local notifications and -1 to disable them.
        LocalNotifyServices.SetEnable(isOn ? 1 : -1);
    }

    public override void RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();
        // Slides the container out by the width of settingRealContainer over 0.3 seconds; the base
        // enter-over step fires only once the tween completes.
        container.DOAnchorPosX(settingRealContainer.rect.width, 0.3f).OnComplete(delegate {
            base.OnEnterAnimationOver();
        });
    }

    public override void RunAnimationOnExit()
    {
        base.RunAnimationOnExit();
        // Slides back to x 0. On completion it runs the base exit-over step rather than this
        // class's override, removes the dialog and transits to the stored "to" screen, if any.
        container.DOAnchorPosX(0, 0.3f).OnComplete(delegate {
            base.OnExitAnimationOver();
            GameViewMgr.Instance.RemoveDialog(this);
            // Only OBtnHomeClick sets "to"; when the hashtable holds no such key, the indexer
            // returns null and the panel simply closes.
            if(TranmitData.hashTable != null && TranmitData.hashTable["to"] != null)
            {
                ScreenTransitEffect.TransitScreen(true, () =>
                {
                    GameViewMgr.Instance.GotoScreenByName(TranmitData.hashTable["to"].ToString(), null, TranmitData.callBack);
                });
            }
        });
    }

    public override void OnExitAnimationOver()
    {
        base.OnExitAnimationOver();
        GameViewMgr.Instance.RemoveDialog(this);
        // Same routing as the tween callback in RunAnimationOnExit.
        if (TranmitData.hashTable != null && TranmitData.hashTable["to"] != null)
        {
            ScreenTransitEffect.TransitScreen(true, () =>
            {
                GameViewMgr.Instance.GotoScreenByName(TranmitData.hashTable["to"].ToString(), null, TranmitData.callBack);
            });
        }
    }

    public void OnBtnCheatClick()
    {
        // Once unlocked, every tap opens the cheat dialog.
        if(cheatActived)
        {
            GameViewMgr.Instance.PopupDialogByDef("CheatDialog");
        }
        else
        {
            clickCount++;
            // Each tap below 30 restarts the one-second window. Example: tap 29 leaves clickCount
            // at 29 and leftTime at 1, and tap 30 within that second makes clickCount 30 and
            // unlocks the cheat.
            if(clickCount<30)
            {
                leftTime = cd;
                activatingCheat = true;
            }
            else
            {
                cheatActived = true;
            }
        }

    }

    /// <summary>
    /// 初始化按钮状态
    /// </summary>
    private void InitStates()
    {
        // Each toggle is set from stored data and then applied through its helper, so icons and
        // mute states match the saved values.
        soundSwitch.isOn = Singleton<EventDataMgr>.Instance.IsSfxOn;
        _onChangeSound();
        musicSwitch.isOn = Singleton<EventDataMgr>.Instance.IsBgmOn;
        _onChangeMusic();
        notificationSwitch.isOn = Singleton<EventDataMgr>.Instance.IsNotifyOn;
        // Uses the public handler, which also passes the stored value on to LocalNotifyServices.
        OnChangeNotify();
		// Exactly one of the connected mark and the connect button is shown, chosen by the current
		// login state.
		faceBookConnneted.SetActive (FacebookService.IsLoggedIn ());
		faceBookConnectBtn.gameObject.SetActive (!FacebookService.IsLoggedIn ());

		// Screen names are matched with Contains; on screens matched by neither check, btnHome
		// keeps whatever state it already had.
		if (GameViewMgr.Instance.CurrentScreenName.Contains ("HomeScreen")) {
			btnHome.gameObject.SetActive (false);		
		}
		if (GameViewMgr.Instance.CurrentScreenName.Contains ("LevelSelectScreen2") || GameViewMgr.Instance.CurrentScreenName.Contains ("PlayGroundScreen")) {
			btnHome.gameObject.SetActive (true);		
		}
		// Feedback and rating are exclusive: feedback shows until the questionnaire is finished,
		// rating afterwards.
		if(Singleton<EventDataMgr>.Instance.IsFeedBackFinished)
		{
			feedBackBtn.gameObject.SetActive(false);		
			rateUsBtn.gameObject.SetActive(true);		
		}else
		{
			feedBackBtn.gameObject.SetActive(true);		
			rateUsBtn.gameObject.SetActive(false);		
		}

    }

	//////////////////////////////////////////////////////////////////////////
	// the followings are methods from incoming IMessageObserver interface.
	//////////////////////////////////////////////////////////////////////////
	public void handleNotification(MessageEvent notification)
	{
		// "fbConnected" is the only name listed in ListNotificationInterests, so it is the only
		// one handled.
		if (notification.Name == "fbConnected")
		{
			faceBookConnneted.SetActive(true);
			faceBookConnectBtn.gameObject.SetActive(false);
            Singleton<GTADataMgr>.Instance.LogCompletedRegistration();
		}
	}
	
	/// <summary>
	/// 消息监听列表
	/// </summary>
	/// <returns>fbConnected</returns>
	public IList<string> ListNotificationInterests()
	{
		IList<string> interests = new List<string>();
		interests.Add("fbConnected");

		return interests;
	}

	private void OnDestroy(){
		
		// Pairs with the registration in Awake so a destroyed panel stops receiving notifications.
		MessageEventMgr.Instance.RemoveObserver (this);
	}
	
	public override void AddFocusBlock ()
	{
		base.AddFocusBlock ();
		this.canvasGroup.interactable = false;
		this.canvasGroup.blocksRaycasts = false;
	}
	
	public override bool RemoveFocusBlock ()
	{
		// Input is re-enabled only if the base class reports the block lifted; the return value is
		// the focus state either way.
		if (base.RemoveFocusBlock ()) {
			this.canvasGroup.interactable = true;
			this.canvasGroup.blocksRaycasts = true;
		}
		return IsFocused;
	}

    public void OnBtnPrivacy()
    {
        Debug.Log("OnBtnPrivacy");
        string url = "http://www.wordpuzzle.example/privacy/";
        // A non-empty "gdpr_privacy_url" stored among the app parameters replaces the built-in
        // privacy address.
        string privacyUrl = DataStorage.GetString(AppService.CATEG_APPPARAMS, "gdpr_privacy_url", null);
        if (!string.IsNullOrEmpty(privacyUrl))
        {
            url = privacyUrl;
        }
        Debug.Log(url);
        Application.OpenURL(url);
    }

    public void OnBtnManage()
    {
        Debug.Log("OnBtnManage");
        GameViewMgr.Instance.PopupDialogByDef("OPTOUTSTEPSDialog");
    }
}
