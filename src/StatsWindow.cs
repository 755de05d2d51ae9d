using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stats tab of the information window: each total with its added part, e.g. "12 (+3)".
/// </summary>
public class StatsWindow : MonoBehaviour
{
    public Text powerText;
    public Text healthText;
    public Text armorText;

    void OnEnable()
    {
        // Level-ups do not call UpdateStats, so the tab refreshes whenever it shows.
        if (PlayerMovement.Instance != null)
        {
            UpdateStats();
        }
    }

    public void UpdateStats()
    {
        PlayerMovement player = PlayerMovement.Instance;
        powerText.text = string.Format("{0} (+{1})", player.GetPlayerPower(), player.GetAddStatsPower());
        healthText.text = string.Format("{0} (+{1})", player.GetPlayerMaxHealth(), player.GetAddStatsHealth());
        armorText.text = string.Format("{0} (+{1})", (int)player.playerArmor + player.GetAddStatsArmor(), player.GetAddStatsArmor());
    }
}
