/*
 * Turns contacts with player attack colliders into blocks or hits. OnTriggerEnter reads the
 * WeaponDamageTrigger and blocks when the player stands on the guarded side or the guard is All.
 * Otherwise it spawns the hit effect and plays the hit sound. A non-kinematic Rigidbody is pushed;
 * when it is kinematic, hitTriggerEventHandler is raised instead with the force and the damage.
 */
using UnityEngine;

public class HitTrigger : MonoBehaviour
{
    public enum BlockHitDirection
    {
        None,
        Left,
        Right,
        Front,
        Back,
        All,
    }

    public BlockHitDirection blockDirection;

    public string blockAnimName = "BlockHit";

    public GameObject attackBlockEfect;

    public AudioClip attackBlockSound;

    public AudioClip hitSound;

    public delegate void hitTriggerEvent(Vector3 _force, int _damage);
    public event hitTriggerEvent hitTriggerEventHandler;

    [Space(10)]
    public HitTriggerType type = HitTriggerType.Obstacle;

    public Vector3 hitEffectOffset;

    public string attackHitTag = "PlayerAttack";

    [Space(10)]
    public Transform customHitPoint;

    public GameObject superEffect;

    [Space(10)]
    public bool isSuperGuard;

    public Animator anim;

    public Rigidbody rigid;

    /// <summary>
    /// 무기 정보
    /// </summary>
    private WeaponDamageTrigger weaponInfo;

    private void Awake()
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        if (rigid == null)
        {
            rigid = GetComponent<Rigidbody>();
        }

        // Super guard only turns the effect on here; DisableAllBlock turns it off and clears
        // directional blocking.
        if (isSuperGuard)
        {
            superEffect.SetActive(true);
        }
    }

    public void DisableAllBlock()
    {
        blockDirection = BlockHitDirection.None;

        superEffect.SetActive(false);
    }
    
    /// <summary>
    /// Angle of the point around this transform's up axis, 0 ahead and positive to the right;
    /// normalizing snaps it to 0, 90, 180 or -90, e.g. a local point (1, 0, 1) gives 45, which
    /// snaps to 0.
    /// </summary>
    public float HitAngle(Transform transform, Vector3 hitpoint, bool normalized = true)
    {
        Vector3 dir = transform.InverseTransformPoint(hitpoint);

        float angle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;

        if (!normalized)
        {
            return angle;
        }

        if (angle <= 45f && angle >= -45f)
        {
            angle = 0f;
        }
        else if (angle > 45f && angle < 135f)
        {
            angle = 90f;
        }
        else if (angle >= 135f || angle <= -135f)
        {
            angle = 180f;
        }
        else if (angle < -45f && angle > -135f)
        {
            angle = -90f;
        }

        return angle;
    }

	private void GuardTextUI()
	{
		GlobalAudioManager.Instance.PlaySE(attackBlockSound, true);
		UIDamageLabel defaultDamage = PathologicalGames.PoolManager.Pools["UI"].Spawn(GlobalManager.Instance.guardDamageTextUI).GetComponent<UIDamageLabel>();
		defaultDamage.MoveTarget(transform.position + Vector3.up);

		PathologicalGames.PoolManager.Pools["Effects"].Spawn(attackBlockEfect, transform.position + hitEffectOffset, Quaternion.identity);
	}

    void OnTriggerEnter(Collider _col)
    {
        
        if (_col.CompareTag(attackHitTag))
        {

            weaponInfo = _col.GetComponent<WeaponDamageTrigger>();

            // 방향 방어: the guarded side (front 0, right 90, back 180, left -90) blocks
            float hitAngle = HitAngle(transform, PlayerMovement.Instance.transform.position);
            // Defense-breaking attacks skip directional blocking, but an All guard below still
            // stops them.
            if (weaponInfo.triggerType != AttackTriggerType.BreakeDefense && blockDirection != BlockHitDirection.None
                && ((blockDirection == BlockHitDirection.Front && hitAngle == 0f) || (blockDirection == BlockHitDirection.Right && hitAngle == 90f)
                || (blockDirection == BlockHitDirection.Back && hitAngle == 180f) || (blockDirection == BlockHitDirection.Left && hitAngle == -90f)))
            {
                if (blockAnimName != string.Empty)
                {
                    anim.CrossFadeInFixedTime(blockAnimName, 0.15f, 1);
                }

                if (attackBlockEfect != null)
                {
                    GuardTextUI();
                }
                return;
            }

            if (blockDirection == BlockHitDirection.All)
            {
                if (attackBlockEfect != null)
                {
                    GuardTextUI();
                }
                return;
            }

            var weaponForcePower = weaponInfo.GetForcePower;
            var damagePower = weaponInfo.GetDamage;

            // Hits from behind deal 50% more, e.g. 10 becomes 15.
            if (HitAngle(transform, PlayerMovement.Instance.transform.position) == 180f)
            {
                damagePower += Mathf.RoundToInt(damagePower * 0.5f);
            }

            HitEffect();

            if (hitSound != null)
            {
                GlobalAudioManager.Instance.PlaySE(hitSound, true);
            }

            // A non-kinematic Obstacle is pushed along the negative right axis of the attack
            // collider and takes no damage; a kinematic body gets no push, but listeners receive
            // the force and the damage.
            if (!rigid.isKinematic)
            {
                if (type == HitTriggerType.Obstacle)
                {
                    rigid.AddForce(_col.gameObject.transform.right * -weaponForcePower, ForceMode.VelocityChange);
                }

            }
            else
            {
                if (hitTriggerEventHandler != null)
                {
                    hitTriggerEventHandler(_col.gameObject.transform.right * -weaponForcePower, damagePower);
                }
            }
        }
    }
    /// <summary>
    /// Spawns the last weapon's hit effect at customHitPoint if set, otherwise at the position plus
    /// hitEffectOffset.
    /// </summary>
    public virtual void HitEffect()
    {
        if (customHitPoint == null)
        {
            PathologicalGames.PoolManager.Pools["Effects"].Spawn(weaponInfo.hitEffectPrefab, transform.position + hitEffectOffset, Quaternion.identity);
        }
        else
        {
            PathologicalGames.PoolManager.Pools["Effects"].Spawn(weaponInfo.hitEffectPrefab, customHitPoint.position, Quaternion.identity);
        }
    }
}
