// Replacement for PoolManager (PathologicalGames): a stand-in holding the pools by name, written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>The live pools by name; each SpawnPool adds itself in Awake.</summary>
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

        static PoolManager()
        {
            EngineHooks.Reset += Pools.Clear;
        }
    }
}
