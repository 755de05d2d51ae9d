using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One per level scene. Nothing else starts a level: it registers itself with GlobalManager, puts
/// the player at the start point and brings the player, camera, UI and quests back.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public LevelType levelType;
    public MonsterSpawnField[] spawnFields;
    public BasicNPCInteraction[] npcInteraction;
    public Transform startPosition;

    IEnumerator Start()
    {
        GlobalManager.Instance.currentLevelManager = this;

        // 마을은 로비로 돌아갈 곳
        if (levelType == LevelType.NonBattle)
        {
            GlobalManager.Instance.lastTownName = SceneManager.GetActiveScene().name;
        }

        // The start point and quests depend on saved progress, which SaveMgr restores once
        // QuestMgr has seeded its lists.
        while (!SaveMgr.Instance.isLoaded)
            yield return null;

        StartPointFinder finder = GetComponent<StartPointFinder>();
        if (finder != null)
        {
            finder.StartPointFind();
        }

        // The title and lobby exits hid these.
        GlobalManager.Instance.playerObj.gameObject.SetActive(true);
        GlobalManager.Instance.cameraObj.gameObject.SetActive(true);
        GlobalManager.Instance.globalGroup.FadeEvent(1f, 0.5f, 0f);
        GlobalManager.Instance.controllerGroup.FadeEvent(1f, 0.5f, 0f);
        // Their CloseAllWindows also closed the NPCs' speech bubbles.
        WindowMgr.Instance.Open((int)WindowName.SpeechBubble, true);

        // ResetPlayer moves to the origin, so the start position is set after it.
        PlayerMovement player = PlayerMovement.Instance;
        player.ResetPlayer(true);
        player.rigid.velocity = Vector3.zero;
        player.transform.position = startPosition.position;
        player.resetPosition = startPosition.position;
        // Attacks are refused in Idle, so only battle levels draw the weapon.
        player.playerBattleStat = levelType == LevelType.Battle ? PlayerBattleStat.Battle : PlayerBattleStat.Idle;

        CameraController cam = GlobalManager.Instance.cameraObj;
        cam.ChangeCamera();
        cam.lastPosition = startPosition.position + new Vector3(cam.offsetWidth, cam.offsetHeight, cam.offsetDistance);

        QuestMgr.Instance.InitQuest();
        GlobalManager.Instance.CheckSkillPoint();
    }
}
