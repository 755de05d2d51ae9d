/*
 * Drives an enemy's attack from inside an animator state. As normalized time enters the window
 * between startTriggerTime and endTriggerTime, it plays sound, shakes the camera and opens the
 * hitbox that fits attackType through the attack controller, then closes it once time passes the
 * window. It also gates the enemy's turning by activeRotTime and stops a melee weapon's trail
 * once. On exit it clears the attack flag and any window still open.
 */
using UnityEngine;

public class EnemyAttackTrigger : StateMachineBehaviour {
	public AttackType attackType = AttackType.Unarmed;
	public UnArmedPos unarmPos = UnArmedPos.LeftArm;
	public AttackTriggerType attacTriggerType;  
	[Space]
	public GameObject hitEffect;
	public Transform attackEffect;
	public Vector3 attackEffectOffset;
	[Range(0.0f,1.0f)]
	public float startTriggerTime;
	[Range(0.0f,1.0f)]
	public float endTriggerTime;
	[Range(0.0f,1.0f)]
	public float DisableTrailTime;	

	[Range(0.0f,1.0f)]
	public float activeRotTime;
	
	[Space(10)]
	public AudioClip attackImpactSound;

	[Space(10)]
	public bool useCameraShake = false;	
	public float shakeMag = 1;
	public float shakeRought = 1;
	public float shakeFadeIn = 0.1f;
	public float ShakeFadeOut = 0.1f;
	public bool isLastAttack = false;

	[Space(10)]
	public bool isRotControl = true;

	/// <summary>
	/// Guards the window so its effects fire once per entry, and lets the exit close a window still
	/// open.
	/// </summary>
	bool activeAttack = false;
	EnemyAttackController attackManager;
	EnemyCharacter enemyMoveStat;	
	bool trailStop = false;
	
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(attackManager == null){
			attackManager = animator.GetComponent<EnemyAttackController>();
		}
		
		if(enemyMoveStat == null){
			enemyMoveStat = animator.GetComponent<EnemyCharacter>();
		}	
		
		animator.SetBool("IsAttack", true);
	}		
	
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Reasserted every update, so IsAttack stays true for the whole state even if something
		// clears it.
		animator.SetBool("IsAttack", true);
		if(animator.GetBool("IsDown")){
			if(attackType == AttackType.MeleeWeapon){
				attackManager.weaponTrail.Deactivate();
			}
		}
		
		// With start 0.3 and end 0.5, the first update at 0.32 opens the window and the first past
		// 0.5 closes it; a window both entered and passed between two updates never fires.
		if(stateInfo.normalizedTime >= startTriggerTime && stateInfo.normalizedTime <= endTriggerTime && activeAttack == false){
			activeAttack = true;	

			if(attackImpactSound){
				GlobalAudioManager.Instance.PlaySE(attackImpactSound, true);
			}			

			if(useCameraShake == true){
				EZCameraShake.CameraShaker.Instance.ShakeOnce(shakeMag, shakeRought, shakeFadeIn, ShakeFadeOut);
			}			

			if(attackType == AttackType.Generic){
				attackManager.GenericAttackCollider();
			}

			if(attackType == AttackType.Unarmed){								
				attackManager.EnableAttackCollider(unarmPos);
			}

			if(attackType == AttackType.MeleeWeapon){
				attackManager.MeleeAttackCol();
				attackManager.weaponTrail.Activate();		
			}

			if(attackType == AttackType.RayCasting){	
				if(attackEffect != null){					
					PathologicalGames.PoolManager.Pools["Effects"].Spawn(attackEffect, animator.transform.position + attackEffectOffset, Quaternion.identity);	
				}							
				
				// Raycast attacks deal damage immediately rather than through a collider, and only
				// if the controller's field of view sees the player.
				attackManager.SetDamage(enemyMoveStat.enemyDamage, attacTriggerType, hitEffect);
			}
		}
		else if(stateInfo.normalizedTime > endTriggerTime && activeAttack == true){
			activeAttack = false;
			
			attackManager.DisableAttackCollider();
		}
		
		if(isRotControl){
			// The enemy cannot turn until the state passes activeRotTime.
			if(stateInfo.normalizedTime > activeRotTime){
				enemyMoveStat.rotEnable = true;		
			}else{
				enemyMoveStat.rotEnable = false;			
			}
		}
		
		if(attackType == AttackType.MeleeWeapon && stateInfo.normalizedTime > DisableTrailTime && trailStop == false){
			attackManager.weaponTrail.StopSmoothly(0.15f);		
			trailStop = true;
		}		
	}
		
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("IsAttack", false);			
		trailStop = false;

		// A state left inside its hit window (an interrupted attack) closes the window here.
		if(activeAttack == true){
			activeAttack = false;
			attackManager.DisableAttackCollider();
		}

		if(attackType == AttackType.MeleeWeapon){
			attackManager.weaponTrail.Deactivate();
		}
	}
}
