using UnityEngine;
using static UnityEngine.ParticleSystem;

public class ParticleTimeStop : MonoBehaviour {

	ParticleSystem ps;

	// Use this for initialization
	void Start () {
		ps = GetComponent<ParticleSystem> ();	
	}
	
	// Update is called once per frame
	void Update () {
		// Setting properties on this struct copy still updates the particle system.
		MainModule psMain = ps.main;
		if (StageTimeManager.Instance.timeState) {
			psMain.simulationSpeed = 0;
		} else {
			psMain.simulationSpeed = 1;
		}
	}
}
