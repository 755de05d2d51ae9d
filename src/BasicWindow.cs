using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every window: Open shows it, Close hides it at once or after a short transition.
/// </summary>
public class BasicWindow : MonoBehaviour
{
    public bool transitionAtClose = true;

    // 닫히는 중이면 null이 아님 (버튼 중복 입력 방지용)
    protected Coroutine closeCor;

    private const float closeTime = 0.25f;

    public virtual void Open()
    {
        StopClose();
        gameObject.SetActive(true);
    }

    public virtual void Close(bool transition)
    {
        StopClose();
        // A hidden window cannot run a coroutine, so it is simply kept hidden.
        if (transition && gameObject.activeInHierarchy)
        {
            closeCor = StartCoroutine(CloseTransition());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void StopClose()
    {
        if (closeCor != null)
        {
            StopCoroutine(closeCor);
            closeCor = null;
        }
    }

    private IEnumerator CloseTransition()
    {
        yield return new WaitForSeconds(closeTime);
        closeCor = null;
        gameObject.SetActive(false);
    }
}
