/*
 * Shows text in a bubble that hides itself `time` seconds after each enable, so every showing
 * restarts the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SpeechBubble : Mark
{

    public Text body;
    public float time;
 
    private void OnEnable()
    {
        StartCoroutine(CloseAutomatic());
    }

    private void OnDisable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unity stops this coroutine when the object is deactivated, so hiding the bubble early
    /// cancels the pending close.
    /// </summary>
    private IEnumerator CloseAutomatic()
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }

    public void SetBody(string text)
    {
        body.text = text;
    }
}
