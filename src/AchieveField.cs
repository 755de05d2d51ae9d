/*
 * Completes the achieveName achievement when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class AchieveField : MonoBehaviour {
    public string achieveName;


    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            GooglePlayGameManager.Instance.Complete(achieveName);
        }
    }
}
