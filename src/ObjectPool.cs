using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of one prefab kept under a parent; a returned object is hidden until it is taken again.
/// </summary>
public class ObjectPool
{
    private GameObject m_prefab;
    private Transform m_parent;
    private List<GameObject> m_free = new List<GameObject>();

    public ObjectPool(GameObject prefab, Transform parent)
    {
        m_prefab = prefab;
        m_parent = parent;
    }

    public GameObject GetObject()
    {
        GameObject obj;
        if (m_free.Count > 0)
        {
            obj = m_free[m_free.Count - 1];
            m_free.RemoveAt(m_free.Count - 1);
        }
        else
        {
            obj = Object.Instantiate(m_prefab, m_parent);
        }

        obj.SetActive(true);
        return obj;
    }

    public void ReturnObject(GameObject obj)
    {
        obj.SetActive(false);
        if (!m_free.Contains(obj))
        {
            m_free.Add(obj);
        }
    }

    /// <summary>
    /// Forgets the free objects; they go with the scene that held them.
    /// </summary>
    public void Reset()
    {
        m_free.Clear();
    }
}
