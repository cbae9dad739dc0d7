/*
 * Pools line-cut objects per prefab. LineCut_Pool keeps one static entry per prefab, and each
 * LineCut_Object wraps a pooled instance. When woken, the wrapper draws a two-point line from a
 * PositionLineCut; on sleep it hides the instance. The controller on each instance links back to
 * its wrapper, so the instance can return itself.
 */
using System.Collections.Generic;
using UnityEngine;
using ObjectPool;
using DG.Tweening;
public class PositionLineCut
{
    public Vector2 firstPoint;
    public Vector2 lastPoint;

    public PositionLineCut(Vector2 firstPoint, Vector2 lastPoint)
    {
        this.firstPoint = firstPoint;
        this.lastPoint = lastPoint;
    }
}
public class LineCut_Pool : ObjectPool.ObjectPool<LineCut_Pool, LineCut_Object, PositionLineCut>
{
    static Dictionary<GameObject, LineCut_Pool> s_PoolInstances = new Dictionary<GameObject, LineCut_Pool>();

    void Awake() {
        if (this.prefab != null && !s_PoolInstances.ContainsKey(this.prefab)) {
            s_PoolInstances.Add(this.prefab, this);
        }
    }

    void OnDestroy() {
        // Removes the entry only if it still points at this pool, so destroying another pool for
        // the same prefab leaves the registered one in place.
        if (s_PoolInstances.TryGetValue(this.prefab, out LineCut_Pool pool) && pool == this) {
            s_PoolInstances.Remove(this.prefab);
        }
    }

    public static LineCut_Pool GetObjectPool(GameObject prefab, int intialPoolCount = 10)
    {
        LineCut_Pool pool = null;
        if (!s_PoolInstances.TryGetValue(prefab, out pool))
        {
            // AddComponent runs Awake at once, before prefab is set, so Awake skips registration
            // and the pool is registered here instead.
            pool = new GameObject(prefab.name + "_Pool").AddComponent<LineCut_Pool>();
            pool.prefab = prefab;
            pool.initialPoolCount = intialPoolCount;
            s_PoolInstances[prefab] = pool;
        }

        return pool;
    }
}

public class LineCut_Object : ObjectPool.PoolObject<LineCut_Pool, LineCut_Object, PositionLineCut>
{
    public float timeHidden = 3f;

    public Transform transform;
    public LineCut_Controller lineCut_Controller;
    public LineRenderer lineRendererLineCut;

    protected override void SetReferences() {
        this.transform = this.instance.transform;
        this.lineRendererLineCut = this.instance.GetComponent<LineRenderer>();
        this.lineCut_Controller = this.instance.GetComponent<LineCut_Controller>();
        // This back-link lets the instance's LineCut_Controller return the wrapper to its pool.
        this.lineCut_Controller.lineCut_Object = this;
    }

    public override void WakeUp(PositionLineCut positionLineCut) {
        // The object is moved to the origin so that endpoints read in local space equal the given
        // points.
        this.transform.position = Vector3.zero;
        this.lineRendererLineCut.SetPosition(0,positionLineCut.firstPoint);
        this.lineRendererLineCut.SetPosition(1,positionLineCut.lastPoint);

        this.instance.SetActive(true);
    }
  
    public override void Sleep() {
        this.instance.SetActive(false);
    }

    
}
