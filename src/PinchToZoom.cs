using UnityEngine;

/// <summary>
/// Zooms with a two-finger pinch; any other touch count is ignored.
/// </summary>
public class PinchToZoom : MonoBehaviour
{
    Camera cachedCam;

    public float perspectiveZoomSpeed = 0.5f;
    public float orthoZoomSpeed = 0.5f;
    void Start()
    {
        // Resolved once, so a camera that becomes main later is not followed.
        cachedCam = Camera.main;
    }
    void Update()
    {
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            // If the camera is orthographic...
            if (cachedCam.orthographic)
            {
                // ... change the orthographic size based on the change in distance between the touches.
                cachedCam.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;

                // Make sure the orthographic size never drops below zero.
                cachedCam.orthographicSize = Mathf.Max(cachedCam.orthographicSize, 0.1f);
            }
            else
            {
                // Otherwise change the field of view based on the change in distance between the touches.
                cachedCam.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;

                // Clamp the field of view to make sure it's between 0 and 180.
                cachedCam.fieldOfView = Mathf.Clamp(cachedCam.fieldOfView, 0.1f, 179.9f);

            }
        }
    }
}
