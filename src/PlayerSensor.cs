/*
 * Keeps a list of objects with targetTag that are inside this object's trigger, and on a
 * SlowUpdate coroutine picks the one nearest the player as closestTarget. When that choice
 * changes, it switches the EnemyTargetCheck effect off on the old target and on for the new one.
 * LookAtTarget turns the player model toward closestTarget, but only while the player is not
 * moving. The list is cleared on disable and on the player's death through playerDeadHandler. When
 * the last target leaves or is removed, the list is empty and both target fields are also cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;

public class PlayerSensor : MonoBehaviour
{
    public Transform closestTarget;
    /// <summary>
    /// Holds the target whose effect is currently on; GetClosestObject compares it with
    /// closestTarget to detect a change.
    /// </summary>
    private Transform prevClosetsTarget;

    public string targetTag = "Enemy";

    public List<Transform> targetsIn = new List<Transform>();

    private CoroutineHandle coru;

    private Collider col;



    private void OnEnable()
    {
        col = GetComponent<Collider>();
        // The handle is kept so OnDisable can stop this coroutine.
        coru = Timing.RunCoroutine(TargetCheck(), Segment.SlowUpdate);
    }

    public void LookAtTarget()
    {
        if (!PlayerMovement.Instance.isMoveing)
        {
            if (closestTarget != null)
            {
                // The height difference is dropped, so the model only turns about the vertical
                // axis; the same direction is stored in pos.
                Vector3 dir = (closestTarget.position - PlayerMovement.Instance.transform.position).normalized;

                dir.y = 0;

                PlayerMovement.Instance.pos = dir;

                PlayerMovement.Instance.model.rotation = Quaternion.LookRotation(dir);
            }
        }       
    }

    private void DeadEvent()
    {
        AllClear();
    }

    private IEnumerator<float> TargetCheck() // 적 감지 후 타겟 지정 
    {

        // The death handler is subscribed one frame after the coroutine starts rather than in
        // OnEnable; OnDisable removes it.
        yield return Timing.WaitForOneFrame;

        PlayerMovement.Instance.playerDeadHandler += DeadEvent; // 플레이어 죽었을 시 초기화 이벤트 등록


        while (true)
        {
                GetClosestObject();

                Timing.WaitForSeconds(0.3f);

            // Yielding 0 resumes the loop on the next SlowUpdate frame, so the nearest target is
            // checked again repeatedly until OnDisable kills the coroutine.
            yield return 0f;
        }
    }

    private void OnDisable()
    {
        Timing.KillCoroutines(coru);
        targetsIn.Clear();

        PlayerMovement.Instance.playerDeadHandler -= DeadEvent; // 이벤트 제거
    }

    public void AllClear()
    {
        targetsIn.Clear();
        closestTarget = null;
        prevClosetsTarget = null;
    }
    public void DestroySensorTarget(Transform target) // 특정 타겟 아웃 리스트에서 지움
    {
        // Removing the last entry also turns off the current target's effect and clears both
        // target fields, just as a trigger exit does.
        if(targetsIn.Contains(target))
        {
            targetsIn.Remove(target);
            if (targetsIn.Count <= 0)
            {
                if (closestTarget != null)
                {
                    EnemyTargetCheck _check = closestTarget.GetComponent<EnemyTargetCheck>();
                    if (_check != null)
                    {
                        _check.ActiveEffect(false);
                    }
                }

                closestTarget = null;
                prevClosetsTarget = null;

            }
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag(targetTag))
        {
            // The Contains check keeps each transform in the list only once.
            if (!targetsIn.Contains(other.transform))
            {
                targetsIn.Add(other.transform);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag(targetTag))
        {
            if (targetsIn.Contains(other.transform))
            {
                targetsIn.Remove(other.transform);

                if (targetsIn.Count <= 0)
                {
                    if (closestTarget != null)
                    {
                        EnemyTargetCheck _check = closestTarget.GetComponent<EnemyTargetCheck>();
                        if(_check != null)
                        {
                            _check.ActiveEffect(false);
                        }
                    }

                    closestTarget = null;
                    prevClosetsTarget = null;

                }
            }
        }
    }

    private void GetClosestObject()
    {
        if(targetsIn.Count <= 0)
        { return; }

        // With several entries it picks the smallest squared distance to the player and skips
        // destroyed entries. Squared lengths keep the same order as real distances without a
        // square root. Because the comparison is strict, a tie keeps the earlier entry.
        if(targetsIn.Count > 1)
        {
            float closestDistSqr = Mathf.Infinity;

            foreach(Transform obj in targetsIn)
            {
                if(obj == null)
                { continue; }

                Vector3 directionToTarget = obj.position - PlayerMovement.Instance.transform.position;
                float dSqrToTarget = directionToTarget.sqrMagnitude;

                if(dSqrToTarget < closestDistSqr)
                {
                    closestDistSqr = dSqrToTarget;

                    closestTarget = obj;
                }
            }
        }
        else if(targetsIn[0] != null)
        {
            closestTarget = targetsIn[0];
        }

        // When closestTarget equals prevClosetsTarget, no effect call is made, so a tick with an
        // unchanged target does nothing here.
        if(closestTarget != prevClosetsTarget)
        {
            EnemyTargetCheck _check;
            if (prevClosetsTarget != null)
            {
               _check  = prevClosetsTarget.GetComponent<EnemyTargetCheck>();
                if (_check != null)
                {
                    _check.ActiveEffect(false);
                }
            }

            prevClosetsTarget = closestTarget;
            _check = prevClosetsTarget.GetComponent<EnemyTargetCheck>();
            if (_check != null)
            {
                _check.ActiveEffect(true);
            }
        }

            // 타겟이 바뀌면 이펙트 전에 타겟꺼 끄고 새타겟한테 켬

    }
}
