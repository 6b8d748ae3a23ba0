/*
 * Fills the shop's item slots from the IAP service's product list and hides any slot whose product
 * is missing or already bought. Each matched slot gets a purchase button, its coin amount from the
 * shop dictionary and a localized price. Its extra no-ads goods stay visible only when all three
 * conditions for showing them hold. After an "onIapSuccess" message, UpdateData hides newly bought
 * items. Closing announces a coin-count change and hands removal to GameViewMgr once the exit
 * animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using SelbeRix.App;
using SelbeRix.Common;
using SelbeRix.IAP;
using SelbeRix.Utils;
public class ShopDialog : BaseView, IMessageObserver {

	
	public GameObject oneOffTittle;
	public List<IAPItems> allItems;
	public List<GameObject> coinGlow;
	public CanvasGroup canvasGroup;
	public void On_btnClose_Click()
	{
		RunAnimationOnExit();
	}
	private void Start()
	{
		SetItemsData();
		MessageEventMgr.Instance.RegisterObserver(this);
	}
	public void SetItemsData() {
		List<IAPInfoResource> iaps = new List<IAPInfoResource>();
		iaps.AddRange(IAPService.GetIAPInfoResource());
		int pkBoughtCount = 0;
		for (int i = 0; i < iaps.Count; i++) {
			// Bought products are dropped from the working copy, so their slots find no match
			// below and get hidden. i is stepped back so the element that shifts into slot i is
			// still checked; for example, with keys a, b, c and b bought, c moves to index 1 and
			// is tested next.
			if (EventDataMgr.IsEventTriggered(string.Format("{0}_bought", iaps[i].iap_key)))
			{ 
				iaps.RemoveAt(i);
				i--;
				pkBoughtCount++;
			}
		}
		// The one-off title is hidden only when exactly four listed products are marked bought.
		if (pkBoughtCount == 4)
		{
			oneOffTittle.SetActive(false);
		}
		for (int i = 0; i < allItems.Count; i++) {
			bool got = false;
			for (int j = 0; j < iaps.Count; j++) {
				if (allItems[i].data.iap_key == iaps[j].iap_key) {
					got = true;
					// The slot's data is replaced by the service's entry for the same key, and
					// later UpdateData calls read that entry.
					allItems[i].data = iaps[j];
					HiSDKIAPButton iapButton = allItems[i].GetComponent<HiSDKIAPButton>();
					if (iapButton == null) {
						iapButton = allItems[i].gameObject.AddComponent<HiSDKIAPButton>();
					}
					iapButton.SetIAPButtonInfo(iaps[j]);
					DictShopItem shopItem = DictShopItemMgr.getShopItemByID(allItems[i].data.iap_key);
					allItems[i].mainGoodsNum.text = shopItem.coin.ToString();
					allItems[i].currentcyNum.text = IAPService.GetIAPLocalizedPrice(iaps[j].iap_key);
					// Sub goods stay visible only when the shop item's noads value is positive,
					// the player doesn't already have no-ads and the stored showExtraNoAds flag is
					// positive; failing any one of these hides them.
					if (shopItem.noads<=0 || Singleton<EventDataMgr>.Instance.IsNoAds || DataStorage.GetInt(AppService.CATEG_APPPARAMS, "showExtraNoAds", 0) <= 0)
					{
						for (int k = 0; k < allItems[i].subGoodsNum.Count; k++)
						{
							allItems[i].subGoodsNum[k].gameObject.SetActive(false);
							allItems[i].subGoodsIcon[k].gameObject.SetActive(false);
						}
					}
					// The no-ads package slot is hidden once the player already has no-ads.
					if (allItems[i].data.iap_key == "pkg_noads" && Singleton<EventDataMgr>.Instance.IsNoAds) {
						allItems[i].gameObject.SetActive(false);
					}
				}
			}
			if (!got) {
				allItems[i].gameObject.SetActive(false);
			}
		}
	}
	public override void RunAnimationOnEnter()
	{
		base.RunAnimationOnEnter();
	}
	public override void RunAnimationOnExit()
	{
		base.RunAnimationOnExit();
		// Announces a possible coin change before the glow effects are turned off and DialogAnim's
		// exit starts.
		MessageEventMgr.Instance.SendNotification("msg_goldcoin_count_changed", null, string.Empty);
		for (int i = 0; i < coinGlow.Count; i++) {
			coinGlow[i].SetActive(false);
		}
		DialogAnim anim = base.GetComponent<DialogAnim>();
		anim.Exit();
	}
	//Call by double buffer class after the animation out playback is over
	public override void OnExitAnimationOver()
	{
		base.OnExitAnimationOver();
		GameViewMgr.Instance.RemoveDialog(this);
	}
	public override void AddFocusBlock() {
		base.AddFocusBlock();
		this.canvasGroup.interactable = false;
		this.canvasGroup.blocksRaycasts = false;

	}
	//return value is indicate chane active state or not
	public override bool RemoveFocusBlock()
	{
		if (base.RemoveFocusBlock())
		{
			this.canvasGroup.interactable = true;
			this.canvasGroup.blocksRaycasts = true;
		}
		return this.IsFocused;
	}
	public void handleNotification(MessageEvent notification)
	{
		if (notification.Name == "onIapSuccess") {
			UpdateData();
		}
    }
	void UpdateData() {
		if (this.allItems != null)
		{
			int pkBoughtCount = 0;
			for (int i = 0; i < allItems.Count; i++)
			{
				// Re-checks every slot by its stored key. The count includes slots hidden earlier,
				// so it can reach four here as well.
				if (EventDataMgr.IsEventTriggered(string.Format("{0}_bought", allItems[i].data.iap_key)))
				{
					allItems[i].gameObject.SetActive(false);
					pkBoughtCount++;
				}
				// This condition reads only the no-ads state and the stored flag, not the shop
				// item's noads value.
				if (Singleton<EventDataMgr>.Instance.IsNoAds || DataStorage.GetInt(AppService.CATEG_APPPARAMS, "showExtraNoAds", 0) <= 0)
				{
					for (int j = 0; j < allItems[i].subGoodsNum.Count; j++)
					{
						allItems[i].subGoodsNum[j].gameObject.SetActive(false);
                        allItems[i].subGoodsIcon[j].gameObject.SetActive(false);
                    }
				}
				if (allItems[i].data.iap_key == "pkg_noads" && Singleton<EventDataMgr>.Instance.IsNoAds)
				{
					allItems[i].gameObject.SetActive(false);
				}
			}
			if (pkBoughtCount == 4)
			{
				oneOffTittle.SetActive(false);
			}
		}
	}
	public IList<string> ListNotificationInterests()
	{
		IList<string> notifications = new List<string>();
		notifications.Add("onIapSuccess");
		return notifications;
	}
	/// <summary>
	/// Pairs with the registration in Start.
	/// </summary>
	void OnDestroy() {
		MessageEventMgr.Instance.RemoveObserver(this);
	}
}
