/*
 * Owns the app's single full screen and a stack of dialogs over it, building each view from a
 * prefab looked up by name. On start it shows the launch screen after a short delay.
 * GotoScreenByName then swaps screens by destroying the current one and building the next, while
 * PopupDialogByDef pushes dialogs and RemoveDialog pops them. Only the top view keeps focus,
 * meaning the last dialog or, when none is open, the screen: pushing blocks the old top before the
 * new dialog joins the list, and removing unblocks whatever is on top afterwards. Screen changes
 * and dialog pops are broadcast through MessageEventMgr, and this object listens for the Android
 * back-key message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class GameViewMgr : MonoBehaviour , IMessageObserver
{
	// --------define screen----------
	public const string LaunchScreen = "LaunchScreen";
	public const string HomeScreenView = "HomeScreen";
	public const string PlayGroundView = "PlayGroundScreen";
	public const string LevelSelectView = "LevelSelectScreen2";
	public const string DailyPuzzleView = "DailyPuzzleScreen";
	public const string LoadingDialog = "LoadingDialog";
	public const string SettingDialog = "SettingDialog";
	public const string ShopDialog = "ShopDialog";
	public const string ContactUsDialog = "ContactUsDialog";
	public const string DailyRewardDialog = "DailyRewardDialog";
	public const string CheatDialog = "CheatDialog";
	public const string FaceBookConnectedDialog = "FaceBookConnectedDialog";
	public const string FinishGameDialog = "FinishGameDialog";
	public const string QuestionareDialog = "QuestionareDialog";
	public const string PackageDialog = "PackageDialog";
	public const string CompensationMessageDialog = "CompensationMessageDialog";
	public const string DailyMagnetsHistoryDialog = "DailyMagnetsHistoryDialog";
	public const string DailySummaryDialog = "DailySummaryDialog";
	public const string DailyGameplayTeachDialog = "LevelGridRewardTeachDailyPuzzleDialog";
	public const string MiniGameFindNewWordDialog = "MiniGameFindNewWordDialog";
	public const string MiniGameEntranceDialog = "MiniGameEntranceDialog";
	public const string MiniGameQuitDialog = "MinigameQuitDialog";
	public const string GoldCoinOrAdCostDialog = "GoldCoinOrAdCostDialog";
	public const string LevelSummaryDialog = "LevelSummaryDialog";
	public const string NoSolutionDialog = "NoSolutionDialog";
	public const string ExtraWordCollectionDialog = "ExtraWordCollectionDialog";
	public const string ExtraWordCollectionTeachDialog = "ExtraWordCollectionTeachDialog";
	public const string ClueTipTeachDialog = "ClueTipTeachDialog";
	public const string HintAndShuffleTeachDialog = "HintAndShuffleTeachDialog";
	public const string LevelGridRewardTeachDialog = "LevelGridRewardTeachDialog";
	public const string NoAdsTeachDialog = "NoAdsTeachDialog";
	public const string MiniGameEntranceTeachDialog = "MiniGameEntranceTeachDialog";
	public const string TitleAndContentDialog = "TitleAndContentDialog";
	public const string SimpleMessageDialog = "SimpleMessageDialog";
	public const string HelpSupportDialog = "HelpSupportDialog";
	public const string YourHelpIsNeedDialog = "YourHelpIsNeedDialog";
	public const string OPTOUTSTEPSDialog = "OPTOUTSTEPSDialog";
	public const string GameAppPrefabItem = "GameApp";
	/// <summary>
	/// Screens are parented under m_screenParent and dialogs under m_dialogParent, both with
	/// worldPositionStays false, so each view keeps its prefab's local layout.
	/// </summary>
	public Transform m_screenParent;
	public Transform m_dialogParent;
	/// <summary>
	/// Set when a screen is replaced and emptied by the launch loaders. It holds the GameObject
	/// name, and screens are not renamed after Instantiate, so the name carries Unity's "(Clone)"
	/// suffix rather than the bare constant.
	/// </summary>
	private string _previousScreenName;
	/// <summary>
	/// Used as a stack: the last entry is the top dialog, the one that holds focus.
	/// </summary>
	private List<BaseView> _dialogList = new List<BaseView>();
	private BaseView _currentScreenView = null;
	public string PreViewScreenName
	{
		get
		{
			return this._previousScreenName;
		}
	}
	public string CurrentScreenName
	{
		get
		{
			// Reads the name of the current screen's GameObject, so a current screen must exist
			// when this is called.
			return _currentScreenView.name;
		}

	}
	public BaseView CurrentScreen
	{
		get
		{
			return this._currentScreenView;
		}
	}

    //singleton
    private static GameViewMgr s_instance = null;
	public static GameViewMgr Instance
	{
		get
		{
			// Looks first at the cached instance, then for any GameViewMgr in the scene, and only
			// then creates a new GameObject with the component added.
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(GameViewMgr)) as GameViewMgr;
				if (s_instance == null)
					s_instance = new GameObject("GameViewMgr" + typeof(GameViewMgr).Name).AddComponent<GameViewMgr>();
			}
			return s_instance;
		}
	}

	//monobehavior method
	void Awake()
	{
		// Runs in Awake so GameApp's data is initialised before this object's Start loads any
		// screen.
		GameApp.Instance.InitData();
	}

	//call by the start monobehavior method
	void Start()
	{
		InitStart();
	}

	public void                 InitStart()
	{
		// Pairs with RemoveObserver in OnDestroy; ListNotificationInterests decides which messages
		// arrive.
		MessageEventMgr.Instance.RegisterObserver(this);

		StartCoroutine(loadLaunchScreen());
	}

	IEnumerator loadLaunchScreen()
	{
		// Unlike GotoScreenByName, this sets no TranmitData, runs no enter animation and sends no
		// screen-change message.
		yield return new WaitForSeconds(GameConst.TimeDuration_Tiny);
		GameObject launchScreenPrefab = Singleton<PrefabMgr>.Instance.loadScreenPrefab(LaunchScreen, false);
		GameObject launchScreenGo = GameObject.Instantiate(launchScreenPrefab);
		launchScreenGo.transform.SetParent(m_screenParent, false);
		this._currentScreenView = launchScreenGo.GetComponent<BaseView>();
		this._previousScreenName = string.Empty;
		yield return true;
	}


	//go into puzzle game
	public void EnterRealGame()
	{
		// A player whose top level is still the first level goes straight into play on that level,
		// with in-game music and a first-login log; everyone else lands on the home screen.
		if (Singleton<LevelDataMgr>.Instance.TopLevelID==GameConst.LevelID_FirstLevel)
		{
			GameBGMMgr.PlayMusic(GameBGMType.InGame, true);
            Singleton<LevelDataMgr>.Instance.CurrentLevelID = Singleton<LevelDataMgr>.Instance.TopLevelID;
			Singleton<GTADataMgr>.Instance.LogFirstLogin();
			Instance.GotoScreenByName(PlayGroundView);
		}else
		{
            Instance.GotoScreenByName(HomeScreenView);
		}
	}

	void OnDestroy()
	{
		MessageEventMgr.Instance.RemoveObserver(this);
	}

	IEnumerator loadLaunchView()
	{
		// Builds the launch screen the same way as loadLaunchScreen, without the initial wait.
		GameObject launchScreenPrefab = Singleton<PrefabMgr>.Instance.loadScreenPrefab(LaunchScreen, false);
		GameObject launchScreenGo = GameObject.Instantiate(launchScreenPrefab);
		launchScreenGo.transform.SetParent(m_screenParent, false);
		this._currentScreenView = launchScreenGo.GetComponent<BaseView>();
		this._previousScreenName = string.Empty;
		yield return true;

	}

	void Update()
	{
	}


	public void         GotoScreenByName(string p_strTargetName, Hashtable p_hashTable = null, Action<Hashtable> p_callBack = null)
	{

		GameApp.Instance.ShowTimeStamp("gotoscreen start");

		// Only one screen exists at a time; a screen change leaves the open dialogs in _dialogList
		// untouched.
		if (_currentScreenView != null)
		{
			//record the screen name
			this._previousScreenName = _currentScreenView.name;
			// Unity destroys the object only at the end of the frame, so the field is cleared at
			// once to stop the old screen from being treated as current.
			GameObject.Destroy(_currentScreenView.gameObject);
			_currentScreenView = null;
		}

		//build TransmitVO
		TransmitVO tvo = new TransmitVO();

		tvo.hashTable = p_hashTable;
		tvo.callBack = p_callBack;


		GameObject asset = Singleton<PrefabMgr>.Instance.loadScreenPrefab(p_strTargetName, false);
		GameObject screenGo = GameObject.Instantiate(asset);
		screenGo.transform.SetParent(m_screenParent, false);
		_currentScreenView = screenGo.GetComponent<BaseView>();
		// TranmitData is assigned before RunAnimationOnEnter so the enter logic can already read
		// the caller's table and callback, either of which may be null.
		_currentScreenView.TranmitData = tvo;
		_currentScreenView.RunAnimationOnEnter();

		GameApp.Instance.ShowTimeStamp("gotoscreen end");
		// Observers learn of the switch through "msg_exchange_screen", with the target name as the
		// body.
		MessageEventMgr.Instance.SendNotification("msg_exchange_screen", p_strTargetName, string.Empty);
	}
	// ------------------------end view----------

	public BaseView PopupDialogByDef(string targetDialogName, Hashtable p_hashTable = null, Action<Hashtable> p_callBack = null)
	{
		TransmitVO tvo = new TransmitVO();
		tvo.hashTable = p_hashTable;
		tvo.callBack = p_callBack;
		// Must run before the new dialog is added to _dialogList. It blocks the current top, which
		// is the previous dialog or, if none, the screen; after the Add the new dialog would be
		// the top and would block itself.
		TopViewLoseFocus();
		GameObject dialogPrefab = Singleton<PrefabMgr>.Instance.loadDialogPrefab(targetDialogName, false);
		GameObject dialogGo = GameObject.Instantiate(dialogPrefab);
		// Unlike screens, dialogs are renamed to their definition name, so they carry the bare
		// constant.
		dialogGo.name = targetDialogName;
		dialogGo.transform.SetParent(m_dialogParent, false);
		BaseView dialogView = dialogGo.GetComponent<BaseView>();
		dialogView.TranmitData = tvo;
		dialogView.RunAnimationOnEnter();
		IDialogAnim anim = dialogView.GetComponent<IDialogAnim>();
		SelbeRix.Utils.AudioUtils.PlaySound(Audios.tanchuang.ToString());

		// The IDialogAnim component is optional; without one, only RunAnimationOnEnter runs.
		if (anim != null) 
		{
			anim.Enter();
		}
		_dialogList.Add(dialogView);
		MessageEventMgr.Instance.SendNotification("msg_pop_dialog", targetDialogName, string.Empty);
		return dialogView;
	}

	public void                 RemoveDialog(BaseView dialogView)
	{
		// The object is destroyed even if it was never in the list. Removal happens before
		// TopViewGetFocus so focus returns to the dialog underneath, or to the screen when no
		// dialogs remain.
		if (_dialogList.Contains(dialogView))
		{
			_dialogList.Remove(dialogView);
		}
		GameObject.Destroy(dialogView.gameObject);
		TopViewGetFocus();
	}

	public BaseView             GetTopDialog()
	{
		if (_dialogList.Count > 0)
		{
			// Example: with three open dialogs the top is index 2, the most recently pushed.
			int topIndex = _dialogList.Count - 1;
			return _dialogList[topIndex];
		}
		return null;
	}

	public void                  TopViewGetFocus()
	{
		BaseView topDialog = GetTopDialog();

		// The screen is unblocked only when no dialog is open.
		if (topDialog != null)
		{
			topDialog.RemoveFocusBlock();
		}
		else if (CurrentScreen != null)
		{
			CurrentScreen.RemoveFocusBlock();
		}
	}

	public void                  TopViewLoseFocus()
	{
		BaseView topDialog = GetTopDialog();

		if (topDialog != null)
		{
			topDialog.AddFocusBlock();
		}
		else if (CurrentScreen != null)
		{
            CurrentScreen.AddFocusBlock();
		}
	}

	public BaseView             CurrentActiveView()
	{
		BaseView topDialog = GetTopDialog();

		// Uses the same precedence as the focus methods: top dialog, else the screen, else null
		// before any screen exists.
		if (topDialog != null)
		{
			return topDialog;
		}
		else if (CurrentScreen != null)
		{
			return CurrentScreen;
		}
		return null;
	}

	//----------------------------------------
	//click back key
	//----------------------------------------
	public void OnAndroidBackKeyUp()
	{
	}
	public IList<string> ListNotificationInterests()
	{
		IList<string> notifications = new List<string>();
		// This is the only message subscribed; handleNotification routes it to OnAndroidBackKeyUp.
		notifications.Add("android_back_key_up");
		return notifications;
	}
	public void handleNotification(MessageEvent notification)
	{
		switch (notification.Name)
		{
			case "android_back_key_up":
				OnAndroidBackKeyUp();
				break;
		}
	}
}
