using UnityEngine;

/// <summary>
/// A weapon's place on the grid: its weapon type and how it is placed.
/// </summary>
public class GridElement : MonoBehaviour
{
    public int m_weaponType;
    public int m_placementType;

    public int GetWeaponType()
    {
        return m_weaponType;
    }

    public int GetMyPlacement()
    {
        return m_placementType;
    }
}
