using System;
using PathologicalGames;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Flight effect is attached on each enable (so on each spawn from the pool); any trigger contact
/// or a DestroyObject call plays the impact effect and removes the projectile.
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

    private void OnEnable()
    {
        if (usePoolManager == false)
        {
            curTrail = Instantiate(projectileParticle, transform.position, transform.rotation);
        }
        else
        {
            curTrail = PoolManager.Pools[poolName].Spawn(projectileParticle, transform.position, transform.rotation).gameObject;
        }
        // Parenting makes the flight effect follow the projectile.
        curTrail.transform.parent = transform;
    }

    public void DestroyObject()
    {
        GameObject impact;
        if (usePoolManager == false)
        {
            // Turns the effect's up axis onto impactNormal, so it faces out of the hit surface.
            impact = Instantiate(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, impactNormal));
        }
        else
        {
            impact = PoolManager.Pools[poolName].Spawn(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, impactNormal)).gameObject;
        }

        if (usePoolManager == false)
        {
            // Delays let the effects keep playing after the projectile itself is gone; the flight
            // effect is unparented so it is not destroyed with the projectile.
            curTrail.transform.parent = null;
            Destroy(curTrail, 3f);
            Destroy(impact, 5f);
            Destroy(gameObject);
        }
        else
        {
            PoolManager.Pools[poolName].Despawn(curTrail.transform, 3f);
            PoolManager.Pools[poolName].Despawn(impact.transform, 5f);
            PoolManager.Pools[poolName].Despawn(gameObject.transform);
        }
     }

     /// <summary>
     /// Any trigger entry ends the projectile; _hit is not checked.
     /// </summary>
     private void OnTriggerEnter(Collider _hit)
     {
        GameObject impact;
        if (usePoolManager == false)
        {
            impact = Instantiate(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, impactNormal));
        }
        else
        {
            impact = PoolManager.Pools[poolName].Spawn(impactParticle, transform.position, Quaternion.FromToRotation(Vector3.up, impactNormal)).gameObject;
        }

        if (usePoolManager == false)
        {
            curTrail.transform.parent = null;
            Destroy(curTrail, 3f);
            Destroy(impact, 5f);
            Destroy(gameObject);
        }
        else
        {
            PoolManager.Pools[poolName].Despawn(curTrail.transform, 3f);
            PoolManager.Pools[poolName].Despawn(impact.transform, 5f);
            PoolManager.Pools[poolName].Despawn(gameObject.transform);
        }
    }
}
