/*
 * Confirmation popup that reports the player's choice back to whoever opened it. Each button
 * starts the exit animation and then calls TranmitData.callBack, if one was given, with a
 * hashtable whose "result" is VALUE_SUCCESS for the close button or VALUE_CANCEL for cancel.
 * MiniGameFindNewWord passes MiniGameQuitCallBack here and acts only on success.
 */
using ItemDataStructure;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameQuitDialog : BaseView {

    // Use this for initialization
    void Start () {
        ButtonMsgMark.RegisterButtonEvent4View(this);
    }

    public void On_ButtonClose_Click(GameObject go)
    {
        RunAnimationOnExit();
        Hashtable hash = new Hashtable();
        hash.Add("result", TransmitKeyValue.VALUE_SUCCESS); 
        if (TranmitData.callBack != null)
        {
            TranmitData.callBack(hash);
        }
    }

    public void On_ButtonCancel_Click(GameObject go)
    {
        RunAnimationOnExit();
        Hashtable hash = new Hashtable();
        hash.Add("result", TransmitKeyValue.VALUE_CANCEL);
        if (TranmitData.callBack != null)
        {
            TranmitData.callBack(hash);
        }
    }

    public override void RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();
    }

    public override void RunAnimationOnExit()
    {
        base.RunAnimationOnExit();

        DialogAnim dialogAnim = GetComponent<DialogAnim>();
        dialogAnim.Exit();
    }

    public override void OnEnterAnimationOver()
    {
        base.OnEnterAnimationOver();
    }

    public override void OnExitAnimationOver()
    {
        base.OnExitAnimationOver();
        // The popup is removed from GameViewMgr once its exit animation has finished.
        GameViewMgr.Instance.RemoveDialog(this);
    }
}
