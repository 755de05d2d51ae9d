/*
 * Moves the camera each physics step toward the target plus an offset, smoothing from its previous
 * position. Offsets come from one of two Vector4 presets chosen by the current level type.
 * lastPosition carries the smoothed position between steps, so it must start near the camera's
 * real place.
 */
using UnityEngine;

public class CameraController : MonoBehaviour{
	public bool following = true;
	public bool fixRotation = true;
	public bool enableLookAt = true;
	
	public GameObject cameraTarget;
	public Vector4 nonBattleLevelPos;
	public Vector4 BattleLevelPos;
	
	public float offsetWidth;
	public float offsetDistance;
	public float offsetHeight;
	public float smoothing;
	public float cameraRot;
	
	[HideInInspector]
	public Vector3 lastPosition;
	float rotate = 0;	
	Vector3 camPosition;

	void Awake(){		
		if(cameraTarget == null){
			cameraTarget = GameObject.FindGameObjectWithTag("Player");
		}
		
		// A zero vector counts as unset, so the camera starts smoothing from where it sits in the
		// scene.
		if(lastPosition == Vector3.zero){
			lastPosition = transform.position;
		}
	}

	public void ChangeCamera(){
		if(GlobalManager.Instance.currentLevelManager != null){
			switch(GlobalManager.Instance.currentLevelManager.levelType){
				case LevelType.NonBattle:
					SetOffset(nonBattleLevelPos);
					break;
				case LevelType.Battle:
					SetOffset(BattleLevelPos);
					break;
			}
		}		
	}

	/// <summary>
	/// The preset is read as x width, y height, z distance and w pitch in degrees.
	/// </summary>
	private void SetOffset(Vector4 offset){
		offsetWidth = offset.x;
		offsetHeight = offset.y;
		offsetDistance = offset.z;
		cameraRot = offset.w;
	}

	void FixedUpdate(){
	   // With no target, the player is picked up and this step skips moving.
	   if(cameraTarget == null){
			cameraTarget = PlayerMovement.Instance.gameObject;
			return;
		}		

		// Lerp factor is smoothing * fixedDeltaTime; with smoothing 5 and 0.02 s the camera
		// covers 10% of the gap per step.
		camPosition.x = Mathf.Lerp(lastPosition.x, cameraTarget.transform.position.x + offsetWidth,smoothing * Time.fixedDeltaTime);
		camPosition.y = Mathf.Lerp(lastPosition.y, cameraTarget.transform.position.y + offsetHeight,smoothing * Time.fixedDeltaTime);			
		camPosition.z = Mathf.Lerp(lastPosition.z, cameraTarget.transform.position.z + offsetDistance,smoothing * Time.fixedDeltaTime);
			
		if(following){
			transform.position = camPosition;
			
			if(fixRotation){
				transform.rotation = Quaternion.Euler(cameraRot, 0, 0);
			}
		}else{
			// When not following, the camera is held at the last stored position, so smoothing
			// resumes from there.
			transform.position = lastPosition;
		}		
		
		if(enableLookAt){			
			transform.LookAt(cameraTarget.transform.position);	
		}
		
		lastPosition = transform.position;		

	}
}
