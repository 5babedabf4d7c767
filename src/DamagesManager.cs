/*
 * Spawns floating damage numbers from a pool. AddDamage takes a pooled object, places it,
 * initializes its DamageDone and hands it back to the pool with DAMAGE_LIFE_TIME.
 */
using UnityEngine;

public class DamagesManager : MonoBehaviour
{
    public GameObject m_damageDone_prefab;

    /// <summary>
    /// One second, equal to the countdown that DamageDone starts with.
    /// </summary>
    public const float DAMAGE_LIFE_TIME = 1f;

    GUIManager m_guiManager;

	void Start ()
    {
        // Keeps this manager alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    public void AddDamage(Vector3 pos, float damage)
    {
        // Without a PoolManager instance, no number is shown.
        if (PoolManager.instance != null)
        {
            // The hit's x and y are kept, but the depth comes from the prefab, so every number
            // shares one z.
            Vector3 effectPos = new Vector3(pos.x, pos.y, m_damageDone_prefab.transform.position.z);

            GameObject dmg = PoolManager.instance.damageTextPool.GetObject();
            dmg.transform.position = effectPos;
            dmg.GetComponent<DamageDone>().Init(damage);
            PoolManager.instance.ReturnToPool(PoolManager.instance.damageTextPool, dmg, DAMAGE_LIFE_TIME);
        }
    }

    public void DestroyAllDamages()
    {
        // The child count is read once, before the loop starts.
        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            PoolManager.instance.damageTextPool.ReturnObject(transform.GetChild(i).gameObject);
        }
    }
}
