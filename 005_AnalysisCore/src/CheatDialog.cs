/*
 * Dialog whose close handler and exit animation both remove it at once through GameViewMgr.
 */
using UnityEngine;

public class CheatDialog : BaseView {
	
	public void OnCloseDialog()
	{
		GameViewMgr.Instance.RemoveDialog (this);
	}

	public override void RunAnimationOnEnter ()
	{
		base.RunAnimationOnEnter ();
	}

	public override void RunAnimationOnExit ()
	{
		base.RunAnimationOnExit ();
		GameViewMgr.Instance.RemoveDialog (this);
	}
}
