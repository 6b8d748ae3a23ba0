/*
 * Shows or hides a coin image through its alpha and can fade it in or out as a coroutine. It
 * registers with the message system on Start and unregisters on destroy, subscribing to a single
 * message that it takes no action on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NormalCoinItem : MonoBehaviour , IMessageObserver
{
    public Image imageCoin;



    // Use this for initialization
    void Start () {
        MessageEventMgr.Instance.RegisterObserver(this);
    }

    void OnDestroy () {
        MessageEventMgr.Instance.RemoveObserver(this);
    }
	
	// Update is called once per frame
	void Update () {
	}

    void StartAnimationIdle()
    {



    }

    public void showCoin(bool isShow)
    {
        if (isShow)
        {
            imageCoin.color = Color.white;
        }
        else
            imageCoin.color = new Color(1, 1, 1, 0);
    }


    /// <summary>
    /// Waits delay seconds, then fades over 0.5 seconds; a fade-in sets the colour to opaque white
    /// when done. Must be run with StartCoroutine.
    /// </summary>
    public IEnumerator ShowFadeEffect(bool isFadeIn, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        if (isFadeIn)
        {
            imageCoin.DOFade(1, 0.5f).OnComplete(()=> {
                showCoin(true);
            });
        }
        else
        {
            imageCoin.DOFade(0, 0.5f);
        }

        yield return true;
    }

    public void StartAnimationFly()
    {
        
    }



    public void ResetParentAndFlyToTarget(Transform parentLayer, Vector3 worldPosition, bool isInGame = true)
    {
      
    }

    public IList<string> ListNotificationInterests()
    {
        var list = new List<string>();
        list.Add("msg_levelinitdropover");
        return list;
    }

    public void handleNotification(MessageEvent notification)
    {
        switch (notification.Name)
        {
            case "msg_levelinitdropover":
                break;
        }
    }

}
