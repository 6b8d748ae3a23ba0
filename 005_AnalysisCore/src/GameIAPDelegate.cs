/*
 * Handles store callbacks. A bought key is looked up as a shop item, and its coins are granted.
 * No-ads is set when noads > 0. "onIapSuccess" is sent, a coin fly animation plays when coins
 * arrive and a CoinManager exists, and the success count rises. A restore only shows a message.
 */
using SelbeRix.IAP;

public class GameIAPDelegate : IIAPDelegate
{
	public void OnPurchaseArrived(string iapKey)
	{
		DictShopItem shopItemByID = DictShopItemMgr.getShopItemByID(iapKey);
		Singleton<ItemDataMgr>.Instance.AddItem(ItemType.coin, shopItemByID.coin, ItemSourceType.FromIap, MiniGameID.None);
		if (shopItemByID.noads > 0)
		{
			Singleton<EventDataMgr>.Instance.IsNoAds = true;
		}
		if (iapKey == "pkg_once_1" || iapKey == "pkg_once_2" || iapKey == "pkg_once_3" || iapKey == "pkg_once_4")
		{
			// For the four one-time packs, for example "pkg_once_2", this fires the event
			// "pkg_once_2_bought".
			EventDataMgr.TriggerEvent(string.Format("{0}_bought", iapKey));
		}
		MessageEventMgr.Instance.SendNotification("onIapSuccess", null, string.Empty);
		if (shopItemByID.coin > 0 && CoinManager.Current != null)
		{
			ParticlesMngr.instance.PlayFlyCoinAnim(null, CoinManager.Current.coinIcon.transform, 6, CurveManager.instance.coinFly, delegate()
			{
				MessageEventMgr.Instance.SendNotification("afterIAPSuceessFlyCoin", null, string.Empty);
			}, 50, 0.2f);
		}
		Singleton<EventDataMgr>.Instance.IapSuccessTimes++;
	}

	public void OnQueryInventoryBegin()
	{
	}

	public void OnQueryInventoryEnd(int purchaseCount)
	{
	}

	public void OnRestoreArrived(RestoreData restoreData)
	{
		ParticlesMngr.instance.ShowUrgentMsg(DictLocalizationMgr.GetText("setting_restore_success"), true);
	}
}
