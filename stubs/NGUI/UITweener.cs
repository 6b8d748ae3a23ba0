// Small working replacement for NGUI's tweeners (UITweener, TweenAlpha, TweenScale): a tweener plays
// while it is enabled, moving its factor from 0 to 1 over its duration on the engine's clock.
using UnityEngine;
using UnityEngine.UI;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	private float factor;

	public void ResetToBeginning()
	{
		factor = 0f;
		OnUpdate(0f);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	private void Update()
	{
		factor = duration > 0f ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1f;
		OnUpdate(factor);
		if (factor >= 1f)
		{
			enabled = false;
		}
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		Graphic graphic = GetComponent<Graphic>();
		if (graphic != null)
		{
			Color color = graphic.color;
			color.a = Mathf.Lerp(from, to, factor);
			graphic.color = color;
		}
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}
