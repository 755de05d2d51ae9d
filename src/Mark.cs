/*
 * Keeps a UI mark positioned over a world-space target each frame, and hides itself once the
 * target is gone.
 */
using UnityEngine;

public class Mark : MonoBehaviour
{
    public Transform target;
    Camera cam;

    void Awake()
    {
        // The camera is looked up once from the global camera object, so the mark follows that
        // camera's view.
        cam = GlobalManager.Instance.cameraObj.GetComponentInChildren<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            Vector3 pos = target.position;

            // WorldToScreenPoint gives pixel coordinates, so the mark must sit on a screen-space
            // canvas to line up.
            transform.position = cam.WorldToScreenPoint(pos);
        }
        else if(target == null)
        {
            // A destroyed target also compares equal to null in Unity, so the mark deactivates
            // when its NPC is removed.
            this.gameObject.SetActive(false);
        }
        
    }
}
