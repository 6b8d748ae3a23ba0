/// <summary>
/// 强制引导的步骤定义
/// 与 TableTeachStep.xlsx 相关联，这里定义的有效，但是TableTeachStep中定义的顺序不能和这里不一样
/// </summary>
public enum TeachStepID
{
   /// <summary>
   /// Init is 0; the steps count up from 1, RateUS being 7.
   /// </summary>
   Init = 0,
   ForceSlideLetters,
   ForceUseClue,
   HintAndShuffle,
   ExtraWord,
   LevelCellReward,
   RemoveAds,
   RateUS
}
