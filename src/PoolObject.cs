using UnityEngine;

namespace ObjectPool
{
    /// <summary>
    /// Wrapper of one pooled instance: SetReferences runs once after it is made, WakeUp when it is
    /// taken from the pool, Sleep when it goes back.
    /// </summary>
    public abstract class PoolObject<TPool, TObject, TInfo>
        where TPool : ObjectPool<TPool, TObject, TInfo>
        where TObject : PoolObject<TPool, TObject, TInfo>, new()
    {
        public bool inPool;
        public GameObject instance;
        public TPool objectPool;

        internal void Init(TPool pool, GameObject go)
        {
            objectPool = pool;
            instance = go;
            SetReferences();
        }

        protected virtual void SetReferences()
        {
        }

        public virtual void WakeUp(TInfo info)
        {
        }

        public virtual void Sleep()
        {
        }

        public virtual void ReturnToPool()
        {
            objectPool.Push((TObject)this);
        }
    }
}
