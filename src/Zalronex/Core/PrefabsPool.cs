/*
 * A local pool of one prefab's instances, layered on the shared GlobalPoolsManager pool for that
 * prefab. Its factory takes an object from the global pool, activates it and passes its TComponent
 * to the optional callback, so the callback also runs for recycled global objects. Objects
 * pre-filled by initialSize are then deactivated into the local list. ReleasePool hands back only
 * the free local objects; objects still out are not returned.
 */
namespace Zalronex.Core
{
    using System;
    using UnityEngine;

    public class PrefabsPool<TComponent> : ObjectsPool where TComponent : MonoBehaviour
    {
        private GlobalPoolsManager.GlobalPoolEntry m_GlobalPoolEntry;
        private TComponent m_Prefab;

        public PrefabsPool(TComponent prefab, int initialSize = 0, Action<PrefabsPool<TComponent>, TComponent> postInstantiateCallback = null)
        {
            m_GlobalPoolEntry = GlobalPoolsManager.GetInstance().RegisterPool(prefab.gameObject);
            m_Prefab = prefab;
            Initialize
                (
                    () => 
                    {
                        var newInstance = GlobalPoolsManager.GetInstance().GetObject(ref m_GlobalPoolEntry);
                        newInstance.SetActive(true);
                        if(postInstantiateCallback != null)
                        {
                            postInstantiateCallback(this, newInstance.GetComponent<TComponent>());
                        }
                        return newInstance;
                    },
                    initialSize
                );
        }

        public TComponent GetPrefab()
        {
            return m_Prefab;
        }

        public TComponent GetSpawnedPrefab()
        {
            // GetComponent runs on every spawn, so an object without a TComponent makes this
            // return null.
            return GetObject().GetComponent<TComponent>();
        }

        public void GiveBack(TComponent obj)
        {
            base.GiveBack(obj.gameObject);
        }

        public override void ReleasePool()
        {
            var spawner = GlobalPoolsManager.GetInstance();
            if (spawner != null)
            {
                spawner.GiveBack(ref m_GlobalPoolEntry, m_FreeObjects);
            }

            base.ReleasePool();
        }
    }
}
