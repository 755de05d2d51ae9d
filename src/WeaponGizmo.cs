/*
 * Marks a weapon hit collider. In play it can start disabled each time the object is enabled, and
 * in the editor it draws a box collider as a translucent red cube.
 */
using UnityEngine;

public class WeaponGizmo : MonoBehaviour
{
    public Collider trigger;

    public bool startDisableTrigger = true;

    private void Awake()
    {
        if(trigger == null)
        {
            trigger = GetComponent<Collider>();
        }

    }

    private void OnEnable()
    {
        if(startDisableTrigger)
        {
            trigger.enabled = false;
        }
    }

    private void OnDrawGizmos()
    {
        // Drawing also adds a BoxCollider when none exists and, outside play mode, turns a
        // disabled collider back on so it can be seen.
        trigger = gameObject.GetComponent<Collider>();
        if(!trigger)
        {
            trigger = gameObject.AddComponent<BoxCollider>();
        }

        Color color = Color.red;
        color.a = 0.6f;
        Gizmos.color = color;


        if(!Application.isPlaying && trigger && !trigger.enabled)
        {
            trigger.enabled = true;
        }

        if(trigger && trigger.enabled && trigger as BoxCollider)
        {
            BoxCollider box = trigger as BoxCollider;

            float x = transform.lossyScale.x * box.size.x;
            float y = transform.lossyScale.y * box.size.y;
            float z = transform.lossyScale.z * box.size.z;

            // The matrix places the unit cube at the collider's world centre, with the object's
            // rotation and the box size scaled by world scale; a size of 1×2×1 at scale 2 draws a
            // 2×4×2 box.
            Gizmos.matrix = Matrix4x4.TRS(box.bounds.center, transform.rotation, new Vector3(x,y,z));

            Gizmos.DrawCube(Vector3.zero, Vector3.one);

        }

    }
}
