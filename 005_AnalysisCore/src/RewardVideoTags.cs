public enum RewardVideoTags {
	/// <summary>
	/// none is 0, the value of any unset field.
	/// </summary>
	none,//无
}
