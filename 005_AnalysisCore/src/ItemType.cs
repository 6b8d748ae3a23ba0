/// <summary>
/// Item kinds with explicit numbers grouped by tens: basics 1–4, discount cards 10–13, then 20–21,
/// 30 and 40–41.
/// </summary>
public enum ItemType
{
    unknown = 0,
    coin = 1,
    hint = 2,
    shuffle = 3,
    clue = 4,
    discountCardCommon = 10,
    discountCardHint = 11,
    discountCardShuffle = 12,
    discountCardClue = 13,
    noads = 20,
    topLevel = 21,
    miniCoin = 30,
    dailyPuzzleStar = 40,
    fridgeMagnet = 41
}
