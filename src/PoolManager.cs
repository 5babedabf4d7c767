using System.Collections;
using UnityEngine;

/// <summary>
/// The pools of the game scene. The damage numbers live under this object, which also carries the
/// DamagesManager.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager instance = null;

    public GameObject m_damageTextPrefab;

    public ObjectPool damageTextPool;

    void Awake()
    {
        instance = this;
        damageTextPool = new ObjectPool(m_damageTextPrefab, transform);
    }

    public void ReturnToPool(ObjectPool pool, GameObject obj, float delay)
    {
        StartCoroutine(ReturnLater(pool, obj, delay));
    }

    IEnumerator ReturnLater(ObjectPool pool, GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        pool.ReturnObject(obj);
    }

    public void ResetAllPools()
    {
        damageTextPool.Reset();
    }
}
