using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A call that plays its lines over the game without blocking it, each for its own time, and
/// hides after the last.
/// </summary>
public class CallingWindow : BasicWindow
{
    public Text nameText;
    public Text talkText;

    private Coroutine callingCor;

    /// <summary>
    /// A new call replaces the one playing.
    /// </summary>
    public void SetCallingInfo(TalkingInfo[] infos)
    {
        if (callingCor != null)
        {
            StopCoroutine(callingCor);
        }
        callingCor = StartCoroutine(Calling(infos));
    }

    private IEnumerator Calling(TalkingInfo[] infos)
    {
        for (int i = 0; i < infos.Length; i++)
        {
            nameText.text = infos[i].name;
            talkText.text = infos[i].talk;
            QuestMgr.Instance.AddTrigger(infos[i].addTrigger);
            yield return new WaitForSeconds(infos[i].time);
        }
        callingCor = null;
        Close(false);
    }
}
