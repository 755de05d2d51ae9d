/*
 * Runs a boss enemy as a set of coroutines sharing the enemyStats field. EnemyFSM moves the boss
 * toward the player with a NavMeshAgent or holds it still, depending on that state. AttackStart
 * scans the current pattern level's list and fires the first pattern that passes its distance,
 * chance and cooldown checks. The attack coroutines set Stop, play warnings and animations, wait
 * through the pause-aware AttackDelay, and hand off to EndAttackCoru, which picks Idle, Battle or
 * Chase again. GetHit applies damage, handles death, and triggers a one-time rage that kills the
 * loops, moves to pattern level 1, and restarts the loops from RageBossEvent.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using MovementEffects;
using PathologicalGames;

/// <summary>
/// enemyStats, enemyDamage, enemyArmor, the health values and isDead come from EnemyCharacter;
/// these methods read and write them directly.
/// </summary>
public class BossAI : EnemyCharacter
{
    [Header("UI")]
    public string bossName = "나 보스 아니다";

    [Header("Movement")]
    public float animSpeed = 1; //애니메이션 스피드

    [Space]
    [Header("Pattern")]
    //보스 패턴 관리자
    public BossPattern[] bossPatternManager;
    //보스 패턴 레벨 분리
    public int PatternLevel;
    /// <summary>
    /// Groups the patterns available at one level; AttackStart reads only its list.
    /// </summary>
    [System.Serializable]
    public class BossPattern
    {
        /// <summary>
        /// One attack option: AttackStart checks its distance window, chance and cooldown, and
        /// copies its box values onto boxHitActive when useHitBox is set.
        /// </summary>
        [System.Serializable]
        public class PatternList
        {
            //패턴 할시
            public UnityEvent playPattern;
            //패턴 기본 타겟 거리 설정
            public float patternTargetMinDistance;
            //패턴 사용 거리
            public float patternTargetDistance;
            //패턴 재사용 시간
            public float patternCoolTime;
            //패턴 시전 확률 (0~100)
            public float patternChance;
            //패턴 순서대로 실행
            public bool IsOnePattern;
            //패턴 사용 체크
            public bool isUse;
            //패턴 현재 쿨타임
            public float patternCurrentCoolTime;

            //박스 히트 오브젝트 사용하나
            public bool useHitBox;
            //박스 히트 오브젝트 위치
            public Vector3 boxPosition;
            //박스 히트 오브젝트 스케일
            public Vector3 boxScale;

            /// <summary>
            /// Returns false while any cooldown remains; otherwise marks the pattern used, invokes
            /// its event, restarts the cooldown and returns true so AttackStart stops scanning.
            /// </summary>
            public bool UseSkill()
            {

                if (patternCurrentCoolTime > 0) { return false; }

                isUse = true;

                playPattern.Invoke();

                patternCurrentCoolTime = patternCoolTime;

                // Started without a GameObject tag, so the KillCoroutines(gameObject) calls at
                // disable, rage and death do not stop it; it runs until the cooldown reaches zero.
                Timing.RunCoroutine(CoolTimeCoru());

                return true;
            }

            /// <summary>
            /// Counts down by frame time only while StageTimeManager.timeState is unset, so a
            /// stopped stage freezes cooldowns; a 3 second cooldown at 60 fps takes about 180
            /// running frames and may end slightly below zero, which UseSkill still treats as
            /// ready.
            /// </summary>
            IEnumerator<float> CoolTimeCoru()
            {
                while (patternCurrentCoolTime > 0)
                {
                    if (!StageTimeManager.Instance.timeState)
                    {
                        patternCurrentCoolTime -= Time.deltaTime;
                    }

                    yield return 0f;
                }

                yield break;
            }
        }

        public PatternList[] list;
    }

    /// <summary>
    /// Prefab spawned from the "UI" pool in Setting, then despawned in OnDisable or DeadEvent.
    /// </summary>
    public GameObject healthUI;

    [Header("Event")]
    //죽었을때 실행
    public UnityEvent onDeathEvent;
    /// <summary>
    /// These layer lookups run Animator.GetLayerIndex by name on each access, and it returns -1
    /// when no layer has that name.
    /// </summary>
    int baseLayer
    {
        get { return anim.GetLayerIndex("Base"); }
    }
    int hitLayer
    {
        get { return anim.GetLayerIndex("Hit"); }
    }
    int AttackLayer
    {
        get { return anim.GetLayerIndex("Attack"); }
    }
    int ActionLayer
    {
        get { return anim.GetLayerIndex("Action"); }
    }


    //나브 메쉬 이동 속도 및 회전 향상
    public float navMoveSpeed;

    [Header("LookSpped")]
    public float lookSpeed = 5;

    [Header("Effect")]
    //공격 경고창 나타내는 포지션
    public Transform attackWarningPos;
    //공격 경고창 오브젝트
    public GameObject attackWarningEffect;
    //페이즈2 공격시 생성되는 이펙트
    public GameObject superModeEffect;
    //일반 히트 이펙트
    public GameObject normalHitEffect;

    [Header("Attack HitBox")]
    //총알 생성 위치
    public Transform bossFirePosition;

    public GameObject bossFireObj;

    public GameObject bossWaringFire;

    /// <summary>
    /// SkillTypeA turns this into a full 360-degree, radius-10 area and activates it; rage and
    /// death deactivate it.
    /// </summary>
    public FieldOfView fieldHitBox;

    /// <summary>
    /// Switched on for the basic attack's duration; AttackStart sets its local position and scale
    /// from a pattern with useHitBox.
    /// </summary>
    public GameObject boxHitActive;

    public EnemyHitboxSensor boxHitBox;

    [Header("Attack Stat")]
    //기본 공격 딜레이 타일 
    public float enemyBasicAttackDelay = 1;
    //공격 후 딜레이 시간
    public float enemyAttackStartDelay = 0.15f;

    [Header("Sound")]
    //발소리 사운드
    public AudioClip walkSound;
    //공격 경고 사운드
    public AudioClip warningAttackSound;

    public AudioClip hitSound;

    public AudioClip deadSound;

    public AudioClip superModeHitSound;
    [Header("Event")]
    //분노 스킬 도입시 실행
    public UnityEvent rageUnityEvent;

    Animator anim;            // 적의 애니메이터
    Rigidbody rigid;           // 적의 리지드바디
    NavMeshAgent nav;         // 객체 추적용 에이전트
    HitTrigger hitEvent;      // 히트 이벤트 트리거
    /// <summary>
    /// Stored squared so AttackDistanceCheck can compare sqrMagnitude without a square root; a
    /// stopping distance of 2 gives 4.
    /// </summary>
    float sqrStopDistance;    //캐싱된 간격
    Collider col;             // 이 적이 가지고 있는 콜라이더
    /// <summary>
    /// Rerolled for every pattern on every scan, so each entry gets its own chance.
    /// </summary>
    float getChance;          //확률 계산값

    EnemyBossHealth bossHealthBar; //적의 체력 UI
    Transform target;         // 목표
    /// <summary>
    /// Reset to zero at the start of each AttackDelay call and then counted up toward that call's
    /// delay.
    /// </summary>
    float currentAttackDelay;  //공격 딜레이 시간 체크 
    /// <summary>
    /// Makes sure the Dead animation starts once, either in DeadEvent or later in PauseStartEvent
    /// if the boss died while time was stopped.
    /// </summary>
    bool deadAnim;            // 죽을때 초기 맨 처음 한번만 실행
    /// <summary>
    /// PauseStopEvent saves enableRot here, and PauseStartEvent restores it.
    /// </summary>
    bool saveRotStat;         //이펙트 재생시 회전 값 기억용 
    /// <summary>
    /// Set when AttackStart fires a pattern; cleared by EndAttackCoru and by RageBossEvent.
    /// </summary>
    bool attackStart;         //공격시작
    /// <summary>
    /// Update turns the boss toward the target only while this is set.
    /// </summary>
    bool enableRot;
    /// <summary>
    /// Ensures the rage sequence in GetHit runs only once.
    /// </summary>
    bool rageEvent;           //분노 스킬 시작
    /// <summary>
    /// While set, GetHit plays a guard sound and label but applies no damage.
    /// </summary>
    bool isSuperMode;         //데미지 0 시키기
    /// <summary>
    /// Incremented by KillGeneratorCount and never reset here, so kills made before rage also count
    /// toward the 4.
    /// </summary>
    int currentGeneratorKillCount; //슈퍼모드 해체시 증가 4개 해체시 슈퍼모드 종료 

    /// <summary>
    /// Handles kept so these two loops can be killed individually at disable, rage and death.
    /// </summary>
    MovementEffects.CoroutineHandle fsmCorutine;
    MovementEffects.CoroutineHandle attackCorutine;

    /// <summary>
    /// Caches components and squares the stopping distance once; changes to stoppingDistance after
    /// this are not reflected in sqrStopDistance.
    /// </summary>
    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        nav = GetComponent<NavMeshAgent>();
        navMoveSpeed = nav.speed;
        hitEvent = GetComponent<HitTrigger>();
        col = GetComponent<Collider>();

        sqrDistance();
    }

    void sqrDistance()
    {
        sqrStopDistance = nav.stoppingDistance * nav.stoppingDistance;
        
    }

    /// <summary>
    /// Public so other code can call it; FootR and FootL both play walkSound through the global
    /// audio manager.
    /// </summary>
    public void FootR()
    {
        GlobalAudioManager.Instance.PlaySE(walkSound, true);
    }

    public void FootL()
    {
        GlobalAudioManager.Instance.PlaySE(walkSound, true);
    }
    /// <summary>
    /// Pattern attacks do not start here; only EnableChase and RageBossEvent start AttackStart.
    /// </summary>
    void OnEnable()
    {
        Timing.RunCoroutine(Setting());
        //초기 시작에 FSM 설정
        fsmCorutine = Timing.RunCoroutine(EnemyFSM(), gameObject);
    }
    /// <summary>
    /// Until this is called, no patterns are tried, and the FSM acts on whatever enemyStats already
    /// holds.
    /// </summary>
    public void EnableChase()
    {
        enemyStats = EnemyStats.Chase;
        attackCorutine = Timing.RunCoroutine(AttackStart(), gameObject);
    }

    /// <summary>
    /// Subscriptions and the target lookup run one frame after OnEnable rather than inside it.
    /// </summary>
    IEnumerator<float> Setting()
    {
        yield return Timing.WaitForOneFrame;
        if (StageTimeManager.Instance != null)
        {
            StageTimeManager.Instance.pauseStart += PauseStartEvent;
            StageTimeManager.Instance.pauseStop += PauseStopEvent;
        }

        target = PlayerMovement.Instance.transform;

        if (healthUI != null)
        {
            //적에 체력 UI가 있으면 풀에서 가져옴
            bossHealthBar = PoolManager.Pools["UI"].Spawn(healthUI).GetComponent<EnemyBossHealth>();
            bossHealthBar.enemyName.text = bossName;
        }

        if (hitEvent != null)
        {
            hitEvent.hitTriggerEventHandler += GetHit;
        }

        if (PlayerMovement.Instance != null)
        {
            PlayerMovement.Instance.playerDeadHandler += OnPlayerDead;
        }
    }

    /// <summary>
    /// When the boss is already dead, DeadEvent has already despawned the bar and removed the
    /// sensor target, so those steps are skipped here.
    /// </summary>
    void OnDisable()
    {
        if (!isDead)
        {
            if (bossHealthBar != null)
            {
                PoolManager.Pools["UI"].Despawn(bossHealthBar.transform);
            }
            PlayerMovement.Instance.sensor.DestroySensorTarget(transform);
        }

        Timing.KillCoroutines(gameObject);
        Timing.KillCoroutines(fsmCorutine);
        Timing.KillCoroutines(attackCorutine);
        EventDestroy();
    }

    /// <summary>
    /// Reverses every subscription made in Setting, guarding on the same null checks.
    /// </summary>
    void EventDestroy()
    {
        target = null;


        if (StageTimeManager.Instance != null)
        {
            StageTimeManager.Instance.pauseStart -= PauseStartEvent;
            StageTimeManager.Instance.pauseStop -= PauseStopEvent;
        }

        if (PlayerMovement.Instance != null)
        {
            PlayerMovement.Instance.playerDeadHandler -= OnPlayerDead;
        }

        if (hitEvent != null)
        {
            hitEvent.hitTriggerEventHandler -= GetHit;
        }
    }

    /// <summary>
    /// Stop makes EnemyFSM halt the agent and makes AttackStart wait frame by frame.
    /// </summary>
    void OnPlayerDead()
    {
        enemyStats = EnemyStats.Stop;
    }

    /// <summary>
    /// Restores the rotation flag, plays the Dead animation if DeadEvent skipped it because time
    /// was stopped, and reapplies the scaled speeds.
    /// </summary>
    public void PauseStartEvent()
    {

        if (isDead && !deadAnim)
        {
            DeadAnimationPlay();
        }
        enableRot = saveRotStat;
        CheckTime();
    }

    /// <summary>
    /// Remembers enableRot, then clears it so the boss does not turn while time is stopped.
    /// </summary>
    public void PauseStopEvent()
    {

        saveRotStat = enableRot;
        enableRot = false;
        CheckTime();
    }

    /// <summary>
    /// An animSpeed of 1.3 with an enemyGlobalTime of 0.5 gives an anim.speed of 0.65.
    /// </summary>
    void CheckTime()
    {
        anim.speed = animSpeed * GlobalManager.Instance.enemyGlobalTime;
        nav.speed = navMoveSpeed * GlobalManager.Instance.enemyGlobalTime;
    }

    void DeadAnimationPlay()
    {
        deadAnim = true;
        //사망 애니메이션을 재생한다.
        anim.CrossFadeInFixedTime("Dead", 0.15f, ActionLayer);
    }

    /// <summary>
    /// Runs one pass per frame until Die; switching Chase to Battle uses continue, which skips the
    /// yield so the Battle branch runs in the same frame.
    /// </summary>
    IEnumerator<float> EnemyFSM()
    {
        yield return Timing.WaitForOneFrame;
        //적의 상태가 '사망'일 때까지 반복한다.
        while (enemyStats != EnemyStats.Die)
        {
            //적의 상태에 따라 다른 루틴을 수행시킨다.
            switch (enemyStats)
            {
                //IDLE 상태일 때는 아무 행동도 하지 않는다.
                case EnemyStats.Idle:
                    nav.isStopped = true;
                    anim.SetBool("IsChase", false);
                    break;

                case EnemyStats.Chase:
                    // While time is stopped, Chase changes nothing, so the agent keeps its
                    // previous isStopped value.
                    if (!StageTimeManager.Instance.timeState)
                    {
                        if (AttackDistanceCheck())
                        {
                            enemyStats = EnemyStats.Battle;
                            continue;
                        }
                        else
                        {
                            if (isDead)
                            {
                                yield break;
                            }
                            enableRot = true;
                            anim.SetBool("IsChase", true);
                            nav.isStopped = false;
                            // The destination is refreshed every frame, so the agent follows the
                            // player as they move.
                            nav.SetDestination(target.position);
                        }
                    }
                    break;

                //BATTLE 조건이면 대기모션만 실행
                case EnemyStats.Battle:
                    if (!StageTimeManager.Instance.timeState)
                    {
                        nav.isStopped = true;
                        anim.SetBool("IsChase", false);
                    }
                    break;

                case EnemyStats.Down:
                    break;

                case EnemyStats.Stop:
                    nav.isStopped = true;
                    anim.SetBool("IsChase", false);
                    break;
            }
            yield return 0f;
        }

    }

    /// <summary>
    /// Reads target only while alive, because DeadEvent clears target when it sets isDead.
    /// </summary>
    void Update()
    {
        //바라보는 방향으로 회전
        if (enableRot && !isDead)
        {


            Vector3 relPlayerPos = (target.position - transform.position).normalized;
			Quaternion tr = Quaternion.LookRotation(relPlayerPos);

			transform.rotation = Quaternion.Slerp (transform.rotation, tr, Time.deltaTime * lookSpeed);
        }
    }

    /// <summary>
    /// Waits enemyBasicAttackDelay, re-enables rotation and clears attackStart; then, unless the
    /// state is Die or Down, it picks Idle with no target, Battle within stopping distance, or
    /// Chase otherwise.
    /// </summary>
    IEnumerator<float> EndAttackCoru()
    {
        yield return Timing.WaitUntilDone(AttackDelay(enemyBasicAttackDelay));
        enableRot = true;
        attackStart = false;
        if (enemyStats == EnemyStats.Die || enemyStats == EnemyStats.Down)
        {
            yield break;
        }

        if (target == null)
        {
            enemyStats = EnemyStats.Idle;
        }
        else if (AttackDistanceCheck())
        {
            enemyStats = EnemyStats.Battle;
        }
        else if (!AttackDistanceCheck())
        {
            enemyStats = EnemyStats.Chase;
        }
    }

    /// <summary>
    /// 보스 일반 공격
    /// </summary>
    public void BossBasicAttack()
    {
        // Tagged with gameObject so that death, rage or disable stops the attack partway through.
        Timing.RunCoroutine(BasicAttackCoru(), gameObject);
    }

    /// <summary>
    /// 보스 일반 공격
    /// </summary>
    IEnumerator<float> BasicAttackCoru()
    {
        // Stop halts the FSM and makes AttackStart wait until EndAttackCoru picks a new state.
        enemyStats = EnemyStats.Stop;
        enemyDamage = 15;
        if (warningAttackSound)
        {
            GlobalAudioManager.Instance.PlaySE(warningAttackSound, true);
        }
        boxHitActive.SetActive(true);
        if (attackWarningEffect != null)
        {
            PoolManager.Pools["Effects"].Spawn(attackWarningEffect, attackWarningPos.position, Quaternion.identity);
        }

        // With the default delays, the warning lasts 0.15 s, the hit box stays on for 2 s after
        // the animation starts, and EndAttackCoru adds 1 s, for about 3.15 s of running time in
        // all.
        yield return Timing.WaitUntilDone(AttackDelay(enemyAttackStartDelay));
        anim.CrossFadeInFixedTime("MeleeAttack", 0.15f, AttackLayer);
        yield return Timing.WaitUntilDone(AttackDelay(2));
        boxHitActive.SetActive(false);
        // EndAttackCoru is started rather than waited on, so this coroutine ends here.
        Timing.RunCoroutine(EndAttackCoru(), this.gameObject);
    }

    /// <summary>
    /// 큐브 랜덤 낙하 공격
    /// </summary>
    public void BossSkillTypeA()
    {
        Timing.RunCoroutine(SkiiTypeACoru(), gameObject);
    }

    /// <summary>
    /// Same flow as the basic attack, but it uses fieldHitBox as a radius-10 circle around the
    /// boss, disables rotation before the jump, and sets a damage of 30.
    /// </summary>
    IEnumerator<float> SkiiTypeACoru()
    {
        enemyStats = EnemyStats.Stop;
        enemyDamage = 30;
        fieldHitBox.viewRadius = 10;
        fieldHitBox.viewAngle = 360;
        if (warningAttackSound)
        {
            GlobalAudioManager.Instance.PlaySE(warningAttackSound, true);
        }

        if (attackWarningEffect != null)
        {
            PoolManager.Pools["Effects"].Spawn(attackWarningEffect, attackWarningPos.position, Quaternion.identity);
        }

        fieldHitBox.gameObject.SetActive(true);
        yield return Timing.WaitUntilDone(AttackDelay(enemyAttackStartDelay));
        enableRot = false;
        anim.CrossFadeInFixedTime("Jump", 0.15f, AttackLayer);
        yield return Timing.WaitUntilDone(AttackDelay(2));

        Timing.RunCoroutine(EndAttackCoru(), this.gameObject);
    }

    /// <summary>
    /// 유도 미사일 발사
    /// </summary>
    public void BossSkillTypeB()
    {
        Timing.RunCoroutine(SkiiTypeBCoru(), gameObject);
    }

    /// <summary>
    /// The marker is placed at the player's position at that moment and does not follow them; after
    /// 0.65 s a projectile is aimed at it and polled until it is gone or close enough.
    /// </summary>
    IEnumerator<float> SkiiTypeBCoru()
    {
        enemyStats = EnemyStats.Stop;
        enemyDamage = 20;
        enableRot = true;

        if (warningAttackSound)
        {
            GlobalAudioManager.Instance.PlaySE(warningAttackSound, true);
        }

        if (attackWarningEffect != null)
        {
            PoolManager.Pools["Effects"].Spawn(attackWarningEffect, attackWarningPos.position, Quaternion.identity);
        }

        yield return Timing.WaitUntilDone(AttackDelay(enemyAttackStartDelay));
        enableRot = false;
        GameObject tagget = Instantiate(bossWaringFire, target.transform.position, Quaternion.identity);
        transform.LookAt(tagget.transform);
        yield return Timing.WaitUntilDone(AttackDelay(0.65f));
        anim.CrossFadeInFixedTime("Shoot", 0.15f, AttackLayer);
        GameObject bossProj = Instantiate(bossFireObj, bossFirePosition.position, Quaternion.identity);

        MoveToTargetStop roket = bossProj.GetComponent<MoveToTargetStop>();
        roket.moveToTarget = tagget.transform;
        EnemyAttack enemyAtk = roket.GetComponent<EnemyAttack>();
        enemyAtk.attackSet = this;

        while (true)
        {

            // Uses UnityEngine.Object's equality, so a destroyed projectile compares equal to null
            // and ends the wait.
            if(roket.Equals(null))
            {
                break;
            }

            // 3 is a squared distance, so the projectile counts as arrived within about 1.73 units
            // of the marker.
            if((roket.gameObject.transform.position - tagget.transform.position).sqrMagnitude < 3f)
            {
                break;
            }
            yield return 0f;
        }

        if (roket != null)
        {
            // The projectile is snapped onto the marker so the blast happens exactly where the
            // warning was shown.
            roket.transform.position = tagget.transform.position;
            //패턴에 따른 공격 함수 실행
            roket.GetComponent<EnemyAttack>().BoomAtack();
            yield return Timing.WaitUntilDone(AttackDelay(0.15f));
            //미사일 제거
            if (roket != null)
            {
            roket.GetComponent<ProjectileScript>().DestroyObject();          
            }
        }

        // The marker is destroyed even when the projectile vanished before reaching it.
        Destroy(tagget);
        yield return Timing.WaitUntilDone(AttackDelay(2));
        Timing.RunCoroutine(EndAttackCoru(), this.gameObject);
    }

    /// <summary>
    /// 보스의 소환 감시자 4개 파괴시 슈퍼모드 해제 판별 함수 
    /// </summary>
    public void KillGeneratorCount()
    {
        currentGeneratorKillCount++;
    }

    /// <summary>
    /// 현재 생성된 감시자를 카운트후 4개 파괴시 슈퍼모드 끄기 이벤트 실행
    /// </summary>
    IEnumerator<float> SuperModeEvent()
    {
        while (true)
        {
            if (currentGeneratorKillCount >= 4)
            {
                isSuperMode = false;
                superModeEffect.SetActive(false);
            }
            yield return 0f;
        }
    }


    /// <summary>
    /// 패턴으로 공격 추가시 다른 타입 공격 추가
    /// </summary>
    IEnumerator<float> AttackStart()
    {
        yield return Timing.WaitForOneFrame;
        while (true)
        {
            // Down is absent from this check, so the pattern scan keeps running while the boss is
            // in Down.
            if (enemyStats == EnemyStats.Stop || enemyStats == EnemyStats.Idle||enemyStats == EnemyStats.Die)
            {
                yield return 0f;
            }
            else
            {
                // After a pattern fires, this branch has no yield, so the loop depends on
                // enemyStats changing to Stop, Idle or Die before it can wait a frame.
                for (int i = 0; i < bossPatternManager[PatternLevel].list.Length; i++)
                {
                    //1타 패턴은 1회만 실행
                    if (bossPatternManager[PatternLevel].list[i].isUse && bossPatternManager[PatternLevel].list[i].IsOnePattern) { continue; }

                    //보스 패턴 공격 조건에 걸릴시
                    float enemyTargetDistnace = (target.transform.position - this.transform.position).magnitude;
                    getChance = Random.Range(0f, 100f);

                    //패턴 사용 조건 만족
                    if (bossPatternManager[PatternLevel].list[i].patternTargetDistance > enemyTargetDistnace
                    && bossPatternManager[PatternLevel].list[i].patternTargetMinDistance < enemyTargetDistnace
                    && bossPatternManager[PatternLevel].list[i].patternChance > getChance)
                    {
                        //스킬 사용 및 공격조건 체크
                        if (bossPatternManager[PatternLevel].list[i].UseSkill())
                        {

                            //보스 히트박스 사용이니
                            if (bossPatternManager[PatternLevel].list[i].useHitBox)
                            {
                                // Applied after UseSkill has already invoked the pattern's event,
                                // but within the same frame.
                                boxHitActive.transform.localPosition = bossPatternManager[PatternLevel].list[i].boxPosition;
                                boxHitActive.transform.localScale = bossPatternManager[PatternLevel].list[i].boxScale;
                            }
                            attackStart = true;
                            break;
                        }

                    }
                }

                if (!attackStart)
                {

                    // When nothing fires, waiting through EndAttackCoru spaces retries by
                    // enemyBasicAttackDelay and re-picks the movement state.
                    yield return Timing.WaitUntilDone(EndAttackCoru());
                }

            }
        }
    }

    /// <summary>
    /// 공격에 설정된 딜레이 함수
    /// </summary>
    IEnumerator<float> AttackDelay(float delay)
    {
        //공격 딜레이 초기화 및 시간 체크 시작
        currentAttackDelay = 0.0f;

        while (currentAttackDelay < delay)
        {
            if (!StageTimeManager.Instance.timeState)
            {
                currentAttackDelay += Time.deltaTime;
            }
            yield return 0f;
        }
        yield return 0f;
    }

    /// <summary>
    /// 공격 조건에 따른 판별 - 어설트 조건 삭제 
    /// </summary>
    bool AttackDistanceCheck()
    {

        if (target == null) { return false; }

        if ((transform.position - target.transform.position).sqrMagnitude < sqrStopDistance)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 보스 분노(슈퍼모드) 조건시 실행 이벤트
    /// </summary>
    IEnumerator<float> RageBossEvent()
    {
        while (true)
        {
            if (!StageTimeManager.Instance.timeState)
            {
                break;
            }
            yield return 0f;
        }


        // The 0.15 passed to PlayInFixedTime is a start offset into the clip, not a blend
        // duration.
        anim.PlayInFixedTime("Rage", ActionLayer, 0.15f);

        yield return Timing.WaitForSeconds(1.25f);
        rageUnityEvent.Invoke();

        animSpeed = 1.3f;
        navMoveSpeed = 5;
        anim.speed = animSpeed * GlobalManager.Instance.enemyGlobalTime;
        enableRot = true;
        nav.isStopped = false;
        enemyStats = EnemyStats.Chase;
        // Restarts the loops killed when rage began. PatternLevel is already 1, so phase-two
        // patterns are used. Rage also killed the EndAttackCoru that clears attackStart; left
        // set, AttackStart would loop without yielding while no pattern can fire.
        attackStart = false;
        fsmCorutine = Timing.RunCoroutine(EnemyFSM(),gameObject);
        attackCorutine = Timing.RunCoroutine(AttackStart(), gameObject);

        //감시자 카운트 체크 후 슈퍼모드 끄기
        Timing.RunCoroutine(SuperModeEvent(),gameObject);
        yield return 0f;
    }


    /// <summary>
    /// 플레이어 공격 데미지 입으면 실행
    /// </summary>
    /// <param name="_force"></param>
    /// <param name="damage"></param>
    public void GetHit(Vector3 _force, int damage)
    {
		if (isDead) { return; }

        //플레이어가 저격한 데미지 측정
        int bulletDamage = Mathf.Max(damage - enemyArmor, 0);

        if (isSuperMode)
        {
            GlobalAudioManager.Instance.PlaySE(superModeHitSound, true);
            UIDamageLabel damageLabel = PoolManager.Pools["UI"].Spawn(GlobalManager.Instance.guardDamageTextUI).GetComponent<UIDamageLabel>();
            damageLabel.MoveTarget(transform.position + Vector3.up);
            return;
        }
        GlobalManager.Instance.PlayerVibe(0.1f);

        EZCameraShake.CameraShaker.Instance.ShakeOnce(1f, 1f, 0.15f, 0.15f);

        //데미지 텍스트 표시
        UIDamageLabel damageText = PoolManager.Pools["UI"].Spawn(GlobalManager.Instance.defaultDamageTextUI).GetComponent<UIDamageLabel>();
        damageText.MoveTarget(transform.position + Vector3.up);
        damageText.uiText.text = bulletDamage.ToString();

        ChangeHalth(-bulletDamage);
        RefreshUI();

        //체력 0 이하 사망
        if (enemyCurrentHealth <= 0 && !isDead)
        {
            isDead = true;
            DeadEvent();
            onDeathEvent.Invoke();

        }

        // The death check runs first, so a killing blow never starts rage; with a max health of
        // 1000, rage starts on the first hit that leaves health below 450.
        if (enemyCurrentHealth < enemyMaxHealth * 0.45f && !rageEvent & !isDead)
        {
            //슈퍼모드 데미지 0
            isSuperMode = true;
            nav.isStopped = true;
            enableRot = false;
            rageEvent = true;
            // Playing the "null" state on the attack layer cuts off any attack animation still
            // running.
            anim.Play("null", AttackLayer);
            superModeEffect.SetActive(true);
            fieldHitBox.gameObject.SetActive(false);
            boxHitActive.SetActive(false);
            enemyStats = EnemyStats.Stop;
            PatternLevel = 1;
            // Both handles and all coroutines tagged with the object are killed before
            // RageBossEvent is started without a tag, so it is not caught by that kill.
            Timing.KillCoroutines(fsmCorutine);
            Timing.KillCoroutines(attackCorutine);
            Timing.KillCoroutines(gameObject);
            Timing.RunCoroutine(RageBossEvent());
        }
    }

    /// <summary>
    /// Stops all tagged loops, sets Die, disables collision and the hit boxes, and returns the
    /// health bar to its pool; the Dead animation waits for PauseStartEvent if time is stopped.
    /// </summary>
    void DeadEvent()
    {
        Timing.KillCoroutines(fsmCorutine);
        Timing.KillCoroutines(gameObject);
        enemyStats = EnemyStats.Die;
        enableRot = false;
        nav.isStopped = true;

        target = null;
        fieldHitBox.gameObject.SetActive(false);
        boxHitActive.SetActive(false);
        col.enabled = false;
        anim.Play("null", AttackLayer);
        if (bossHealthBar != null)
        {
            PoolManager.Pools["UI"].Despawn(bossHealthBar.transform);
        }
        PlayerMovement.Instance.sensor.DestroySensorTarget(this.transform);
        if (!StageTimeManager.Instance.timeState)
        {
            DeadAnimationPlay();
        }
    }

    /// <summary>
    /// Fills the bar with the ratio of current to maximum health.
    /// </summary>
    public void RefreshUI()
    {
        if (bossHealthBar != null)
        {
            bossHealthBar.valueImage.fillAmount = enemyCurrentHealth / enemyMaxHealth;
        }
    }
}
