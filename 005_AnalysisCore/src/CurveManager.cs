/*
 * Holds the coin fly config; Awake publishes itself statically; GetAClonedCurve returns a
 * randomized copy.
 */
using UnityEngine;

public class CurveManager : MonoBehaviour
{
	private void Awake()
	{
		CurveManager.instance = this;
	}

	public static CurveFlyConfig GetAClonedCurve(CurveFlyConfig tamplet)
	{
		return tamplet.GetMyRandomClonedOne();
	}

	public static CurveManager instance;

	[Tooltip("金币飞行")]
	public CurveFlyConfig coinFly;
}
