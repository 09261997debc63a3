/*
 * Keeps inactive GameObjects for reuse, built by the factory passed to Initialize, which must run
 * before any other member. GetObject reactivates the most recently returned object, or returns a
 * fresh factory object when none is free. GiveBack deactivates and stores an object without
 * checking for duplicates. ReleasePool only forgets the free objects and destroys nothing.
 */
namespace Zalronex.Core
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class ObjectsPool
    {
        protected List<GameObject> m_FreeObjects;
        Func<GameObject> m_FactoryFunction;

        public void Initialize(Func<GameObject> factoryFunction, int initialSize = 0)
        {
            m_FactoryFunction = factoryFunction;
            m_FreeObjects = new List<GameObject>(initialSize);
            for (int i = 0; i < initialSize; i++)
            {
                GiveBack(m_FactoryFunction());
            }
        }

        public GameObject GetObject()
        {
            if(m_FreeObjects.Count == 0)
            {
                return m_FactoryFunction();
            }

            var instance = m_FreeObjects[m_FreeObjects.Count - 1];
            instance.SetActive(true);
            m_FreeObjects.RemoveAt(m_FreeObjects.Count - 1);
            return instance;
        }

        public void GiveBack(GameObject obj)
        {
            obj.SetActive(false);
            m_FreeObjects.Add(obj); 
        }

        public virtual void ReleasePool()
        {
            m_FreeObjects.Clear();
        }
    }
}
