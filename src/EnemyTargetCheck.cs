/*
 * Turns the assigned effect object on or off on request.
 */
using UnityEngine;

public class EnemyTargetCheck : MonoBehaviour
{
    public GameObject effect;

    public void ActiveEffect(bool stat)
    {
        effect.SetActive(stat);
    }
}
