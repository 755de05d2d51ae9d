/*
 * Tells the parent enemy when a target enters or leaves its sphere trigger, widening the sphere
 * once a target is found.
 */
using UnityEngine;

public class EnemySensor : MonoBehaviour {
	public EnemySet enemySet;
	SphereCollider col;
	public string targetTag = "Player";

	public float normalRidius = 10;
	public float findRidius = 15;

	void Awake(){
		if(enemySet == null){
			enemySet = GetComponentInParent<EnemySet>();
		}
	}

	void OnEnable(){
		col = GetComponent<SphereCollider>();
	}

	void OnTriggerEnter(Collider other){
		if(other.CompareTag(targetTag)){
			// Growing from 10 to 15 means the target must move farther away to be lost than to be
			// noticed.
			col.radius = findRidius;
			enemySet.FindTarget(other.transform);
		}
	}

	void OnTriggerExit(Collider other){
		if(other.CompareTag(targetTag)){
			col.radius = normalRidius;
			enemySet.ExitTarget();
		}
	}
}
