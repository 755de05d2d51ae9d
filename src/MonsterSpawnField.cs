/*
 * Spawns one monster per SpawnPoint from the "Enemy" pool when the player enters the trigger,
 * counting each in count. Every spawned monster gets exactly one death handler, chosen by after;
 * each handler lowers count and, once it reaches zero or below, unlocks the next colliders, opens
 * a talk, or wins the stage with clearExp. With after set to none, count still rises but nothing
 * here lowers it.
 */
using UnityEngine;
using PathologicalGames;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Serializable so spawn points can be filled in as inspector array elements.
/// </summary>
[System.Serializable]
public class SpawnPoint
{
    public GameObject monsterPrefab;
    public Transform point;
}

public class MonsterSpawnField : MonoBehaviour
{
    //몬스터 스폰 이펙트
    public GameObject effectPrefab;

    //반복해서 소환하기
    public bool repeatSpawn = false;

    public string fieldName;

    //생성 위치들 
    public SpawnPoint[] spawnPoints;


    public enum EventAfterKilledAll
    {
        none,
        OpenDoor,
        StartTalk,
        OpenDoorAndStartTalk,
        StageClear,
    };

    //죽었을 때 호출되는 메소드들을 정의함.
    [Header("After Killed All")]
    public EventAfterKilledAll after = EventAfterKilledAll.none;

    //다음 필드 목록
    public Collider[] nextField;

    //다음 대화 이름
    public string nextTalkName;

    /// <summary>
    /// Experience passed to StageWin; kept as an anti-cheat obscured type.
    /// </summary>
    public ObscuredFloat clearExp;

    /// <summary>
    /// Never reset here, so repeated spawns before the kills add to the same total.
    /// </summary>
    [HideInInspector]
    public int count;

    /// <summary>
    /// Each pass covers every point: repeatTime 2 with 3 points spawns 6 monsters and adds 6 to
    /// count.
    /// </summary>
    public void SpawnMonster(int repeatTime = 1)
    {

        for (int i = 0; i < repeatTime; i++)
        {
            for (int j = 0; j < spawnPoints.Length; j++)
            {
                Transform m = PoolManager.Pools["Enemy"].Spawn(spawnPoints[j].monsterPrefab, spawnPoints[j].point.position, Quaternion.identity);

                if (effectPrefab != null)
                {
                    PoolManager.Pools["Effects"].Spawn(effectPrefab, spawnPoints[j].point.position, Quaternion.Euler(-90, 0, 0));
                }

                //죽을 때 되는 이벤트를 지운다
                m.GetComponent<EnemySet>().onDeathEvent.RemoveAllListeners();
                //처치 카운트 증가
                count++;

                switch (after)
                {
                    case EventAfterKilledAll.OpenDoor:
                        m.GetComponent<EnemySet>().onDeathEvent.AddListener(OpenNextField_WhenMonsterAllDie);
                        break;
                    case EventAfterKilledAll.StartTalk:
                        m.GetComponent<EnemySet>().onDeathEvent.AddListener(StartTalk_WhenMonsterAllDie);
                        break;
                    case EventAfterKilledAll.OpenDoorAndStartTalk:
                        m.GetComponent<EnemySet>().onDeathEvent.AddListener(OpenAndStartTalk_WhenMonsterAllDie);
                        break;
                    case EventAfterKilledAll.StageClear:
                        m.GetComponent<EnemySet>().onDeathEvent.AddListener(StageClear_WhenMonsterAllDie);
                        break;
                    default:
                        break;
                }
            }

        }

    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            SpawnMonster(1);

            if (repeatSpawn == false)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void OpenNextField_WhenMonsterAllDie()
    {
        if (nextField != null)
        {
            // If nextField is null this returns early, so deaths are not counted and nothing
            // opens.
            count--;

            //카운트를 다 세면 문을 연다.
            if (count <= 0)
            {
                for (int i = 0; i < nextField.Length; i++)
                {
                    // Trigger colliders no longer block, so the player can walk through into the
                    // next field.
                    nextField[i].isTrigger = true;
                }
            }
        }

    }

    public void StartTalk_WhenMonsterAllDie()
    {
        // With no talk name set, deaths are ignored and count never falls.
        if (nextTalkName != string.Empty)
        {
            count--;

            //카운트를 다 세면 대화창을 연다.
            if (count <= 0)
            {
                OpenTalk();
            }
        }

    }

    public void OpenAndStartTalk_WhenMonsterAllDie()
    {
        if (nextField != null && nextTalkName != string.Empty)
        {

            count--;

            //카운트를 다 세면 대화창을 연다.
            if (count <= 0)
            {
                for (int i = 0; i < nextField.Length; i++)
                {
                    nextField[i].isTrigger = true;
                }

                OpenTalk();
            }
        }
    }

    /// <summary>
    /// Input is blocked and an interaction started before the talk window opens and loads
    /// nextTalkName's dialogue.
    /// </summary>
    private void OpenTalk()
    {
        WindowMgr.Instance.blockingPanel.SetActive(true);
        WindowMgr.Instance.InteractionStart();
        WindowMgr.Instance.SetBlockControl(true);

        TalkBoxWindow tW = WindowMgr.Instance.Open((int)WindowName.TalkWindow, false) as TalkBoxWindow;
        tW.SetTalkingInfo(TextJsonData.Instance.GetDialouge(nextTalkName));
    }

    public void StageClear_WhenMonsterAllDie()
    {
        // No guard here: every death counts toward the stage win.
        count--;

        if (count <= 0)
        {
            GlobalManager.Instance.StageWin(clearExp);
        }
    }
}
