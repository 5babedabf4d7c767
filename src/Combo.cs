using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds up the damage of a streak and shows the sum.
/// </summary>
public class Combo : MonoBehaviour
{
    private float m_damage = 0f;

    public void UpdateDamage(float damage)
    {
        m_damage += damage;
        transform.Find("Text").GetComponent<Text>().text = string.Empty + (int)m_damage;
    }
}
