/*
 * Fires story events when the player enters a trigger volume. Depending on type, it shows a call,
 * a talk box that blocks control, or a message built from the dialogue under dialogueKey. It can
 * also record a quest trigger, and then it invokes eventSys. Unless repeat is set, leaving the
 * volume disables its collider and renderer. It also starts a timer that makes nextField a trigger
 * after nextFieldOpenTime seconds, so the player can pass through it.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerField : MonoBehaviour {
    public bool addTrigger;
    public string triggerName;
    [Space()]
    public bool repeat;
    public TriggerType type;
    public string dialogueKey;
    public Collider nextField;
    /// <summary>
    /// Set on a one-shot exit; Update counts currentTime while it is true and clears it after
    /// opening nextField.
    /// </summary>
    bool open;
    public float nextFieldOpenTime;
    private float currentTime;
    public UnityEvent eventSys;

    protected virtual void OnTriggerEnter(Collider other) {
        if (!other.CompareTag("Player")) return;

        switch (type) {
            case TriggerType.Calling: {
                var callingWindow = WindowMgr.Instance.GetWindow((int)WindowName.CallingWindow) as CallingWindow;
                // Opens the call window only if it is hidden, so a second call updates the window
                // already shown.
                if (!callingWindow.gameObject.activeSelf) {
                    WindowMgr.Instance.Open((int)WindowName.CallingWindow, true);
                }
                callingWindow.SetCallingInfo(TextJsonData.Instance.GetDialouge(dialogueKey));
                break;
            }
            case TriggerType.Talking: {
                // Player control is blocked before the talk window opens, as in an NPC
                // interaction.
                WindowMgr.Instance.InteractionStart();
                WindowMgr.Instance.SetBlockControl(true);
                var talkBoxWindow = WindowMgr.Instance.Open((int)WindowName.TalkWindow, true) as TalkBoxWindow;
                talkBoxWindow.SetTalkingInfo(TextJsonData.Instance.GetDialouge(dialogueKey));
                break;
            }
            case TriggerType.Msg: {
                var msgWindow = WindowMgr.Instance.Open((int)WindowName.MsgWindow, true) as MsgWindow;

                var info = TextJsonData.Instance.GetDialouge(dialogueKey);
                // Only the first dialogue entry is used. Its side picks the flag passed to
                // SetMessage (true for left), and its time sets the display duration.
                if (info[0].side == TalkingSide.left) {
                    msgWindow.SetMessage(info[0].name, info[0].talk, true, info[0].time);
                }
                else {
                    msgWindow.SetMessage(info[0].name, info[0].talk, false, info[0].time);
                }
                break;
            }
            default:
                break;
        }
        if (addTrigger) {
            QuestMgr.Instance.AddTrigger(triggerName);
        }

        // Runs on every entry by the player, whatever the type.
        eventSys.Invoke();
    }

    protected virtual void OnTriggerExit(Collider other) {
        if (!other.CompareTag("Player")) return;
        if (!repeat) {
            open = true;
            // Disabling the collider makes a non-repeating field fire only once; its mesh, if
            // there is one, is hidden too.
            GetComponent<Collider>().enabled = false;
            var box = GetComponent<MeshRenderer>();
            if (box != null) {
                GetComponent<MeshRenderer>().enabled = false;

            }
        }
    }

    public void OpenNextField() {
        if (nextField != null) {
            nextField.isTrigger = true;
        }
    }
    void Update() {
        if (open) {
            // The timer starts at the first exit and is never reset, so with nextFieldOpenTime 2
            // the next field opens about two seconds later.
            currentTime += Time.deltaTime;
            if (currentTime >= nextFieldOpenTime) {
                OpenNextField();
                open = false;
            }
        }
    }
    /// <summary>
    /// Reverses OpenNextField, making nextField a solid collider again.
    /// </summary>
    public void CloseNextField() {
        if (nextField != null) {
            nextField.isTrigger = false;
        }
    }
}
