/*
 * Tabbed panel in which tab button i toggles contents[i]. Awake caches the tab labels and wires
 * the clicks, Start resets every tab and opens tab 0, and BackButton saves skills, inventory and
 * slots before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class InformationWindow : BasicWindow
{
    public Button[] taps;
    public GameObject[] contents;

    Text[] tapTexts;

    public void Awake()
    {   
        tapTexts = new Text[taps.Length];
        for (int i = 0; i < taps.Length; i++)
        {   
            // The copy gives each lambda its own value; capturing the shared for-loop variable
            // would hand every listener taps.Length.
            int index = i;
            tapTexts[i] = taps[i].GetComponentInChildren<Text>();
            taps[i].onClick.AddListener(() => { OnClickTap(index); });
        }
    }

    public void Start()
    {
        InitAllTaps();
        OnClickTap(0);
    }

    public void OnClickTap(int index)
    {   
        GlobalAudioManager.Instance.PlaySE(GlobalManager.Instance.normalClickSound);
        // Resetting all tabs first leaves only the clicked tab disabled and white, and only its
        // content visible.
        InitAllTaps();
        taps[index].interactable = false;
        tapTexts[index].color = Color.white;
        contents[index].SetActive(true);
    }

    private void InitAllTaps()
    {
        for (int i = 0; i < taps.Length; i++)
        {
            taps[i].interactable = true;
            tapTexts[i].color = Color.gray;
        }

        for (int i = 0; i < contents.Length; i++)
        {
            contents[i].SetActive(false);
        }
    }
    public void BackButton()
    {   
        GlobalAudioManager.Instance.PlaySE(GlobalManager.Instance.backClickSound);
        SaveMgr.Instance.SaveSkills();
        SaveMgr.Instance.SaveInventory();
        SaveMgr.Instance.SaveSlots();
        Close(true);
    }
}
