/*
 * A star sprite that fades in after the level's initial drop and can fly along a curve to a target
 * point. It registers as a message observer in Start and unregisters in OnDestroy, and it responds
 * only to "msg_levelinitdropover". ResetParentAndFlyToTarget moves it along a curved path while it
 * spins and fades, sends a completion notification and destroys itself.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SelbeRix.Utils;

public class PuzzleStarItem : MonoBehaviour,IMessageObserver
{
    private const string AnimationState = "state";

    public Image imageButterfly;
    public GameObject particle;

    void Start()
    {
        MessageEventMgr.Instance.RegisterObserver(this);
        StartAnimationIdle();
    }

    private void OnDestroy()
    {
        MessageEventMgr.Instance.RemoveObserver(this);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void StartAnimationIdle()
    {

    }

    /// <summary>
    /// Visibility is controlled by the image alpha and the particle object; the image stays enabled
    /// either way.
    /// </summary>
    public void showCoin(bool isShow)
    {
        if (isShow)
        {
            imageButterfly.color = Color.white;
            particle.SetActive(true);
        }
        else
        {
            imageButterfly.color = new Color(1,1,1,0);
            particle.SetActive(false);
        }
    }

    public IEnumerator ShowFadeEffect(bool isFadeIn, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        if (isFadeIn)
        {
            // The particle comes on only after the fade-in completes, through showCoin; fading out
            // does not turn it off.
            imageButterfly.DOFade(1.0f, 0.5f).OnComplete(()=> {
                showCoin(true);
            });
        }
        else
        {
            imageButterfly.DOFade(0.0f, 0.5f);
        }
        yield return true;

    }


    public void StartAnimationFly()
    {
    }

    public void ResetParentAndFlyToTarget(Transform parentLayer, Vector3 worldPosition, bool isInGame = true)
    {
        // With worldPositionStays true the star keeps its place on screen while it changes layer.
        this.transform.SetParent(parentLayer, true);
        StartAnimationFly();

        Vector3 midPoint = (transform.position + worldPosition) / 2;
        // The control point is the midpoint pushed up to 3 units in x and y, which bends the path
        // to one side.
        Vector3 controllPoint = midPoint + new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f), 0);

        //注意这里必须是List<Vector3>类型，不然DOPath会转换一次Transform，会导致大问题
        List<Vector3> pathPoints = new List<Vector3>();
        pathPoints.Add(controllPoint);
        pathPoints.Add(worldPosition);

        // The sign of the angle from the start to the target, measured around the control point,
        // tells which way the path bends; the spin is set to run against that bend.
        float angle = Vector3.SignedAngle(transform.position - controllPoint, worldPosition - controllPoint, Vector3.forward);
        Debugger.LogD("angle before : " + angle);
        float rotateSpeed = 5;
        if (angle > 0)
        {
            rotateSpeed = -rotateSpeed;
        }

        AudioUtils.PlaySound(Audios.jiaobiao_01.ToString());
        // The tween takes 1.5 s, and the fade-out queued below waits 1 s and lasts 0.5 s, so the
        // star is fully transparent when it arrives.
        transform.DOPath(pathPoints.ToArray(), 1.5f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).OnUpdate(() =>
        {
            // The star turns 5 degrees on each tween update, so the total turn depends on the
            // frame count.
            transform.Rotate(new Vector3(0, 0, rotateSpeed));
        }).OnComplete(() =>
        {
            // The notification name tells a level from the puzzle summary screen; the star
            // destroys itself after sending it.
            if(isInGame)
            MessageEventMgr.Instance.SendNotification("msg_on_puzzle_star_fly_over");
            else
                MessageEventMgr.Instance.SendNotification("msg_on_puzzle_star_fly_over_in_puzzle_summary");

            AudioUtils.PlaySound(Audios.jiaobiao_02.ToString());

            Destroy(this.gameObject);
        });

        StartCoroutine(ShowFadeEffect(false, 1));
    }

    /// <summary>
    /// 调试用，测试用
    /// </summary>
    /// <param name="parentLayer"></param>
    /// <param name="worldPosition"></param>
    public static void TestResetParentAndFlyToTarget(Transform parentLayer, Vector3 worldPosition)
    {
        GameObject tempPrefab = Singleton<PrefabMgr>.Instance.loadItemPrefab("PuzzleStarItem");
        GameObject tempObj = Object.Instantiate(tempPrefab);
        // The test star starts at a random point up to 5 units from the world origin and is scaled
        // down to 0.01.
        tempObj.transform.position = Vector3.zero + new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), 0);
        tempObj.transform.localScale = 0.01f * Vector3.one;
        PuzzleStarItem item = tempObj.GetComponent<PuzzleStarItem>();

        item.ResetParentAndFlyToTarget(parentLayer, worldPosition);
    }

    #region 消息事件处理
    public IList<string> ListNotificationInterests()
    {
        IList<string> list;
        list = new List<string>();

        list.Add("msg_levelinitdropover");

        return list;
    }
    public void handleNotification(MessageEvent notification)
    {
        switch (notification.Name)
        {
            case "msg_levelinitdropover":
                // The star fades in half a second after the level's initial drop ends.
                this.StartCoroutine(ShowFadeEffect(true, 0.5f));
                break;
            default:
                break;
        }
    }
    #endregion
}
