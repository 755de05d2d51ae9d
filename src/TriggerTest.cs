/*
 * Logs the name of each collider entering or leaving this trigger.
 */
using UnityEngine;

public class TriggerTest: MonoBehaviour{
	void OnTriggerEnter(Collider other) {
		Debug.Log("Enter " + other.gameObject.name);
	}

	void OnTriggerExit(Collider other) {
		Debug.Log("Exit " + other.gameObject.name);
	}
}
