/*
 * When a Player-tagged collider enters this trigger, the calling window is opened if hidden and
 * given the dialogue stored under dialogueKey; without repeatCalling the field then switches
 * itself off.
 */
using UnityEngine;

public class CallingField : MonoBehaviour
{
    //반복해서 출력하기.
    public bool repeatCalling = false;

    public string dialogueKey;


    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The window is fetched before Open, so it must already exist while inactive.
            CallingWindow callingW = WindowMgr.Instance.GetWindow((int)WindowName.CallingWindow) as CallingWindow;

            if (callingW.gameObject.activeSelf == false)
            {
                WindowMgr.Instance.Open((int)WindowName.CallingWindow, true);
            }

            //대화 가져오기.
            callingW.SetCallingInfo(TextJsonData.Instance.GetDialouge(dialogueKey));

            if (repeatCalling == false)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
