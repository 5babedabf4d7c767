using UnityEngine;

/// <summary>
/// A weapon on the grid: how fast it turns, its upgrade level and the rune applied to it.
/// </summary>
public class BaseWeapon : MonoBehaviour
{
    public float m_rotationSpeed = 0f;
    public int m_level = 1;
    public BaseIngameRune m_rune = null;
}
