/*
 * Tracks the object with the target tag inside the trigger; any such object leaving clears it, so
 * it holds the last one to enter.
 */
using UnityEngine;

public class EnemyHitboxSensor: MonoBehaviour{
	public AttackTriggerType attackType;
	public GameObject hitEffect;
	public GameObject target;
	public int hitboxDamage = 5;
	public string targetTag = "Player";

	void OnTriggerEnter(Collider other) {
		if(other.CompareTag(targetTag)){
			target = other.gameObject;			
		}
        
    }

	void OnTriggerExit(Collider other) {
		if(other.CompareTag(targetTag)){
			target = null;						
		}
        
    }
}
