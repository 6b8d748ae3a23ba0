/*
 * Plays the game scene's effects: the level start effect, the hint marker, letter removal bursts,
 * weather layers and reward-cell markers. It registers as a message observer in Start and responds
 * to level load, level start, drop-down end and puzzle star messages by starting the matching
 * coroutine or switching the weather. Awake publishes the component through the static Instance,
 * which PlayEffectCharButtonRemove uses to find its parent layer. Most effects are copies of
 * inactive template objects that are activated, placed and then destroyed after a fixed delay.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRix.Utils;
using UnityEngine;

public class GameEffect : MonoBehaviour, IMessageObserver
{
    //Layout
    public Transform contentLayer;

    public GameController gameController;

    //Effects
    public GameObject effectStart;
    public GameObject effectHint;
    public GameObject[] effectCharButtonRemove;
    public GameObject[] effectWeather;
    public Transform effectSuperscriptStartPos;
    public GameObject effectSuperscriptTrail;
    public GameObject effectSuperscriptHit;
    public GameObject effectPuzzleStarAppear;
    public GameObject[] pressedEffect;
    public Transform playGroundScaleLayer;


    /// <summary>
    /// Set in Awake to the most recently awakened GameEffect.
    /// </summary>
    public static GameEffect Instance
    {
        get { return s_GameEffect; }
    }

    private static GameEffect s_GameEffect = null;

    void Awake()
    {
        s_GameEffect = this;
    }

    // Use this for initialization
    void Start()
    {
        // The templates start hidden; PlayEffectHint reactivates each copy it makes from
        // effectHint.
        effectStart.gameObject.SetActive(false);
        effectHint.gameObject.SetActive(false);

        MessageEventMgr.Instance.RegisterObserver(this);
    }

    void OnDestroy()
    {
        MessageEventMgr.Instance.RemoveObserver(this);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shows the start effect for 2 seconds, then hides it.
    /// </summary>
    IEnumerator PlayEffectLevelStart()
    {
    
        if (effectStart != null)
        {
            effectStart.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(2.0f);
        effectStart.gameObject.SetActive(false);
    }

    /// <summary>
    /// After delay, places a copy of the hint template at the parent's origin, scaled by
    /// innerScale, plays the Ani_hint clip and destroys the copy after 1 second. Because SetParent
    /// is called with false, the zero local position centres it on parentNode.
    /// </summary>
    public IEnumerator PlayEffectHint(Transform parentNode, float innerScale, float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject go = Instantiate(effectHint);
        go.SetActive(true);
        go.transform.SetParent(parentNode, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = innerScale * Vector3.one;
        Animation anima = go.GetComponentInChildren<Animation>();
        anima.Play("Ani_hint");
        yield return new WaitForSeconds(1.0f);
        Destroy(go);

        yield return true;
    }

    //Remove effect and broken effect
    public IEnumerator PlayEffectCharButtonRemove(Vector3 position, float scale, bool isRotated, int colorIndex)
    {
        // colorIndex chooses the prefab, so it must be a valid index into effectCharButtonRemove.
        // The world position is set before parenting with worldPositionStays true, so the burst
        // stays where the button was. Rotated buttons turn it 90 degrees about z, and it is
        // destroyed after 1.3 s.
        GameObject goEffect = Instantiate(effectCharButtonRemove[colorIndex]);
        goEffect.SetActive(true);
        goEffect.transform.position = position;
        goEffect.transform.SetParent(Instance.playGroundScaleLayer, true);
        if (isRotated)
        {
            goEffect.transform.Rotate(0.0f, 0.0f, 90.0f);
        }
        goEffect.transform.localScale = scale * Vector3.one;
        yield return new WaitForSeconds(1.3f);
        Destroy(goEffect);
    }

    public IEnumerator PlayEffectPressed(Vector3 position, int colorIndex)
    {
        // A colorIndex of -1 is only logged, and no effect is spawned for any index.
        if (colorIndex == -1)
        {
            Debugger.LogDError("error in colorIndex : " + colorIndex);
        }


        yield return true;
    }

    private void RemoveAllPressedEffect()
    {
        
    }

    public void ShowWeather(WeatherType type)
    {
        foreach (GameObject go in effectWeather)
        {
            go.SetActive(false);
        }

        if (type == WeatherType.None)
        {
            return;
        }

        // Every layer is switched off first, so at most one stays active, and None returns with
        // all of them off. Enum values map to the slot one lower, so value 3 turns on
        // effectWeather[2], and values below 1 are clamped to slot 0.
        int index = Mathf.Max(0, (int) type - 1);
        effectWeather[index].SetActive(true);
    }

    /// <summary>
    /// For each reward cell of the current level, turns on the button's reward display and drops a
    /// hit effect with a sound on its reward layer; each hit is destroyed after 1 second. The loop
    /// has no yield, so every cell is handled in the same frame.
    /// </summary>
    public IEnumerator SuperscriptFlyEffect()
    {
        List<int> cellIdList = Singleton<LevelDataMgr>.Instance.GetLevelRewardContentList();
        if ((null == cellIdList) || (cellIdList.Count <= 0))
        {
            yield return true;
        }
        else
        {
            foreach (int id in cellIdList)
            {
                CharButton cb = gameController.GetCharButtonByID(id);
	
                Vector3 posTo = cb.rewardLayer.position;
                cb.ShowRewardEffect(true);
                GameObject hitGo = Instantiate(effectSuperscriptHit);
                hitGo.SetActive(true);
                // Parented with local values first, then moved to the world position so it lands
                // exactly on posTo.
                hitGo.transform.SetParent(ParticlesMngr.instance.particleLayer, false);
                hitGo.transform.position = posTo;
                AudioUtils.PlaySound(Audios.jiaobiao_02.ToString());
                GameUtils.WaitForSecondsDo(1.0f, () =>
                {
                    Destroy(hitGo);
                });
            }
        }
    }

    /// <summary>
    /// Places effects like SuperscriptFlyEffect, but parents them to the play ground layer, leaves
    /// the button's reward display alone and plays one sound after the loop instead of one per
    /// cell.
    /// </summary>
    public IEnumerator ButterflyCoinAppearEffect()
    {
        List<int> cellIdList = Singleton<LevelDataMgr>.Instance.GetLevelRewardContentList();
        if ((null == cellIdList) || (cellIdList.Count <= 0))
        {
            yield return true;
        }
        else
        {
            foreach (int id in cellIdList)
            {
                CharButton cb = gameController.GetCharButtonByID(id);
	
                Vector3 posTo = cb.rewardLayer.position;
                GameObject hitGo = Instantiate(effectSuperscriptHit);
                hitGo.SetActive(true);
                hitGo.transform.SetParent(gameController.GameUI.playGroudScaleLayer, false);
                hitGo.transform.position = posTo;
                GameUtils.WaitForSecondsDo(1.0f, () =>
                {
                    Destroy(hitGo);
                });
            }
            AudioUtils.PlaySound(Audios.jiaobiao_02.ToString());
        }
    }

    /// <summary>
    /// Waits GameConst.TimeDuration_Tiny, then gives each daily reward cell that has no reward yet
    /// its reward and an appear effect that is destroyed after 1 second. Cells that already have a
    /// reward get no effect, but the sound still plays once per cell.
    /// </summary>
    public IEnumerator PuzzleStarCoinAppearEffect()
    {
        List<int> cellIdList = Singleton<DailyPuzzleMgr>.Instance.GetLevelRewardContentList();
        if ((null == cellIdList) || (cellIdList.Count <= 0))
        {
            yield return true;
        }
        else
        {
            yield return new WaitForSeconds(GameConst.TimeDuration_Tiny);
            foreach (int id in cellIdList)
            {
                CharButton cb = gameController.GetCharButtonByID(id);
                if (!cb.WithReward)
                {
                    cb.SetReward(true, true);
                    Vector3 posTo = cb.rewardLayer.position;
                    GameObject appearGo = Instantiate(effectPuzzleStarAppear);
                    appearGo.SetActive(true);
                    appearGo.transform.SetParent(gameController.GameUI.playGroudScaleLayer, false);

                    appearGo.transform.position = posTo;
                    GameUtils.WaitForSecondsDo(1.0f, () =>
                    {
                        Destroy(appearGo);
                    });
                }
                AudioUtils.PlaySound(Audios.jiaobiao_02.ToString());
            }
        }
    }
    
    public IList<string> ListNotificationInterests()
    {
        IList<string> notiList = new List<string>
        {
            GameEventType.Msg_Effect_LevelStart,
            GameEventType.Msg_LevelOnLoad,
            GameEventType.Msg_LevelWin,
            GameEventType.Msg_LevelInitDropDownOver,
            GameEventType.Msg_OnPuzzleStarCoinAppear,
            GameEventType.Msg_OnAnswerCorrect,
            GameEventType.Msg_OnReleaseFromLastLetter,
        };
        return notiList;
    }

    public void handleNotification(MessageEvent notification)
    {
        switch (notification.Name)
        {
            case GameEventType.Msg_Effect_LevelStart:
                StartCoroutine(PlayEffectLevelStart());
                break;
            case GameEventType.Msg_LevelOnLoad:
	            // Normal mode takes the weather from the current pack; every other mode takes it
	            // from the current daily month.
	            WeatherType weatherType = WeatherType.None;
	            if(GameApp.Mode == GameMode.Normal)
	            {
					weatherType = (WeatherType)Singleton<LevelDataMgr>.Instance.CurDictPack.weather;
				}
				else
	            {
		            int monthId = Singleton<DailyPuzzleMgr>.Instance.CurrentMonthlyData().monthID;
		            weatherType = (WeatherType)DictDailyPuzzleMgr.GetPuzzleMonthByID(monthId).weather;
	            }
                ShowWeather(weatherType);
                break;
            case GameEventType.Msg_LevelWin:
                break;
            case GameEventType.Msg_LevelInitDropDownOver:
            {
                // The superscript markers are shown only in normal mode.
                if(GameApp.Mode == GameMode.Normal)
                {
                    StartCoroutine(SuperscriptFlyEffect());
                }
            }
            break;
             case GameEventType.Msg_OnPuzzleStarCoinAppear:
                {
                    StartCoroutine(PuzzleStarCoinAppearEffect());
                }
            break;
            case GameEventType.Msg_OnReleaseFromLastLetter:
                break;
            default:
                break;
        }
    }
}
