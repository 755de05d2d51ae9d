/*
 * Shows question and exclamation marks above the current level's NPCs from two fixed pools of
 * pre-made marks. Awake fills both pools with maxCount hidden instances each. On enable, and again
 * at the end of the first frame, every mark is hidden and then reassigned: an NPC with completable
 * quests gets an exclamation mark, otherwise one with acceptable quests gets a question mark. A
 * mark is free when it is inactive, and when a pool is exhausted the extra NPC simply gets none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MarkWindow : BasicWindow
{
    [Header("Prefabs")]
    public GameObject questionMark;
    public GameObject exclamationMark;

    [Space]
    public int maxCount;
    private GameObject[] questions;
    private GameObject[] exclamations;

    void Awake()
    {
        questions = new GameObject[maxCount];
        exclamations = new GameObject[maxCount];
        for (int i = 0; i < maxCount; i++)
        {
            
            GameObject tempQuestion = Instantiate(questionMark, transform);
            GameObject tempExclamation = Instantiate(exclamationMark, transform);
            tempQuestion.SetActive(false);
            tempExclamation.SetActive(false);
            questions[i] = tempQuestion;
            exclamations[i] = tempExclamation;
        }
        
    }

    void OnEnable()
    {
        // Closing first frees every pool slot, so repeated refreshes never pile up marks.
        CloseAllMarks();
        
        SetMarkToNpcs();

    }

    IEnumerator Start()
    {
        // A second refresh after the first frame lets NPCs set up later than OnEnable get their
        // marks.
        yield return new WaitForEndOfFrame();
        
        CloseAllMarks();
        
        SetMarkToNpcs();
    }

    public void OpenQuestionMark(Transform target)
    {
        for (int i = 0; i < maxCount; i++)
        {
            // An inactive mark counts as free; the first one found takes the target.
            if(!questions[i].activeSelf)
            {
                questions[i].GetComponent<Mark>().target = target;
                questions[i].SetActive(true);
                return;
            }
        }
        print("There is no mark!"); // 다 차면 그냥 넘오어감...
    }

    public void OpenExclamationMark(Transform target)
    {
        for (int i = 0; i < maxCount; i++)
        {
            if (!exclamations[i].activeSelf)
            {
                exclamations[i].GetComponent<Mark>().target = target;
                exclamations[i].SetActive(true);
                return;
            }
        }
        print("There is no mark!"); // 다 차면 그냥 넘어감...
    }

    public void CloseAllMarks()
    {
        for (int i = 0; i <maxCount; i++)
        {
            questions[i].SetActive(false);
            exclamations[i].SetActive(false);
        }
    }

    public void SetMarkToNpcs()
    {
        if (GlobalManager.Instance.currentLevelManager == null)
            return;
        BasicNPCInteraction[] npcs = GlobalManager.Instance.currentLevelManager.npcInteraction;

        if (npcs == null || npcs.Length == 0)
            return;

        for(int i = 0; i < npcs.Length; i++)
        {
            // Completable quests take priority, so an NPC gets at most one mark, never both.
            if(npcs[i].completableQuests.Count>0)
            {
                OpenExclamationMark(npcs[i].npcPivot);
            }
            else if(npcs[i].acceptableQuests.Count>0)
            {
                OpenQuestionMark(npcs[i].npcPivot);
            }
        }

    }
}
