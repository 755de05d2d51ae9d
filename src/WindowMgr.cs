using System.Collections;
using UnityEngine;

/// <summary>
/// Holds every window by its WindowName index and opens them; also blocks the player's control
/// during interactions.
/// </summary>
public class WindowMgr : MonoBehaviour
{
    private static WindowMgr instance;
    public static WindowMgr Instance { get { return instance; } }

    // WindowName 순서대로
    public BasicWindow[] windows;

    [Space]
    public GameObject blockingPanel;
    public GameObject playerMoniterPanel;

    public InterActionHandler InteractionStart;
    public InterActionHandler InteractionEnd;

    private bool blockControl;
    public bool BlockControl { get { return blockControl; } }

    // 마지막으로 겹치지 않게 열린 창
    private BasicWindow currentWindow;
    private Coroutine unblockCor;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The blocking panel swallows one tap. It is hidden after every Update has run, so the talk
    /// box still sees it active on the frame of that tap.
    /// </summary>
    void LateUpdate()
    {
        if (blockingPanel.activeSelf && Input.GetMouseButtonDown(0))
        {
            blockingPanel.SetActive(false);
        }
    }

    public BasicWindow GetWindow(int index)
    {
        return windows[index];
    }

    /// <summary>
    /// Without overlap, the window opened last without overlap is closed first, so talk, choice
    /// and quest windows replace each other. With overlap the window opens over the others.
    /// </summary>
    public BasicWindow Open(int index, bool overlap = false)
    {
        BasicWindow window = windows[index];
        if (!overlap)
        {
            if (currentWindow != null && currentWindow != window)
            {
                currentWindow.Close(false);
            }
            currentWindow = window;
        }
        window.Open();
        return window;
    }

    public void CloseAllWindows()
    {
        for (int i = 0; i < windows.Length; i++)
        {
            windows[i].Close(false);
        }
        currentWindow = null;
    }

    /// <summary>
    /// Blocking is at once; unblocking waits delay seconds (the camera transition), staying
    /// blocked meanwhile.
    /// </summary>
    public void SetBlockControl(bool block, float delay = 0)
    {
        if (unblockCor != null)
        {
            StopCoroutine(unblockCor);
            unblockCor = null;
        }

        if (block || delay <= 0)
        {
            ApplyBlockControl(block);
        }
        else
        {
            unblockCor = StartCoroutine(UnblockAfter(delay));
        }
    }

    private IEnumerator UnblockAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        unblockCor = null;
        ApplyBlockControl(false);
    }

    private void ApplyBlockControl(bool block)
    {
        blockControl = block;
        PlayerMovement.Instance.ControlState(!block);
        // Talk windows replace the quest marks (and zones' talks change the quests): the marks
        // come back, rebuilt as QuestMgr.InitQuest does, with the control.
        if (!block)
        {
            MarkWindow marks = Open((int)WindowName.MarkWindow) as MarkWindow;
            marks.CloseAllMarks();
            marks.SetMarkToNpcs();
        }
    }

    public void OnMoniter()
    {
        playerMoniterPanel.SetActive(true);
    }

    public void OffMoniter()
    {
        playerMoniterPanel.SetActive(false);
    }
}
