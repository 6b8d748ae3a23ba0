using SelbeRix.Utils;
using System;
using System.Collections.Generic;

/// <summary>
/// One item row of dict_item. type: 1 coins, 10 discount on every item, 11 hint discount,
/// 12 shuffle discount, 13 clue discount. param is numeric text: the coin count for type 1, the
/// percentage of the price still paid for the discount types (70 means 30% off).
/// </summary>
[Serializable]
public class DictItem
{
    public int id;
    public int type;
    public string param;
}

/// <summary>
/// Items granted by id (daily reward coins and discount cards), loaded once from
/// Resources/Data/dict_item.
/// </summary>
public static class DictItemMgr
{
    [Serializable]
    private class DictItemData
    {
        public List<DictItem> dataList;
    }

    private static Dictionary<int, DictItem> s_itemMap;

    public static void LoadDictData()
    {
        var data = Utility.JsonToClass<DictItemData>(Utility.loadText("dict_item"));
        s_itemMap = new Dictionary<int, DictItem>();
        foreach (var item in data.dataList)
        {
            s_itemMap[item.id] = item;
        }
        Debugger.LogD("DictItemMgr LoadDictData: " + s_itemMap.Count + " items");
    }

    /// <summary>
    /// Null for an id the table lacks.
    /// </summary>
    public static DictItem GetItemByID(int id)
    {
        DictItem item;
        s_itemMap.TryGetValue(id, out item);
        return item;
    }
}
