/*
 * Lifts a given list of CharButton objects onto btnParentLayer half a second after
 * ReorderCharButton, disabling their triggers while they are there. When the dialog exits, it puts
 * them back with their triggers on. Entering skips any animation and calls the enter-over step at
 * once, and the DialogAnim exit removes the dialog when it completes. _exiting keeps a delayed
 * lift from undoing a close that already restored the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SelbeRix.Utils;

public class LevelGridRewardTeachDialog : BaseView {
    
	public Image imageBg;
	public Transform btnParentLayer;
	private List<CharButton> charButtonList;
	private Transform _btnParentOriginal;
	private bool _exiting;

    // Use this for initialization
    void Start ()
    {
        ButtonMsgMark.RegisterButtonEvent4View(this);

		initData();
		updateByTranmitVO();
	}

    private void OnDestroy()
    {
        
    }

    private void initData()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// 根据传输数据更新界面
	/// </summary>
	private void updateByTranmitVO()
	{
	}
	
	public void ReorderCharButton(List<CharButton> rewardCharButtonList)
	{
        charButtonList = rewardCharButtonList;
		// Needs a non-empty list; the first button's parent becomes the return parent for all of
		// them.
		_btnParentOriginal = charButtonList[0].transform.parent;
        GameUtils.WaitForSecondsDo(0.5f,()=> {
            // Closed within the delay: the buttons are already back and live.
            if (_exiting)
                return;
            foreach (CharButton btn in charButtonList)
            {
                btn.transform.SetParent(btnParentLayer, true);
                // While lifted, the buttons ignore input; RunAnimationOnExit turns them back on.
                btn.SetTriggerEnable(false);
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

	public override void RunAnimationOnEnter ()
	{
		base.RunAnimationOnEnter ();

        // No enter animation runs; the enter-over step follows at once.
        OnEnterAnimationOver();
	}

	public override void RunAnimationOnExit ()
	{
		base.RunAnimationOnExit ();
        // Set before restoring, so a lift still waiting on its delay returns early instead.
        _exiting = true;

        // Guarded so an exit without a prior ReorderCharButton call leaves the buttons untouched.
        if (charButtonList != null && charButtonList.Count > 0)
        {
            foreach (CharButton btn in charButtonList)
            {
                btn.transform.SetParent(_btnParentOriginal, true);
                btn.SetTriggerEnable(true);
            }
        }
        DialogAnim dialogAnim = GetComponent<DialogAnim>();
		dialogAnim.Exit();
	}

	public override void OnEnterAnimationOver ()
	{
		base.OnEnterAnimationOver ();

		updateByTranmitVO();
	}

	public override void OnExitAnimationOver ()
	{
		base.OnExitAnimationOver ();

		GameViewMgr.Instance.RemoveDialog (this);
	}
}
