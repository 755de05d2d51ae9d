/*
 * Drives an NPC the player can talk to. It extends Interaction, so the base Update and trigger
 * handlers decide when DoInteraction runs; this class then opens the talk, choice or quest windows
 * and moves the camera to npcPivot. While talking, Update turns the NPC toward the player's model
 * and turns the model to face back. While idle, Update rotates the NPC back to the rotation it had
 * at Start. Each interaction subscribes EndInteraction to WindowMgr.InteractionEnd, and
 * EndInteraction unsubscribes itself. A coroutine shows random speech bubbles, but only while the
 * NPC is idle.
 */
using System.Collections;
using UnityChan;
using UnityEngine;

public class BasicNPCInteraction : Interaction {
    public int id;

    public CamSide cameraSide = CamSide.Left;
    public NPCInteraction firstInteraction;
    public Transform npcRightPivot;
    public Transform npcLeftPivot;
    public Transform npcPivot;

    public float npcTurnSpeed = 1;

    public string interactionName;
    public string[] randomDialouge;

    /// <summary>
    /// Set to Talking in DoInteraction and back to Idle in EndInteraction; Update and RandomTalking
    /// branch on it.
    /// </summary>
    NPCState currentState;
    IKLookAt lookAtPlayer;
    CamPivotChanger camPivot;
    Animator anim;
    /// <summary>
    /// Rotation captured in Start; the idle branch of Update rotates the NPC back toward it.
    /// </summary>
    Quaternion initRot;


    public System.Collections.Generic.List<string> acceptableQuests;
    public System.Collections.Generic.List<string> completableQuests;

    void Start() {
        initRot = transform.rotation;
        currentState = NPCState.Idle;
        lookAtPlayer = GetComponent<IKLookAt>();
        // Assumes an IKLookAt on this object; its ikActive flag is switched by the trigger
        // handlers below.
        lookAtPlayer.lookAtObj = PlayerMovement.Instance.model.transform;
        anim = GetComponent<Animator>();
        StartCoroutine(RandomTalking());
        StartCoroutine(Delay());
    }

    /// <summary>
    /// camPivot is assigned after this one-second wait; an interaction before then looks it up
    /// itself.
    /// </summary>
    IEnumerator Delay() {
        yield return new WaitForSeconds(1f);
        camPivot = Camera.main.GetComponent<CamPivotChanger>();
    }
    protected override void Update() {
        base.Update();


        if (currentState == NPCState.Talking) {
            Quaternion lastRot = transform.rotation;
            // The direction is flattened to the horizontal plane so the NPC only yaws. The Slerp
            // moves forward by Time.deltaTime * npcTurnSpeed of the remaining angle each frame,
            // about 0.017 at 60 fps with speed 1.
            Vector3 diection = PlayerMovement.Instance.model.transform.position - transform.position;
            diection = new Vector3(diection.x, 0, diection.z);
            Vector3 lookDirection = Vector3.Slerp(transform.forward, diection, Time.deltaTime * npcTurnSpeed);
            transform.rotation = Quaternion.LookRotation(lookDirection);
            // The player's model gets the opposite direction so the two face each other.
            PlayerMovement.Instance.model.transform.rotation = Quaternion.LookRotation(-lookDirection);
            anim.SetBool("Turn", true);

            // The turn animation stops once this frame's yaw change is 0.3 degrees or less,
            // meaning the NPC has almost finished turning.
            if (Mathf.Abs(lastRot.eulerAngles.y - transform.rotation.eulerAngles.y) <= 0.3f) {
                anim.SetBool("Turn", false);
            }
        }
        else if(currentState == NPCState.Idle) {
            // Within 20 degrees of the starting yaw the NPC stops and the Slerp is skipped, so it
            // can rest up to 20 degrees off initRot.
            if (Mathf.Abs(transform.rotation.eulerAngles.y - initRot.eulerAngles.y) <= 20) {
                anim.SetBool("Turn", false);
                return;
            }
            transform.rotation = Quaternion.Slerp(transform.rotation, initRot, Time.deltaTime * npcTurnSpeed);
            anim.SetBool("Turn", true);
        }

    }

    protected override void DoInteraction() {
        currentState = NPCState.Talking;

        // Added once per interaction and removed again in EndInteraction, so each interaction adds
        // one handler and removes one.
        WindowMgr.Instance.InteractionEnd += EndInteraction;

        //플레이어 막기
        if (WindowMgr.Instance.InteractionStart != null) {
            WindowMgr.Instance.InteractionStart();
        }

        if (camPivot == null) camPivot = Camera.main.GetComponent<CamPivotChanger>();
        camPivot.SetVirtualCam(cameraSide, npcPivot);
        var choiceWindow = WindowMgr.Instance.GetWindow((int)WindowName.ChoiceWindow) as ChoicesWindow;
        var addWindow = WindowMgr.Instance.GetWindow((int)WindowName.AdditionalWindow) as AdditionalChoiceWindow;
        // The choice window's quest button shows when this NPC has any quest to accept or
        // complete; the additional window receives both lists.
        if (acceptableQuests.Count >= 1 || completableQuests.Count >= 1) {
            choiceWindow.questButton.SetActive(true);
            addWindow.SetQuestAndButtons(acceptableQuests, completableQuests);
        }
        else {
            choiceWindow.questButton.SetActive(false);
        }

        // With exactly one completable quest and nothing to accept, the talk and choice windows
        // are skipped and the quest window opens for that quest.
        if (completableQuests.Count == 1 && acceptableQuests.Count == 0) {
            var surcessWindow = WindowMgr.Instance.Open((int)WindowName.QuestWindow, false) as QuestWindow;
            surcessWindow.SetQuestInfo(TextJsonData.Instance.GetQuest(completableQuests[0]));
            return;
        }

        // firstInteraction picks whether dialogue or the choice menu opens first; any other value
        // opens nothing here.
        switch (firstInteraction) {
            case NPCInteraction.Talking:
                OpenTalking();
                break;
            case NPCInteraction.Choices:
                OpenChoice();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Undoes DoInteraction: the state goes back to Idle so Update turns the NPC home, the camera
    /// returns to Normal, and the handler is removed.
    /// </summary>
    protected override void EndInteraction() {
        currentState = NPCState.Idle;
        //카메라를 다시메인 카메라로
        camPivot.SetVirtualCam(CamSide.Normal, null);
        WindowMgr.Instance.InteractionEnd -= EndInteraction;
    }

    /// <summary>
    /// Head IK toward the player runs only while the player is inside the trigger; the base handler
    /// then shows the prompt.
    /// </summary>
    protected override void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            lookAtPlayer.ikActive = true;
        }
        base.OnTriggerEnter(other);
    }
    protected override void OnTriggerExit(Collider other) {
        if (other.CompareTag("Player")) {
            lookAtPlayer.ikActive = false;
        }
        base.OnTriggerExit(other);
    }

    /// <summary>
    /// Each pass waits 6 to 8 seconds. If the NPC is idle, it waits one more second and then shows
    /// a line. An empty randomDialouge ends the coroutine after the first wait.
    /// </summary>
    IEnumerator RandomTalking() {
        var speechWindow = WindowMgr.Instance.GetWindow((int)WindowName.SpeechBubble) as SpeechBubbleWindows;

        //랜덤 시간
        while (true) {
            float rndTime = Random.Range(6f, 8f);
            yield return new WaitForSeconds(rndTime);
            if (randomDialouge.Length == 0) break;

            if (currentState == NPCState.Idle) {
                yield return new WaitForSeconds(1f);
                // The integer Random.Range excludes its upper bound, so rnd is always a valid
                // index.
                int rnd = Random.Range(0, randomDialouge.Length);
                speechWindow.OpenBubble(randomDialouge[rnd], npcPivot);
            }
        }
    }

    /// <summary>
    /// Opens the talk window with the dialogue stored under interactionName.
    /// </summary>
    void OpenTalking() {
        var talkBoxWindow = WindowMgr.Instance.Open((int)WindowName.TalkWindow, false) as TalkBoxWindow;
        talkBoxWindow.SetTalkingInfo(TextJsonData.Instance.GetDialouge(interactionName));
    }

    /// <summary>
    /// Uses the same key for the choice menu, titled with a fixed prompt string.
    /// </summary>
    void OpenChoice() {
        var choiceWindow = WindowMgr.Instance.Open((int)WindowName.ChoiceWindow, false) as ChoicesWindow;

        choiceWindow.SetChoiceInfo(TextJsonData.Instance.GetChoice(interactionName), "무엇을 할까?");
    }

}
