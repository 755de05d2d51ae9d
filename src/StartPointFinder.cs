/*
 * Picks the level's start position. For each completable quest whose startPoint matches a
 * StartPoint name, LevelManager.startPosition is set to that point, so later matches override
 * earlier ones. If startPosition is still null afterwards, defaultPoint is used.
 */
using UnityEngine;

public class StartPointFinder : MonoBehaviour {
    public StartPoint[] points;
    public Transform defaultPoint;
    private LevelManager levelMgr;

    private void Awake() {
        levelMgr = GetComponent<LevelManager>();
    }

    public void StartPointFind() {
        for (int i = 0; i < QuestMgr.Instance.completableQuests.Count; i++) {
            for (int j = 0; j < points.Length; j++) {
                if (points[j].name == TextJsonData.Instance.GetQuest(QuestMgr.Instance.completableQuests[i]).startPoint) {
                    levelMgr.startPosition = points[j].pos;
                }
            }
        }

        if (levelMgr.startPosition == null) {
            levelMgr.startPosition = defaultPoint;
        }
    }
}
