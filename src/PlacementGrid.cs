using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the weapons placed in the lab. Each new weapon is stored in the save list of the current
/// mode and written to disk, except while a save is being loaded. Selection is ignored while a
/// panel or menu covers the grid.
/// </summary>
public class PlacementGrid : MonoBehaviour
{
    public const float X_CHECK_POS_1 = 0f;

    public GameObject[] m_weaponPrefabs;

    public bool m_ignoreSelection = false;

    private List<GameObject> m_objects = new List<GameObject>();
    private int[] m_weaponLevels = new int[39];

    void Awake()
    {
        for (int i = 0; i < m_weaponLevels.Length; ++i)
        {
            m_weaponLevels[i] = 1;
        }
    }

    public void IgnoreSelection()
    {
        m_ignoreSelection = true;
    }

    public void StopIgnoreSelection()
    {
        m_ignoreSelection = false;
    }

    /// <summary>
    /// The grid has no selection or sound of its own here, so select and playSound change nothing.
    /// </summary>
    public GameObject CreateObject(int type, Quaternion rot, Vector3 pos, bool select, bool playSound,
                                   int placementType, Vector3 scale, float rotationSpeed)
    {
        GameObject obj = Instantiate(m_weaponPrefabs[type], pos, rot);
        obj.transform.localScale = scale;

        GridElement element = obj.GetComponent<GridElement>();
        element.m_weaponType = type;
        element.m_placementType = placementType;

        BaseWeapon weapon = obj.GetComponent<BaseWeapon>();
        weapon.m_rotationSpeed = rotationSpeed;
        weapon.m_level = m_weaponLevels[type];

        WeaponsCounter.Add(type);
        m_objects.Add(obj);

        if (!GameSave.IN_LOAD_GAME)
        {
            if (GameMode.GetInSandbox())
            {
                GameSave.SetSandboxObjects(m_objects);
            }
            else
            {
                GameSave.SetObjects(m_objects);
            }
            GameSave.Save();
        }

        return obj;
    }

    public void UpdateWeaponslevel(int id, int level)
    {
        m_weaponLevels[id] = level;

        foreach (GameObject obj in m_objects)
        {
            if (obj.GetComponent<GridElement>().GetWeaponType() == id)
            {
                obj.GetComponent<BaseWeapon>().m_level = level;
            }
        }
    }

    /// <summary>
    /// Removes every weapon without touching the save.
    /// </summary>
    public void DoClearAllSilent()
    {
        foreach (GameObject obj in m_objects)
        {
            Destroy(obj);
        }
        m_objects.Clear();
        WeaponsCounter.ResetCounters();
    }
}
