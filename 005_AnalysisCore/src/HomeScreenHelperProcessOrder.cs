/// <summary>
/// Numbered 0 to 5 in declaration order; End, at 5, is the highest.
/// </summary>
internal enum HomeScreenHelperProcessOrder
{
    Init,
    CompensationReward,
    LocalNotificationReward,
    ShopPackage,
    DailyReward,
    End,
}
