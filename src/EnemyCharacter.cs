/*
 * Holds an enemy's health, damage, armor and movement flags, and changes health by signed amounts.
 */
using UnityEngine;

public class EnemyCharacter : MonoBehaviour {	
	protected EnemyStats stats;	

	public EnemyType enemyType;
	[Header("Stat")]	
	public float enemyMaxHealth = 100f;
	public float enemyCurrentHealth = 100f;
	public int enemyDamage = 5;
	public int enemyArmor;
	
	[Space]
	public bool isDead;
	public bool moveEnable = true;
	public bool rotEnable = true;

	public EnemyStats enemyStats {
		get {
			return stats;
		}
		set{
			stats = value;						
		}		
	}

	public virtual void ChangeHalth(int _value){
		enemyCurrentHealth += _value;
		
		// A negative value is damage: health 10 with -25 gives -15, clamped to 0; healing cannot
		// exceed the maximum.
		enemyCurrentHealth = Mathf.Clamp(enemyCurrentHealth, 0f, enemyMaxHealth);
	}
	
	public virtual void ChangeMaxHealth(int _value){
		enemyMaxHealth += _value;
		
		if(enemyMaxHealth < 0){
			enemyMaxHealth = 0;
		}
	}
}
