/*
 * Plays a dialog's open and close animations with DOTween on an optional RectTransform and
 * CanvasGroup. By animType, opening scales from 0.5 to 1, fades from 0 to 1, or does both, over
 * 0.2 s; closing runs over 0.1 s. The BaseView gets OnEnterAnimationOver when the enter scale
 * finishes and OnExitAnimationOver when the exit tween on rect finishes.
 */
using DG.Tweening;
using UnityEngine;

public class DialogAnim : MonoBehaviour, IDialogAnim
{
	public void Enter()
	{
		if (!this.useEnter)
		{
			return;
		}
		this.view = base.GetComponent<BaseView>();
		// Only the scale tween reports that the enter animation is over. With FadeOnly or no rect,
		// the view never gets OnEnterAnimationOver.
		if (this.rect != null)
		{
			if (this.animType == DialogAnim.AnimType.ScaleOnly || this.animType == DialogAnim.AnimType.Both)
			{
				this.rect.localScale = Vector3.one * initScale;
				this.rect.DOScale(1f, enterTime).OnComplete(delegate()
				{
					this.view.OnEnterAnimationOver();
				});
			}
			else
			{
				this.rect.localScale = Vector3.one;
			}
		}
		if (this.canvasGroup != null)
		{
			if (this.animType == DialogAnim.AnimType.FadeOnly || this.animType == DialogAnim.AnimType.Both)
			{
				this.canvasGroup.alpha = initAlpha;
				this.canvasGroup.DOFade(1f, enterTime);
				return;
			}
			this.canvasGroup.alpha = 1f;
		}
	}

	public void Exit()
	{
		if (!this.useExit)
		{
			return;
		}
		if (this.canvasGroup != null)
		{
			if (this.animType == DialogAnim.AnimType.FadeOnly || this.animType == DialogAnim.AnimType.Both)
			{
				this.canvasGroup.DOFade(0f, exitTime);
			}
			else
			{
				this.canvasGroup.alpha = 0f;
			}
		}
		if (this.rect != null)
		{
			if (this.animType == DialogAnim.AnimType.ScaleOnly || this.animType == DialogAnim.AnimType.Both)
			{
				this.rect.DOScale(0f, exitTime).OnComplete(delegate()
				{
					// The view is looked up again here because Exit can run without Enter having
					// set it, for example when useEnter is false.
					if (this.view == null)
					{
						this.view = base.GetComponent<BaseView>();
					}
					if (this.view != null)
					{
						this.view.OnExitAnimationOver();
					}
				});
				return;
			}
			// Without scaling, a tween to scale 1 still runs for exitTime, so the view gets its
			// exit callback after the same delay.
			this.rect.DOScale(1f, exitTime).OnComplete(delegate()
			{
				if (this.view == null)
				{
					this.view = base.GetComponent<BaseView>();
				}
				if (this.view != null)
				{
					this.view.OnExitAnimationOver();
				}
			});
		}
	}

	public const float initScale = 0.5f;

	public const float initAlpha = 0f;

	public RectTransform rect;

	public CanvasGroup canvasGroup;

	public const float enterTime = 0.2f;

	public const float exitTime = 0.1f;

	public bool useEnter = true;

	public bool useExit = true;

	public DialogAnim.AnimType animType = DialogAnim.AnimType.Both;

	private BaseView view;

	public enum AnimType
	{
		ScaleOnly,
		FadeOnly,
		Both
	}
}
