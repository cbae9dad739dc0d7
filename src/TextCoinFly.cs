/*
 * Pooled floating text that rises and then goes back to its pool. A caller gets the one pool for a
 * prefab from TextCoinFly_Pool.GetObjectPool and wakes an object with a TextCoinFlyInfor. WakeUp
 * places and labels the instance, then activates it, and that activation fires
 * TextCoinFly.OnEnable. OnEnable starts a two-second linear rise of two units, which ends by
 * handing the object back through ReturnToPool.
 */
using System.Collections.Generic;
using DG.Tweening;
using ObjectPool;
using UnityEngine;
using UnityEngine.UI;

public class TextCoinFlyInfor
{
    public Vector2 position;
    public string str_value;
    public TextCoinFlyInfor() { }

    public TextCoinFlyInfor(Vector2 position, string str_value)
    {
        this.position = position;
        this.str_value = str_value;
    }
}

public class TextCoinFly : MonoBehaviour
{
    public TextCoinFly_Object textCoinFly_Object;
    public Text txtValue;

    public void ReturnToPool()
    {
        textCoinFly_Object.ReturnToPool();
    }

    void OnEnable()
    {
        transform.DOMoveY(transform.position.y + 2, 2f).SetEase(Ease.Linear).OnComplete(() => {

            ReturnToPool();
        });
    }
}

public class TextCoinFly_Pool : ObjectPool<TextCoinFly_Pool, TextCoinFly_Object, TextCoinFlyInfor>
{
    /// <summary>
    /// Shared by all pools, one entry per prefab; an entry is removed only when the pool it names
    /// is destroyed.
    /// </summary>
    static Dictionary<GameObject, TextCoinFly_Pool> s_PoolInstances = new Dictionary<GameObject, TextCoinFly_Pool>();

    void Awake()
    {
        if (prefab != null && !s_PoolInstances.ContainsKey(prefab))
        {
            s_PoolInstances.Add(prefab, this);
        }
    }

    void OnDestroy()
    {
        if (s_PoolInstances.TryGetValue(prefab, out TextCoinFly_Pool pool) && pool == this)
        {
            s_PoolInstances.Remove(prefab);
        }
    }

    public static TextCoinFly_Pool GetObjectPool(GameObject prefab, int intialPoolCount = 10)
    {
        TextCoinFly_Pool pool = null;
        if (!s_PoolInstances.TryGetValue(prefab, out pool))
        {
            GameObject poolObject = new GameObject(prefab.name + "_Pool");
            // AddComponent runs Awake at once while prefab is still null, so Awake skips
            // registration, and the next lines set the prefab and register the pool.
            pool = poolObject.AddComponent<TextCoinFly_Pool>();
            pool.prefab = prefab;
            pool.initialPoolCount = intialPoolCount;
            s_PoolInstances[prefab] = pool;
        }

        return pool;
    }
}

public class TextCoinFly_Object : PoolObject<TextCoinFly_Pool, TextCoinFly_Object, TextCoinFlyInfor>
{
    public float timeHidden = 3f;

    public Transform transform;
    public TextCoinFly textCoinFly;

    protected override void SetReferences()
    {
        transform = instance.transform;
        textCoinFly = instance.GetComponent<TextCoinFly>();
        textCoinFly.textCoinFly_Object = this;
    }

    public override void WakeUp(TextCoinFlyInfor textCoinFlyInfor)
    {
        // The Vector2 leaves z at zero. Position and text are set before activation so that
        // OnEnable starts its rise from the new spot.
        transform.position = textCoinFlyInfor.position;
        textCoinFly.txtValue.text = textCoinFlyInfor.str_value;
        instance.SetActive(true);
    }

    public override void Sleep()
    {
        instance.SetActive(false);
    }
}
