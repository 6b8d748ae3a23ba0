/*
 * Serializable record of the coin balance, the hint, shuffle and clue counts, and a discount
 * percentage and 64-bit period for each of those three items.
 */
using SelbeRix.Analytics.GTA;
using SelbeRix.IAPWrapper;
using SelbeRix.Utils;
using System;

[Serializable]
public class RecordItemData {
    public int goldCoin;

    public int hint;

    public int shuffle;

    public int clue;

    public int discountPercentageForHint;
    public Int64 disCountPeriodTimeForHint;

    public int discountPercentageForShuffle;
    public Int64 disCountPeriodTimeForShuffle;

    public int discountPercentageForClue;
    public Int64 disCountPeriodTimeForClue;
}
