/*
 * A slider sets the camera's field of view between minFieldOfView and maxFieldOfView and maps it
 * onto camCtrl.cameraRot. With the defaults, FOV 40 gives rotation 10, FOV 6 gives 12, and FOV 23
 * gives t 0.5, so 11. Pressing shows the slider via the fade, releasing fades it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderZoomer : MonoBehaviour
{
    public Slider slider;

    private CanvasGropuFadeEvent fade;

    [Space]
    public CameraController camCtrl;
    public Camera cam;

    [Space]
    public float maxFieldOfView = 40;
    public float minFieldOfView = 6;

    public float maxRot = 10f;
    public float minRot = 12f;


    void Awake()
    {
        fade = GetComponent<CanvasGropuFadeEvent>();
    }

    void Start()
    {
        slider.maxValue = maxFieldOfView;
        slider.minValue = minFieldOfView;
        slider.value = maxFieldOfView;

        // Same call as on release, so the slider starts in its released look.
        fade.FadeEvent(0.01f, 1f, 0f);
    }

    public void OnMouseDownEvent()
    {
        // Syncing first makes a drag start from the camera's actual zoom.
        slider.value = cam.fieldOfView;

        fade.FadeEvent(1f, 1f, 0f);
    }

    public void OnMouseUpEvent()
    {
        fade.FadeEvent(0.01f, 1f, 0f);
    }

    public void OnChangeValue()
    {
        if (cam != null)
        {
            cam.fieldOfView = slider.value;
            camCtrl.cameraRot = Mathf.Lerp(minRot, maxRot, (slider.value - minFieldOfView) / (maxFieldOfView - minFieldOfView));
        }
    }

}
