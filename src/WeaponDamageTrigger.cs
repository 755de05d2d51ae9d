using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

public class WeaponDamageTrigger : MonoBehaviour
{
    // Enum 타입(공격 트리거 타입)
    public AttackTriggerType triggerType;

    // 타격 이펙트 프리팹
    public GameObject hitEffectPrefab = null;

    // 트리거 해제 시간 변수
    public float disableTriggerTime = 0.5f;

    // 콜라이더 변수
    private Collider col = null;

    // 공격 데미지 변수
    private int triggerDamage = 0;

    // 넉백력 변수
    private float triggerForcePower = 0.0f;

    // 트리거 해제 타이머
    private CoroutineHandle triggerTimer;

    // 넉백력 접근을 위한 프로퍼티
    public float GetForcePower
    {
        get { return this.triggerForcePower; }
    }

    // 데미지 접근을 위한 프로퍼티
    public int GetDamage
    {
        get { return this.triggerDamage; }
    }

    private void Awake()
    {
        this.col = GetComponent<Collider>();
    } // Awake

    private void OnEnable()
    {
        // Turned on again each time, since the timer below turns it off after disableTriggerTime
        // seconds.
        col.enabled = true;
        triggerTimer = Timing.RunCoroutine(this.TriggerTime());
    } // OnEnable

    private void OnDisable()
    {
        // The next enable starts a fresh timer, so this one must not cut that window short.
        Timing.KillCoroutines(triggerTimer);
    } // OnDisable

    // 공격 설정하는 메서드
    public void SetAttackTrigger(int _damage, float _force)
    {
        this.triggerDamage = _damage;
        this.triggerForcePower = _force;
    } // SetAttackTrigger

    private IEnumerator<float> TriggerTime()
    {
        yield return Timing.WaitForSeconds(disableTriggerTime);
        // Only the collider stops and the object stays active, so another hit window needs a
        // disable and re-enable.
        col.enabled = false;
    } // TriggerTime
} // class
