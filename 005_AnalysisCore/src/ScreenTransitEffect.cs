using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Screen-to-screen black fade. Going to black sends "msg_on_transit_screen_black" once the screen
/// is covered (open dialogs close on it), then calls onDone; coming back calls onDone once the
/// cover is gone.
/// </summary>
public class ScreenTransitEffect : MonoSingleton<ScreenTransitEffect>
{
    private const float Duration = 0.3f;

    /// <summary>
    /// The black full-screen cover; made on this object when the scene wires none.
    /// </summary>
    public CanvasGroup cgBlack;

    public static void TransitScreen(bool toBlack, Action onDone)
    {
        Instance.StartCoroutine(Instance._transit(toBlack, onDone));
    }

    private IEnumerator _transit(bool toBlack, Action onDone)
    {
        if (cgBlack == null)
        {
            cgBlack = gameObject.AddComponent<CanvasGroup>();
            cgBlack.alpha = 0f;
        }
        yield return StartCoroutine(FadeEffect.fadeCanvasGroup(cgBlack, toBlack, Duration));
        if (toBlack)
        {
            MessageEventMgr.Instance.SendNotification(GameEventType.Msg_OnTransitScreenBlack);
        }
        if (onDone != null)
        {
            onDone();
        }
    }
}
