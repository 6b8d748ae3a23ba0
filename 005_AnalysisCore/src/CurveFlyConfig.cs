/*
 * Tunable curves and timings for a flying effect, plus ranges that a copy draws from.
 * GetMyRandomClonedOne picks one value from each start offset range and from the rotate angle
 * range, and stores it as a range with equal ends. Curves, times and the alpha and scale ranges
 * carry over unchanged, and each curve field refers to the same AnimationCurve object.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class CurveFlyConfig
{
	/// <summary>
	/// Cloning a clone gives back the same picks, since every range of a clone has equal ends.
	/// </summary>
	public CurveFlyConfig GetMyRandomClonedOne()
	{
		float startX = Random.Range(this.startXOffsetRange.x, this.startXOffsetRange.y);
		float startY = Random.Range(this.startYOffsetRange.x, this.startYOffsetRange.y);
		float rotateAngle = Random.Range(this.rotateAngleRange.x, this.rotateAngleRange.y);
		// For example, the default rotate range -720..720 might yield 300, stored as (300, 300).
		return new CurveFlyConfig
		{
			moveCurve = this.moveCurve,
			radiusCurve = this.radiusCurve,
			rotateCurve = this.rotateCurve,
			alphaCurve = this.alphaCurve,
			scaleCurve = this.scaleCurve,
			positionTime = this.positionTime,
			radiusTime = this.radiusTime,
			rotateTime = this.rotateTime,
			alphaTime = this.alphaTime,
			scaleTime = this.scaleTime,
			delayTimeToHide = this.delayTimeToHide,
			startXOffsetRange = new Vector2(startX, startX),
			startYOffsetRange = new Vector2(startY, startY),
			rotateAngleRange = new Vector2(rotateAngle, rotateAngle),
			alphaRange = this.alphaRange,
			scaleRange = this.scaleRange
		};
	}

	[Tooltip("飞行轨迹曲线")]
	public AnimationCurve moveCurve;

	[Tooltip("圆周运动半径缩小轨迹曲线")]
	public AnimationCurve radiusCurve;

	[Tooltip("圆周运动速度（线速度）")]
	public AnimationCurve rotateCurve;

	[Tooltip("透明度的变化曲线")]
	public AnimationCurve alphaCurve;

	[Tooltip("缩放的变化曲线")]
	public AnimationCurve scaleCurve;

	public float positionTime = 1f;

	public float radiusTime = 1f;

	public float rotateTime = 1f;

	public float alphaTime = 1f;

	public float scaleTime = 1f;

	public float delayTimeToHide;

	[Tooltip("起始半径的X轴偏移范围")]
	public Vector2 startXOffsetRange = new Vector2(0f, 50f);

	[Tooltip("起始半径的Y轴偏移范围")]
	public Vector2 startYOffsetRange = new Vector2(0f, 50f);

	[Tooltip("圆周运动旋转的角度范围（范围内随机）")]
	public Vector2 rotateAngleRange = new Vector2(-720f, 720f);

	public Vector2 alphaRange = new Vector2(1f, 0f);

	public Vector2 scaleRange = new Vector2(1f, 0f);
}
