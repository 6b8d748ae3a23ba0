/*
 * One reward entry: an ItemType and an amount.
 */
using UnityEngine;

public class CommonRewardItemData {

    public ItemType itemType;
    public int value;

}
