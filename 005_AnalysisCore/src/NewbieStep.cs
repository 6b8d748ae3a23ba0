/// <summary>
/// Newbie steps start at 1 and go up by one, so gameFirstLaunch is 1 and passLevel_6 is 23; there
/// is no zero member, and inserting a step shifts every later number.
/// </summary>
public enum NewbieStep
{
    gameFirstLaunch = 1,   
    enterLevel_1,          
    correctAnswerInLevel1_1,
    correctAnswerInLevel1_2,
    showTeachEnjoyTheGame,
    passLevel_1,           
    enterLevel_2,         
    showTeachClue,
    useClueByForce,
    correctAnswerInLevel2_1,
    passLevel_2,
    enterLevel_3,         
    showTeachHintAndShuffle,
    passLevel_3,
    enterLevel_4,         
    showTeachButterflyCoin,
    passLevel_4,
    enterLevel_5,
    passLevel_5,         
    backToLevelSelectOnPassPack1,
    getFirstDailyReward, 
    enterLevel_6,        
    passLevel_6
}
