/*
 * Each frame, and at once when enabled, rebuilds the list of target colliders that lie within
 * range, within the view cone and are not blocked by an obstacle. The list is cleared on disable.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps visibleTargets up to date while active: colliders on targetMask within viewRadius and
/// inside viewAngle around forward, with no obstacleMask collider in between.
/// </summary>
public class FieldOfView : MonoBehaviour
{
    public float viewRadius = 5f;
    [Range(0, 360)]
    public float viewAngle = 90f;

    public LayerMask targetMask;
    public LayerMask obstacleMask;

    public List<Transform> visibleTargets = new List<Transform>();

    void OnEnable()
    {
        // Filling the list on enable makes it valid before the first Update.
        FindVisibleTargets();
    }

    void OnDisable()
    {
        visibleTargets.Clear();
    }

    void Update()
    {
        FindVisibleTargets();
    }

    void FindVisibleTargets()
    {
        visibleTargets.Clear();
        Collider[] targetsInViewRadius = Physics.OverlapSphere(transform.position, viewRadius, targetMask);

        foreach (Collider col in targetsInViewRadius)
        {
            Transform target = col.transform;
            Vector3 dirToTarget = target.position - transform.position;

            // The cone is split evenly around forward. A viewAngle of 90 accepts targets up to 45
            // degrees to either side.
            if (Vector3.Angle(transform.forward, dirToTarget) > viewAngle / 2)
                continue;

            RaycastHit hit;
            // The ray stops at the target's distance, so obstacles behind the target do not hide
            // it.
            if (Physics.Raycast(transform.position, dirToTarget.normalized, out hit, dirToTarget.magnitude, obstacleMask))
                continue;

            // This check keeps a target out of the list twice when it has several colliders in
            // range.
            if (!visibleTargets.Contains(target))
                visibleTargets.Add(target);
        }
    }
}
