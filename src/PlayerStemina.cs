/*
 * Tracks stamina and shows it on a slider. Every attackStart event from the player's attack
 * controller costs decreaseAttackStemina. While time is stopped, only timeStopDecrasePercent of a
 * cost is taken. Once stamina is at or below 0, each cost also damages the player.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class PlayerStemina : MonoBehaviour
{
    [Header("SteminaUI")]
    public Slider steminaUI;

    [Header("Stemina")]
    public float maxSteminaAmount;
    public float currentSteminaAmount;

    public float decreaseAttackStemina = 5f;

    public float timeStopDecrasePercent = 0.3f;

    private void Awake()
    {
        currentSteminaAmount = maxSteminaAmount;
    }

    private void OnEnable()
    {
        PlayerMovement.Instance.attackCobtroller.attackStart += PlayerAttack;
    }
    private void OnDisable()
    {
        PlayerMovement.Instance.attackCobtroller.attackStart -= PlayerAttack;
    }

    public void DecreaseStemina(float _num)
    {
        // The damage check uses the amount before this cost is taken, so the cost that brings
        // stamina to 0 does no damage; a cost of 5 at 0 stamina deals 1 damage.
        if (currentSteminaAmount <= 0f)
        {
            PlayerMovement.Instance.GetDamage(_num * 0.2f);
        }

        if (!StageTimeManager.Instance.timeState)
        {
            // Negative costs count as 0, so this method never adds stamina; the amount is not
            // clamped and can go below 0.
            currentSteminaAmount -= (Mathf.Max(_num, 0f));
        }
        else
        {
            // With the default 0.3, a cost of 5 takes 1.5.
            currentSteminaAmount -= Mathf.Max((_num * timeStopDecrasePercent), 0f);
        }

        ReFreshUI();
    }

    public void ReFreshUI()
    {
        steminaUI.value = currentSteminaAmount / maxSteminaAmount;
    }

    private void PlayerAttack()
    {
        DecreaseStemina(decreaseAttackStemina);
    }
}
