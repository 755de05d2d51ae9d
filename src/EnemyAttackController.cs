/*
 * Turns an enemy's attack hitboxes on and off as its animation states request, for unarmed limbs,
 * a melee weapon, a generic collider or a field-of-view raycast. Attack states call the enable
 * methods when a hit window opens and DisableAttackCollider when it closes. A stage pause event
 * also shuts the hitboxes while leaving isAttacking set. The pause subscription is added and
 * removed one frame after enable and disable.
 */
using UnityEngine;
using System.Collections;
using XftWeapon;
using System.Collections.Generic;
using MovementEffects;

public class EnemyAttackController : MonoBehaviour {
	[Header("Generic")]
	public Collider attackPos;

	[Header("Humanoid")]	
	public Collider leftArmCol;
	public Collider rightArmCol;
	public Collider leftLegCol;
	public Collider RightLegCol;
	
	[Header("MeleeWeapon")]
	public XWeaponTrail weaponTrail;
	public Collider weaponCol;
	
	[Header("RangeWeapon")]
	public Transform enemyFirePos;
	public GameObject enemyBulletObj;
	public ParticleSystem MuzzleFlashParticle;
	public float bulletSpeed = 5f;
	
	[Space(10)]
	public FieldOfView raycastCol;
	
	public AttackType attackType = AttackType.Unarmed;
	
	EnemyCharacter enemySet;
	/// <summary>
	/// Set only by EnableAttackCollider and cleared by a normal close, so a pause shuts hitboxes
	/// only during an unarmed swing.
	/// </summary>
	bool isAttacking = false;
	UnArmedPos currentPos;

	void Awake(){
		enemySet = GetComponent<EnemyCharacter>();
	}

	void OnEnable(){	
		Timing.RunCoroutine(Setting());
	}

	IEnumerator<float> Setting(){
		// Subscribing a frame later lets a stage time manager created on the same frame be found.
		yield return Timing.WaitForOneFrame;

		if(StageTimeManager.Instance != null){
			StageTimeManager.Instance.pauseStop += PauseStopEvent;	
		}		
	}

	void OnDisable(){
		Timing.RunCoroutine(DisableEvent());
	}

	IEnumerator<float> DisableEvent(){
		yield return Timing.WaitForOneFrame;
		
		if(StageTimeManager.Instance != null){
			StageTimeManager.Instance.pauseStop -= PauseStopEvent;	
		}
	}
	
	/// <summary>
	/// The attackType parameter hides the field, so the caller picks Normal or Down; no damage
	/// lands unless the field of view currently sees the player.
	/// </summary>
	public void SetDamage(int damage, AttackTriggerType attackType, GameObject hitEffects){
		if(raycastCol.visibleTargets.Contains(PlayerMovement.Instance.transform)){
			if(attackType == AttackTriggerType.Normal){
				PlayerMovement.Instance.NormalHit(damage, hitEffects);
			}
			
			if(attackType == AttackTriggerType.Down){
				PlayerMovement.Instance.DownHit(damage, hitEffects);
			}
		}
	}

	void PauseStopEvent(){
		if(isAttacking){
			DisableAttackCollider(true);	
		}		
	}	
	
	public void MeleeAttackCol(){
		weaponCol.enabled = true;		
	}
	
	public void GenericAttackCollider(){
		attackPos.enabled = true;
	}
	
	public void EnableAttackCollider(UnArmedPos _pos){
		isAttacking = true;
		currentPos = _pos;
		
		if(currentPos == UnArmedPos.LeftArm){
			leftArmCol.enabled = true;
		}else if(currentPos == UnArmedPos.RightArm){
			rightArmCol.enabled = true;
		}else if(currentPos == UnArmedPos.LeftLeg){
			leftLegCol.enabled = true;
			
		}else if(currentPos == UnArmedPos.RightLeg){
			RightLegCol.enabled = true;		
		}
	}
	
	/// <summary>
	/// Passing true shuts every hitbox but keeps isAttacking, which is how the pause event leaves
	/// the swing marked as in progress; each collider is null-checked, so unassigned slots are
	/// skipped.
	/// </summary>
	public void DisableAttackCollider(bool timeStat = false){
		if(timeStat == false){
			isAttacking = false;			
		}
		
		if(leftArmCol != null){
			leftArmCol.enabled = false;			
		}
		
		if(rightArmCol != null){
			rightArmCol.enabled = false;
		}
		
		if(leftLegCol != null){
			leftLegCol.enabled = false;
		}
		
		if(RightLegCol != null){
			RightLegCol.enabled = false;
		}
		
		if(weaponCol != null){
			weaponCol.enabled = false;
		}
		
		if(attackPos != null){
			attackPos.enabled = false;
		}		

		if(raycastCol != null){
			raycastCol.gameObject.SetActive(false);
		}
	}
}
