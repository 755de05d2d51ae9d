/*
 * Extends TriggerField so that entering also switches the camera to camSide and, when onMoniter is
 * set, turns on WindowMgr's monitor mode. When the next interaction ends, EndMoniter clears the
 * message window, restores the normal camera and turns monitor mode off. It also reactivates the
 * blocking panel 0.1 seconds later.
 */
using System.Collections;
using UnityEngine;

public class TriggerPlayerMoniter : TriggerField {
    public bool onMoniter;
    public CamSide camSide;
    CamPivotChanger camPivot;

    /// <summary>
    /// camPivot is fetched 0.1 seconds after start; an entry before then retries once through
    /// StartCamAgain.
    /// </summary>
    IEnumerator Start() {
        yield return new WaitForSeconds(0.1f);
        camPivot = Camera.main.GetComponent<CamPivotChanger>();
    }

    protected override void OnTriggerEnter(Collider other) {
        base.OnTriggerEnter(other);
        if (other.CompareTag("Player")) {
            if (camPivot != null) {
                camPivot.SetVirtualCam(camSide, null);
            }
            else {
                StartCoroutine(StartCamAgain());
            }
            // EndMoniter removes itself once the interaction ends; a repeated entry subscribes it
            // only once.
            WindowMgr.Instance.InteractionEnd -= EndMoniter;
            WindowMgr.Instance.InteractionEnd += EndMoniter;
            if (onMoniter) {
                WindowMgr.Instance.OnMoniter();
            }
        }
    }
    /// <summary>
    /// If camPivot is still unset after 0.2 seconds, the camera is left unchanged.
    /// </summary>
    IEnumerator StartCamAgain() {
        yield return new WaitForSeconds(0.2f);
        if (camPivot != null) {
            camPivot.SetVirtualCam(camSide, null);
        }
    }

    void EndMoniter() {
        var msgWindow = WindowMgr.Instance.GetWindow((int)WindowName.MsgWindow) as MsgWindow;
        msgWindow.SetMessage(" ", string.Empty, false);
        camPivot.SetVirtualCam(CamSide.Normal, null);
        // Invoke finds the method by its name string, so renaming BlockDelay means changing this
        // string too.
        Invoke("BlockDelay", 0.1f);
        WindowMgr.Instance.OffMoniter();

        WindowMgr.Instance.InteractionEnd -= EndMoniter;

    }

    void BlockDelay() {
        WindowMgr.Instance.blockingPanel.SetActive(true);
    }

}
