/*
 * A teaching overlay that lifts a caller-supplied list of buttons onto btnParentLayer after a
 * short delay and returns them to their first parent when it closes. Only the OK button is wired
 * in Start, to start the DialogAnim exit. When that exit finishes, the caller's callback receives
 * null and the dialog removes itself. _exiting stops a delayed lift from running after a close has
 * already put the buttons back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HintAndShuffleTeachDialog : BaseView
{
    public Image imageBg;
    public Transform btnParentLayer;
    public Button btnOk;

    private List<Button> _btnList;
    private Transform _btnParentOriginal;
    private bool _exiting;

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(btnOk.gameObject).onClick = On_ButtonOk_Click;
        initData();
        updateByTranmitVO();
    }

    private void initData()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 根据传输数据更新界面
    /// </summary>
    private void updateByTranmitVO()
    {
    }

    /// <summary>
    /// Expects at least one button, since every button later returns to the parent of the first
    /// one.
    /// </summary>
    public void ReorderCharButton(List<Button> buttonList)
    {
        _btnList = buttonList;
        _btnParentOriginal = _btnList[0].transform.parent;
        // Waits 0.5 seconds before lifting the buttons, unless the dialog has closed meanwhile. World
        // positions are kept, so the buttons stay where they are on screen.
        GameUtils.WaitForSecondsDo(0.5f,()=> {
            if (_exiting)
                return;
            foreach (Button btn in _btnList)
            {
                btn.transform.SetParent(btnParentLayer, true);           
            }
        });
    }

    public void On_ButtonOk_Click(GameObject go)
    {
        RunAnimationOnExit();
    }

    public void On_Close_Click(GameObject go)
    {
        RunAnimationOnExit();
    }

    public override void RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();
    }

    public override void RunAnimationOnExit()
    {
        base.RunAnimationOnExit();
        // Set before the buttons are restored, so a close within the half-second delay keeps the
        // pending lift from moving them again.
        _exiting = true;

        foreach (Button btn in _btnList)
        {
            // Uses the parent remembered in ReorderCharButton; world positions are kept, so the
            // buttons stay put on screen.
            btn.transform.SetParent(_btnParentOriginal, true);
        }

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
        if (TranmitData.callBack != null)
        {
            // No data is passed; the callback only learns that the dialog has closed.
            TranmitData.callBack(null);
        }
        GameViewMgr.Instance.RemoveDialog(this);
    }
}
