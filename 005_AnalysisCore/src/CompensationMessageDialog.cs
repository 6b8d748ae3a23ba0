/*
 * Shows up to rewardItemList.Count compensation rows with an optional title and a message. A claim
 * click blocks input and plays a coin flight when any item is a coin; the exit then starts from
 * the flight's completion callback, or at once when there is no coin. Exit broadcasts a coin-count
 * change and plays DialogAnim. When the animation ends, the dialog is removed and then the
 * TransmitData callback receives its hashTable. The focus-block overrides turn the CanvasGroup's
 * interaction on and off.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelbeRix;
using SelbeRix.Analytics;
using SelbeRix.App;
using SelbeRix.Common;
using SelbeRix.Facebook;
using SelbeRix.IAP;
using SelbeRix.Notification;
using SelbeRix.Utils;
using SelbeRix.Mail;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class CompensationMessageDialog : BaseView {
	
	public List<CompensationRewardItem> rewardItemList;

	public Transform coinFlyStartPoint;

	public CanvasGroup canvasGroup;

	public Text textTitle;
	public Text textContent;

	private List<CommonRewardItemData> _compensationDataList;

	// Use this for initialization
	void Start () {
		ButtonMsgMark.RegisterButtonEvent4View (this);
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void SetCompensationData(List<CommonRewardItemData> dataList)
	{
		_compensationDataList = dataList;
		UpdateItemList();
	}

	public void SetMessageTitleAndContent(string strTitle, string strContent)
	{
		// A null or empty title leaves whatever text the title label already shows.
		if (strTitle != null && strTitle.Length > 0) {
			textTitle.text = strTitle;
		}
		textContent.text = strContent;
	}

	void UpdateItemList()
	{
		for (int i = 0;i < rewardItemList.Count;i++) {
			// Rows past the data count are hidden, and data past the row count is not shown: three
			// rows and two items hide the third row.
			if (i < _compensationDataList.Count) {
				rewardItemList[i].SetCompasationData(_compensationDataList[i]);
			} else {
				rewardItemList[i].gameObject.SetActive(false);
			}
		}
	}

	public void On_btnClaim_Click(GameObject go)
	{
		Debugger.LogD ("CompensationMessageDialog click claim button event");
		// Switches off the CanvasGroup at once, so a second click cannot start another flight.
		AddFocusBlock ();

		bool needFly = false;
		foreach (CommonRewardItemData data in _compensationDataList) {
			if (data.itemType == ItemType.coin) {
				needFly = true;
				break;
			}
		}

		if (needFly) {
			// Exit waits for the flight's completion callback rather than running now.
			ParticlesMngr.instance.PlayFlyCoinAnim (coinFlyStartPoint, CoinManager.Current.coinIcon.transform, 5, CurveManager.instance.coinFly, () =>{
				RunAnimationOnExit();
			}, 50, 0.2f);
		} else {
			RunAnimationOnExit();
		}
		
	}

	public override void RunAnimationOnEnter ()
	{
		base.RunAnimationOnEnter ();
	}

	public override void RunAnimationOnExit ()
	{
		base.RunAnimationOnExit ();
		// Sent as the exit begins, before the animation plays.
		MessageEventMgr.Instance.SendNotification ("msg_goldcoin_count_changed", null, string.Empty);
		
		DialogAnim anim = this.GetComponent<DialogAnim> ();
		anim.Exit ();
	}

	public override void OnExitAnimationOver ()
	{
		base.OnExitAnimationOver ();
		// The dialog is removed first, and only then does the callback run with the transmitted
		// hashTable.
		GameViewMgr.Instance.RemoveDialog (this);
		if (TranmitData != null && TranmitData.callBack != null) {
			TranmitData.callBack (TranmitData.hashTable);
		}
	}

	public override void OnEnterAnimationOver ()
	{
		base.OnEnterAnimationOver ();
	}

	public override void AddFocusBlock ()
	{
		base.AddFocusBlock ();

		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;

	}

	public override bool RemoveFocusBlock ()
	{
		// Interaction comes back only when this removal releases the last block.
		if (base.RemoveFocusBlock ()) {
			canvasGroup.interactable = true;
			canvasGroup.blocksRaycasts = true;
		}

		return IsFocused;
	}
}
