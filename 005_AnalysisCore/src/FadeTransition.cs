using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene-to-scene fader. It sits in scene "Launch", is kept across scene loads, and a copy met when
/// "Launch" loads again removes itself, so instance stays the first one.
/// </summary>
public class FadeTransition : MonoBehaviour
{
    public static FadeTransition instance;

    /// <summary>
    /// The full-screen cover; made on this object when the scene wires none.
    /// </summary>
    public CanvasGroup cgFade;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        if (cgFade == null)
        {
            cgFade = gameObject.AddComponent<CanvasGroup>();
        }
        cgFade.alpha = 0f;
        cgFade.blocksRaycasts = false;
    }

    /// <summary>
    /// Covers the screen over fadeOut seconds, loads the scene by name, then uncovers it over fadeIn
    /// seconds.
    /// </summary>
    public void transitionScene(string sceneName, float fadeOut, float fadeIn)
    {
        StopAllCoroutines();
        StartCoroutine(_transition(sceneName, fadeOut, fadeIn));
    }

    private IEnumerator _transition(string sceneName, float fadeOut, float fadeIn)
    {
        yield return StartCoroutine(FadeEffect.fadeCanvasGroup(cgFade, true, fadeOut));
        SceneManager.LoadScene(sceneName);
        yield return null;
        yield return StartCoroutine(FadeEffect.fadeCanvasGroup(cgFade, false, fadeIn));
    }
}
