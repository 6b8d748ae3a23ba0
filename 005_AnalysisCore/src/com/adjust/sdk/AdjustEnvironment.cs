/*
 * Declares the two adjust SDK environments, Sandbox (0) and Production (1).
 */
using UnityEngine;

namespace com.adjust.sdk
{
	public enum AdjustEnvironment 
	{
		Sandbox,
		Production,
	}
}
