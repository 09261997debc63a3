/*
 * Holds one shared pool of inactive GameObjects per prefab, keyed by the prefab's instance ID,
 * under a single manager object. RegisterPool must run first: it creates a child Transform named
 * after the prefab to parent that pool's objects, and returns an entry carrying the ID. GetObject
 * and GiveBack look the pool up by that ID and throw if it was never registered. GetObject takes
 * the newest returned object or instantiates a new one, and GiveBack parents objects back and
 * deactivates them.
 */
namespace Zalronex.Core
{
    using System.Collections.Generic;
    using UnityEngine;
    using System;

    public class GlobalPoolsManager : Singleton<GlobalPoolsManager>
    {
        public struct GlobalPoolEntry
        {
            public int Id;
        }

        internal class PoolData
        {
            internal Transform PoolParent;
            internal List<GameObject> Pool;
            internal GameObject Prefab;

            internal void AddGameObject(GameObject go)
            {
                go.transform.parent = PoolParent;
                go.SetActive(false);
                Pool.Add(go);
            }

            internal void AddGameObjects(List<GameObject> gos)
            {
                for (int i = 0; i < gos.Count; i++)
                {
                    gos[i].transform.parent = PoolParent;
                    gos[i].SetActive(false);
                }
                Pool.AddRange(gos);
            }
        }

        Dictionary<int, PoolData> m_Pools = new Dictionary<int, PoolData>();
        
        public GlobalPoolEntry RegisterPool(GameObject prefab)
        {
            var id = prefab.GetInstanceID();
            PoolData data = null;
            // Registering the same prefab again finds the existing pool, so no second parent is
            // made and the returned entry carries the same ID.
            if(!m_Pools.TryGetValue(id, out data))
            {
                var parent = new GameObject(prefab.name).transform;
                parent.parent = transform;
                data = new PoolData()
                {
                    PoolParent = parent,
                    Pool = new List<GameObject>(),
                    Prefab = prefab
                };
                m_Pools[id] = data;
            }
            return new GlobalPoolEntry()
            {
                Id = prefab.GetInstanceID()
            };
        }

        public void GiveBack(ref GlobalPoolEntry entry,GameObject instance)
        {
            int id = entry.Id;
            PoolData data = null;
            if (!m_Pools.TryGetValue(id, out data))
            {
                throw new Exception("Pool not registered");
            }

            // Any GameObject is accepted here, and later GetObject calls for this entry will serve
            // it.
            data.AddGameObject(instance);
        }

        public void GiveBack(ref GlobalPoolEntry entry, List<GameObject> instances)
        {
            int id = entry.Id;
            PoolData data = null;
            if (!m_Pools.TryGetValue(id, out data))
            {
                throw new Exception("Pool not registered");
            }

            data.AddGameObjects(instances);
        }

        public GameObject GetObject(ref GlobalPoolEntry poolEntry)
        {
            int id = poolEntry.Id;
            PoolData data = null;
            if (!m_Pools.TryGetValue(id, out data))
            {
                throw new Exception("Pool not registered");
            }

            if(data.Pool.Count == 0)
            {
                // A new instance is created under the pool parent and keeps the prefab's active
                // state. It joins Pool only when it is given back.
                return Instantiate(data.Prefab, data.PoolParent);
            }

            // Objects are taken from the end of the list, so the most recently returned one comes
            // out first. It stays inactive and parented under PoolParent, and activation is left
            // to the caller.
            var go = data.Pool[data.Pool.Count - 1];
            data.Pool.RemoveAt(data.Pool.Count - 1);
            return go;
        }
    }
}
