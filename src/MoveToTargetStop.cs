/*
 * Each frame, while StageTimeManager's timeState is false and a target is set, enables the
 * collider, turns to face the target horizontally and steps toward it; otherwise it disables the
 * collider.
 */
using UnityEngine;

public class MoveToTargetStop : MonoBehaviour
{
    public Transform moveToTarget;

    public Collider col;

    public float speed = 10f;

    public void Update()
    {
        if (!StageTimeManager.Instance.timeState && (bool)moveToTarget)
        {
            col.enabled = true;

            var step = speed * Time.deltaTime;

            transform.LookAt(new Vector3(moveToTarget.position.x, transform.position.y, moveToTarget.position.z));

            // Using the object's own y keeps its height fixed, and MoveTowards stops at the target
            // rather than overshooting it.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(moveToTarget.position.x, transform.position.y, moveToTarget.position.z), step);
        }
        else
        {
            col.enabled = false;
        }
    }
}
