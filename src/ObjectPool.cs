using System.Collections.Generic;
using UnityEngine;

namespace ObjectPool
{
    /// <summary>
    /// Pool of instances of one prefab. Pop wakes a sleeping instance or makes a new one; an
    /// instance goes back to sleep through its PoolObject.ReturnToPool.
    /// </summary>
    public abstract class ObjectPool<TPool, TObject, TInfo> : MonoBehaviour
        where TPool : ObjectPool<TPool, TObject, TInfo>
        where TObject : PoolObject<TPool, TObject, TInfo>, new()
    {
        public GameObject prefab;
        public int initialPoolCount = 10;
        [HideInInspector] public List<TObject> pool = new List<TObject>();

        /// <summary>
        /// Runs after GetObjectPool has set prefab and initialPoolCount, and fills the pool with
        /// sleeping instances.
        /// </summary>
        protected virtual void Start()
        {
            if (prefab == null)
            {
                return;
            }
            for (int i = 0; i < initialPoolCount; i++)
            {
                TObject newObject = CreateNewPoolObject();
                Push(newObject);
            }
        }

        public virtual TObject Pop(TInfo info)
        {
            // Instances destroyed by their users are dropped instead of being reused.
            pool.RemoveAll(o => o.instance == null);
            TObject poolObject = null;
            for (int i = 0; i < pool.Count; i++)
            {
                if (pool[i].inPool)
                {
                    poolObject = pool[i];
                    break;
                }
            }
            if (poolObject == null)
            {
                poolObject = CreateNewPoolObject();
            }
            poolObject.inPool = false;
            poolObject.WakeUp(info);
            return poolObject;
        }

        public virtual void Push(TObject poolObject)
        {
            poolObject.inPool = true;
            poolObject.Sleep();
        }

        protected TObject CreateNewPoolObject()
        {
            TObject newObject = new TObject();
            GameObject go = Instantiate(prefab);
            go.name = prefab.name + "_" + pool.Count;
            go.transform.SetParent(transform, false);
            newObject.Init((TPool)this, go);
            pool.Add(newObject);
            return newObject;
        }
    }
}
