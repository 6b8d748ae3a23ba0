/*
 * Drives one butterfly coin through three stages: a looping idle animation with a random start, a
 * fade-in when the level's initial drop ends, and a flight along a curved path that ends with a
 * notification and self-destruction. It registers with MessageEventMgr in Start and unregisters in
 * OnDestroy. It listens only for msg_levelinitdropover. The animator integer "state" holds 1 for
 * idle and 2 for flying, and idle never overrides a flight already set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ButterflyCoinItem : MonoBehaviour, IMessageObserver {
    public Animator animator;
    public Image imageButterfly;
    public GameObject particle;

    #region Constant
    /// <summary>
    /// Both clip names are played or selected through the animator. The integer parameter that
    /// switches between them is named by AnimationState.
    /// </summary>
    private const string AnimationName_Idle = "Ani_hudie_01";
    private const string AnimationName_Fly = "Ani_hudie_01_fly";
    private const string AnimationState = "state";
    #endregion

    void Start() {
        MessageEventMgr.Instance.RegisterObserver(this);
        StartAnimationIdle();
    }

    void OnDestroy() {
        MessageEventMgr.Instance.RemoveObserver(this);
    }

    // Update is called once per frame
    void Update() {

    }

    private void StartAnimationIdle() {
        // Used as the normalized start time, so coins that share the prefab do not flap in step.
        var randomStartTime = UnityEngine.Random.Range(0, 8.0f);
        // State 2 means a flight has already started, so idle must not restart over it.
        if(animator.GetInteger(AnimationState) != 2) {
            animator.Play(AnimationName_Idle, -1, randomStartTime);
            animator.SetInteger(AnimationState, 1);
        }
    }

    /// <summary>
    /// Hiding sets the alpha to zero rather than deactivating the image, so a later DOFade can
    /// bring it back.
    /// </summary>
    public void showCoin(bool isShow) {
        if (isShow) {
            imageButterfly.color = Color.white;
            particle.SetActive(true);
        } else {
            imageButterfly.color = new Color(1,1,1, 0);
            particle.SetActive(false);
        }
    }

    /// <summary>
    /// A fade-in ends by calling showCoin(true), which also turns the particle on. A fade-out only
    /// lowers alpha and leaves the particle as it was.
    /// </summary>
    public IEnumerator ShowFadeEffect(bool isFadeIn, float delay = 0f) {
        yield return new WaitForSeconds(delay);
        if (isFadeIn) {
            imageButterfly.DOFade(1, 0.5f).OnComplete(delegate() {
                this.showCoin(true);
            });
        } else {
            imageButterfly.DOFade(0, 0.5f);
        }
        yield return true;
    }

    public void StartAnimationFly() {
        animator.SetInteger(AnimationState, 2);
    }

    /// <summary>
    /// Reparents while keeping the world position, then flies 1.5 s through a random control point
    /// to the target. The object is destroyed at the end, so it must not be reused after this call.
    /// </summary>
    public void ResetParentAndFlyToTarget(Transform parentLayer , Vector3 worldPosition) {
        Vector3 lastPos = this.transform.position;
        this.transform.SetParent(parentLayer, true);
        StartAnimationFly();
        var middlePos = (this.transform.position + worldPosition) /2;
        // The control point lies within ±3 units of the midpoint in x and y. For example, a start
        // of (0,0) and a target of (4,2) give a midpoint of (2,1), so the curve passes somewhere
        // in x 1 to 5 and y 0 to 4 before reaching the target.
        var bezierPos = middlePos + new Vector3(UnityEngine.Random.Range(-3f, 3f), UnityEngine.Random.Range(-3f, 3f), 0);

        var path = new List<Vector3>();
        path.Add(bezierPos);
        path.Add(worldPosition);
        AudioUtils.PlaySound(Audios.jiaobiao_01.ToString());
        this.transform.DOPath(path.ToArray(), 1.5f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).OnUpdate(delegate () {
            Vector3 deltaPos = this.transform.position - lastPos;
            deltaPos.z = 0f;
            // Turns the coin so its up axis points along its motion on the screen plane. Moving
            // right gives -90 and moving left gives 90.
            float angleZ = Vector3.SignedAngle(Vector3.up, deltaPos, Vector3.forward);
            this.transform.eulerAngles = new Vector3(0, 0, angleZ);
            lastPos = this.transform.position;
        }).OnComplete(delegate() {
            MessageEventMgr.Instance.SendNotification("msg_on_minicoin_fly_over");  
            AudioUtils.PlaySound(Audios.jiaobiao_02.ToString());
            Destroy(this.gameObject);
        } );
        // The fade starts after 1 s and lasts 0.5 s, so it finishes just as the 1.5 s path ends.
        StartCoroutine(ShowFadeEffect(false, 1f));
    }

    /// <summary>
    /// Spawns a coin at a random spot within ±5 units of the origin at 0.01 scale and sends it
    /// flying. The animator is looked up in the children before the flight uses it.
    /// </summary>
    public static void TestResetParentAndFlyToTarget(Transform parentLayer, Vector3 worldPosition) {
        var prefab = Singleton<PrefabMgr>.Instance.loadItemPrefab("ButterflyItem");
        var butterflyGo = GameObject.Instantiate(prefab);
        butterflyGo.transform.position = Vector3.zero + new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), 0);
        butterflyGo.transform.localScale = 0.01f * Vector3.one;
        var coinItem = butterflyGo.GetComponent<ButterflyCoinItem>();
        coinItem.animator = coinItem.GetComponentInChildren<Animator>();
        coinItem.ResetParentAndFlyToTarget(parentLayer,worldPosition);
    }

    #region MessageEvent
    public IList<string> ListNotificationInterests() {
        IList<string> notiList = new List<string>{
            "msg_levelinitdropover",
        };
        return notiList;
    }

    public void handleNotification(MessageEvent notification) {
        switch (notification.Name) {
            case "msg_levelinitdropover": {
                    // Fades the coin in half a second after the initial drop finishes.
                    StartCoroutine(ShowFadeEffect(true, 0.5f));
                }
                break;
            default:
                break;
        }
    }
    #endregion
}
