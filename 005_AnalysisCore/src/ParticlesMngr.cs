/*
 * Plays pooled particle effects, flies effects and coins along curved paths, and shows a sliding
 * message bar. Start loads every prefab under the preload folder, indexes them by matching their
 * names to ParticleType, and builds one pool per ParticleType. Each pooled object is a holder
 * whose first child is the actual effect, created on first use from the preloaded prefab or from
 * the dynamic folder. Callers reach it through the static instance set in Start, so calls must
 * come after Start. Messages go into msgQueue and one coroutine shows them one at a time in
 * priority order, while ShowUrgentMsg stops that coroutine and plays a fixed DOTween sequence
 * instead.
 */
using DG.Tweening;
using SelbeRix.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/*
动态特效：没有预加载的特效。
静态特效：已经预加载到ParticlesMngr里的指定特效
*/
public class ParticlesMngr : MonoBehaviour 
{
    public Transform screenCenter;
    public GameObject defaultCoinBtn;
    
    public List<GameObject> allParticles;
    /// <summary>
    /// Filled by IndexParticles and holds only the types whose name matches a preloaded prefab;
    /// other types are loaded from DYNAMIC_PARTICLE_PATH on demand by AddParticleChild.
    /// </summary>
    public Dictionary<ParticleType, GameObject> indexedParticles;

    /// <summary>
    /// One pool per ParticleType value, created even for types that have no preloaded prefab.
    /// </summary>
    public Dictionary<ParticleType, ObjectPool<GameObject>> particlePools; 
    public static ParticlesMngr instance;
    public const string PRELOD_PARTICLE_PATH = "Prefabs/PreLoadParticles/";
    public const string DYNAMIC_PARTICLE_PATH = "Prefabs/DynamicLoadParticles/";

    public Canvas canvas;

    /// <summary>
    /// Parent for idle pooled holders and for free-standing effects; OnReleaseParticel moves
    /// holders back here.
    /// </summary>
    public Transform particleLayer;

    //消息提示条相关
    public RectTransform messageBody;
    public Text messageText;
    /// <summary>
    /// With the default values a queued message slides in over 0.5 s, rests 1 s and slides out over
    /// 1 s, so each one takes 2.5 s in CheckAndShowMsg; the w component is used only by the urgent
    /// sequence.
    /// </summary>
    [Tooltip("提示条的时间配置（4个分量以此表示：提示条出来的用时、提示条静止不动的用时、提示条消失的用时、提示条在新消息弹出时快速消失的用时）")]
    public Vector4 msgTimeConfig = new Vector4(0.5f, 1f, 1f, 0.1f);
    public List<SimpleMessage> msgQueue = new List<SimpleMessage>();

    /// <summary>
    /// Added to the screen-space depth of both ends in PlayFollowFlyParticle when matchCanvasZ is
    /// set; negative values pull the points toward the camera.
    /// </summary>
    public float layer3DDeltaDis = -10;
    /// <summary>
    /// Anchored Y of messageBody when shown, reduced by the top safe-area distance; 0 is the hidden
    /// position.
    /// </summary>
    public float messageOffsetY = 134;

    private Sequence _sequence;
    /// <summary>
    /// True from the moment CheckAndShowMsg starts until its queue empties; the AddMsg methods read
    /// it so they don't start a second coroutine.
    /// </summary>
    private bool isCastingMsg;
    /// <summary>
    /// Handle of the running CheckAndShowMsg, kept so ShowUrgentMsg can stop it.
    /// </summary>
    private Coroutine _msgCoroutine;

    // Use this for initialization
    void Start ()
    {
        instance = this;
        LoadPreLoadEffects();
        // Indexing reads allParticles, so loading must run first.
        IndexParticles();
    }

    void _makeSequence()
    {
        // Built once and kept with auto-kill off so ShowUrgentMsg can restart it: a quick retract
        // over w, slide in over x, hold for y, then slide out over z.
        _sequence = DOTween.Sequence();
        _sequence.SetAutoKill(false);
        _sequence.Append(messageBody.DOAnchorPosY(0, msgTimeConfig.w)).Append(messageBody.DOAnchorPosY(messageOffsetY - ScreenSafeArea.GetToTopDistance(), msgTimeConfig.x)).AppendInterval(msgTimeConfig.y).Append(messageBody.DOAnchorPosY(0, msgTimeConfig.z));
    }

    /// <summary>
    /// 当对象池向栈中获取对象时额外的操作函数，必须的参数
    /// </summary>
    /// <param name="target"></param>
    private void OnGetObject(GameObject target)
    {
        target.SetActive(true);
    }

    /// <summary>
    /// 当对象池从栈中释放对象时额外的操作函数，必须的参数
    /// </summary>
    /// <param name="target"></param>
    private void OnReleaseObject(GameObject target)
    {
        target.SetActive(false);
        target.transform.SetParent(this.particleLayer);
    }

    /// <summary>
    /// 加载预加载的特效
    /// </summary>
    private void LoadPreLoadEffects()
    {
        allParticles = Resources.LoadAll<GameObject>(PRELOD_PARTICLE_PATH).ToList();
    }

    private void IndexParticles()
    {
        particlePools = new Dictionary<ParticleType, ObjectPool<GameObject>>();
        indexedParticles = new Dictionary<ParticleType, GameObject>();
        // The casts from 0 to size-1 assume ParticleType values run contiguously from 0; a prefab
        // name that matches a type already added makes Dictionary.Add throw.
        var size = Enum.GetNames(typeof(ParticleType)).Length;
        for (int i = 0; i < allParticles.Count; i++)
        {
            for (int j = 0; j < size; j++)
            {
                if (allParticles[i].name == ((ParticleType)j).ToString())
                {
                    indexedParticles.Add((ParticleType)j,allParticles[i]);
                }
            }
        }
       
        for (int i = 0; i < size; i++)
        {
            // Every type gets a pool, so particlePools[type] finds an entry for any defined value.
            particlePools.Add((ParticleType)i,new ObjectPool<GameObject>(OnGetParticel,OnReleaseParticel));
        }
    }
    /// <summary>
    /// 在指定世界坐标播放指定的特效
    /// </summary>
    /// <param name="worldPosition">世界坐标</param>
    /// <param name="type">特效类型</param>
    /// <param name="delayHideTime">隐藏时间</param>
    public GameObject PlayParticleAt(Vector3 worldPosition, ParticleType type,float delayHideTime)
    {
        // The pool hands the holder back inactive (OnGetParticel); AddParticleChild gives it its
        // effect child the first time it is used.
        var particle = particlePools[type].Get();
        AddParticleChild(particle,type);
        particle.transform.SetParent(particleLayer,false);
        particle.name = type.ToString();
        particle.transform.position = worldPosition;
        particle.SetActive(true);
        // Only a positive delay schedules the return to the pool; zero or a negative value throws.
        if (delayHideTime>0)
        {
            GameUtils.WaitForSecondsDo(delayHideTime, () =>
            {
                particlePools[type].Release(particle);
            });
        }
        else
        {
            throw new Exception("错误！第三个参数不能传负值，否则物体不会被重复利用而多消耗内存，如必须使用，请在适当时机对本函数返回的GanmeObject进行销毁操作！");
        }

        return particle;
    }

    /// <summary>
    /// 将特效附加到指定的父物体下面
    /// </summary>
    /// <param name="worldPosition">世界坐标</param>
    /// <param name="type">特效类型</param>
    /// <param name="parent">父物体</param>
    /// <param name="addInPool">是否加入对象池管理</param>
    /// <param name="path">路径</param>
    /// <returns></returns>
    public GameObject PlayParticleAt(Vector3 worldPosition, ParticleType type, Transform parent,bool addInPool,string path = DYNAMIC_PARTICLE_PATH)
    {
        GameObject particle = null;
        // The pooled branch uses the type's preloaded or dynamic prefab. The other branch loads the
        // type's prefab from the folder `path` and leaves destroying it to the caller. Both show it
        // under `parent`.
        if (addInPool)
        {
            // Nothing here schedules a release; the caller keeps the pooled holder and is the one
            // to hand it back through particlePools[type].
            particle = particlePools[type].Get();
            AddParticleChild(particle, type);
            particle.transform.SetParent(parent, false);
            particle.SetActive(true);
        }
        else
        {
            var particlePrefab = Resources.Load<GameObject>(path + type.ToString());
            if (particlePrefab != null)
            {
                particle = Instantiate(particlePrefab,parent,false);
            }
        }
        particle.name = type.ToString();
        // Set after parenting, so the given world position holds whatever the parent is.
        particle.transform.position = worldPosition;
        return particle;
    }
    

    private GameObject AddParticleChild(GameObject parent,ParticleType type)
    {
        GameObject particleObj;
        // A holder keeps its effect child across pool cycles, so the prefab is instantiated only
        // on first use, and a preloaded prefab is preferred over a dynamic load.
        if (parent.transform.childCount <= 0)
        {
            
            if (indexedParticles.ContainsKey(type))
            {
                particleObj = Instantiate(indexedParticles[type], parent.transform, false);
            }
            else
            {
                var particlePrefab = Resources.Load<GameObject>(DYNAMIC_PARTICLE_PATH + type.ToString());
                particleObj = Instantiate(particlePrefab,parent.transform,false);
            }
        }
        else
        {
            particleObj = parent.transform.GetChild(0).gameObject;
        }
        return particleObj;
    }

    private void OnGetParticel(GameObject target)
    {
        // Get leaves the holder hidden; each caller activates it only after parenting and
        // positioning it.
        target.SetActive(false);
    }

    private void OnReleaseParticel(GameObject target)
    {
        target.transform.SetParent(particleLayer);
        target.SetActive(false);
        // Clears the local offset left by a flight; GetChild(0) relies on AddParticleChild having
        // run for every holder that was taken from the pool.
        target.transform.GetChild(0).localPosition = Vector3.zero;
    }

    public void PlayFollowFlyParticle(Vector3 startWorldPos, ParticleType type, Vector3 endWorldPos, Action<Object> callBack, Object target, CurveFlyConfig config = null,bool matchCanvasZ = false)
    {
        Vector3 realEndPos;
        Vector3 realStartPos;
        if (matchCanvasZ)
        {
            // Projecting to screen space and back with the depth shifted by layer3DDeltaDis moves
            // a point along its camera ray: with the default -10, a point 50 units in front of the
            // camera ends 40 units in front, at the same screen spot.
            var sp = canvas.worldCamera.WorldToScreenPoint(startWorldPos);
            sp.z += layer3DDeltaDis;//对2D物体的显示物体进行Z轴缩小，从而确保2D的物体显示在3D物体的上面
            var ep = canvas.worldCamera.WorldToScreenPoint(endWorldPos);
            ep.z += layer3DDeltaDis;//对2D物体的显示物体进行Z轴缩小，从而确保2D的物体显示在3D物体的上面
            realStartPos = canvas.worldCamera.ScreenToWorldPoint(sp);
            realEndPos = canvas.worldCamera.ScreenToWorldPoint(ep);
        }
        else
        {
            realStartPos = startWorldPos;
            realEndPos = endWorldPos;
        }

        
        var go = particlePools[type].Get();
        var particle = AddParticleChild(go, type);
        particle.SetActive(false);
        go.SetActive(true);
        
        var rect = go.GetComponent<RectTransform>();
        if (rect == null)
        {
            rect = go.AddComponent<RectTransform>();
        }
        // config must be non-null despite its default. The holder is offset randomly from the
        // start while the child is put exactly at the start, so the child begins displaced by -vec
        // from its holder; for example, disX 50 leaves the child at local x -50.
        var disX = Random.Range(config.startXOffsetRange.x, config.startXOffsetRange.y);
        var disY = Random.Range(config.startYOffsetRange.x, config.startYOffsetRange.y);

        var vec = new Vector3(disX,disY,0);
        
        rect.SetParent(particleLayer, false);
        rect.position = realStartPos;//为了让Local偏移从这里开始计算偏移量
        rect.localPosition += vec;
        particle.transform.SetParent(rect, false);
        particle.transform.position = realStartPos;
        particle.name = type.ToString();
        // The tweens start one frame later. The child's move to local zero over radiusTime, the
        // holder's random spin and the holder's move to the end combine into a curved path.
        GameUtils.WaitForFramesDo(1, () =>
        {
            particle.transform.DOLocalMove(Vector3.zero, config.radiusTime).SetEase(config.radiusCurve);
            rect.DORotate(new Vector3(0,0,Random.Range(config.rotateAngleRange.x,config.rotateAngleRange.y)), config.rotateTime, RotateMode.WorldAxisAdd);
            particle.gameObject.SetActive(true);
            rect.DOMove(realEndPos, config.positionTime).SetEase(config.moveCurve).OnComplete(() =>
            {
                if (callBack != null)
                {
                    callBack.Invoke(target);
                }
                GameUtils.WaitForSecondsDo(config.delayTimeToHide, () =>
                {
                    go.gameObject.SetActive(false);
                });
                // Hiding follows delayTimeToHide; the holder goes back to the pool 1 second after
                // arrival, or after the hide if that comes later, and its position is reset then.
                GameUtils.WaitForSecondsDo(Mathf.Max(1.0f, config.delayTimeToHide), () =>
                {
                    particlePools[type].Release(go);
                    // Reset after release so the holder does not keep the end position.
                    rect.position = realStartPos;
                });
            });
        });
    }

    /// <summary>
    /// 随机生成几个金币，从指定du度往指定从生成的位置飞，飞一定距离就回收
    /// 金币飞到终点后，金币数目需要增加【飞了几个金币，就增加多少枚】
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    /// <param name="coinNum"></param>
    /// <param name="config"></param>
    /// <param name="callBack"></param>
    /// <param name="increment">金币跳动幅度</param>
    /// <param name="intervalTime">金币跳动间隔</param>
    public void PlayFlyCoinAnim(Transform startPos, Transform endPos, int coinNum, CurveFlyConfig config, Action callBack, int increment = 50, float intervalTime = 0.2f)
    {
        // A null start falls back to screenCenter; a null end sends the coins to the CoinManager
        // icon and shows defaultCoinBtn only for the length of the flight.
        var start = startPos != null ? startPos.position : screenCenter.position;
        if (endPos != null)
        {
            var end = endPos.position;
            StartCoroutine(Fly(start, end, coinNum, config, callBack, increment,intervalTime));
        }
        else
        {
            defaultCoinBtn.SetActive(true);
            var end = CoinManager.Current.coinIcon.gameObject.transform.position;
            StartCoroutine(Fly(start, end, coinNum, config, () =>
            {
                defaultCoinBtn.SetActive(false);
                if (callBack != null)
                {
                    callBack.Invoke();
                }
            }, increment, intervalTime));
        }
    }

    private IEnumerator Fly(Vector3 startPos,Vector3 endPos, int coinNum, CurveFlyConfig config, Action callBack, int increment = 50, float intervalTime = 0.2f)
    {
        // Waits one frame before and one after TopViewLoseFocus. CoinManager.Current is then moved
        // under particleLayer, and its button is disabled until all coins are counted.
        yield return null;
        GameViewMgr.Instance.TopViewLoseFocus();
        yield return null;
        CoinManager.Current.transform.SetParent(particleLayer);

        if (CoinManager.Current.button != null)
        {
            CoinManager.Current.button.interactable = false;
        }
        // num starts one above coinNum, so the first arrival reports coinNum and each later one
        // one less; for 3 coins the notifications carry 3, 2 and 1.
        var num = coinNum + 1;
        AudioUtils.PlaySound(Audios.jiaobiao_01.ToString());
        for (int i = 0; i < coinNum; i++)
        {
            var p = config.GetMyRandomClonedOne();
            var flag = i % 2 == 0;
            // Each coin gets its own clone with a fixed sideways offset that alternates side and
            // grows: with increment 50, coin 0 starts at local x -50, coin 1 at +100 and coin 2 at
            // -150.
            p.startXOffsetRange = new Vector2((i + 1) * increment, (i + 1) * increment) * (flag ? -1f : 1f);
            
            ParticlesMngr.instance.PlayFollowFlyParticle(startPos, ParticleType.fx_jinbi_trail, endPos, (o) =>
            {
                ParticlesMngr.instance.PlayParticleAt(endPos, ParticleType.fx_jinbi_hit, 1f);
                MessageEventMgr.Instance.SendNotification("msg_update_coin_text", --num);
                AudioUtils.PlaySound(Audios.jinbi.ToString());
            }, null, p,false);
            yield return new WaitForSeconds(intervalTime);
        }
        // Coins launch intervalTime apart; this pause after the loop uses
        // CurveManager.instance.coinFly, not the passed config.
        yield return new WaitForSeconds(CurveManager.instance.coinFly.positionTime);
        // Announces the changed coin total, then puts CoinManager back under its own parent,
        // re-enables its button and the top view, and only then runs the callback. With coinNum 0
        // the loop is skipped but all of this still happens.
        MessageEventMgr.Instance.SendNotification("msg_goldcoin_count_changed", null, String.Empty);
        CoinManager.Current.transform.SetParent(CoinManager.Current.parent);
        if (CoinManager.Current.button != null)
        {
            CoinManager.Current.button.interactable = true;
        }
        GameViewMgr.Instance.TopViewGetFocus();
        if (callBack != null)
        {
            callBack.Invoke();
        }
    }

    /// <summary>
    /// 置顶展示消息，具有最高的优先级
    /// </summary>
    /// <param name="message"></param>
    /// <param name="clearOldMsgs">是否要清除了未展示的旧的消息</param>
    public void ShowUrgentMsg(string message,bool clearOldMsgs = true)
    {
        // Empty text is ignored. Otherwise the text is replaced at once and the sequence restarts
        // from its retract step. Any running queue coroutine is stopped and isCastingMsg is reset,
        // so the next AddMsg starts a fresh coroutine; if clearOldMsgs is false, the kept messages
        // wait for that next AddMsg.
        if (string.IsNullOrEmpty(message))
        {
            return;
        }
        messageBody.DOKill();

        messageText.text = message;

        if (_sequence == null)
        {
            _makeSequence();
        }
        _sequence.Restart(true);
        if (_msgCoroutine != null)
        {
            StopCoroutine(_msgCoroutine);
            _msgCoroutine = null;
        }
        isCastingMsg = false;
        if (clearOldMsgs)
        {
            msgQueue.Clear();
        }
    }
    /// <summary>
    /// 在特定的条件下添加消息：条件满足的话就添加一条消息
    /// 规定：消息队列的消息数量为0、状态为没有正在播放消息
    /// </summary>
    /// <param name="message">消息内容</param>
    public void AddMsgOnlyWhenFree(string message)
    {
        // Adds only when the queue is empty and nothing is showing, with priority 0, so this
        // message never waits behind others.
        if (!(msgQueue.Count > 0 || isCastingMsg))
        {
            msgQueue.Add(new SimpleMessage(message,0));
            _msgCoroutine = StartCoroutine(CheckAndShowMsg());
        }
    }

    /// <summary>
    /// 添加一条消息，如果没有消息正在展示的话，添加一条消息就会触发消息展示流程
    /// </summary>
    /// <param name="message">消息内容</param>
    /// <param name="priority">优先级：数越大的优先级越大</param>
    public void AddMsg(string message, int priority)
    {
        msgQueue.Add(new SimpleMessage(message, priority));
        // StartCoroutine runs CheckAndShowMsg up to its first yield straight away, which sets
        // isCastingMsg, so several AddMsg calls in one frame start only one coroutine.
        if (!isCastingMsg)
        {
            _msgCoroutine = StartCoroutine(CheckAndShowMsg());
        }
    }

    /// <summary>
    /// 添加一条消息，如果没有消息正在展示的话，添加一条消息就会触发消息展示流程
    /// </summary>
    /// <param name="msg"></param>
    public void AddMsg(SimpleMessage msg)
    {
        msgQueue.Add(msg);
        if (!isCastingMsg)
        {
            _msgCoroutine = StartCoroutine(CheckAndShowMsg());
        }
    }

    private IEnumerator CheckAndShowMsg()
    {
        isCastingMsg = true;
        // Only the head is shown; a message added while it plays changes only which message comes
        // next.
        while (msgQueue.Count > 0)
        {
            messageText.text = msgQueue[0].message;
        
            messageBody.DOAnchorPosY(messageOffsetY - ScreenSafeArea.GetToTopDistance(), msgTimeConfig.x);
            yield return new WaitForSeconds(msgTimeConfig.y + msgTimeConfig.x);
            messageBody.DOAnchorPosY(0, msgTimeConfig.z);
            yield return new WaitForSeconds(msgTimeConfig.z);
            // The head is removed only if something is still queued.
            if (msgQueue.Count > 0)
            {
                msgQueue.RemoveAt(0);
            }
            // Puts higher priorities first (see CompareTo); List.Sort is not stable, so messages
            // with equal priority may change order.
            msgQueue.Sort();
        }
        isCastingMsg = false;
    }
}

/// <summary>
/// SimpleMessage
/// </summary>
[Serializable]
public class SimpleMessage : IComparable<SimpleMessage>
{
    public string message;
    public int priority;

    public SimpleMessage(string msg, int priority)
    {
        this.message = msg;
        this.priority = priority;
    }

    public int CompareTo(SimpleMessage y)
    {
        // Gives descending order, since a larger priority compares as smaller: priority 5 sorts
        // before priority 1.
        return priority > y.priority ? -1 : (priority < y.priority ? 1 : 0);
    }
}
