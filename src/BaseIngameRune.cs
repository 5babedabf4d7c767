using UnityEngine;

/// <summary>
/// A rune in the game, applied to one weapon at a time.
/// </summary>
public class BaseIngameRune : MonoBehaviour
{
    private BaseWeapon m_weapon = null;

    public void Apply(BaseWeapon weapon)
    {
        m_weapon = weapon;
        weapon.m_rune = this;
    }

    public void Remove()
    {
        if (m_weapon != null && m_weapon.m_rune == this)
        {
            m_weapon.m_rune = null;
        }
        m_weapon = null;
    }
}
