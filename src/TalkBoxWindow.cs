/*
 * Drives a dialogue box that types one line at a time and moves on when the player clicks.
 * SetTalkingInfo stores the dialogue and shows its first entry; each click either finishes the
 * line being typed or advances to the next entry. Talking sets the left and right name tags by the
 * entry's side, gives names their outline colours from nameColor, types the text and adds the
 * entry's quest trigger. When the dialogue ends, the window clears its state and calls
 * SwitchWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkBoxWindow : InteractionableWindow
{
    /// <summary>
    /// The last entry also serves as the fallback colour for names not listed.
    /// </summary>
    public NameColor[] nameColor;
    
    [Space]
    [Header("TalkingBox")]
    public Text leftTitle;
    public GameObject leftTitlePanel;

    public Text rightTitle;
    public GameObject rightTitlePanel;

    public Text talkBox;

    private TalkingInfo[] dialogue;
    private int index = 0;

    public void SetLeftTitle(bool value, string name = "")
    {
        leftTitlePanel.SetActive(value);
        leftTitle.text = name;
        ChangeNameColor(leftTitle, name);
    }

    public void SetRightTitle(bool value, string name = "")
    {
       rightTitlePanel.SetActive(value);
        rightTitle.text = name;
        ChangeNameColor(rightTitle, name);
    }

    /// <summary>
    /// An empty name leaves the outline unchanged; any other unmatched name gets the last entry's
    /// colour.
    /// </summary>
    void ChangeNameColor(Text title, string name)
    {
        for(int i = 0; i < nameColor.Length; i++)
        {
            if (name == string.Empty)
            {
                return;
            }
            if (name == nameColor[i].cName)
            {
                title.GetComponent<Outline>().effectColor = nameColor[i].color;
                return;
            }
            else
            {
                title.GetComponent<Outline>().effectColor = nameColor[nameColor.Length - 1].color;
            }
        }
    }

    public void SetTalkBox(string talk)
    {
        TypeTextComponentUtility.TypeText(talkBox, talk, 0.05f, null);
    }

    void Update()
    {
        if (dialogue != null)
        {
            // Clicks are ignored while the window manager's blocking panel is active, and while no
            // dialogue is set.
            if(!WindowMgr.Instance.blockingPanel.activeSelf){
                if(Input.GetMouseButtonDown(0)){
                    OnClickWindow();
                }
            }
        }
    }

    public void Talking(TalkingInfo info)
    {
        switch(info.side)
        {
            case TalkingSide.none: // 전부 비우기
                SetLeftTitle(false);
                SetRightTitle(false);
                break;
            case TalkingSide.left: // 왼쪽 이름표에 이름 넣어주기
                SetLeftTitle(true, info.name);
                SetRightTitle(false);
                break;
            case TalkingSide.right: // 오른쪽 이름표에 이름 넣어주기
                SetLeftTitle(false);
                SetRightTitle(true, info.name);
                break;
            case TalkingSide.both: // 양쪽 이름표에 이름 넣어주기
                SetLeftTitle(true, info.name);
                SetRightTitle(true, info.name2);
                break;
            // A monitor entry only toggles the panel and advances at once, so its talk text is not
            // typed and its trigger is not added.
            case TalkingSide.moniter: // 모니터링 패널 껐다 켰다 하기
                if(!WindowMgr.Instance.playerMoniterPanel.activeSelf){
                    WindowMgr.Instance.OnMoniter();
                }
                else
                {
                    WindowMgr.Instance.OffMoniter();
                }
                OnClickWindow();
                return;
        }
        SetTalkBox(info.talk);
        
        // 트리거 추가
        QuestMgr.Instance.AddTrigger(info.addTrigger);
    }

    public void SetTalkingInfo(TalkingInfo[] infos)
    {
        index = 0;
        // A null array keeps the previous dialogue, though the index is already reset.
        if(infos == null)
        {
            return;
        }
        dialogue = infos;
        Talking(dialogue[0]);
    }

    public void OnClickWindow()
    {
        // A click during typing only completes the current line; the next click advances.
        if (TypeTextComponentUtility.IsSkippable(talkBox))
        {
            TypeTextComponentUtility.SkipTypeText(talkBox);
            return;
        }
        else
        {
            index++;
            // The last entry is never typed as a line unless it is the only one. Its name, talk
            // and name2 are handed to SwitchWindow instead, so a three-entry dialogue shows
            // entries 0 and 1 and ends on entry 2, and a one-entry dialogue shows and ends on
            // entry 0.
            if (index >= dialogue.Length - 1)
            {
                TalkingInfo finalInfo = dialogue[dialogue.Length - 1];
                index = 0;
                dialogue = null;

                SwitchWindow(finalInfo.name, finalInfo.talk, finalInfo.name2);
                return;
            }
            else
            {
                Talking(dialogue[index]);
            }
        }
    }
}
