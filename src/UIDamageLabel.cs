using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled damage number: shown over a world point, rises, then goes back to the "UI" pool.
/// </summary>
public class UIDamageLabel : MonoBehaviour
{
    public Text uiText;
    public float riseSpeed = 60f; // 초당 픽셀
    public float showTime = 1f;

    public void MoveTarget(Vector3 world)
    {
        StopAllCoroutines();
        StartCoroutine(Rise(world));
    }

    private IEnumerator Rise(Vector3 world)
    {
        float time = 0;
        while (time < showTime)
        {
            transform.position = Camera.main.WorldToScreenPoint(world) + Vector3.up * riseSpeed * time;
            time += Time.deltaTime;
            yield return null;
        }
        PathologicalGames.PoolManager.Pools["UI"].Despawn(transform);
    }
}
