/*
 * Tutorial dialog that highlights a clue button by moving it under btnParentLayer half a second
 * after ReorderBtnClue, keeping its on-screen position. Clicking that button or closing runs the
 * exit path, which returns the button to its recorded parent and plays DialogAnim's exit. When
 * that animation finishes, the TransmitData callback receives null and GameViewMgr removes the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClueTipTeachDialog : BaseView {

	public Image imageBg;

	// your attached userClue canvas layer
	public Transform btnParentLayer;

	private Button _btnShowClue;
	private Transform _btnParentOriginal;
	/// <summary>
	/// Set by RunAnimationOnExit and read by the delayed callback queued in ReorderBtnClue.
	/// </summary>
	private bool _exiting;



	// Use this for initialization
	void Start () {
		initData ();
		updateByTranmitVO ();
	}
	
	//release listener
	void OnDestroy()
	{
		if (_btnShowClue != null) {
			// The button lives under another parent, so the click handler added in ReorderBtnClue
			// is removed here.
			EventTriggerListener.Get (_btnShowClue.gameObject).onClick -= On_ButtonUseClue_Click;
		}

	}

	void initData()
	{
	}

	// Update is called once per frame
	void Update () {

	}

	void updateByTranmitVO()
	{

	}


	public void ReorderBtnClue(Button btnShowClue)
	{
		_btnShowClue = btnShowClue;
		// Recorded before the delayed move so that RunAnimationOnExit can put the button back
		// where it came from.
		_btnParentOriginal = _btnShowClue.transform.parent;
		if (_btnShowClue != null) {
			EventTriggerListener.Get (_btnShowClue.gameObject).onClick += On_ButtonUseClue_Click;
		}

		GameUtils.WaitForSecondsDo (0.5f, () =>{
			// closed within the delay: the button is already back
			if (_exiting)
				return;
			_btnShowClue.transform.SetParent(btnParentLayer, true);
		});

	}

	public void On_ButtonUseClue_Click(GameObject go)
	{
		RunAnimationOnExit ();
	}

	public void On_Close_Click(GameObject go)
	{
		RunAnimationOnExit ();
	}

	public override void RunAnimationOnEnter ()
	{
		base.RunAnimationOnEnter ();
		// No enter animation is played, so the block added by the base call is released
		// immediately.
		OnEnterAnimationOver ();
	}

	public override void RunAnimationOnExit ()
	{
		base.RunAnimationOnExit ();
		_exiting = true;
		_btnShowClue.transform.SetParent (_btnParentOriginal, true);
		DialogAnim anim = this.GetComponent<DialogAnim> ();
		anim.Exit ();
	}

	public override void OnEnterAnimationOver ()
	{
		base.OnEnterAnimationOver ();
		updateByTranmitVO ();
	}

	public override void OnExitAnimationOver ()
	{
		base.OnExitAnimationOver ();
		if (TranmitData.callBack != null) {
			TranmitData.callBack (null);
		}
		GameViewMgr.Instance.RemoveDialog (this);
	}
}
