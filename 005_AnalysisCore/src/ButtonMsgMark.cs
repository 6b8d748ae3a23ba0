/*
 * Routes a button's clicks to a receiver component by name. Each click on an interactable button
 * sends a message to the receiver, named after the clicked object. A static helper gives one
 * receiver to every marked button under a view, including inactive ones.
 */
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button), typeof(EventTriggerListener))]
public class ButtonMsgMark : MonoBehaviour
{
    private Button target;
    private MonoBehaviour msgReceiver;
    public MonoBehaviour MsgReceiver
    {
        get { return msgReceiver; }
        set { msgReceiver = value; }
    }

    private void OnEnable()
    {
        if (target == null)
        {
            target = GetComponent<Button>();
        }

        // Subscribing on enable and unsubscribing on disable keeps the handler from being added
        // twice when the object is re-enabled.
        EventTriggerListener.Get(target.gameObject).onClick += RaiseButtonEvent;
    }
    private void OnDisable()
    {
        EventTriggerListener.Get(target.gameObject).onClick -= RaiseButtonEvent;
    }

    private void RaiseButtonEvent(GameObject go)
    {
        if (!target.interactable)
        {
            return;
        }

        if (msgReceiver == null)
        {
            Debug.LogError("消息接收者为空");
            return;
        }

        // For a button object named Play the message is On_Play_Click; a receiver without that
        // method is skipped without error.
        msgReceiver.SendMessage(string.Format("On_{0}_Click", go.name), go, SendMessageOptions.DontRequireReceiver);
    }

    public static void RegisterButtonEvent4View(MonoBehaviour p_msgReceiver)
    {
        if (p_msgReceiver == null)
        {
            return;
        }

        ButtonMsgMark[] btns = p_msgReceiver.GetComponentsInChildren<ButtonMsgMark>(true);

        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].MsgReceiver = p_msgReceiver;
        }
    }
}
