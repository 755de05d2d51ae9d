/*
 * Applies an enemy's damage to the player on trigger contact or through a sphere overlap burst,
 * using the parent enemy's damage value and a Normal or Down hit.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour {
	public AttackTriggerType attackType;
	public LayerMask mask;
	public float radius;
	public GameObject hitEffect;

	public EnemyCharacter attackSet;
	
	public virtual void Awake(){
		if(attackSet == null){
			attackSet = GetComponentInParent<EnemyCharacter>();
		}
	}

	public void BoomAtack(){
		// Each player-tagged collider inside the radius calls SetAttack, so a player with two
		// colliders there is hit twice.
		Collider[] col = Physics.OverlapSphere(transform.position, radius, mask);
		
		foreach(Collider _col in col){
			if(_col.gameObject.CompareTag("Player")){
				SetAttack();
			}
		}
	}
	
	public virtual void OnTriggerEnter(Collider other){
		if(attackSet.isDead){
			return;
		}		
		
		if(other.CompareTag("Player")){						
			SetAttack();
		}				
	}

	void SetAttack(){
		if(attackType == AttackTriggerType.Normal){
			PlayerMovement.Instance.NormalHit(attackSet.enemyDamage, hitEffect);
		}
		
		if(attackType == AttackTriggerType.Down){
			PlayerMovement.Instance.DownHit(attackSet.enemyDamage, hitEffect);
		}
	}
}
