/*
 * Shows a tutorial about removing ads. The OK and close buttons both start the DialogAnim exit.
 * When the exit ends, the callback gets null and the dialog is removed.
 */
#region

using SelbeRix.UI;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class NoAdsTeachDialog : BaseView
{
	public Image imageBg;

	private void Start()
	{
		ButtonMsgMark.RegisterButtonEvent4View(this);
		this.initData();
		this.updateByTranmitVO();
	}

	private void initData()
	{
	}

	private void Update()
	{
	}

	private void updateByTranmitVO()
	{
	}

	public void On_ButtonOk_Click(GameObject go)
	{
		this.RunAnimationOnExit();
	}

	public void On_Close_Click(GameObject go)
	{
		this.RunAnimationOnExit();
	}

	/// <summary>
	/// Calls OnEnterAnimationOver at once, with no entry animation to wait for.
	/// </summary>
	public override void RunAnimationOnEnter()
	{
		base.RunAnimationOnEnter();
		this.OnEnterAnimationOver();
	}

	public override void RunAnimationOnExit()
	{
		base.RunAnimationOnExit();
		DialogAnim dialogAnim = this.GetComponent<DialogAnim>();
		dialogAnim.Exit();
	}

	public override void OnEnterAnimationOver()
	{
		base.OnEnterAnimationOver();
		this.updateByTranmitVO();
	}

	public override void OnExitAnimationOver()
	{
		base.OnExitAnimationOver();
		// Reads callBack without a null check on TranmitData, so the dialog must be opened with
		// TranmitData set.
		if (this.TranmitData.callBack != null)
			this.TranmitData.callBack(null);
		GameViewMgr.Instance.RemoveDialog(this);
	}
}
