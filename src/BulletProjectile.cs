/*
 * Pooled enemy bullet that carries its own trail particle and, on a hit, spawns an impact effect
 * and returns itself and both particles to the pool.
 */
using UnityEngine;

public class BulletProjectile : MonoBehaviour {
	public GameObject impactParticle;
	public GameObject projectileParticle;
	public string poolName = "EnemyBullet";

	GameObject curParticle;	// this flight's particle; spawned on each enable, since a pooled bullet is reused

	void OnEnable () {        
		curParticle = PathologicalGames.PoolManager.Pools[poolName].Spawn(projectileParticle, transform.position, transform.rotation).gameObject;        
        curParticle.transform.parent = transform;
	}
	
	void OnTriggerEnter(Collider _hit){
		// A player hit while the player's hit condition holds only ends the bullet if the player
		// is already dead; any other collider ends it at once.
		if(_hit.CompareTag("Player") && PlayerMovement.Instance.HitCondition()){
			if(PlayerMovement.Instance.isDead){
				HitEffet();
			}
		}else{
			HitEffet();
		}
	}

	void HitEffet(){
				
		GameObject hitEffect = PathologicalGames.PoolManager.Pools[poolName].Spawn(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, Vector3.zero)).gameObject;

		// The trail lingers 3 seconds and the impact 5 seconds before despawning, while the bullet
		// itself goes back to the pool immediately.
		PathologicalGames.PoolManager.Pools[poolName].Despawn(curParticle.transform, 3);
		PathologicalGames.PoolManager.Pools[poolName].Despawn(hitEffect.transform, 5);
        PathologicalGames.PoolManager.Pools[poolName].Despawn(gameObject.transform);
	}
}
