/*
 * Blends a colour-grading effect in over changeSpeed seconds when the player dies and back out on
 * revival, through handlers added to the player in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using MovementEffects;

public class PlayerCameraEvent : MonoBehaviour {
	public AmplifyColorEffect amplifyEffect;	
	public float changeSpeed = 1;

	void Awake () {
		if(amplifyEffect == null){
			amplifyEffect = GetComponent<AmplifyColorEffect>();
		}
	}

	void Start () {
		if(PlayerMovement.Instance != null){
			PlayerMovement.Instance.playerDeadHandler += PlayerDeadEvent;
			PlayerMovement.Instance.playerReviveHandler +=   PlayerReviveEvent;	
		}		
	}
	
	public void PlayerReviveEvent() {
		StartCoroutine(Fade(1,0));
	}
	
	void PlayerDeadEvent() {
		StartCoroutine(Fade(0,1));
	}

	IEnumerator<float> Fade(float _from, float _to) {
		float t = 0;
		
		while(true){
			t += Time.smoothDeltaTime;
			amplifyEffect.BlendAmount = Mathf.Lerp(_from, _to, t/changeSpeed);
			
			// With changeSpeed 1, the blend is 0.5 after half a second; the last pass reaches the
			// target value, since Lerp clamps, before stopping.
			if(t > changeSpeed){
				yield break;
			}

			yield return 0f;
		}
	}	
}
