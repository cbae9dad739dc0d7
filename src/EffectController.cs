/*
 * Plays pooled particle effects. Effect_Pool keeps at most one listed pool per prefab in a static
 * dictionary, and GetObjectPool returns that pool or creates a new GameObject that hosts one.
 * Effect_Object links its instance's ParticleSystem and EffectController in SetReferences.
 * EffectController.EffectPlay then runs the system for its main duration, stops it, calls the
 * callback, and returns the object to its pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectController : MonoBehaviour
{
    Coroutine coroutine;
    public Effect_Object effect_Object;
    /// <summary>
    /// A call made while an earlier one is still waiting stops that coroutine, so the earlier
    /// callback and its ReturnToPool never run; only the newest call completes.
    /// </summary>
    public void EffectPlay(System.Action action)
    {
        if(coroutine!=null)
        {
            StopCoroutine(coroutine);
        }
        coroutine=StartCoroutine(DelayHidden(action));
    }
    IEnumerator DelayHidden(System.Action action)
    {
        Debug.Log(effect_Object.particleSystemEffect);
        effect_Object.particleSystemEffect.Play();
        yield return new WaitForSeconds(effect_Object.timeHidden);
        effect_Object.particleSystemEffect.Stop();
        if(action!=null)
        {
            action();
        }
        // The callback runs before ReturnToPool, so the instance is still active while it
        // executes.
        effect_Object.ReturnToPool();
    }
}
public class Effect_Pool : ObjectPool.ObjectPool<Effect_Pool, Effect_Object, Vector2>
{
    private static Dictionary<GameObject, Effect_Pool> s_PoolInstances = new Dictionary<GameObject, Effect_Pool>();

    private void Awake()
    {
        // A pool placed in a scene registers itself here. For a pool built by GetObjectPool,
        // AddComponent runs Awake before prefab is assigned, so registration for that pool happens
        // in GetObjectPool instead.
        if (prefab != null && !s_PoolInstances.ContainsKey(prefab))
            s_PoolInstances.Add(prefab, this);
    }

    private void OnDestroy()
    {
        // Removes the entry only when this pool is the one listed, so destroying a duplicate
        // leaves the listed pool's entry.
        if (s_PoolInstances.TryGetValue(prefab, out Effect_Pool pool) && pool == this)
            s_PoolInstances.Remove(prefab);
    }

    public static Effect_Pool GetObjectPool(GameObject prefab, int intialPoolCount = 10)
    {
        Effect_Pool pool = null;
        if (!s_PoolInstances.TryGetValue(prefab, out pool))
        {
            pool = new GameObject(prefab.name + "_Pool").AddComponent<Effect_Pool>();
            pool.prefab = prefab;
            pool.initialPoolCount = intialPoolCount;
            s_PoolInstances[prefab] = pool;
        }
        return pool;
    }
}
public class Effect_Object : ObjectPool.PoolObject<Effect_Pool, Effect_Object, Vector2>
{
    public Transform transform;
    public EffectController effectController;
    public ParticleSystem particleSystemEffect;
    public float timeHidden = 3f;
    protected override void SetReferences()
    {
        transform = instance.transform;
        particleSystemEffect = instance.GetComponent<ParticleSystem>();
        // The default of 3 is replaced by the particle system's main duration once references are
        // set.
        timeHidden = particleSystemEffect.main.duration;
        effectController = instance.GetComponent<EffectController>();
        effectController.effect_Object = this;
    }
    public override void WakeUp(Vector2 position)
    {
        transform.position = position;
        instance.SetActive(true);
    }

    public override void Sleep()
    {
        instance.SetActive(false);
    }
    
}
