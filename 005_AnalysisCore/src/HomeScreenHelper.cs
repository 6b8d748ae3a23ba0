/*
 * Runs a fixed chain of home-screen popups, one at a time, starting two seconds after Start.
 * ProcessNext moves the shared _processOrder one step and calls that step's check. Each check
 * either opens a dialog whose close callback calls ProcessNext again, or calls ProcessNext at once
 * when it has nothing to show. Compensation mail and notification gold are granted the moment
 * their dialog opens. The daily reward dialog has no close callback, so the chain stops there when
 * it shows; otherwise the order reaches End and nothing more runs.
 */
using DG.Tweening;
using SelbeRix.Ads;
using SelbeRix.App;
using SelbeRix.Mail;
using SelbeRix.Utils;
using SelbeRix.Utils.SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steps run by incrementing the value, so declaration order is run order; None is the starting
/// value, and End or anything past it runs nothing.
/// </summary>
public enum HomeScreenHelperProcessOrder
{
    None,
    CompensationReward,     // 补偿数据
    LocalNotificationReward,// 缺金币通知机制
    ShopPackage,            // 商店礼包
    DailyReward,            // 每日登录奖励
    End
}

public class HomeScreenHelper : MonoBehaviour
{
    public HomeScreen homeScreen;
    /// <summary>
    /// Starts at None, the enum default, and only ProcessNext changes it.
    /// </summary>
    HomeScreenHelperProcessOrder _processOrder;

    public void Start()
    {
        Singleton<DailyPuzzleMgr>.Instance.OnEnterHomeScreen();
        if (homeScreen == null)
            homeScreen = GetComponent<HomeScreen>();
        if (homeScreen != null)
            homeScreen.InitDailyPuzzle();

        // Invoke finds the method by name, so the string must match ProcessNext; the first call
        // after the delay runs the CompensationReward step.
        Invoke("ProcessNext", 2);
    }

    private void ProcessNext()
    {
        // Incrementing before the switch makes each call run the step after the last one; from
        // DailyReward it reaches End and falls to default.
        _processOrder++;
        switch (_processOrder)
        {
            case HomeScreenHelperProcessOrder.CompensationReward:
                CheckCompensationReward();
                break;
            case HomeScreenHelperProcessOrder.LocalNotificationReward:
                CheckLocalNotificationReward();
                break;
            case HomeScreenHelperProcessOrder.ShopPackage:
                CheckPackage();
                break;
            case HomeScreenHelperProcessOrder.DailyReward:
                CheckDailyReward();
                break;
            default:
                break;
        }
    }

    #region 监测补偿数据
    /// <summary>
    /// Shows only the first unread mail per run; any other unread mail stays unread.
    /// </summary>
    private void CheckCompensationReward()
    {
        List<MailData> unreadMailList = new List<MailData>();
        unreadMailList = MailService.GetAllUnreadMail();
        if (unreadMailList != null && unreadMailList.Count > 0)
        {
            MailData mail = unreadMailList[0];
            List<CommonRewardItemData> itemDataList = GetCompensationItemDataFromMailData(mail);

            // The close callback resumes the chain, while the rewards below are added straight
            // away, so they are kept even if the dialog is closed at once.
            BaseView view = GameViewMgr.Instance.PopupDialogByDef("CompensationMessageDialog", null, (ht) => ProcessNext());
            view.GetComponent<CompensationMessageDialog>().SetCompensationData(itemDataList);
            view.GetComponent<CompensationMessageDialog>().SetMessageTitleAndContent(mail.title, mail.message);
            GetRewardOnOpen(itemDataList);
            // The mail is marked read only after its rewards were added.
            MailService.MarkMailAsRead(mail.mailSource, mail.mailId);
            unreadMailList.Remove(mail);
        }
        else
        {
            ProcessNext();
        }
    }
    #endregion

    private void CheckLocalNotificationReward()
    {
        // Zero or less means no gold for today, and the step is skipped.
        if (GameNotificationMgr.Instance.GetTodayRewardGold() > 0)
        {
            List<CommonRewardItemData> itemDataList = new List<CommonRewardItemData>();
            CommonRewardItemData item = new CommonRewardItemData();
            item.itemType = ItemType.coin;
            item.value = GameNotificationMgr.Instance.GetTodayRewardGold();
            itemDataList.Add(item);

            BaseView view = GameViewMgr.Instance.PopupDialogByDef("CompensationMessageDialog", null, (ht) => ProcessNext());
            view.GetComponent<CompensationMessageDialog>().SetCompensationData(itemDataList);
            // No title here, only the localized welcome-back text under the gold item.
            view.GetComponent<CompensationMessageDialog>().SetMessageTitleAndContent(string.Empty, DictLocalizationMgr.GetText("notification_reward_tip_welcomeback"));
            GetRewardOnOpen(itemDataList);
            GameNotificationMgr.Instance.SetTodayRewarded();
        }
        else
        {
            ProcessNext();
        }
    }

    private void CheckPackage()
    {
        // 1. 判断当前是否应该检测推荐礼包
        if (!Singleton<EventDataMgr>.Instance.CheckShouldRecommendGift())
        {
            ProcessNext();
            return;
        }
        else
        {
            // The package dialog shows unless pkg_once_2_bought, pkg_once_3_bought and
            // pkg_once_4_bought have all fired; with only pkg_once_2 and pkg_once_3 bought, it
            // still shows.
            if (!(EventDataMgr.IsEventTriggered(string.Format("{0}_bought", "pkg_once_2"))
                && EventDataMgr.IsEventTriggered(string.Format("{0}_bought", "pkg_once_3"))
                && EventDataMgr.IsEventTriggered(string.Format("{0}_bought", "pkg_once_4"))))
            {
                GameViewMgr.Instance.PopupDialogByDef("PackageDialog", null, (hs) => ProcessNext());
            }
            else
            {
                ProcessNext();
            }
        }
    }

    private void CheckDailyReward()
    {
        // Needs the top level strictly above the configured firstDailyRewardLevel and the daily
        // mark event not yet fired; with firstDailyRewardLevel 10 and TopLevelID 10, the step is
        // skipped.
        if (DictGameConstMgr.GetValueByKey<int>("firstDailyRewardLevel") < Singleton<LevelDataMgr>.Instance.TopLevelID &&
            !EventDataMgr.IsEventTriggered(Utility.GetDailyRewardMarkString()))
        {
            // No close callback is passed, so ProcessNext is not called again from here and the
            // chain ends with this dialog.
            GameViewMgr.Instance.PopupDialogByDef("DailyRewardDialog");
        }
        else
        {
            ProcessNext();
        }
    }

    #region comman method
    /// <summary>
    /// Applies each item directly: coin is added with the compensation source, noads sets the flag
    /// only when value is above zero, and topLevel only raises TopLevelID within the level count.
    /// With TopLevelID 50 and 1000 levels, 105 sets it to 105, while 30 or 1200 change nothing.
    /// Other item types are ignored.
    /// </summary>
    private void GetRewardOnOpen(List<CommonRewardItemData> itemDataList)
    {
        foreach (var item in itemDataList)
        {
            switch (item.itemType)
            {
                case ItemType.coin:
                    Singleton<ItemDataMgr>.Instance.AddItem(ItemType.coin, item.value, ItemSourceType.FromCompensation);
                    break;
                case ItemType.noads:
                    if (item.value > 0 &&
                        !Singleton<EventDataMgr>.Instance.IsNoAds)
                    {
                        Singleton<EventDataMgr>.Instance.IsNoAds = true;
                    }
                    break;
                case ItemType.topLevel:
                    if (Singleton<LevelDataMgr>.Instance.TopLevelID < item.value &&
                        item.value <= DictLevelMgr.GetLevelTotalCount())
                        Singleton<LevelDataMgr>.Instance.TopLevelID = item.value;
                    break;
            }
        }
    }

    // example: {"action":"coin","value":300}
    // example: {"action":"topLevel","value":300}
    // example: {"action":"noads"}
    // example: {"action":"coin","value":1000}
    //          {"action":"topLevel","value":105}
    // [{"action":"coin","value":1000},{"action":"topLevel","value":105}]
    // [{"action":"coin","value":1000},{"action":"noads","value":1}]
    // [{"action":"coin","value":1000},{"action":"noads"}]
    private List<CommonRewardItemData> GetCompensationItemDataFromMailData(MailData mailData)
    {
        List<CommonRewardItemData> itemDataList = new List<CommonRewardItemData>();
        // A null or empty actions array logs an error and returns the empty list, so the dialog
        // opens with no items.
        var array = JsonUtils.GetJsonArray(mailData.actions);
        if (array == null || array.Count <= 0)
        {
            Debugger.LogDError("error in GetCompensationItemDataFromMailData mailData.actions:" + mailData.actions);
            return itemDataList;
        }
        for (int i = 0; i < array.Count; i++)
        {
            CommonRewardItemData itemData = new CommonRewardItemData();
            JSONNode node = array[i];
            // Matches on a substring of the serialized action, so "topLevel" falls under "Level".
            // Coin is tested first. Unmatched actions are skipped.
            if (node["action"].ToString().Contains("coin"))
            {
                itemData.itemType = ItemType.coin;
                itemData.value = node["value"].AsInt;
                itemDataList.Add(itemData);
            }
            else if (node["action"].ToString().Contains("Level"))
            {
                itemData.itemType = ItemType.topLevel;
                itemData.value = node["value"].AsInt;
                itemDataList.Add(itemData);
            }
            else if (node["action"].ToString().Contains("noads"))
            {
                itemData.itemType = ItemType.noads;
                // {"action":"noads"} carries no value and grants no-ads as 1 does.
                itemData.value = node["value"] == null ? 1 : node["value"].AsInt;
                itemDataList.Add(itemData);
            }
        }
        // Also logged when entries exist but none matched; the empty list is still returned.
        if (itemDataList.Count <= 0)
        {
            Debugger.LogDError("error in GetCompensationItemDataFromMailData mailData.actions:" + mailData.actions);
        }

        return itemDataList;
    }
    #endregion
}
