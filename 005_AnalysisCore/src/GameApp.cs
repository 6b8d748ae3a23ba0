/*
 * Persistent application root, reached through a singleton that is found in the scene or spawned
 * from a prefab. On Awake it starts services: data sync, purchases, analytics, Facebook, ads after
 * a delay, and local notifications. InitData loads dictionary tables, then save-data managers,
 * then screen aspect. It records time spent in the background and on resume either restarts from
 * the launch scene or shows an interstitial. It also forwards Escape as a back message, ticks
 * analytics time every frame and reacts to the Facebook connected message; its aspect helpers
 * compare the screen to the 1080x1920 design ratio.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelbeRix.Ads;
using SelbeRix.Analytics;
using SelbeRix.Analytics.GTA;
using SelbeRix.App;
using SelbeRix.Common;
using SelbeRix.External;
using SelbeRix.Facebook;
using SelbeRix.IAP;
using SelbeRix.Notification;
using SelbeRix.Utils;
using SelbeRix.Utils.SimpleJSON;
using SelbeRix.WebView;
using UnityEngine;

public class GameApp : MonoBehaviour, IMessageObserver
{
    /// <summary>
    /// Current game mode; AnswerArea reads it to choose the source of found words.
    /// </summary>
    public static GameMode Mode = GameMode.Normal;
    public static Player player = new Player();
    /// <summary>
    /// Backing field for Instance; Awake overwrites it with this component.
    /// </summary>
    private static GameApp s_instance;
    public DateTime AppStartTime;
    private DateTime _appEnterBackgroundTime;
    public int TargetFPS = 60;

    public GTAService gtaService;
    public GameTrackData gtaTrackData;
    public AdClientMopub adsMgr;
    private float _screenAspect;
    public float ScreenAspect
    {
        get { return _screenAspect; }
    }

    public static GameApp Instance
    {
        get
        {
            // Lookup order is the cached instance, then any GameApp in the scene, then a new one
            // from the "GameApp" prefab kept across scene loads.
            if (s_instance == null)
            {
                s_instance = FindObjectOfType(typeof(GameApp)) as GameApp;

                if (s_instance == null)
                {
                    GameObject go = PrefabMgr.Instance.loadItemPrefab("GameApp");
                    GameObject inst = Instantiate(go);
                    inst.name = "GameApp";
                    s_instance = inst.GetComponent<GameApp>();
                    DontDestroyOnLoad(inst);
                }
            }
            return s_instance;
        }
    }

    public GameSyncDataController syncDataMgr;

    public void InitData()
    {
        Debugger.LogD("initDictData");
        InitDictData();
        InitGameData();
        InitDeviceData();
    }

    private void Awake()
    {
        s_instance = this;

        Input.multiTouchEnabled = false;
        // The target frame rate is applied 5 seconds after Awake, not immediately.
        StartCoroutine(SetTargetFrameRate());

        AppStartTime = DateTime.Now;
        _appEnterBackgroundTime = AppStartTime;
        InitServices();

        MessageEventMgr.Instance.RegisterObserver(this);
    }

    private void InitDictData()
    {
        DictLevelMgr.LoadDictData();
        DictLocalizationMgr.LoadDictData();
        DictGameConstMgr.LoadDictData();
        DictShopItemMgr.LoadDictData();

        DictItemMgr.LoadDictData();
        DictMiniGameMgr.LoadDictData();
        DictDailyPuzzleMgr.LoadDictData();
    }

    private void InitGameData()
    {
        // Saved data is encrypted only in non-debug builds; this is set before any manager loads
        // data.
        DataStorage.SetEncrypt(!BuildSettings.IsDebug);

        LevelDataMgr.Instance.InitData();
        ItemDataMgr.Instance.InitData();
        ExtraWordMgr.Instance.InitData();
        MiniGamesMgr.Instance.InitData();

        DailyPuzzleMgr.Instance.InitData();

        GameNotificationMgr.Instance.InitData();

        EventDataMgr.Instance.InitData();
    }

    private void InitDeviceData()
    {
        // Aspect is computed only here. Until InitData runs, _screenAspect is 0, which the
        // thin-screen check treats as thin.
        _screenAspect = ((float)Screen.width) / Screen.height;
    }

    public void ShowTimeStamp(string strTag)
    {
        Debugger.LogD(strTag + " : " + DateTime.Now.ToLongTimeString() + " : " + Time.realtimeSinceStartup);
    }

    public bool IsScreenMoreThinThanDesign()
    {
        // Design ratio 1080/1920 = 0.5625. Aspects below 0.5575 count as thinner and above 0.5675
        // as wider, leaving a ±0.005 band treated as matching.
        if (_screenAspect < 0.5575f)
        {
            //设备比较瘦
            return true;
        }
        else
        {
            //设备合理
            return false;
        }
    }
    public bool IsScreenMoreFatThanDesign()
    {
        if (_screenAspect > 0.5675f)
        {
            //设备比较胖
            return true;
        }
        else
        {
            //设备合理
            return false;
        }
    }
    // 当设备太宽时候，画面不用修改大小
    public float ExtraScaleInHeight()
    {
        float extraUpScaleInHeight = 1.0f;


        if (IsScreenMoreThinThanDesign())
        {
            // E.g. a 1080x2340 screen (aspect 0.46) gives 2340 × 1080 / (1080 × 1920) ≈ 1.219.
            extraUpScaleInHeight = Screen.height * GameConst.DesiginResolution_Width / (Screen.width * GameConst.DesiginResolution_Height);
        }
        return extraUpScaleInHeight;
    }

    //当设备太高时候，画面不用修改大小
    public float ExtraScaleInWidth()
    {
        float extraUpScaleInWidth = 1.0f;
        if (IsScreenMoreFatThanDesign())
        {
            // E.g. a 1536x2048 screen (aspect 0.75) gives 1536 × 1920 / (2048 × 1080) ≈ 1.333.
            extraUpScaleInWidth = Screen.width * GameConst.DesiginResolution_Height / (Screen.height * GameConst.DesiginResolution_Width);
        }
        return extraUpScaleInWidth;
    }

    private IEnumerator SetTargetFrameRate()
    {
        yield return new WaitForSeconds(5.0f);
        Application.targetFrameRate = TargetFPS;
    }


    private void Start()
    {
        InitGameForMobile();
    }

    // InitGameForMobile for Platform Android and IOS
    private void InitGameForMobile()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) //返回键
        {
            // Escape is sent as the Android back-key message for listeners to handle.
            MessageEventMgr.Instance.SendNotification("android_back_key_up");
        }
        // Analytics time advances by frame time only while its manager exists.
        if (GTADataMgr.Instance != null)
        {
            GTADataMgr.Instance.TimeTick(Time.deltaTime);
        }
    }

    /// <summary>
    /// Returns true only for a "restore_level" action that carries a value; the value itself is not
    /// applied here.
    /// </summary>
    protected bool DealRedeemAction(JSONNode actionJson)
    {
        bool handled = false;
        if (actionJson != null && actionJson["action"] != null)
        {
            string action = actionJson["action"].Value;
            if (action == "restore_level" && actionJson["value"] != null)
            {
                handled = true;
            }
        }
        return handled;
    }

    /// <summary>
    /// 整合初始化服务
    /// </summary>
    void InitServices()
    {
        Debugger.LogDWarning("new syncDataMgr");
        syncDataMgr = new GameSyncDataController();
        Debugger.LogDWarning("IAPService.Init");
        IAPService.Init(true, new GameIAPDelegate());
        Debugger.LogDWarning("new GtaService");
        gtaService = new GTAService();
        gtaTrackData = new GameTrackData();
        GameAnalytics.Init(gtaService, gtaTrackData);

        // When this flag is set, a second analytics service and track data pair is created and
        // passed to GameAnalytics.Init.
        if (GameConst.GTA_GuiYin)
        {
            GTAService _gtaService = new GTAService();
            GameTrackData _gtaTrackData = new GameTrackData();
            GameAnalytics.Init(_gtaService, _gtaTrackData);
        }
        Debugger.SetLogEnable("ads", true);

        ContinueInitService();
    }

    private void OnLogIn()
    {
        if (FacebookService.IsLoggedIn())
        {
            Debugger.LogDWarning("OnLogIn syncDataMgr");
            if (Instance.syncDataMgr != null)
            {
                // Data sync runs before the connected message is sent.
                Instance.syncDataMgr.CompareAndSyncData();
            }
            Debugger.LogDWarning("facebook login over send msg Msg_FacebookConnected");
            MessageEventMgr.Instance.SendNotification("fbConnected");
        }
    }


    private void OnApplicationPause(bool pause)
    {
        // Going to the background records the time and schedules all local notifications.
        if (pause)
        {
            _appEnterBackgroundTime = DateTime.Now;
            GameNotificationMgr.Instance.AddAllNotifications();
        }
        if (!pause)
        {
            // Resuming during a purchase, a Facebook flow or the support screen returns early, so
            // those round trips trigger neither a restart nor an ad.
            if (IAPService.IsPurchaseBusying() || FacebookService.IsBusying() || SupportService.IsShown())
            {
                return;
            }

            // The threshold in seconds comes from the "backgroundTimeForRestartGame" constant.
            // E.g. with 600, more than 10 minutes away sends the restart message and reloads the
            // Launch scene; a shorter absence requests an interstitial.
            if ((DateTime.Now - _appEnterBackgroundTime).TotalSeconds > DictGameConstMgr.GetValueByKey<int>("backgroundTimeForRestartGame"))
            {
                MessageEventMgr.Instance.SendNotification("msg_game_restart");
                FadeTransition.instance.transitionScene("Launch", 0.5f, 0.5f);
            }
            else
            {
                AdsManager.ShowInterstitial(AdTags.onAppFocus.ToString());
            }
        }
    }

    public void OnLogOver()
    {
        // If failed to log in, show toast
        if (FacebookService.IsLoggedIn())
        {
            // Offers the connected dialog only if the Facebook reward has not been granted yet.
            if (!EventDataMgr.Instance.HasGotFBReward)
            {
                GameViewMgr.Instance.PopupDialogByDef("FaceBookConnectedDialog");
            }
        }
        else
        {
            MessageEventMgr.Instance.SendNotification("fbFail2Connect");
            ParticlesMngr.instance.ShowUrgentMsg(DictLocalizationMgr.GetText("facebook_unconnected"));
        }
        // Registration is logged whether or not login succeeded.
        GTADataMgr.Instance.LogCompletedRegistration();
    }

    public void handleNotification(MessageEvent notification)
    {
        // OnLogIn sends "fbConnected" after a successful login, and that message brings control
        // here.
        if (notification.Name == "fbConnected")
        {
            OnLogOver();
        }
    }

    public IList<string> ListNotificationInterests()
    {
        List<string> result = new List<string>();
        result.Add("fbConnected");
        return result;
    }

    private void OnDestroy()
    {
        MessageEventMgr.Instance.RemoveObserver(this);
    }

    public void ContinueInitService()
    {
        Debugger.LogDWarning("ApiUtils.RequestParams");
        ApiUtils.RequestParams();
        Debugger.LogDWarning("startAdsService");
        StartCoroutine(startAdsService());
        Debugger.SetLogEnable("fb", true);
        Debugger.LogDWarning("FacebookService.Init");
        FacebookService.Init(null, true);
        // Music is set to 40% and sound effects to full volume.
        AudioUtils.SetMusicVolume(0.4f);
        AudioUtils.SetSoundVolume(1f);
        MessageEventMgr.Instance.RegisterObserver(this);
        LocalNotifyServices.Init(GameNotificationMgr.Instance);
    }

    IEnumerator startAdsService()
    {
        Debug.LogWarning("adsMgr=====================================>0");
        // Ads start 20 s after this coroutine begins: 10 s before the client is created with the
        // GDPR flag, then 10 s more before init and the first fetches.
        yield return new WaitForSeconds(10.0f);
        adsMgr = new AdClientMopub(AppService.IsGdprOpen());
        Debug.LogWarning("adsMgr=====================================>1" + adsMgr);
        yield return new WaitForSeconds(10.0f);
        AdsService.Init(adsMgr);
        AdsService.FetchInterstitial();
        AdsService.FetchRewardVideo();
    }

    private void OnEnable()
    {
    }

    private IEnumerator SetGDPRdelay()
    {
        // After 2 s, revokes partner consent when GDPR is open and grants it otherwise.
        yield return new WaitForSeconds(2.0f);

        if (AppService.IsGdprOpen())
        {
            MoPubAndroid.PartnerApi.RevokeConsent();
        }
        else
        {
            MoPubAndroid.PartnerApi.GrantConsent();
        }
    }
}
