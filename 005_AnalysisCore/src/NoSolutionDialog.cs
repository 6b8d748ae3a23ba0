/*
 * Offers three ways out when the board has no moves: watch a reward video, pay the discounted
 * shuffle cost in coins, or restart. Each path fills _resultTable, and on exit the table goes to
 * the caller's callback. Without an available video, the video button and its icon are greyed out
 * and disabled.
 */
#region

using SelbeRix.Ads;
using SelbeRix.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class NoSolutionDialog : BaseView
{
	public CanvasGroup cgContent;

	public Text textTitle;
	public Text textTip;
	public Text textShuffleCost;
	public Button btnWatchAds;
	public Image freeIcon;
	public Text freeTxt;
	public Button btnSpendCoin;
	public Button btnRestart;

	int _shuffleCost = 0;

	/// <summary>
	/// Filled by the button handlers and passed to the callback on exit. Keys: "result", "source",
	/// and "is_restart".
	/// </summary>
	Hashtable _resultTable = new Hashtable();
	private string _adsTag = AdTags.rewardForGameStuck.ToString();

	private void Start()
	{
		ButtonMsgMark.RegisterButtonEvent4View(this);

		this.updateByViewVO();
	}

	private void Update()
	{
	}

	private void updateByViewVO()
	{
		updateDialogInfo();

		if (!AdsManager.IsRewardVideoAvailable(_adsTag))
		{
			btnWatchAds.interactable = false;
			btnWatchAds.image.color = GameConst.ColorForDisabledButton;
			freeIcon.color = GameConst.ColorForDisabledButton;
			freeTxt.color = GameConst.ColorForDisabledButton;
		}
	}

	private void updateDialogInfo()
	{
		// The cost is read once when the dialog opens; the coin button compares the balance
		// against this stored value.
		_shuffleCost = Singleton<ItemDataMgr>.Instance.ShuffleCostAfterDiscount();
		textShuffleCost.text = _shuffleCost.ToString();
	}

	public override bool RemoveFocusBlock()
	{
		if (base.RemoveFocusBlock())
		{
			this.cgContent.interactable = true;
		}

		return this.IsFocused;
	}

	public override void AddFocusBlock()
	{
		base.AddFocusBlock();

		this.cgContent.interactable = false;
	}

	/// <summary>
	/// Returning false means the back key does not close this dialog, so the player must choose one
	/// of the options.
	/// </summary>
	public override bool IsResponseToBackKey()
	{
		return false;
	}

	/// <summary>
	/// The video is shown only if it is still available when tapped. The dialog closes only when
	/// the status is Successed; other outcomes leave it open.
	/// </summary>
	public void On_ButtonWatchAds_Click(GameObject go)
	{
		if (AdsManager.IsRewardVideoAvailable(_adsTag))
			AdsManager.ShowRewardVideo(_adsTag,
				(status) =>
				{
					if (status == RewardVideoStatus.Successed)
					{
						_resultTable.Add("result", true);
						_resultTable.Add("source", ItemSourceType.FromRewardVideo);
						RunAnimationOnExit();
					}
				});
	}

	public void On_ButtonSpendCoin_Click(GameObject go)
	{
		// Coins are spent only when the balance covers the cost. Otherwise the shop opens and this
		// dialog stays, so the player can buy coins and try again.
		if (Singleton<ItemDataMgr>.Instance.Coin >= _shuffleCost)
		{
			Singleton<ItemDataMgr>.Instance.UseItem(ItemType.coin, _shuffleCost);
			_resultTable.Add("result", true);
			_resultTable.Add("source", ItemSourceType.FromSpendingCoin);
			RunAnimationOnExit();
		}
		else
		{
			GameViewMgr.Instance.PopupDialogByDef(
				"ShopDialog",
				null,
				null);
		}
	}

	public void On_ButtonRestart_Click(GameObject go)
	{
		// The indexer sets these keys whether or not they already exist.
		_resultTable["result"] = false;
		_resultTable["is_restart"] = true;
		AdsManager.ShowInterstitial(AdTags.onRestartLv.ToString());
		RunAnimationOnExit();
	}

	public override void RunAnimationOnEnter()
	{
		base.RunAnimationOnEnter();

		// Input is held for a fixed 1 s, standing in for the length of the entry animation.
		GameUtils.WaitForSecondsDo(1f, () => { OnEnterAnimationOver(); });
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
	}

	public override void OnExitAnimationOver()
	{
		base.OnExitAnimationOver();

		if (this.TranmitData.callBack != null)
			this.TranmitData.callBack(_resultTable);
		GameViewMgr.Instance.RemoveDialog(this);
	}
}
