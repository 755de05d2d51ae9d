using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled enemy health bar that stays over its target on screen.
/// </summary>
public class UIEnemyHealthBar : MonoBehaviour
{
    public Image fillSlider;
    public Transform target;
    public Vector3 offset = new Vector3(0, 2f, 0);

    void LateUpdate()
    {
        // The lobby and title exits hide the camera before the stage unloads.
        if (target != null && Camera.main != null)
        {
            transform.position = Camera.main.WorldToScreenPoint(target.position + offset);
        }
    }

    void OnDisable()
    {
        // 풀에 돌아가면 다시 가득 채워둠
        fillSlider.fillAmount = 1;
    }
}
