/*
 * Drives one enemy through a frame-by-frame state machine (Idle, Chase, Battle, Down, Die) that
 * runs as a Timing coroutine, and handles its damage, death and time scaling. OnEnable resets
 * health and physics and starts EnemyFSM. One frame later it subscribes to the stage pause events
 * and to player death. OnDisable kills the FSM and unsubscribes one frame later. FindTarget and
 * ExitTarget move the enemy between Idle and Chase, HitTrigger delivers hits through GetHit, and
 * DownHit forces the Down state. pauseStat, chaseTarget and enemyStats are shared by the FSM, the
 * attack coroutines and the event handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using MovementEffects;

/// <summary>
/// 적 타입을 선정해서 설정하는 스크립트
/// </summary>
public class EnemySet : EnemyCharacter
{
    /// <summary>
    /// 적 AI Set
    /// </summary>
    [Header("Nav Set")]
	public float enemyNavSpeed = 0f;

    [Header("Pool Option")]
    public bool isPoolObject;

    [Header("Sensor")]
    public EnemySensor enemySensor;

    /// <summary>
    /// When set, OnEnable skips the health and physics reset, the FSM start and the pause and
    /// player-death subscriptions; only the hit handler is attached.
    /// </summary>
    [Header("Condition Setting")]
    public bool staticEnemy;

    /// <summary>
    /// 외부에서 시간 관리
    /// </summary>
    [SerializeField, Header("Local TimeScale")]
    private float enemyLocalTimeSet = 1f;

    [Header("Animator Set")]
    public float enemyAnimSpeed = 1f;

    /// <summary>
    /// 다운 딜레이
    /// </summary>
    public float enemyDownDelay = 2f;

    [Header("Rigid Set")]
    /// <summary>
    /// 사망 시 적에게 추가되는 무게
    /// </summary>
    public float enemyDeadMass = 50f;

    /// <summary>
    /// 공격 딜레이
    /// </summary>
    public float enemyAttackDelay = 1f;

    /// <summary>
    /// Seconds the Battle step waits after the warning sound and effect before AttackStart fires
    /// the attack.
    /// </summary>
    public float enemyAttackStartDelay = 0.15f;

    /// <summary>
    /// Delay passed to the pool despawn or to Destroy once the death animation starts.
    /// </summary>
    public float destroyTime = 3f;

    [Header("HealthUI")]
    public GameObject healthUIObj;

	[Header("Enemy Attack Setting")]
	public AudioClip warningAttackSound;
    public GameObject attackWarningEffect;
    public Transform attackWarningPos;

    [Header("Event")]
    public AudioClip deadSound;
    public GameObject deadEffects;
    public UnityEvent onDeathEvent;

    /// <summary>
    /// Reset and accumulated by AttackDelay, which counts only unpaused frames.
    /// </summary>
    private float currentAttackDelay = 0f;
    private EnemyAttackController attackControl;

    /// <summary>
    /// 타겟
    /// </summary>
    private Transform chaseTarget;

    /// <summary>
    /// 적 UI
    /// </summary>
    private UIEnemyHealthBar currentHealthBarUI;

	/// <summary>
	/// Squared NavMeshAgent stopping distance, set only for Soldier enemies in Awake; for other
	/// types it stays 0, so AttackDistanceCheck never reports the target as in range.
	/// </summary>
	private float sqrStopDistance;

    /// <summary>
    /// Setting the scale reapplies animator and agent speeds at once through CheckTime; reading it
    /// returns the stored local factor.
    /// </summary>
    public float enemyTimeScale
    {
        set
        {
            enemyLocalTimeSet = value;
            CheckTime();
        }
        get
        {
            return enemyLocalTimeSet;
        }
    }

    /// <summary>
    /// 멈춤 상태
    /// </summary>
    private bool pauseStat = false;

    /// <summary>
    /// 사망 애니메이션 재생 여부
    /// </summary>
    private bool deadAnim = false;

    /// <summary>
    /// Mass captured in Awake and restored in OnEnable after DeadAnimationPlay raised it to
    /// enemyDeadMass, so pooled enemies respawn with their normal weight.
    /// </summary>
    private float originalMass;

    /// <summary>
    /// 피격을 받을 콜라이더
    /// </summary>
    private Collider hitCol;

    /// <summary>
    /// 범용 리지드바디
    /// </summary>
    private Rigidbody rigid;

    /// <summary>
    /// 범용 애니메이터
    /// </summary>
    private Animator anim;

    /// <summary>
    /// 적 네비게이션
    /// </summary>
    private UnityEngine.AI.NavMeshAgent navAgent;

    /// <summary>
    /// 피격 이벤트
    /// </summary>
    private HitTrigger hitEvent;

    /// <summary>
    /// Handle of the running EnemyFSM so that OnDisable can kill it; each enable starts a new one.
    /// </summary>
    private CoroutineHandle fsmCorutine;

    /// <summary>
    /// Layer indices are looked up by name on every access; Animator.GetLayerIndex returns -1 when
    /// the controller has no layer of that name.
    /// </summary>
    int baseLayer { get { return anim.GetLayerIndex("Base"); } }
    int hitLayer { get { return anim.GetLayerIndex("Hit"); } }
    int AttackLayer { get { return anim.GetLayerIndex("Attack"); } }
    int ActionLayer { get { return anim.GetLayerIndex("Action"); } }

    /// <summary>
    /// Caches components once per instance; Soldier enemies also record their agent speed and stop
    /// distance, and pooled ones keep the agent off until EnemyFSM enables it a frame after
    /// spawning.
    /// </summary>
    private void Awake()
	{
        if (enemyType == EnemyType.Soldier)
        {
            if (anim == null)
            {
                anim = GetComponent<Animator>();
            }

            if (navAgent == null)
            {
                navAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
            }

            if (isPoolObject)
            {
                navAgent.enabled = false;
            }            

            if (attackControl == null)
            {
                attackControl = GetComponent<EnemyAttackController>();
            }            

            // Keeps the agent's preset speed as the base that CheckTime multiplies, so repeated
            // rescaling does not compound, e.g. 3.5 × local 0.5 × global 1 = 1.75.
            enemyNavSpeed = navAgent.speed;            

            sqrDistance();
        }

        hitEvent = GetComponent<HitTrigger>();

        hitCol = GetComponent<Collider>();
        rigid = GetComponent<Rigidbody>();
        originalMass = rigid.mass;

        enemyCurrentHealth = enemyMaxHealth;
	}

    /// <summary>
    /// Squaring lets AttackDistanceCheck compare sqrMagnitude without a square root, e.g.
    /// stoppingDistance 2 gives 4.
    /// </summary>
    private void sqrDistance()
    {
        sqrStopDistance = navAgent.stoppingDistance * navAgent.stoppingDistance;
    }

    /// <summary>
    /// Runs on every activation, pool respawns included; Awake has already cached hitEvent, hitCol
    /// and rigid by then.
    /// </summary>
    private void OnEnable()
    {
        if (hitEvent != null)
        {
            hitEvent.hitTriggerEventHandler += GetHit;
        }

        if (!staticEnemy)
        {
            // Restores the live layer, undoing the layer that DeadAnimationPlay assigns on death.
            gameObject.layer = 10;

            hitCol.enabled = true;

            enemyCurrentHealth = enemyMaxHealth;
            isDead = false;


            rigid.useGravity = true;
            rigid.mass = originalMass;
            rigid.useGravity = true;

            enemyStats = EnemyStats.Idle;

            // Applies the current local and global time scales before the FSM starts moving the
            // agent.
            CheckTime();

            Timing.RunCoroutine(Setting());
            fsmCorutine = Timing.RunCoroutine(EnemyFSM());
        }
    }

    /// <summary>
    /// Subscribes one frame after enable; if a singleton is missing at that moment, this activation
    /// gets no pause or player-death callbacks.
    /// </summary>
    IEnumerator<float> Setting()
    {
        yield return Timing.WaitForOneFrame;

        if (StageTimeManager.Instance != null)
        {
            StageTimeManager.Instance.pauseStart += PauseStartEvent;
            StageTimeManager.Instance.pauseStop += PauseStopEvent;
        }

        if (PlayerMovement.Instance != null)
        {
            PlayerMovement.Instance.playerDeadHandler += OnPlayerDead;
        }
    }

    /// <summary>
    /// Handler for HitTrigger's event: plays the hit reaction unless paused or down, shakes the
    /// camera, vibrates, shows the damage number and subtracts health; once health reaches zero or
    /// below, isDead makes later hits return early.
    /// </summary>
    private void GetHit(Vector3 _force, int damage)
    {
        if (isDead)
        {
            return;
        }

		/// 만약 다운 상태가 아니라면 히트 애니메이션을 실행
		if (!pauseStat && anim != null && enemyStats != EnemyStats.Down)
        {
			anim.CrossFadeInFixedTime("Hit", 0.15f, hitLayer);
		}
		GlobalManager.Instance.PlayerVibe(0.1f);
        EZCameraShake.CameraShaker.Instance.ShakeOnce(1f, 1f, 0.15f, 0.15f);

        UIDamageLabel defaultDamage = PathologicalGames.PoolManager.Pools["UI"].Spawn(GlobalManager.Instance.defaultDamageTextUI).GetComponent<UIDamageLabel>();
        defaultDamage.MoveTarget(transform.position + Vector3.up);
        defaultDamage.uiText.text = damage.ToString();

		ChangeHalth(-damage);
        RefreshUI();
        if (enemyCurrentHealth <= 0)
		{
			isDead = true;
			DeadEvent();
            onDeathEvent.Invoke();
        }
	}

    /// <summary>
    /// 체력바 갱신
    /// </summary>
    private void RefreshUI()
    {
        if (currentHealthBarUI != null)
        {
            // Health fraction for the bar; skipped until EnemyFSM has spawned a bar for this
            // activation.
            currentHealthBarUI.fillSlider.fillAmount = (enemyCurrentHealth / enemyMaxHealth);
        }
    }

    /// <summary>
    /// 아래로 내림
    /// </summary>
    public void DownHit(int damage = 0)
    {
        // Follows the same damage path as GetHit, without shake or vibration; the default damage
        // of 0 still spawns a "0" label.
        if (isDead)
        {
            return;
        }

		// Setting Down makes the FSM wait twice enemyDownDelay, e.g. 2 s + 2 s, before it chooses
		// Idle, Chase or Battle again.
		enemyStats = EnemyStats.Down;

		anim.CrossFadeInFixedTime("Down", 0.15f, ActionLayer);


        UIDamageLabel defaultDamage = PathologicalGames.PoolManager.Pools["UI"].Spawn(GlobalManager.Instance.defaultDamageTextUI).GetComponent<UIDamageLabel>();
        defaultDamage.MoveTarget(transform.position + Vector3.up);
        defaultDamage.uiText.text = damage.ToString();

        ChangeHalth(-damage);
        RefreshUI();

        if (enemyCurrentHealth <= 0)
        {
            isDead = true;
            DeadEvent();
            onDeathEvent.Invoke();
        }
	}

	/// <summary>
	/// 죽었을 때 레이어 변경
	/// </summary>
	private void DeadEvent()
    {
        // 플레이어 센서 대상 제거
        PlayerMovement.Instance.sensor.DestroySensorTarget(this.transform);

        if (currentHealthBarUI != null)
        {
            PathologicalGames.PoolManager.Pools["UI"].Despawn(currentHealthBarUI.gameObject.transform);
        }

        // Stopping and disabling the agent and making the body kinematic leave the corpse where it
        // fell.
        if (navAgent != null && navAgent.enabled)
        {
            navAgent.isStopped = true;
            navAgent.enabled = false;
        }

        rigid.useGravity = false;
        rigid.isKinematic = true;

        if (anim != null)
        {
            anim.SetBool("IsChase", false);
        }

        // While pauseStat is true the death animation is held back; PauseStartEvent plays it later
        // because deadAnim is still false.
        if (!pauseStat)
        {
            DeadAnimationPlay();
        }

		// Die makes the EnemyFSM while loop exit at its next check.
		enemyStats = EnemyStats.Die;
	}

    /// <summary>
    /// Switches to the death layer, spawns effects, raises the mass and schedules removal after
    /// destroyTime; deadAnim records that this ran, so PauseStartEvent won't run it again.
    /// </summary>
    private void DeadAnimationPlay()
    {
        gameObject.layer = 14;
        rigid.useGravity = false;

        if (deadEffects != null)
        {
            // The death sound plays only when a death effect is also assigned.
            if (deadSound != null)
            {
                GlobalAudioManager.Instance.PlaySE(deadSound, true);
            }

            PathologicalGames.PoolManager.Pools["Effects"].Spawn(deadEffects, transform.position, Quaternion.identity);
        }        

        if (anim != null)
        {
            anim.CrossFadeInFixedTime("Down", 0.15f, ActionLayer);
        }

        rigid.mass = enemyDeadMass;
        deadAnim = true;

        if (isPoolObject)
        {
            PathologicalGames.PoolManager.Pools["Enemy"].Despawn(transform, destroyTime);
        }
        else
        {
            Destroy(this.gameObject, destroyTime);
        }
    }

    /// <summary>
    /// Kills the FSM at once but leaves unsubscribing to DisableEvent, one frame later.
    /// </summary>
    private void OnDisable()
    {
		isDead = false;

        Timing.KillCoroutines(fsmCorutine);
        Timing.RunCoroutine(DisableEvent());
    }

	/// <summary>
	/// Clears the target and, for non-static enemies, deadAnim and the pause and player-death
	/// subscriptions; every enemy loses its hit handler.
	/// </summary>
	IEnumerator<float> DisableEvent()
	{
        yield return Timing.WaitForOneFrame;
        chaseTarget = null;
		if (!staticEnemy)
		{
            deadAnim = false;
			if (StageTimeManager.Instance != null)
			{
				StageTimeManager.Instance.pauseStart -= PauseStartEvent;
				StageTimeManager.Instance.pauseStop -= PauseStopEvent;
			}

			if (PlayerMovement.Instance != null)
			{
				PlayerMovement.Instance.playerDeadHandler -= OnPlayerDead;
			}
		}

        if (hitEvent != null)
        {
            hitEvent.hitTriggerEventHandler -= GetHit;
        }
	}

    /// <summary>
    /// 타겟을 찾음
    /// </summary>
    public void FindTarget(Transform _target)
    {
        // Only an idle enemy takes a new target; one that is chasing, fighting, down or dead
        // ignores the call.
        if (enemyStats == EnemyStats.Idle)
        {
            chaseTarget = _target;
            enemyStats = EnemyStats.Chase;
        }
    }

    /// <summary>
    /// 타겟을 놓침
    /// </summary>
    public void ExitTarget()
    {
        // The target is dropped in any state; a Battle enemy returns to Idle after its current
        // attack, when AttackStart sees the null target.
        chaseTarget = null;
        if (enemyStats == EnemyStats.Chase)
        {
            enemyStats = EnemyStats.Idle;
        }
    }

    /// <summary>
    /// 공격거리에 들어 왓는지 체크
    /// </summary>
	private bool AttackDistanceCheck()
    {
		if (chaseTarget == null)
        {
			return false;
		}

        // Only strictly inside the stopping distance counts, e.g. stop distance 2 (squared 4) at
        // 1.9 m gives 3.61 < 4, so the check returns true.
        if ((transform.position - chaseTarget.transform.position).sqrMagnitude < sqrStopDistance)
        {
			return true;
		}

		return false;
	}

	/// <summary>
	/// A living enemy is forced to Idle, its agent is stopped and the attack trigger and chase flag
	/// are cleared.
	/// </summary>
	public void OnPlayerDead()
    {
		if (!isDead)
        {
			StopAllCoroutines();
			chaseTarget = null;

			enemyStats = EnemyStats.Idle;

			if (navAgent != null && !navAgent.isStopped)
            {
				navAgent.isStopped = true;
			}

			if (anim != null)
            {
				anim.ResetTrigger("AttackTrigger");
				anim.SetBool("IsChase", false);
			}
		}
	}

	/// <summary>
	/// Runs one state step per frame until Die; Battle and Down steps span several frames through
	/// their waits.
	/// </summary>
	IEnumerator<float> EnemyFSM()
    {
        yield return Timing.WaitForOneFrame;

        // The agent is enabled here, one frame after enable, which also turns on pooled agents
        // that Awake switched off.
        navAgent.enabled = true;

        // One health bar is taken from the UI pool per activation and returned in DeadEvent.
        if (healthUIObj != null && gameObject.activeSelf)
        {
            currentHealthBarUI = PathologicalGames.PoolManager.Pools["UI"].Spawn(healthUIObj).GetComponent<UIEnemyHealthBar>();
            currentHealthBarUI.target = transform;
        }


        while (enemyStats != EnemyStats.Die)
        {
			if (enemyStats == EnemyStats.Idle)
            {
				// Only Soldier enemies stop the agent and clear the chase animation in Idle.
				if (enemyType == EnemyType.Soldier)
                {
                    rotEnable = false;

                    if (!navAgent.isStopped)
                    {
                        navAgent.isStopped = true;
                    }

					anim.SetBool("IsChase", false);
				}
			}
			else if (enemyStats == EnemyStats.Chase)
            {
                // 체크를 먼저해서 공격상태의 진입 시점이 더 빠르도록 함
                if (!pauseStat)
                {
                    rotEnable = true;
                    // Reaching range switches to Battle and continues without yielding, so the
                    // Battle step runs in the same frame.
                    if (AttackDistanceCheck())
                    {
                        enemyStats = EnemyStats.Battle;
                        continue;
                    }
                    anim.SetBool("IsChase", true);
                }

                // While paused, the rotation and chase flags are left unchanged, but the agent is
                // still released and given the target's position.
                rigid.isKinematic = true;
                navAgent.isStopped = false;

                if (chaseTarget != null)
                {
                    navAgent.SetDestination(chaseTarget.position);
                }                
			}
			else if (enemyStats == EnemyStats.Battle)
            {
				// Battle stops movement and attacks only when unpaused; while paused it repeats
				// this step every frame.
				rigid.isKinematic = true;
				navAgent.isStopped = true;

				anim.SetBool("IsChase", false);

                if (!pauseStat)
                {
                    transform.LookAt(chaseTarget);

					if (warningAttackSound)
					{
						GlobalAudioManager.Instance.PlaySE(warningAttackSound, true);
					}

					if (attackWarningEffect != null)
					{
						PathologicalGames.PoolManager.Pools["Effects"].Spawn(attackWarningEffect, attackWarningPos.position, Quaternion.identity);
					}

                    // The attack trigger fires enemyAttackStartDelay after the warning, and
                    // AttackStart then holds the loop through the cooldown.
                    yield return Timing.WaitForSeconds(enemyAttackStartDelay);

                    yield return Timing.WaitUntilDone(AttackStart());
                }                
			}
			else if (enemyStats == EnemyStats.Down)
            {
                // A downed body is non-kinematic so that physics can move it; both enemyDownDelay
                // waits run regardless of pauseStat.
                navAgent.isStopped = true;
				rigid.isKinematic = false;

				anim.SetBool("IsChase", false);

                yield return Timing.WaitForSeconds(enemyDownDelay);
                anim.CrossFadeInFixedTime("Revive", 0.15f, ActionLayer);

                yield return Timing.WaitForSeconds(enemyDownDelay);


                // After recovering, the next state depends on the target: none gives Idle, out of
                // range gives Chase, in range gives Battle.
                if (chaseTarget == null)
                {
                    enemyStats = EnemyStats.Idle;
                }
                else if (!AttackDistanceCheck())
                {
                    enemyStats = EnemyStats.Chase;
                }
                else
                {
                    enemyStats = EnemyStats.Battle;
                }
			}

            yield return 0f;
		}
	}

    /// <summary>
    /// Fires an attack for the controller's attack type and waits out AttackDelay; it then returns
    /// to Idle if the target is gone or to Chase if it is out of reach, and leaves a Die or Down
    /// state set meanwhile unchanged.
    /// </summary>
    IEnumerator<float> AttackStart()
    {
        rotEnable = false;


        // Unarmed, melee and generic types only set the animator trigger here.
        if (attackControl.attackType == AttackType.Unarmed)
        {
            anim.SetTrigger("AttackTrigger");
        }
        if (attackControl.attackType == AttackType.MeleeWeapon || attackControl.attackType == AttackType.Generic)
        {
            anim.SetTrigger("AttackTrigger");
        }
        if (attackControl.attackType == AttackType.RayCasting)
        {
            // DisableAttackCollider turns the view off after each hit window; it is turned on again here, as BossAI does before its jump.
            attackControl.raycastCol.gameObject.SetActive(true);
            anim.SetTrigger("AttackTrigger");
        }
        // Ranged attacks need a bullet prefab; without one nothing is fired but the cooldown still
        // runs.
        if (attackControl.attackType == AttackType.RangeWeapon && attackControl.enemyBulletObj != null)
        {
            if (!pauseStat)
            {
				transform.LookAt(chaseTarget);

				attackControl.MuzzleFlashParticle.Play(true);
				// The pooled bullet is placed at the fire point, given this enemy as attackSet and
				// launched along the enemy's forward; the same velocity is stored on its
				// PhysicsStop component.
				Transform temp = PathologicalGames.PoolManager.Pools["EnemyBullet"].Spawn(attackControl.enemyBulletObj);
  
                temp.GetComponent<EnemyAttack>().attackSet = this;
                temp.transform.position = attackControl.enemyFirePos.position;
                temp.transform.rotation = transform.rotation;
                Rigidbody bullet = temp.GetComponent<Rigidbody>();
                // VelocityChange ignores mass, e.g. bulletSpeed 20 gives an immediate 20 units/s
                // along forward.
                bullet.AddForce(transform.forward * attackControl.bulletSpeed, ForceMode.VelocityChange);
                PhysicsStop stop = temp.GetComponent<PhysicsStop>();
                stop.enemyBulletVelocity = transform.forward * attackControl.bulletSpeed;

                anim.SetTrigger("AttackTrigger");
            }
            else
            {                
                // While paused, a ranged enemy fires nothing and skips the cooldown, only updating
                // its state.
                if (enemyStats == EnemyStats.Die || enemyStats == EnemyStats.Down)
                {
                    yield break;
                }

                if (chaseTarget == null)
                {
                    enemyStats = EnemyStats.Idle;
                }
                else if (!AttackDistanceCheck())
                {
                    enemyStats = EnemyStats.Chase;
                }
                yield break;
            }           

        }

        yield return Timing.WaitUntilDone(AttackDelay());

        if (enemyStats == EnemyStats.Die || enemyStats == EnemyStats.Down)
        {
            yield break;
        }

        if (chaseTarget == null)
        {
            enemyStats = EnemyStats.Idle;
        }
        else if (!AttackDistanceCheck())
        {
            enemyStats = EnemyStats.Chase;
        }
    }

    /// <summary>
    /// Counts unpaused frames only, e.g. enemyAttackDelay 1 at 60 fps lasts about 60 running
    /// frames; the local time scale does not shorten it.
    /// </summary>
    IEnumerator<float> AttackDelay()
    {
        currentAttackDelay = 0f;

        while (currentAttackDelay < enemyAttackDelay)
        {
            if (!pauseStat)
            {                
                currentAttackDelay += Time.deltaTime;
            }

            yield return 0f;
        }
    }

    private void OnValidate()
    {
        // Keeps the inspector value non-negative; values set at runtime through enemyTimeScale are
        // not clamped.
        enemyLocalTimeSet = Mathf.Max(enemyLocalTimeSet, 0f);
    }

    public void ChangeTimeScale(float _t)
    {
        enemyTimeScale = _t;
    }

	/// <summary>
	/// pauseStart clears pauseStat and pauseStop sets it, so pauseStat true means the enemy is
	/// frozen; a death that happened while frozen plays its animation here.
	/// </summary>
	public void PauseStartEvent()
	{
        if (isDead && !deadAnim)
        {
            DeadAnimationPlay();
        }

		pauseStat = false;
		CheckTime();
	}

	public void PauseStopEvent()
	{
		pauseStat = true;
		CheckTime();
	}

    /// <summary>
    /// 전체 시간값 적용
    /// </summary>
	private void CheckTime()
    {
        if(GlobalManager.Instance != null) { 
            // Each speed is a product of three factors, e.g. anim 1 × local 0.5 × global 2 = 1;
            // nothing is applied while GlobalManager is missing.
            anim.speed = enemyAnimSpeed * enemyLocalTimeSet * GlobalManager.Instance.enemyGlobalTime;

            navAgent.speed = enemyNavSpeed * enemyLocalTimeSet * GlobalManager.Instance.enemyGlobalTime;
        }
	}

	public void FootR() { }
	public void FootL() { }

}
