using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutine fades of a CanvasGroup's alpha, run through StartCoroutine.
/// </summary>
public static class FadeEffect
{
    /// <summary>
    /// Fades from the current alpha to targetAlpha (fadeIn) or to 0 over duration seconds. With
    /// setInteractable, interactable and blocksRaycasts follow: on when fading in, off when fading
    /// out, both set at the start.
    /// </summary>
    public static IEnumerator fadeCanvasGroup(CanvasGroup cg, bool fadeIn, float duration, float targetAlpha = 1f, bool setInteractable = true)
    {
        if (setInteractable)
        {
            cg.interactable = fadeIn;
            cg.blocksRaycasts = fadeIn;
        }
        float from = cg.alpha;
        float to = fadeIn ? targetAlpha : 0f;
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            cg.alpha = Mathf.Lerp(from, to, t / duration);
            yield return null;
        }
        cg.alpha = to;
    }
}
