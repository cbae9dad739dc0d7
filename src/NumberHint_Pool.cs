/*
 * Keeps one pool of hint-number objects per prefab in a static registry, and defines
 * TextHintInfor, the position and number handed to each object when it wakes.
 */
using System.Collections.Generic;
using ObjectPool;
using UnityEngine;

public class TextHintInfor
{
    public Vector2 position;
    public int number;

    public TextHintInfor(Vector2 position, int number)
    {
        this.position = position;
        this.number = number;
    }

    public TextHintInfor()
    {
    }
}

public class NumberHint_Pool : ObjectPool<NumberHint_Pool, NumberHint_Object, TextHintInfor>
{
    /// <summary>
    /// Shared by all pools and keyed by prefab, so each prefab maps to one registered pool.
    /// </summary>
    static Dictionary<GameObject, NumberHint_Pool> s_PoolInstances = new Dictionary<GameObject, NumberHint_Pool>();

    /// <summary>
    /// Registers pools placed in a scene with a prefab already set; if a pool is already registered
    /// for that prefab, this one stays unregistered.
    /// </summary>
    void Awake()
    {
        if (prefab != null && !s_PoolInstances.ContainsKey(prefab))
        {
            s_PoolInstances.Add(prefab, this);
        }
    }

    void OnDestroy()
    {
        // Removes the entry only when this instance is the registered one, so destroying a
        // duplicate keeps the entry for the other pool.
        if (s_PoolInstances.TryGetValue(prefab, out NumberHint_Pool pool) && pool == this)
        {
            s_PoolInstances.Remove(prefab);
        }
    }

    /// <summary>
    /// Returns the registered pool for the prefab, or creates a GameObject named after it with
    /// _Pool appended, e.g. Hint_Pool, holding a new pool with intialPoolCount set. The new pool's
    /// Awake runs inside AddComponent while prefab is still unset, so registration happens here
    /// instead.
    /// </summary>
    public static NumberHint_Pool GetObjectPool(GameObject prefab, int intialPoolCount = 10)
    {
        NumberHint_Pool pool = null;

        if (!s_PoolInstances.TryGetValue(prefab, out pool))
        {
            pool = new GameObject(prefab.name + "_Pool").AddComponent<NumberHint_Pool>();
            pool.prefab = prefab;
            pool.initialPoolCount = intialPoolCount;
            s_PoolInstances[prefab] = pool;
        }

        return pool;
    }
}
