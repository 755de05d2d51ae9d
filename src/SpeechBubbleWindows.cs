/*
 * Shows speech bubbles over targets from a fixed ring of pre-made bubbles. Start creates maxCount
 * hidden bubbles, and each OpenBubble takes the next slot in turn, overwriting the oldest when the
 * ring wraps. The bubble is activated at the end of the frame through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SpeechBubbleWindows : BasicWindow
{
    public GameObject speechBubble;
    public int maxCount;

    /// <summary>
    /// The next slot is found by incrementing first, so with maxCount 3 bubbles go to slots 1, 2,
    /// 0, 1 and so on.
    /// </summary>
    private int index = 0;
    SpeechBubble[] speechBubbles;

    void Start()
    {
        speechBubbles = new SpeechBubble[maxCount];
        for (int i = 0; i < maxCount; i++)
        {
            GameObject obj = Instantiate(speechBubble, transform);
            obj.SetActive(false);
            speechBubbles[i] = obj.GetComponent<SpeechBubble>();
        }
    }

    public void OpenBubble(string text, Transform target)
    {
        // Coroutines can't start on an inactive object, so bubbles requested while this window is
        // hidden are dropped.
        if(gameObject.activeSelf){
            index++;
            if(index >= maxCount )
            {
                index = 0;
            }
            speechBubbles[index].target = target;
            speechBubbles[index].SetBody(text);
            StartCoroutine(ActiveBubble(index));
        }
    }

    /// <summary>
    /// Takes the slot when opened, so two bubbles opened in the same frame each activate their own.
    /// </summary>
    IEnumerator ActiveBubble(int slot)
    {
        yield return new WaitForEndOfFrame();
        speechBubbles[slot].gameObject.SetActive(true);
    }
}
