/// <summary>
/// Ad occasion tags; none, as the zero member, is the default value.
/// </summary>
public enum AdTags {
	none,
	onRestartLv,
	onPassLv,
	onAppFocus,
	rewardForClue,
	rewardForShuffle,
	rewardForGameStuck,
}
