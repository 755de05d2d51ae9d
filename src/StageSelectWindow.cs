using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Lists the stages of TextJsonData as buttons; choosing one ends the interaction and loads its
/// scene.
/// </summary>
public class StageSelectWindow : InteractionableWindow
{
    [Space]
    [Header("Stage List")]
    public GameObject prefabStageButton;
    public Transform stageListView;

    /// <summary>
    /// Buttons are built once, in file order: every stage of every group.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < TextJsonData.Instance.GetStageCount(); i++)
        {
            StageInfo[] stages = TextJsonData.Instance.GetStage(i);
            for (int j = 0; j < stages.Length; j++)
            {
                GameObject listObj = Instantiate(prefabStageButton, stageListView);
                string scene = stages[j].scene;
                listObj.GetComponentInChildren<Text>().text = stages[j].name;
                listObj.GetComponent<Button>().onClick.AddListener(() => SelectStage(scene));
            }
        }
    }

    public void SelectStage(string scene)
    {
        if (closeCor != null)
        {
            return;
        }
        InteractionEnd(transitionAtClose, camTransitionTime);

        // 돌아올 마을 기억
        GlobalManager.Instance.lastTownName = SceneManager.GetActiveScene().name;
        GlobalManager.Instance.transitionEffect.OutConfig.SceneToLoad = scene;
        GlobalManager.Instance.transitionEffect.TransitionOut();
    }

    public void BackButton()
    {
        if (closeCor != null)
        {
            return;
        }
        InteractionEnd(transitionAtClose, camTransitionTime);
    }
}
