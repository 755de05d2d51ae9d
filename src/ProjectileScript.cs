using System;
using PathologicalGames;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Flight effect is attached on start; any trigger contact or a DestroyObject call plays the impact
/// effect and removes the projectile.
/// </summary>
public class ProjectileScript : MonoBehaviour
{

    public bool usePoolManager;

    public BulletActor actor = BulletActor.Enemy;

    /// <summary>
    /// Used for every spawn and despawn when usePoolManager is set, so this pool must hold the
    /// projectile and both effects.
    /// </summary>
    public String poolName = "EnemyBullet";         // whatever pool this bullet belongs

    public GameObject impactParticle;               // Particle to play on destruction  
    public GameObject projectileParticle;           // Particle attached
    public GameObject curTrail;						// Current particle
    public GameObject[] trailParticles;				// Randomly played bullet trail
    [HideInInspector]
    public Vector3 impactNormal;                    //Used to rotate impactparticle.(surface normal of impact). we use this value so we can find up & down
    //no need for typing custom rotation
    public SphereCollider col;

    private void Start()
    {
        if (usePoolManager == false)
        {
            projectileParticle = Instantiate(projectileParticle, transform.position, transform.rotation);
        }
        else
        {
            projectileParticle = PoolManager.Pools[poolName].Spawn(projectileParticle, transform.position, transform.rotation).gameObject;
        }
        // Parenting makes the flight effect follow the projectile.
        projectileParticle.transform.parent = transform;
    }

    public void DestroyObject()
    {

        if (usePoolManager == false)
        {
            // Turns the effect's up axis onto impactNormal, so it faces out of the hit surface.
            impactParticle = Instantiate(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, impactNormal));
        }
        else
        {
            impactParticle = PoolManager.Pools[poolName].Spawn(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, impactNormal)).gameObject;
        }

        if (usePoolManager == false)
        {
            // Delays let the effects keep playing after the projectile itself is gone.
            Destroy(projectileParticle, 3f);
            Destroy(impactParticle, 5f);
            Destroy(gameObject);
        }
        else
        {
            PoolManager.Pools[poolName].Despawn(projectileParticle.transform, 3f);
            PoolManager.Pools[poolName].Despawn(impactParticle.transform, 5f);
            PoolManager.Pools[poolName].Despawn(gameObject.transform);
        }
     }

     /// <summary>
     /// Any trigger entry ends the projectile; _hit is not checked.
     /// </summary>
     private void OnTriggerEnter(Collider _hit)
     {

        if (usePoolManager == false)
        {
            impactParticle = Instantiate(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, impactNormal));
        }
        else
        {
            impactParticle = PoolManager.Pools[poolName].Spawn(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, impactNormal)).gameObject;
        }

        if (usePoolManager == false)
        {
            Destroy(projectileParticle, 3f);
            Destroy(impactParticle, 5f);
            Destroy(gameObject);
        }
        else
        {
            PoolManager.Pools[poolName].Despawn(projectileParticle.transform, 3f);
            PoolManager.Pools[poolName].Despawn(impactParticle.transform, 5f);
            PoolManager.Pools[poolName].Despawn(gameObject.transform);
        }
    }
}
