#region

using SelbeRix.UI;
using UnityEngine;
using UnityEngine.UI;

#endregion

/// <summary>
/// Tutorial dialog that lifts the mini-game entries above its own overlay to highlight them, then
/// puts them back when it exits.
/// </summary>
public class MiniGameEntranceTeachDialog : BaseView
{
	public Text textContent;
	public Transform upperLayer;
	private Transform _miniGameItemLayer;
	private Transform _itemLayerOriginalParent;
	private bool _isExiting;
	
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

	/// <summary>
	/// After 0.5 s the entry layer moves to upperLayer with its world position kept, and its start
	/// buttons are disabled so taps go to this dialog; once exit has begun the layer stays where
	/// exit put it back. Exit relies on this having been called, because _miniGameItemLayer is
	/// used there.
	/// </summary>
	public void ReorderHighLightLayer(Transform miniGameItemParentLayer)
	{
		_miniGameItemLayer = miniGameItemParentLayer;
		_itemLayerOriginalParent = miniGameItemParentLayer.parent;
		
		GameUtils.WaitForSecondsDo(0.5f, () =>
		{
			if (_isExiting)
			{
				return;
			}
			miniGameItemParentLayer.transform.SetParent(this.upperLayer, true);
			SetMiniGameItemEnable(false);
		});
	}

	void SetMiniGameItemEnable(bool enabled)
	{
		MiniGameEntranceItem[] miniGameEntranceItems =
			_miniGameItemLayer.GetComponentsInChildren<MiniGameEntranceItem>();
		foreach (MiniGameEntranceItem item in miniGameEntranceItems)
		{
			item.SetStartButtonEnableFromOutside(enabled);
		}
	}

	public void On_ButtonOk_Click(GameObject go)
	{
		this.RunAnimationOnExit();
	}

	public void On_Close_Click(GameObject go)
	{
		this.RunAnimationOnExit();
	}

	public override void RunAnimationOnEnter()
	{
		base.RunAnimationOnEnter();
		this.OnEnterAnimationOver();
	}

	/// <summary>
	/// Buttons are re-enabled and the layer goes back to its original parent before the exit
	/// animation begins.
	/// </summary>
	public override void RunAnimationOnExit()
	{
		base.RunAnimationOnExit();
		
		_isExiting = true;
		SetMiniGameItemEnable(true);
		_miniGameItemLayer.SetParent(_itemLayerOriginalParent, true);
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

		GameViewMgr.Instance.RemoveDialog(this);
	}
}
