using SelbeRix.Utils;
using System;
using System.Collections.Generic;

/// <summary>
/// One shop row of dict_shop_item, keyed by the store's iap key: the coins a purchase grants
/// and whether it removes ads (noads > 0).
/// </summary>
[Serializable]
public class DictShopItem
{
    public string id;
    public int coin;
    public int noads;
}

/// <summary>
/// Shop contents, loaded once from Resources/Data/dict_shop_item.
/// </summary>
public static class DictShopItemMgr
{
    [Serializable]
    private class DictShopItemData
    {
        public List<DictShopItem> dataList;
    }

    private static Dictionary<string, DictShopItem> s_shopItemMap;

    public static void LoadDictData()
    {
        var data = Utility.JsonToClass<DictShopItemData>(Utility.loadText("dict_shop_item"));
        s_shopItemMap = new Dictionary<string, DictShopItem>();
        foreach (var item in data.dataList)
        {
            s_shopItemMap[item.id] = item;
        }
        Debugger.LogD("DictShopItemMgr LoadDictData: " + s_shopItemMap.Count + " shop items");
    }

    public static DictShopItem getShopItemByID(string iapKey)
    {
        DictShopItem item;
        s_shopItemMap.TryGetValue(iapKey, out item);
        return item;
    }
}
