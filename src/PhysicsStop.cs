using UnityEngine;

/// <summary>
/// On an enemy bullet: its Rigidbody stops while time is stopped and flies on with
/// enemyBulletVelocity (set by the shooter) when time flows again.
/// </summary>
public class PhysicsStop : MonoBehaviour
{
    public Vector3 enemyBulletVelocity;

    private Rigidbody rigid;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        if (StageTimeManager.Instance != null)
        {
            StageTimeManager.Instance.pauseStop += PauseStopEvent;
            StageTimeManager.Instance.pauseStart += PauseStartEvent;
        }
    }

    void OnDisable()
    {
        if (StageTimeManager.Instance != null)
        {
            StageTimeManager.Instance.pauseStop -= PauseStopEvent;
            StageTimeManager.Instance.pauseStart -= PauseStartEvent;
        }

        // A bullet despawned while stopped must fly again when the pool spawns it next.
        rigid.isKinematic = false;
    }

    void PauseStopEvent()
    {
        rigid.velocity = Vector3.zero;
        rigid.isKinematic = true;
    }

    void PauseStartEvent()
    {
        rigid.isKinematic = false;
        rigid.velocity = enemyBulletVelocity;
    }
}
