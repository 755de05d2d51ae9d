/*
 * Base class for objects the player can use with the Interact button. Trigger enter and exit show
 * or hide the prompt message and button and track whether the player is inside. Update calls the
 * subclass's DoInteraction when the button is pressed while control is not blocked.
 */
using UnityEngine;

public abstract class Interaction : MonoBehaviour {
    public string msgOnPlayer = "버튼을 눌러 상호작용";

    bool onPlayer;

    protected virtual void Update() {
        // Control is blocked before DoInteraction, so a second press cannot start another
        // interaction until something clears BlockControl.
        if (!WindowMgr.Instance.BlockControl && onPlayer && ETCInput.GetButtonDown("Interact")) {
            WindowMgr.Instance.SetBlockControl(true);
            DoInteraction();
        }
    }

    protected virtual void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            var msgWindow = WindowMgr.Instance.Open((int)WindowName.MsgWindow, true) as MsgWindow;
            msgWindow.SetMessage(msgOnPlayer, string.Empty, false, 99f);

            GlobalManager.Instance.interactionButton.FadeEvent(1, 2, 0);
            onPlayer = true;
        }
    }

    protected virtual void OnTriggerExit(Collider other) {
        if (other.CompareTag("Player")) {
            WindowMgr.Instance.GetWindow((int)WindowName.MsgWindow).Close(false);

            GlobalManager.Instance.interactionButton.FadeEvent(0, 2, 0);
            onPlayer = false;
        }
    }

    protected abstract void DoInteraction();
    protected abstract void EndInteraction();

}
