/*
 * Runs the daily reward pick. Start decides whether today's reward is coins or a discount card and
 * grants it at once in GiveGift, before the player touches anything. The player then picks one of
 * the selection cards. OnSelectGift shows the reward that was already granted and starts
 * ConfirmAndClaimGift, which fades the other cards, flies the picked card to the gift icon, plays
 * that card's animation and reveals the claim button. Claiming blocks input, may fly coins, and
 * exits. After the exit animation the dialog removes itself and passes the transmitted hashtable
 * to the caller's callback. isProReward and numResult, both set in GiveGift, drive every later
 * step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRix.Utils;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardDialog : BaseView
{ 

    public Text tittle;
    public Text description;
    public List<Button> selections;
    public List<GameObject> anims;
    public HorizontalLayoutGroup layout;
    public Image giftImg;
    public Text giftNum;
    public GameObject claimBtn;
    public CanvasGroup canvasGroup;

    /// <summary>
    /// In coin mode this holds the coin amount that was granted. In discount mode it holds the item
    /// ID of the discount card.
    /// </summary>
    private int numResult;
    public Sprite coinSprite;
    public Sprite discountCardSprite;

    public GameObject coinGiftIcon;
    public GameObject propGiftIcon;
    public Text discountText;    //折扣文字
    public CountDownTime countDown;    //折扣倒计时相关

    /// <summary>
    /// Set once in GiveGift. It picks the sprite, the gift icon and the claim path.
    /// </summary>
    private bool isProReward = false;

    private void Start () {
        coinGiftIcon.SetActive (false);
        propGiftIcon.SetActive (false);
        giftNum.gameObject.SetActive (false);
        claimBtn.SetActive (false);
        description.text = DictLocalizationMgr.GetText ("daily_hint_start");

        // The reward is rolled and added to the player's items here, as the dialog opens. The card
        // picked later changes only which animation plays.
        GiveGift ();
    }

    /// <summary>
    /// index selects which card and which anims entry are animated. It has no effect on the reward.
    /// giftNum text is only written in coin mode. SetNativeSize resizes the image to whichever
    /// sprite was assigned.
    /// </summary>
    public void OnSelectGift (int index) {
        layout.enabled = true;
        if (!isProReward) {
            giftNum.text = "+" + numResult.ToString ();
            giftImg.sprite = coinSprite;
        } else {
            giftImg.sprite = discountCardSprite;
        }
        giftImg.SetNativeSize ();

        StartCoroutine (ConfirmAndClaimGift (index));
    }

    private IEnumerator ConfirmAndClaimGift (int index) {
        // Waits one frame after OnSelectGift re-enabled the layout group, before any card or icon
        // position is read.
        yield return null;
        var giftIcon = isProReward ? propGiftIcon : coinGiftIcon;
        for (var i = 0; i < selections.Count; i++) {
            // Every card is disabled first, so a second pick cannot start another coroutine.
            selections[i].interactable = false;
            if (i != index) {

                //图标也要渐变消失
                var cardCanvasGroup = selections[i].gameObject.AddComponent<CanvasGroup> ();
                cardCanvasGroup.DOFade (0, 0.5f);
            }
        }

        // The 0.5 s move and scale match the 0.5 s wait below, so the card is hidden only once it
        // has reached the icon.
        selections[index].transform.DOMove (giftIcon.transform.position, 0.5f);
        selections[index].transform.DOScale (1.5f, 0.5f);
        yield return new WaitForSeconds (0.5f);
        giftNum.gameObject.SetActive (true);
        description.DOFade (0, 0.3f);
        selections[index].gameObject.SetActive (false);

        // anims is indexed in parallel with selections, so it must have an entry for every
        // selectable card.
        anims[index].gameObject.SetActive (true);
        yield return new WaitForSeconds (0.5f);
        AudioUtils.PlaySound (Audios.shuffle1.ToString ());
        yield return new WaitForSeconds (0.5f);

        // Reuses an existing CanvasGroup, or adds one, so the fade has an alpha to drive.
        var animCanvasGroup = anims[index].GetComponent<CanvasGroup> ();
        if (animCanvasGroup == null) {
            animCanvasGroup = anims[index].AddComponent<CanvasGroup> ();
        }

        animCanvasGroup.DOFade (0, 0.5f).OnComplete (() => {
            anims[index].gameObject.SetActive (false);
        });

        giftIcon.SetActive (true);
        var giftIconCanvasGroup = giftIcon.GetComponent<CanvasGroup> ();
        if (giftIconCanvasGroup == null) {
            giftIconCanvasGroup = giftIcon.AddComponent<CanvasGroup> ();
        }
        // Alpha is forced to 0 before fading to 1, so the icon fades in instead of appearing at
        // full opacity.
        giftIconCanvasGroup.alpha = 0f;
        giftIconCanvasGroup.DOFade (1, 0.5f);
        claimBtn.SetActive (true);

    }

    public void OnbtnClaimClick () {
        // Blocks input right away so the claim button cannot fire twice while coins fly.
        AddFocusBlock ();
        if (!isProReward) {
            // Six coin particles fly from the claim button to the coin counter, and the exit
            // starts only when they land. The discount branch exits at once.
            ParticlesMngr.instance.PlayFlyCoinAnim (claimBtn.transform, CoinManager.Current.coinIcon.transform, 6, CurveManager.instance.coinFly, () => RunAnimationOnExit ());
        } else {
            RunAnimationOnExit ();
        }
    }

    public override void RunAnimationOnEnter () {
        base.RunAnimationOnEnter ();
    }

    public override void RunAnimationOnExit () {
        base.RunAnimationOnExit ();
        // The coins were already added in GiveGift. This notice lets coin displays refresh as the
        // dialog leaves. A DialogAnim component must sit on the same object.
        MessageEventMgr.Instance.SendNotification ("msg_goldcoin_count_changed");

        var dialogAnim = GetComponent<DialogAnim> ();
        dialogAnim.Exit ();
    }
    public override void OnExitAnimationOver () {
        base.OnExitAnimationOver ();
        GameViewMgr.Instance.RemoveDialog (this);
        if (TranmitData != null && TranmitData.callBack != null) {
            // The caller receives its own hashtable back, after the dialog has been removed.
            TranmitData.callBack (TranmitData.hashTable);
        }
    }
    private void GiveGift () {
        if (GameConst.OpenProReward) { //如果开启了折扣礼品
            // DailyRewardTimes is read before the increment at the end of this method, so counts
            // 0, 3, 6 and so on qualify. With a count of 3, TopLevelID 20, a discount_show_level
            // of 10 and Hint 0, a discount card is given. With a positive Hint, coins are given.
            isProReward = (Singleton<EventDataMgr>.Instance.DailyRewardTimes % 3 == 0) && //是第三天点击奖勵
                (Singleton<LevelDataMgr>.Instance.TopLevelID > DictGameConstMgr.GetValueByKey<int> ("discount_show_level")) &&
                (!(Singleton<ItemDataMgr>.Instance.Hint > 0)); //在发放折价卡片之前玩家尚且没有折价卡
        } else {
            isProReward = false;
        }

        if(!isProReward) {
              //发金币奖励
            var weightkeys = new List<int> ();
            var weightValues = new List<int> ();
            GetCoinNumWeightInfo (weightkeys, weightValues);
            // The weights pick an index, and the value at that same index is an item ID. That
            // item's param is parsed as a float and truncated to the coin count, so a param of
            // "150" grants 150 coins.
            var randomIndex = Utility.GetRandomIndexByWeights (weightkeys);
            numResult = (int) (float.Parse (DictItemMgr.GetItemByID (weightValues[randomIndex]).param));
            Singleton<ItemDataMgr>.Instance.AddItem (ItemType.coin, numResult, ItemSourceType.FromDailyReward, MiniGameID.None);
        } else {
            //发折扣卡
            var weightkeys = new List<int>();
            var weightValues = new List<int>();
            GetPropsWeightInfo (weightkeys, weightValues);
            var randomIndex = Utility.GetRandomIndexByWeights (weightkeys);
            // Here the weighted value is used directly as the discount card's item ID.
            numResult = weightValues[randomIndex];
            Singleton<ItemDataMgr>.Instance.AddItemByID(numResult, ItemSourceType.FromDailyReward);
            // The shown percent is PercentageFull minus the card's truncated param. If
            // PercentageFull were 100 and the param were 70, the text would read "30%" followed by
            // the localized label.
            discountText.text = string.Format("{0}%\n{1}", GameConst.PercentageFull - (int) (float.Parse(DictItemMgr.GetItemByID(numResult).param)), DictLocalizationMgr.GetText("daily_reward_discount"));
            countDown.SetLeftTime(TimeSpan.FromSeconds(DictGameConstMgr.GetValueByKey<int>("discountDuration")));
        }

        EventDataMgr.TriggerEvent (Utility.GetDailyRewardMarkString ());
        // The counter advances after the reward, so a value of 1 here means this was the first
        // daily reward ever.
        ++Singleton<EventDataMgr>.Instance.DailyRewardTimes;
        if (Singleton<EventDataMgr>.Instance.DailyRewardTimes == 1) {
            Singleton<GTADataMgr>.Instance.OnNewbieProgress (NewbieStep.getFirstDailyReward);
        }
    }
    /// <summary>
    /// Parses "weight,value;weight,value" from the dailyReward constant. For example,
    /// "50,101;30,102" gives keys [50,30] and values [101,102]. A pair with fewer than two parts or
    /// a non-integer part is skipped whole, so both lists stay aligned by index. Null lists leave
    /// the method without output.
    /// </summary>
    private void GetCoinNumWeightInfo (List<int> resultkeys, List<int> resultValues) {
        if (resultkeys == null || resultValues == null) {
            return;
        }
        string weightStr = DictGameConstMgr.GetValueByKey<string> ("dailyReward");
        string[] weightStrArray = weightStr.Split (new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < weightStrArray.Length; i++) {
            string[] pair = weightStrArray[i].Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            int weight;
            int value;
            if (pair.Length >= 2 && int.TryParse (pair[0], out weight) && int.TryParse (pair[1], out value)) {
                resultkeys.Add (weight);
                resultValues.Add (value);
            }
        }
    }
    /// <summary>
    /// Same parsing as GetCoinNumWeightInfo, but it reads the railyRewardForTheRich constant. Its
    /// values are discount-card item IDs.
    /// </summary>
    private void GetPropsWeightInfo (List<int> resultkeys, List<int> resultValues) {
        if (resultkeys == null || resultValues == null) {
            return;
        }
        string weightStr = DictGameConstMgr.GetValueByKey<string> ("railyRewardForTheRich");
        string[] weightStrArray = weightStr.Split (new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < weightStrArray.Length; i++) {
            string[] pair = weightStrArray[i].Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            int weight;
            int value;
            if (pair.Length >= 2 && int.TryParse (pair[0], out weight) && int.TryParse (pair[1], out value)) {
                resultkeys.Add (weight);
                resultValues.Add (value);
            }
        }
    }
    public override void AddFocusBlock () {
        base.AddFocusBlock ();
        // Turns off interaction and raycasts on the whole dialog while focus is blocked.
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    public override bool RemoveFocusBlock () {
        // Input comes back only when the base call reports the block as lifted. The returned
        // IsFocused reflects the base state either way.
        if (base.RemoveFocusBlock ()) {
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }
        return IsFocused;
    }
}
