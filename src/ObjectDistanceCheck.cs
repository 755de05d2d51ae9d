/*
 * Logs the distance between two transforms each time the object is enabled.
 */
using UnityEngine;

public class ObjectDistanceCheck: MonoBehaviour{
	public Transform a_Target;
	public Transform b_Target;

	void OnEnable(){
		Debug.Log("Vector3.Distance : " + Vector3.Distance(a_Target.position,b_Target.position));
	}
}
