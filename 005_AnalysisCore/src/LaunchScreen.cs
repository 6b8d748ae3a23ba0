/*
 * Starts the app from the launch screen: Start registers for messages and immediately sets the
 * GDPR state through AppService before calling EnterRealGame. Separately, a
 * "dgpr_manualSelectResult" message carrying the user's GDPR choice logs that choice and calls
 * GameViewMgr.InitStart. The observer registered in Start is removed in OnDestroy.
 */
using SelbeRix.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaunchScreen : BaseView, IMessageObserver
{
    void Awake()
    {

    }

    void Start()
    {
        MessageEventMgr.Instance.RegisterObserver(this);
        InitState();
    }

    void OnDestroy()
    {
        MessageEventMgr.Instance.RemoveObserver(this);
    }

    void InitState()
    {
        SelbeRix.App.AppService.SetGdprOpen(false, true);

        GameViewMgr.Instance.EnterRealGame();
    }

    /// <summary>
    /// gdpr 选择回调处理
    /// </summary>
    /// <param name="isOpen"></param>
    void GdprUserSelectResult(bool isOpen)
    {
        Debug.LogWarning("GDPR:HiSDK:user set GDPR is：" + isOpen);
        GameViewMgr.Instance.InitStart();
    }

    public void handleNotification(MessageEvent notification)
    {
        if (notification.Name == "dgpr_manualSelectResult")
        {
            // The message body must be a boxed bool; any other type makes this cast throw.
            bool isOpen = (bool)notification.Body;
            GdprUserSelectResult(isOpen);

        }
    }

    public IList<string> ListNotificationInterests()
    {
        IList<string> il = new List<string>();
        il.Add("dgpr_manualSelectResult");
        return il;
    }
}
