/*
 * Drives the player character as a singleton reached through Instance. FixedUpdate turns joystick
 * axes into walking, rolling and turning of the model, adds extra gravity when off the ground, and
 * puts the player back at resetPosition after a fall. Power and health combine the PlayerStats
 * base with passive and inventory bonuses. Hits arrive through NormalHit, DownHit or GetDamage,
 * which subtract armor and call PlayerDie at zero health. The isDown, isDead and isReviveing
 * flags, the Animator bools and ControlState decide whether input, hits and revives are accepted,
 * and Timing coroutines clear them after timed waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EZCameraShake;
using MovementEffects;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerMovement : PlayerStats 
{
    #region Declare Instance
    static PlayerMovement instance;
    public static PlayerMovement Instance
    {
        get { return instance; }
    }
    #endregion

    #region Action

    /// <summary>
    /// Raised at the end of PlayerDie, after the defeat UI and the game-over texts are set.
    /// </summary>
    public delegate void PlayerDeadDelegate();
    public event PlayerDeadDelegate playerDeadHandler;

    /// <summary>
    /// Raised at the end of ReviveEvent, once the hit-immunity window (isDown) has been cleared.
    /// </summary>
    public delegate void PlayerReviveDelegate();
    public event PlayerReviveDelegate playerReviveHandler;

    #endregion

    #region Components

    #region Setting
    [Header("Setting")]
    public PlayerInputManager pInput;
    public PlayerStemina steminaStat;
    public PlayerInventory pInventory;
    public PlayerAttackController attackCobtroller;
    public PlayerSensor sensor;
    public Animator anim;
    public Transform model;

    [Header("UI")]
    public GameObject timeStopEffects;
    public Slider healthBarUi;
    #endregion

    [Header("Ground Check")]
    public LayerMask groundMask;
    public Vector3 groundOffset;
    public float groundDistance;

    /// <summary>
    /// isMoveing turns true when PlayerMoveEvent translates the player, and false when
    /// playerMoveStat is set to Idle.
    /// </summary>
    public bool isDead;
    public bool isMoveing;
    public bool isSkillEvade;
    public bool isSuperEvade;
    public bool isSkillUsing;

    #region Player Material

    #region Foot Smoke Effect

    [Header("FootSmoke")]
    public Transform leftFoot;
    public Transform rightFoot;
    public GameObject smokePrefab;

    #endregion

    #endregion

    #region Player Effect Sound

    [Header("Sound")]
    public AudioClip footSound;
    public AudioClip rollSound;
    public AudioClip normalHitSound;
    public AudioClip downHitSound;

    public GameObject downHitEffect;
    public Vector3 damageUIOffset;
    #endregion
    /// <summary>
    /// FixedUpdate moves the player here, with its velocity zeroed, once it falls below y = -10.
    /// </summary>
    [HideInInspector]
    public Vector3 resetPosition;

    #region Declare Private Values
    private PlayerMoveStat playerCurrentMoveStat;
    private PlayerBattleStat playerCurrentBattleStat;
    private float playerX;
    private float playerZ;
    /// <summary>
    /// Joystick direction on the XZ plane, with y left at 0. Start sets it to forward, and
    /// ControlState zeroes it, which also halts roll movement and turning.
    /// </summary>
    [HideInInspector]
    public Vector3 pos;
    private bool isDown = false;
    private bool isReviveing = false;
    /// <summary>
    /// Counted once for each NormalHit or DownHit that gets through, and shown on the game-over
    /// screen.
    /// </summary>
    [HideInInspector]
    public int playerCurrentHitCount;
    #endregion

    #region other class value to hold
    [HideInInspector]
    public Rigidbody rigid;
    private Collider col;
    [HideInInspector]
    public PlayerSkill pSkill;
    #endregion

    #endregion
    #region Animator Base Layer Value
    /// <summary>
    /// Each layer property calls GetLayerIndex by name on every access, which gives -1 when the
    /// Animator has no layer of that name.
    /// </summary>
    [HideInInspector]
    public int baseLayer
    {
        get { return anim.GetLayerIndex("Base"); }
    }

    [HideInInspector]
    public int hitLayer
    {
        get { return anim.GetLayerIndex("Hit"); }
    }

    [HideInInspector]
    public int AttackLayer
    {
        get { return anim.GetLayerIndex("Attack"); }
    }

    [HideInInspector]
    public int ActionLayer
    {
        get { return anim.GetLayerIndex("Action"); }
    }

    [HideInInspector]
    public int UpperArmsLayer
    {
        get { return anim.GetLayerIndex("UpperArms"); }
    }
    #endregion

    #region Raycast HitDeclare
    RaycastHit groundHit;
    #endregion
    #region Player Properties

    /// <summary>
    /// Sum of playerpower, playerAddPower, passive power and inventory totalAttack; for example 10
    /// + 2 + 3 + 5 gives 20.
    /// </summary>
    public int GetPlayerPower()
    {
        return playerpower + playerAddPower + currentPassiveStats.passivePower + pInventory.stats.totalAttack;
    }

    public float GetPlayerMaxHealth()
    {
        return maxHealth + playerAddHealth + currentPassiveStats.passiveHealth + pInventory.stats.totalHealth;
    }

    /// <summary>
    /// The same sum as GetPlayerPower, without the base playerpower.
    /// </summary>
    public int GetAddStatsPower()
    {
        return playerAddPower + currentPassiveStats.passivePower + pInventory.stats.totalAttack;
    }

    public float GetAddStatsHealth()
    {
        return playerAddHealth + currentPassiveStats.passiveHealth;
    }

    public float GetAddStatsArmor()
    {
        return playerAddArmor + currentPassiveStats.passiveArmor;
    }

    public PlayerBattleStat playerBattleStat
    {
        get
        {
            return playerCurrentBattleStat;
        }

        // Idle shows the storage object and hides the right-hand weapon, and Battle does the
        // reverse; the BattleStat float is set to 0 or 1 to match. Any other value is only stored.
        set
        {
            playerCurrentBattleStat = value;

            if(playerCurrentBattleStat == PlayerBattleStat.Idle)
            {
                attackCobtroller.currentWeaponStorage.SetActive(true);
                attackCobtroller.currentRightWeapon.gameObject.SetActive(false);

                if (anim != null)
                    anim.SetFloat("BattleStat", 0f);
            }

            else if (playerCurrentBattleStat == PlayerBattleStat.Battle)
            {
                attackCobtroller.currentWeaponStorage.SetActive(false);
                attackCobtroller.currentRightWeapon.gameObject.SetActive(true);

                if (anim != null)
                    anim.SetFloat("BattleStat", 1f);
            }
        }
    }

    public PlayerMoveStat playerMoveStat
    {
        get
        {
            return playerCurrentMoveStat;
        }

        // Only Idle has side effects here. Entering Move does not set IsMove; PlayerMoveEvent sets
        // it once it actually translates the player.
        set
        {
            playerCurrentMoveStat = value;
            if (playerCurrentMoveStat == PlayerMoveStat.Idle)
            {
                isMoveing = false;
                anim.SetBool("IsMove", false);
            }
        }
    }
    #endregion

    #region Condition Stats
    [Header("Condition Stats")]
    public bool isActiveControl = true;
    private bool isMove = true;
    private bool isRot = true;
    public bool isGround = true;
    #endregion

    #region Control Equally With InputManager

    public bool moveEnable
    {
        get
        {
            return isMove;
        }

        // Ignored while control is off; ControlState sets the flags itself.
        set
        {
            if (!isActiveControl) return;
            isMove = value;
        }
    }

    public bool rotEnable
    {
        get
        {
            return isRot;
        }

        set
        {
            if (!isActiveControl) return;
            isRot = value;
        }
    }
    #endregion

    #region Custom Gravity
    [Header("Gravity")]
    public float customGravity = -10f;
    #endregion

    #region Hit Recovery
    [Header("Hit")]
    public float downReviveDelay = 2f;
    #endregion
    #region Awake & Start
    /// <summary>
    /// Keeps one Instance: a different existing instance is destroyed before this one takes its
    /// place. Missing references are then filled from this GameObject, or from its children for the
    /// sensor. pSkill, rigid, col and pInventory are always read from this GameObject, replacing
    /// any Inspector value.
    /// </summary>
    void Awake()
    {
        if (instance != null && instance != this)
            Destroy(instance);

        instance = this;

        if (anim == null)
            anim = GetComponent<Animator>();
        if (pInput == null)
            pInput = GetComponent<PlayerInputManager>();

        pSkill = GetComponent<PlayerSkill>();
        rigid = GetComponent<Rigidbody>();
        col = GetComponent<Collider>();
        pInventory = GetComponent<PlayerInventory>();

        if (sensor == null)
            sensor = GetComponentInChildren<PlayerSensor>();

        if (attackCobtroller == null)
            attackCobtroller = GetComponent<PlayerAttackController>();

        if (steminaStat == null)
            steminaStat = GetComponent<PlayerStemina>();
    }

    /// <summary>
    /// playerReset runs at once, while stat recovery and the pause subscriptions wait one frame in
    /// Init.
    /// </summary>
    void Start()
    {
        pos = Vector3.forward;
        playerReset();
        Timing.RunCoroutine(Init());
    }

    IEnumerator<float> Init()
    {
        yield return Timing.WaitForOneFrame;

        PlayerStatRecovery();

        StageTimeManager.Instance.pauseStart += TimeStartEvent;
        StageTimeManager.Instance.pauseStop += TimeStopEvent;
    }

    /// <summary>
    /// Skips unsubscribing when StageTimeManager.Instance is null.
    /// </summary>
    void OnDestroy()
    {
        if (StageTimeManager.Instance != null)
        {
            StageTimeManager.Instance.pauseStart -= TimeStartEvent;
            StageTimeManager.Instance.pauseStop -= TimeStopEvent;
        }
    }
    #endregion

    /// <summary>
    /// Refills health to GetPlayerMaxHealth and stamina to its maximum, then redraws both bars.
    /// </summary>
    public void PlayerStatRecovery()
    {
        currentHealth = GetPlayerMaxHealth();
        steminaStat.currentSteminaAmount = steminaStat.maxSteminaAmount;
        steminaStat.ReFreshUI();
        ReFreshUI();
    }

    /// <summary>
    /// Puts the Rigidbody back under physics and gravity and turns off root motion, so movement
    /// comes only from this script's Translate calls and forces.
    /// </summary>
    void playerReset()
    {
        anim.applyRootMotion = false;
        rigid.useGravity = true;
        rigid.isKinematic = false;
        rigid.WakeUp();
    }

    #region Time Pause Events
    public void TimeStopEvent()
    {
        timeStopEffects.SetActive(true);
    }

    public void TimeStartEvent()
    {
        timeStopEffects.SetActive(false);
    }
    #endregion

    #region Playing State Controll

    /// <summary>
    /// Sets the control flags directly, bypassing the guarded setters. False stops movement,
    /// turning and attacks, since AttackBlocked reads isActiveControl. Either value clears the
    /// input direction and the IsMove bool.
    /// </summary>
    public void ControlState(bool _stat)
    {
        isActiveControl = _stat;
        isMove = _stat;
        isRot = _stat;
        playerX = 0;
        playerZ = 0;
        pos = Vector3.zero;
        anim.SetBool("IsMove", false);
    }

    #endregion

    #region Player Main Movement Handler
    void PlayerMoveEvent()
    {
        // Only reached while playerMoveStat is Move. Input is read whenever moving or turning is
        // enabled, so a blocked move still updates pos for turning.
        if (!isActiveControl) return;

        if (moveEnable || rotEnable)
        {
            playerX = ETCInput.GetAxis("Horizontal");
            playerZ = ETCInput.GetAxis("Vertical");
            pos.x = playerX;
            pos.z = playerZ;
        }

        // MoveCondition is true while rolling or down. Rolling still allows the turn below; being
        // down does not.
        if (moveEnable && !MoveCondition())
        {
            // RunSpeed follows the stick tilt, damped over 0.15 s; a half-tilted stick gives a
            // target of about 0.5.
            anim.SetFloat("RunSpeed", pos.magnitude, 0.15f, Time.deltaTime);
            // Called from FixedUpdate, so deltaTime is the physics step.
            transform.Translate(pos * playerSpeed * Time.deltaTime, Space.World);
            isMoveing = true;
            anim.SetBool("IsMove", true);
        }

        if (rotEnable && !anim.GetBool("IsDown"))
        {
            // A zero direction gives no usable LookRotation, so the turn is skipped when the stick
            // is centred.
            if (pos == Vector3.zero) return;

            // Slerps from the model's own rotation, so it turns fully to face the input over a few
            // steps.
            model.rotation = Quaternion.Slerp(model.rotation, Quaternion.LookRotation(pos), playerRotationSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Walk input runs only in the Move state, but roll movement, the fall reset and gravity run on
    /// every physics step.
    /// </summary>
    void FixedUpdate()
    {
        if(playerMoveStat == PlayerMoveStat.Move)
            PlayerMoveEvent();

        // Unlike the walk, this Translate uses the default Space.Self, so pos is read in the root
        // transform's local axes at playerRollSpeed.
        if (anim.GetBool("RollMove"))
        {
            if (pos != Vector3.zero)
                transform.Translate(pos.normalized * playerRollSpeed * Time.deltaTime);
        }

        #region Playing Position Reset Y is minus

        if(transform.position.y < -10)
        {
            rigid.velocity = Vector3.zero;
            transform.position = resetPosition;
        }

        #endregion

        #region Custom Gravity

        // When the downward ray from groundOffset finds nothing within groundDistance, an extra
        // velocity change of customGravity per second is added on top of Rigidbody gravity. With
        // -10 and a 0.02 s step, that is -0.2 per step.
        if (Physics.Raycast(transform.position + groundOffset, -transform.up, out groundHit, groundDistance, groundMask))
        {
            isGround = true;
        }

        else
        {
            rigid.AddForce(transform.up * customGravity * Time.deltaTime, ForceMode.VelocityChange);
            isGround = false;
        }

        #endregion

    }
    #endregion

    #region Player Action Condition Controller

    /// <summary>
    /// True while attacking, rolling or down; the footstep events use it to stay silent.
    /// </summary>
    public bool ActionCondition()
    {
        if (anim.GetBool("IsAttack") || anim.GetBool("RollMove") || anim.GetBool("IsDown"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True means skills are blocked because the player is dead or down.
    /// </summary>
    public bool SkillActiveCondition()
    {
        if (isDead || anim.GetBool("IsDown"))
            return true;
        return false;
    }

    bool MoveCondition()
    {
        if (anim.GetBool("RollMove") || anim.GetBool("IsDown"))
        {
            return true;
        }

        return false;
    }
    #endregion

    #region Hit Condition Controller
    /// <summary>
    /// True means a normal hit is ignored: the player is down, dead, in an evade animation, or in a
    /// skill or super evade.
    /// </summary>
    public bool HitCondition()
    {
        if (isDown || isDead || anim.GetBool("IsEvade") || isSkillEvade || isSuperEvade)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reversed sense from HitCondition: true means the knockdown applies. Skill and animation
    /// evades do not stop it; only a super evade does.
    /// </summary>
    bool DownHitCondition()
    {
        // A dead player takes no knockdown.
        if (!isDown && !isSuperEvade && !isDead)
        {
            return true;
        }

        return false;
    }
    #endregion

    #region Player HealthBar & Stamina Number ReFresh UI
    /// <summary>
    /// Shows health as a fraction of the full maximum, clamped at 0; for example 30 of 120 gives
    /// 0.25, and -10 gives 0.
    /// </summary>
    public void ReFreshUI()
    {
        if(healthBarUi != null)
            healthBarUi.value = Mathf.Max(currentHealth / GetPlayerMaxHealth(), 0f);
    }
    #endregion

    #region Get Item Main Action

    public void GetCore(ObscuredInt amount)
    {
        pInventory.AddItem(ITEMS.Core_Scraps, amount);
    }

    #region Player Level & Exp Action

    /// <summary>
    /// Leftover exp carries over, and one large gain can raise several levels in the loop, up to
    /// playerMaxLevel.
    /// </summary>
    public override void GetExp(ObscuredFloat exp)
    {
        currentExp += exp;
        previousLevel = playerLevel;
        // Each level reached adds its own bonus, so the bonuses use the sum of those levels.
        int levelSum = 0;

        // Example: level 1 with 0 exp, nextExp 10 and a gain of 25. One pass reaches level 2 with
        // levelSum 2, 15 exp left and nextExp 20, so the loop stops, and power rises by 2 and
        // health by 10.
        while (currentExp >= nextExp && playerLevel < playerMaxLevel)
        {
            // Each level gained also grants one skill point.
            pSkill.skillPoints++;
            playerLevel++;
            levelSum += playerLevel;
            currentExp -= nextExp;

            // The threshold grows by five times the new level, so it climbs faster at higher
            // levels.
            nextExp += playerLevel * 5;
        }

        if(playerLevel != previousLevel)
        {
            // The texts are written before the stats change, so they read old value -> new value.
            GlobalManager.Instance.powerStatText.text = string.Format("Power {0} -> <color=red>{1}</color>", playerpower, playerpower + levelSum);
            // Armor is set from the level rather than added to, so level 5 gives 2 whatever the
            // armor was before.
            GlobalManager.Instance.armorStatText.text = string.Format("Armor {0} -> <color=red>{1}</color>", playerArmor, Mathf.FloorToInt(playerLevel / 2));
            GlobalManager.Instance.healthStatText.text = string.Format("Health {0} -> <color=red>{1}</color>", maxHealth, maxHealth + levelSum * 5);

            playerpower += levelSum;
            playerArmor = Mathf.FloorToInt(playerLevel / 2);
            maxHealth += levelSum * 5;
        }
    }

    #endregion

    #endregion

    #region Player Control

    #region Reset Player

    /// <summary>
    /// Refills stats and moves the player to the origin now; the animator and control state are
    /// restored a frame later in ResetEvent.
    /// </summary>
    public void ResetPlayer(bool _ResetAnim = false)
    {
        PlayerStatRecovery();
        transform.position = new Vector3(0, 0, 0);
        Timing.RunCoroutine(ResetEvent(_ResetAnim));
    }

    IEnumerator<float> ResetEvent(bool resetAnim = false)
    {
        yield return Timing.WaitForOneFrame;

        isReviveing = true;
        anim.SetBool("IsMove", false);

        // Without resetAnim, Revive plays on the Action layer. With it, each layer jumps straight
        // to Idle or to the state named "null", and the pending attack trigger is dropped.
        if (!resetAnim)
        {
            anim.SetLayerWeight(AttackLayer, 1f);
            anim.CrossFadeInFixedTime("Revive", 0.3f, ActionLayer);
        }

        else
        {
            anim.ResetTrigger("IsAttackTrigger");
            anim.SetLayerWeight(AttackLayer, 1f);
            anim.Play("Idle", baseLayer);
            anim.Play("null", AttackLayer);
            anim.Play("null", ActionLayer);
            anim.Play("null", hitLayer);
            anim.Play("null", UpperArmsLayer);
        }


        // Physics, collider and control come back at once, but isDown stays true for
        // hitRecoveryTime, so HitCondition ignores hits during that window.
        rigid.useGravity = true;
        rigid.isKinematic = false;
        isDead = false;
        ControlState(true);
        isReviveing = false;
        col.enabled = true;
        anim.SetBool("IsDown", false);
        anim.SetBool("IsEvade", false);
        yield return Timing.WaitForSeconds(hitRecoveryTime);
        isDown = false;
    }
    #endregion

    #region Player Dead
    /// <summary>
    /// Marks the player dead and down so that NormalHit and DownHit reject further hits. It turns
    /// off the collider and makes the Rigidbody kinematic so physics stops moving it, then shows
    /// the defeat UI with the hit count and the remaining stamina.
    /// </summary>
    public void PlayerDie()
    {
        isDead = true;
        isDown = true;
        moveEnable = false;
        rotEnable = false;
        col.enabled = false;
        rigid.useGravity = false;
        rigid.isKinematic = true;
        // Attack layer weight 0 keeps an attack pose from overlaying Down on the Action layer; the
        // revive paths set it back to 1.
        anim.SetLayerWeight(AttackLayer, 0f);
        anim.CrossFadeInFixedTime("Down", 0.15f, ActionLayer);
        GlobalManager.Instance.defeatUI.FadeEvent(1f, 1f, 0f);
        GlobalManager.Instance.gameOverHitCountText.text = playerCurrentHitCount.ToString();
        GlobalManager.Instance.gameOverSteminaText.text = steminaStat.currentSteminaAmount.ToString();

        if(playerDeadHandler != null)
        {
            playerDeadHandler();
        }
        GooglePlayGameManager.Instance.Complete("CgkIgt_DtdoNEAIQBw");
    }
    #endregion

    #region Player Revive

    public void PlayerRevive()
    {
        // Ignored while a revive is in progress or when the player is alive.
        if (isReviveing || !isDead) return;

        isReviveing = true;
        GlobalManager.Instance.defeatUI.FadeEvent(0f, 1f, 0f);

        Timing.RunCoroutine(ReviveEvent());
    }

    IEnumerator<float> ReviveEvent()
    {
        PlayerStatRecovery();

        anim.CrossFadeInFixedTime("Revive", 0.15f, ActionLayer);

        // Collider, gravity and control return only after 0.75 s of the Revive animation.
        yield return Timing.WaitForSeconds(0.75f);

        col.enabled = true;
        rigid.useGravity = true;
        rigid.isKinematic = false;
        anim.SetLayerWeight(AttackLayer, 1f);
        isDead = false;
        ControlState(true);
        // playerReviveHandler fires only after the hit-immunity window ends and isReviveing is
        // cleared.
        yield return Timing.WaitForSeconds(hitRecoveryTime);
        isDown = false;
        isReviveing = false;

        if(playerReviveHandler != null)
        {
            playerReviveHandler();
        }
    }

    #endregion

    #endregion

    #region Hit Action

    /// <summary>
    /// Unlike NormalHit and DownHit, this path does not check HitCondition, and it spawns its popup
    /// whenever the raw damage is nonzero. Example: damage 12 with armor 5 subtracts 7 and shows 7,
    /// while damage 3 subtracts 0 and shows 0.
    /// </summary>
    public void GetDamage(float _damage = 0f)
    {
        // Armor is subtracted, and the popup shows the damage after armor.
        currentHealth -= Mathf.Max((_damage - playerArmor), 0f);
        ReFreshUI();

        if(_damage != 0f)
        {
            UIDamageLabel damageUI = PathologicalGames.PoolManager.Pools["UI"].Spawn(GlobalManager.Instance.defaultDamageTextUI).GetComponent<UIDamageLabel>();
            damageUI.MoveTarget(transform.position + damageUIOffset);
            damageUI.uiText.text = Mathf.Max((_damage - playerArmor), 0f).ToString();
        }
           
        if (currentHealth <= 0)
        {
            PlayerDie();
            return;
        }
    }

    public void NormalHit(ObscuredInt _damage, GameObject _hitEffect = null)
    {
        if (HitCondition())
        {
            return;
        }

        else
        {
            // The ObscuredInt is converted to int before armor is subtracted, and the result never
            // goes below 0, so armor above the hit heals nothing.
            float damage = Mathf.Max(((int)_damage - playerArmor), 0);
            currentHealth -= damage;
            playerCurrentHitCount++;
            // Every hit that gets through vibrates, shakes the camera and plays Hit, even when
            // armor reduces the damage to 0; only the popup is skipped then.
            GlobalManager.Instance.PlayerVibe(0.2f);
            ReFreshUI();
            CameraShaker.Instance.ShakeOnce(2f, 3, 0.15f, 0.3f);
            anim.CrossFadeInFixedTime("Hit", 0.15f, hitLayer);

            #region Spawn Hit Effect
            if (_hitEffect != null)
            {
                PathologicalGames.PoolManager.Pools["Effects"].Spawn(_hitEffect, transform.position, Quaternion.identity);
            }
            #endregion

            #region Sound Play
            if (normalHitSound != null)
            {
                GlobalAudioManager.Instance.PlaySE(normalHitSound, true);
            }
            #endregion

            PopUpDamageText(damage);

            if (currentHealth <= 0)
            {
                PlayerDie();
                return;
            }
        }
    }

    public void DownHit(int _damage = 0, GameObject _hiEffect = null)
    {
        if (DownHitCondition())
        {
            // isDown is set first, so a second DownHit or a NormalHit that arrives before recovery
            // is rejected.
            isDown = true;

            float damage = Mathf.Max((_damage - playerArmor), 0);
            currentHealth -= damage;
            CameraShaker.Instance.ShakeOnce(3f, 5, 0.15f, 1f);
            GlobalManager.Instance.PlayerVibe(0.5f);
            ReFreshUI();
            playerCurrentHitCount++;

            PopUpDamageText(damage);

            #region Sound Play
            if (downHitSound != null)
            {
                GlobalAudioManager.Instance.PlaySE(downHitSound, true);
            }
            #endregion

            // The Rigidbody is frozen while down; DownStateEvent makes it dynamic again.
            rigid.isKinematic = true;

            // downHitEffect is the fallback when the caller passes no effect.
            if (_hiEffect == null)
            {
                PathologicalGames.PoolManager.Pools["Effects"].Spawn(downHitEffect, transform.position, Quaternion.identity);
            }

            else
            {
                PathologicalGames.PoolManager.Pools["Effects"].Spawn(_hiEffect, transform.position, Quaternion.identity);
            }

            if (currentHealth <= 0)
            {
                PlayerDie();
                return;
            }

            else
            {
                // A knockdown the player survives removes control and starts the timed recovery in
                // DownStateEvent.
                anim.SetLayerWeight(AttackLayer, 0f);
                anim.CrossFadeInFixedTime("Down", 0.15f, ActionLayer);
                ControlState(false);
                Timing.RunCoroutine(DownStateEvent());
            }
        }
    }

    private void PopUpDamageText(float damage)
    {
        // Zero damage, as when armor absorbs the whole hit, shows no label.
        if (damage != 0f)
        {
            UIDamageLabel damageUI = PathologicalGames.PoolManager.Pools["UI"].Spawn(GlobalManager.Instance.defaultDamageTextUI).GetComponent<UIDamageLabel>();
            damageUI.MoveTarget(transform.position + damageUIOffset);
            damageUI.uiText.text = damage.ToString();
        }
    }

    /// <summary>
    /// Timeline with the default downReviveDelay of 2: the player is frozen for 2 s, Revive plays,
    /// control returns at 2.75 s, and isDown clears hitRecoveryTime after that.
    /// </summary>
    IEnumerator<float> DownStateEvent()
    {
        yield return Timing.WaitForSeconds(downReviveDelay);
        rigid.isKinematic = false;
        anim.CrossFadeInFixedTime("Revive", 0.15f, ActionLayer);
        anim.SetLayerWeight(AttackLayer, 1f);
        yield return Timing.WaitForSeconds(0.75f);
        ControlState(true);
        yield return Timing.WaitForSeconds(hitRecoveryTime);
        isDown = false;
    }

    #endregion
}
