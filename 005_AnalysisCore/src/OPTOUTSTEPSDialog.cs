/*
 * Shows the ad opt-out steps, with buttons that open two external ad-choice pages in the system
 * browser. Focus blocking turns the content's input on and off through canvasGroup. OnRefuse
 * removes the dialog directly, without an exit animation or a callback.
 */
#region

using SelbeRix.UI;
using UnityEngine;

#endregion

public class OPTOUTSTEPSDialog : BaseView
{
	public CanvasGroup canvasGroup;

	public override void RunAnimationOnEnter()
	{
		base.RunAnimationOnEnter();
	}

	public override void RunAnimationOnExit()
	{
		base.RunAnimationOnExit();
	}

	public override void OnEnterAnimationOver()
	{
		base.OnEnterAnimationOver();
	}

	#region SetActiveFocusBlock

	public override void AddFocusBlock()
	{
		base.AddFocusBlock();
		this.canvasGroup.interactable = false;
		this.canvasGroup.blocksRaycasts = false;
	}

	/// <summary>
	/// Input comes back only when the base reports that the block was lifted.
	/// </summary>
	public override bool RemoveFocusBlock()
	{
		if (base.RemoveFocusBlock())
		{
			this.canvasGroup.interactable = true;
			this.canvasGroup.blocksRaycasts = true;
		}

		return this.IsFocused;
	}

	#endregion


	/// <summary>
	/// Removes the dialog at once, with no exit animation.
	/// </summary>
	public void OnRefuse()
	{
		GameViewMgr.Instance.RemoveDialog(this);
	}

	public void ClickOpenURL_youradchoices()
	{
		Application.OpenURL("http://www.youradchoices.com");
	}

	public void ClickOpenURL_networkadvertising()
	{
		Application.OpenURL("http://www.networkadvertising.org");
	}
}
