/*
 * Tells the player the Facebook account is connected and grants the first-connection coin reward.
 * The reward is added, marked as received and synced as soon as the dialog starts. The claim
 * button only plays a coin-fly animation from itself to the coin counter, and closes the dialog
 * when that animation ends. On exit a coin-count notification goes out, and the focus methods lock
 * or unlock the controls through the CanvasGroup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SelbeRix.Facebook;

public class FaceBookConnectedDialog : BaseView
{
	public Text tittle;
	public Text description;
	public GameObject giftIcom;
	public Text giftNum;
	public GameObject claimBtn;
	public CanvasGroup canvasGroup;

	// Use this for initialization
	void Start () 
	{
		//描述信息
		description.text = DictLocalizationMgr.GetText("facebook_connected");
		// The shown amount and the granted amount both read the "firstConnected" constant, so they
		// always match.
		giftNum.text = DictGameConstMgr.GetValueByKey<int>("firstConnected").ToString();
		//领取奖励
		KeyValuePair<ItemType, int> getItemKV = GetTargetItemByGift ();
		// The grant happens here at Start, not on the claim tap, so closing the dialog any other
		// way still leaves the coins added.
		Singleton <ItemDataMgr>.Instance.AddItem(getItemKV.Key, getItemKV.Value, ItemSourceType.FromConnectFB, MiniGameID.None);
		Singleton<EventDataMgr>.Instance.HasGotFBReward = true;
		GameApp.Instance.syncDataMgr.SyncData ();
	}

	private KeyValuePair<ItemType, int> GetTargetItemByGift()
	{
		return new KeyValuePair<ItemType, int>(ItemType.coin,DictGameConstMgr.GetValueByKey<int>("firstConnected"));
	}
	
	public void OnbtnClaimClick()
	{
		ParticlesMngr.instance.PlayFlyCoinAnim(claimBtn.transform, CoinManager.Current.coinIcon.transform, 6, CurveManager.instance.coinFly, delegate {
			RunAnimationOnExit();
		},50,0.2f);
	}

	public override void RunAnimationOnEnter ()
	{
		base.RunAnimationOnEnter ();
	}

	public override void RunAnimationOnExit ()
	{
		base.RunAnimationOnExit ();
		// Sent before the exit animation starts, so coin displays can pick up the new total while
		// the dialog slides away.
		MessageEventMgr.Instance.SendNotification ("msg_goldcoin_count_changed", null, string.Empty);
		
		DialogAnim dialogAnim = GetComponent<DialogAnim>();
		if(dialogAnim != null)
		{
			dialogAnim.Exit();
		}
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
		// Controls come back only when the base class reports the block lifted; the return value
		// is the focus state either way.
		if (base.RemoveFocusBlock ()) {
			this.canvasGroup.interactable = true;
			this.canvasGroup.blocksRaycasts = true;
		}
		return IsFocused;
	}
}
