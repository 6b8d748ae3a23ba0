/*
 * Asks the player to pay for a clue or a shuffle, either by watching a rewarded video or by
 * spending coins, and reports the choice to the caller. The item type arrives in
 * TranmitData.hashTable["type"] and picks the title, the discounted coin cost and the ad tag; the
 * video button is greyed out when no video is ready. Each choice writes into _resultTable and
 * starts the DialogAnim exit, and when the exit completes the table goes to TranmitData.callBack.
 * Tapping the background counts as closing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SelbeRix.Utils;
using SelbeRix.Ads;

public class GoldCoinOrAdCostDialog : BaseView
{
    public Text textTitle;
    public Image imageBg;
    public CanvasGroup cgContent;
    public Text textCost;
    public Button btnWatchAds;
    public Image freeIcon;
    public Text freeTxt;
    public Button btnSpendCoin;

    private ItemType _itemType;
    private int _coinCountCost;
    /// <summary>
    /// Handed to the caller at the end: "result" is true on payment or false on close, and "source"
    /// tells whether a video or coins paid.
    /// </summary>
    private Hashtable _resultTable = new Hashtable();
    /// <summary>
    /// Starts on the clue tag, which stays in use if the type matches neither case.
    /// </summary>
    private string _adsTag = AdTags.rewardForClue.ToString();

    // Use this for initialization
    void Start ()
    {
        ButtonMsgMark.RegisterButtonEvent4View(this);
        // Backdrop taps go through the close handler, so they report a false result.
        EventTriggerListener.Get(imageBg.gameObject).onClick += On_Close_Click;

        _updateByTranmitVO();
	}

    private void OnDestroy()
    {
        
    }

    // Update is called once per frame
    void Update ()
    {

	}

    /// <summary>
    /// 根据传输数据更新界面
    /// </summary>
    private void _updateByTranmitVO()
    {
        // The "type" entry must hold a boxed ItemType for this cast to succeed.
        _itemType = (ItemType)TranmitData.hashTable["type"];
        switch (_itemType)
        {
            case ItemType.clue:
                textTitle.text = DictLocalizationMgr.GetText("game_clue_tip");
                _coinCountCost = Singleton<ItemDataMgr>.Instance.ClueCostAfterDiscount();
                textCost.text = _coinCountCost.ToString();
                _adsTag = AdTags.rewardForClue.ToString();
                break;
            case ItemType.shuffle:
                textTitle.text = DictLocalizationMgr.GetText("game_shuffle_tip");
                _coinCountCost = Singleton<ItemDataMgr>.Instance.ShuffleCostAfterDiscount();
                textCost.text = _coinCountCost.ToString();
                _adsTag = AdTags.rewardForShuffle.ToString();
                break;
            // Unknown types leave the coin cost and the ad tag at their current values.
            default:
                textTitle.text = "No this type";
                Debug.LogError("No this type");
                break;
        }

        // The button is only greyed and disabled here; the tap handler checks availability again
        // on its own.
        if (!AdsManager.IsRewardVideoAvailable(_adsTag))
        {
            btnWatchAds.interactable = false;
            btnWatchAds.image.color = GameConst.ColorForDisabledButton;
            freeIcon.color = GameConst.ColorForDisabledButton;
            freeTxt.color = GameConst.ColorForDisabledButton;
        }
    }

    public override bool RemoveFocusBlock()
    {
        if (base.RemoveFocusBlock() && cgContent != null)
        {
            cgContent.interactable = true;
            cgContent.blocksRaycasts = true;
        }
        return IsFocused;
    }

    public override void AddFocusBlock()
    {
        base.AddFocusBlock();
        if (cgContent != null)
        {
            cgContent.interactable = false;
            cgContent.blocksRaycasts = false;
        }
    }

    public void On_ButtonAds_Click(GameObject go)
    {
        // Availability is checked again at tap time, since a video that was ready when the dialog
        // opened may be gone.
        if (AdsManager.IsRewardVideoAvailable(_adsTag))
        {
            AdsManager.ShowRewardVideo(_adsTag, (RewardVideoStatus status) =>
            {
                // Only a Successed status records a result; for any other status the dialog stays
                // open.
                if(status == RewardVideoStatus.Successed)
                {
                    _resultTable.Add("result", true);
                    _resultTable.Add("source", ItemSourceType.FromRewardVideo);
                    RunAnimationOnExit();
                }
            });
        }
    }

    public void On_ButtonCoin_Click(GameObject go)
    {
        // Example: with a cost of 60 and 45 coins, the shop opens and this dialog stays up with
        // nothing recorded; with 60 coins they are spent and the dialog closes.
        if (Singleton<ItemDataMgr>.Instance.Coin >= _coinCountCost)
        {
            // Coins are taken before the result is recorded, so the caller only gets a coin source
            // after payment.
            Singleton<ItemDataMgr>.Instance.UseItem(ItemType.coin, _coinCountCost);
            _resultTable.Add("result", true);
            _resultTable.Add("source", ItemSourceType.FromSpendingCoin);
            RunAnimationOnExit();
        }
        else
        {
            GameViewMgr.Instance.PopupDialogByDef("ShopDialog");
        }
    }

    public void On_Close_Click(GameObject go)
    {
        _resultTable.Add("result", false);
        RunAnimationOnExit();
    }

    public override void RunAnimationOnEnter()
    {
        base.RunAnimationOnEnter();
    }

    public override void RunAnimationOnExit()
    {
        base.RunAnimationOnExit();

        DialogAnim dialogAnim = GetComponent<DialogAnim>();
        dialogAnim.Exit();
    }

    public override void OnEnterAnimationOver()
    {
        base.OnEnterAnimationOver();

        _updateByTranmitVO();
    }

    public override void OnExitAnimationOver()
    {
        base.OnExitAnimationOver();

        GameViewMgr.Instance.RemoveDialog(this);

        // The callback runs after the dialog is removed; without a callback the result table is
        // dropped.
        if (TranmitData.callBack != null)
        {
            TranmitData.callBack(_resultTable);
        }
    }
}
