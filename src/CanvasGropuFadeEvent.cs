using System.Collections;
using UnityEngine;

/// <summary>
/// Fades a CanvasGroup; it takes touches whenever its target alpha is above zero.
/// </summary>
public class CanvasGropuFadeEvent : MonoBehaviour
{
    public CanvasGroup cg;

    private Coroutine fadeCor;

    /// <summary>
    /// A new fade replaces the running one and starts from the current alpha.
    /// </summary>
    public void FadeEvent(float alpha, float duration, float delay)
    {
        if (fadeCor != null)
        {
            StopCoroutine(fadeCor);
        }
        cg.blocksRaycasts = alpha > 0;
        fadeCor = StartCoroutine(Fade(alpha, duration, delay));
    }

    private IEnumerator Fade(float alpha, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        float startAlpha = cg.alpha;
        float time = 0;
        while (time < duration)
        {
            time += Time.deltaTime;
            cg.alpha = Mathf.Lerp(startAlpha, alpha, time / duration);
            yield return null;
        }
        cg.alpha = alpha;
        fadeCor = null;
    }
}
