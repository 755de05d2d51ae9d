// Replacement for PoolManager's SpawnPool (PathologicalGames): a stand-in that reuses despawned instances, written from the scripts' calls.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Registers under poolName (the GameObject's name when empty). Spawn reuses a despawned
    /// instance of the same prefab (placed, then activated, so OnEnable runs each spawn) or
    /// instantiates a new one under the pool.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        class Instance
        {
            public Transform prefab, item;
            public bool despawned;
            public int uses;
        }

        readonly List<Instance> instances = new List<Instance>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out var p) && ReferenceEquals(p, this))
                PoolManager.Pools.Remove(poolName);
        }

        public Transform Spawn(Transform prefab) => Spawn(prefab, prefab.position, prefab.rotation);
        public Transform Spawn(GameObject prefab) => Spawn(prefab.transform);
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) => Spawn(prefab.transform, pos, rot);

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            instances.RemoveAll(i => i.item == null);
            Instance inst = instances.Find(i => i.despawned && ReferenceEquals(i.prefab, prefab));
            if (inst == null)
            {
                inst = new Instance { prefab = prefab, item = Instantiate(prefab, pos, rot, transform) };
                instances.Add(inst);
            }
            else
            {
                inst.item.position = pos;
                inst.item.rotation = rot;
            }
            inst.despawned = false;
            inst.uses++;
            inst.item.gameObject.SetActive(true);
            return inst.item;
        }

        /// <summary>Deactivates the instance and makes it free for reuse.</summary>
        public void Despawn(Transform instance)
        {
            Instance inst = instances.Find(i => ReferenceEquals(i.item, instance));
            if (inst != null) inst.despawned = true;
            instance.gameObject.SetActive(false);
        }

        /// <summary>Despawns after the given seconds unless it was despawned and spawned again meanwhile.</summary>
        public void Despawn(Transform instance, float seconds)
        {
            Instance inst = instances.Find(i => ReferenceEquals(i.item, instance));
            StartCoroutine(DespawnLater(instance, inst, inst != null ? inst.uses : 0, seconds));
        }

        IEnumerator DespawnLater(Transform instance, Instance inst, int uses, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (instance != null && (inst == null || (inst.uses == uses && !inst.despawned)))
                Despawn(instance);
        }

        public void DespawnAll()
        {
            foreach (Instance inst in instances.ToArray())
                if (!inst.despawned && inst.item != null) Despawn(inst.item);
        }
    }
}
