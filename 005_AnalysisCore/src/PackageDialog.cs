/*
 * Offers one one-time purchase bundle: the first package in the packages order whose
 * "{key}_bought" event has not fired. That bundle's IAP info and coin amount fill the button. An
 * extra no-ads badge appears when the player still sees ads and the "showExtraNoAds" parameter is
 * positive. The dialog closes when an "afterIAPSuceessFlyCoin" notification arrives or the close
 * button is tapped. On close, the caller gets back the hashTable it passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using SelbeRix.UI;
using System.Collections.Generic;
using SelbeRix.IAP;
using SelbeRix.Utils;
using SelbeRix.App;

public class PackageDialog : BaseView, IMessageObserver
{
	public Text tittle;
	public CanvasGroup canvasGroup;
	public HiSDKIAPButton iapBtn;
	public GameObject plus;
	public GameObject noAds;
	public Text coinNum;
	public Transform MidPos;
	public  Text tagInfo;
	public GameObject discount;
	/// <summary>
	/// Index into packages and tagId for the bundle shown. It stays 0 when every bundle is already
	/// bought.
	/// </summary>
	int iapIndex;
	/// <summary>
	/// Searched in this order rather than by price; tagId entries must line up with these by index.
	/// </summary>
	public readonly string[] packages = { "pkg_once_3", "pkg_once_4","pkg_once_2" };
	public readonly string[] tagId = { "pkg_once_3_tag", "pkg_once_4_tag","pkg_once_2_tag" };

	void Start () {
		InitData();
	}

	void InitData()
	{
		Singleton<EventDataMgr>.Instance.OnRecommendGift();
		MessageEventMgr.Instance.RegisterObserver(this);
		List<IAPInfoResource> iapInfoResources  = IAPService.GetIAPInfoResource();
		for (int i = 0; i < packages.Length; i++) {
			// The break after the inner search stops at the first unbought package, even if no IAP
			// resource matches its key.
			if(!EventDataMgr.IsEventTriggered(string.Format("{0}_bought", packages[i]))){
				for(int j=0; j<iapInfoResources.Count; j++){
					if (iapInfoResources [j].iap_key == packages [i]) {
						DictShopItem dictShopItem = DictShopItemMgr.getShopItemByID(iapInfoResources [j].iap_key);
						iapBtn.SetIAPButtonInfo (iapInfoResources [j]);
						coinNum.text = dictShopItem.coin.ToString();
						iapIndex = i;
					}
				}
				break;
			}
		}
		// The badge is hidden when ads are already removed, or when the stored parameter is
		// missing or not positive (it defaults to 0).
		if (Singleton<EventDataMgr>.Instance.IsNoAds||DataStorage.GetInt(AppService.CATEG_APPPARAMS, "showExtraNoAds", 0) <= 0) {
			noAds.gameObject.SetActive (false);
			plus.gameObject.SetActive (false);	
		} else {
			noAds.gameObject.SetActive (true);	
			plus.gameObject.SetActive (true);
		}

		// With the badge hidden, the coin count moves to MidPos so it sits centered.
		if (!noAds.gameObject.activeInHierarchy) {
			coinNum.transform.localPosition = MidPos.localPosition;
		}

		string tagText = DictLocalizationMgr.GetText (tagId[iapIndex]);
		// An empty localized tag hides the discount banner.
		if (string.IsNullOrEmpty (tagText)) {
			discount.SetActive (false);
		} else {
			discount.SetActive (true);
			tagInfo.text = tagText;
		}
		
	}
	
	public void OnBtnCloseClick()
	{
		RunAnimationOnExit();
	}

	#region SetActiveFocusBlock

	public override void AddFocusBlock()
	{
		base.AddFocusBlock();
		this.canvasGroup.interactable = false;
		this.canvasGroup.blocksRaycasts = false;
	}

	/// <summary>
	/// Unlike the other dialogs, this returns whether the block was lifted by this call, not the
	/// focus state.
	/// </summary>
	public override bool RemoveFocusBlock()
	{
		if (base.RemoveFocusBlock())
		{
			this.canvasGroup.interactable = true;
			this.canvasGroup.blocksRaycasts = true;
			return true;
		}

		return false;
	}

	#endregion

	public override void RunAnimationOnEnter()
	{
		base.RunAnimationOnEnter();
	}

	public override void RunAnimationOnExit()
	{
		base.RunAnimationOnExit();
		DialogAnim dialogAnim = this.GetComponent<DialogAnim>();
		dialogAnim.Exit();
	}

	public override void OnExitAnimationOver()
	{
		base.OnExitAnimationOver();

		if (this.TranmitData != null && this.TranmitData.callBack != null)
		{
			this.TranmitData.callBack(this.TranmitData.hashTable);
		}

		GameViewMgr.Instance.RemoveDialog(this);
	}

	public override void OnEnterAnimationOver()
	{
		base.OnEnterAnimationOver();

	}

	public void handleNotification(MessageEvent notification)
	{
		
		// A successful purchase closes the dialog through the normal exit animation, so the
		// callback still runs.
		if (notification.Name == "afterIAPSuceessFlyCoin")
		{
			RunAnimationOnExit();
		}
	}

	public IList<string> ListNotificationInterests()
	{
		List<string> list = new List<string>();
		list.Add("afterIAPSuceessFlyCoin");

		return list;
	}

	void OnDestroy()
	{
		MessageEventMgr.Instance.RemoveObserver(this);
	}

}
