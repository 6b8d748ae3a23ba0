/*
 * Shows a message button while unread compensation mail exists, and opens them one at a time. A
 * second after Start it loads the unread list from MailService. Each click takes the first mail
 * and turns its JSON actions into reward entries. It shows them in a CompensationMessageDialog,
 * grants them at once, marks the mail read and drops it from the list. The button's visibility
 * follows the list after every change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelbeRix.Mail;
using SelbeRix.Utils;
using SelbeRix.Utils.SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class CompensationMessage : MonoBehaviour {
    public Button btnOpenMessage;
    public GameObject imageForAni;
    /// <summary>
    /// Starts empty, so the button stays hidden until the delayed fetch fills the list.
    /// </summary>
    private List<MailData> _unreadMessageList = new List<MailData>();
    void Start() {
        ButtonMsgMark.RegisterButtonEvent4View(this);
        UpdateMessageButton();
        StartCoroutine(GetAllUnReadMessage());
    }

    private IEnumerator GetAllUnReadMessage() {
        // The unread list is read once, one second after Start. Mail that arrives later does not
        // show until the next Start.
        yield return new WaitForSeconds(1f);
        _unreadMessageList = MailService.GetAllUnreadMail();
        Debugger.LogD("unReadMessage Count : " + _unreadMessageList.Count);
        UpdateMessageButton();
    }

    /// <summary>
    /// Assumes at least one unread mail, which holds whenever the button is visible. Rewards are
    /// granted when the dialog opens, before any confirmation, and the mail is marked read right
    /// after.
    /// </summary>
    private void OpenFirstMessage() {
        var mailData = _unreadMessageList[0];
        var itemDataList = this.GetCompensationItemDataFromMailData(mailData);
        var compensationDialog = GameViewMgr.Instance.PopupDialogByDef("CompensationMessageDialog");
        compensationDialog.GetComponent<CompensationMessageDialog>().SetCompensationData(itemDataList);
        compensationDialog.GetComponent<CompensationMessageDialog>().SetMessageTitleAndContent(mailData.title, mailData.message);
        this.GetRewardOnOpen(itemDataList);
        MailService.MarkMailAsRead(mailData.mailSource, mailData.mailId);
        _unreadMessageList.Remove(mailData);
        UpdateMessageButton();
    }

    /// <summary>
    /// Coins are added outright. No-ads is only switched on and only when the value is positive.
    /// The top level is only raised, and only up to the total level count. For example, with top
    /// level 10 and 20 levels, a value of 15 sets it to 15, while 8 or 25 leave it at 10.
    /// </summary>
    private void GetRewardOnOpen(List<CommonRewardItemData> itemDataList) {
        foreach (var itemData in itemDataList) {
            switch (itemData.itemType) {
                case ItemType.coin:
                    Singleton<ItemDataMgr>.Instance.AddItem(ItemType.coin, itemData.value, ItemSourceType.FromCompensation);
                    break;
                case ItemType.noads:
                    if(itemData.value > 0 && !Singleton<EventDataMgr>.Instance.IsNoAds) {
                        Singleton<EventDataMgr>.Instance.IsNoAds = true;
                    }
                    break;
                case ItemType.topLevel:
                    if (Singleton<LevelDataMgr>.Instance.TopLevelID < itemData.value && itemData.value <= DictLevelMgr.GetLevelTotalCount()) {
                        Singleton<LevelDataMgr>.Instance.TopLevelID = itemData.value;
                    }
                    break;
            }
        }
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// The button and its animation image are shown or hidden together.
    /// </summary>
    private void UpdateMessageButton() {
        if(_unreadMessageList != null && _unreadMessageList.Count > 0) {
            btnOpenMessage.gameObject.SetActive(true);
            imageForAni.gameObject.SetActive(true);
        } else {
            btnOpenMessage.gameObject.SetActive(false);
            imageForAni.gameObject.SetActive(false);
        }
    }

    public void On_BtnMessage_Click() {
        OpenFirstMessage();
    }

    /// <summary>
    /// Reads mailData.actions as a JSON array of objects with "action" and "value". Empty or
    /// unparseable input is logged and gives an empty list, which opens a dialog with no rewards.
    /// </summary>
    private List<CommonRewardItemData> GetCompensationItemDataFromMailData(MailData mailData) {
        var result = new List<CommonRewardItemData>();
        var jsonActionsList = JsonUtils.GetJsonArray(mailData.actions);
        if(jsonActionsList == null || jsonActionsList.Count <=0) {
            Debugger.LogDError("error in GetCompensationItemDataFromMailData mailData.actions:" + mailData.actions);
            return result;
        }
        for (int i = 0; i < jsonActionsList.Count; i++) {
            var rewardItem = new CommonRewardItemData();
            var dictItem = jsonActionsList[i];
            // Matched by substring in this order, so an action containing both "coin" and "Level"
            // counts as coin; unmatched actions are skipped.
            if (dictItem["action"].ToString().Contains("coin")) {
                rewardItem.itemType = ItemType.coin;
                rewardItem.value = dictItem["value"].AsInt;
                result.Add(rewardItem);
            }else if(dictItem["action"].ToString().Contains("Level")) {
                rewardItem.itemType = ItemType.topLevel;
                rewardItem.value = dictItem["value"].AsInt;
                result.Add(rewardItem);
            } else if (dictItem["action"].ToString().Contains("noads")) {
                rewardItem.itemType = ItemType.noads;
                // {"action":"noads"} carries no value and grants no-ads as 1 does.
                rewardItem.value = dictItem["value"] == null ? 1 : dictItem["value"].AsInt;
                result.Add(rewardItem);
            }
        }
        // Actions were present but none matched a known kind.
        if(result.Count <= 0) {
            Debugger.LogDError("error in GetCompensationItemDataFromMailData mailData.actions:" + mailData.actions);
        }
        return result;
    }
}
