/*
 * Shows a finish dialog with its effect object switched on at Start. The OK button plays the
 * DialogAnim exit, and the dialog removes itself once that exit completes. While a focus block is
 * on, its CanvasGroup takes no input.
 */
using UnityEngine;

public class FinishGameDialog : BaseView {
	
	public GameObject effect;
	
	public CanvasGroup canvasGroup;

	// Use this for initialization
	void Start () 
	{
		effect.SetActive (true);
	}
	
	
	public void OnbtnOKClick()
	{
		RunAnimationOnExit();
	}

	public override void RunAnimationOnEnter ()
	{
		base.RunAnimationOnEnter ();
	}

	public override void RunAnimationOnExit ()
	{
		base.RunAnimationOnExit ();
		DialogAnim dialogAnim = GetComponent<DialogAnim>();
		dialogAnim.Exit();
	}

	public override void OnExitAnimationOver ()
	{
		base.OnExitAnimationOver ();
		GameViewMgr.Instance.RemoveDialog (this);
	}

	public override void AddFocusBlock ()
	{
		base.AddFocusBlock ();
		this.canvasGroup.interactable = false;
		this.canvasGroup.blocksRaycasts = false;
	}
	
	public override bool RemoveFocusBlock ()
	{
		if (base.RemoveFocusBlock ()) {
			this.canvasGroup.interactable = true;
			this.canvasGroup.blocksRaycasts = true;
		}
		return IsFocused;
	}
}
