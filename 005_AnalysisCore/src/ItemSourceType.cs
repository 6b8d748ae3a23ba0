/// <summary>
/// Every member has an explicit number from 0 to 17, so adding or reordering members leaves the
/// existing numeric values unchanged.
/// </summary>
public enum ItemSourceType
{
    FromNone = 0,
    FromIap = 1,
    FromRestore = 2,
    FromGame = 3,
    FromInitRecord = 4,
    FromDailyReward = 5,
    FromCellReward = 6,
    FromExtraWordReward = 7,
    FromPackReward = 8,
    FromSpendingCoin = 9,
    FromRewardVideo = 10,
    FromConnectFB = 11,
    FromBackDoor = 12,
    FromFeedback = 13,
    FromTeach = 14,
    FromCompensation = 15,
    FromMiniGame = 16,
    FromDailyPuzzle = 17
}
