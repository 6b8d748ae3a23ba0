namespace AnimationOrTween
{
	public enum Direction
	{
		/// <summary>
		/// Values are signs, -1, 0 and 1, matching reverse, toggle and forward.
		/// </summary>
		Reverse = -1,	// Animation will play backwards
		Toggle = 0,		// Animation will reverse the direction if it's already playing
		Forward = 1,	// Animation will play forward regardless of what it was doing before
	}

	/// <summary>
	/// Method to use to disable an object.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Each value equals the same-direction Direction member when both are cast to int: -1
		/// Reverse, 1 Forward.
		/// </summary>
		DisableAfterReverse = -1,	// Disable after reversing animation completes
		DoNotDisable = 0,			// Just leave the object active
		DisableAfterForward = 1,	// Disable after forward animation completes
	}

	/// <summary>
	/// Method to use to enable an object.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,				// Object must be explicitly enabled before calling play
		EnableThenPlay = 1,			// Object will be enabled prior to playing the animation
	}
}
