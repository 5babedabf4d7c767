/*
 * Keeps the dummy's health per body part in two parallel arrays indexed by the part constants:
 * m_maxHealth holds the limits, and Awake copies them into m_health as the starting values. Each
 * getter reads one fixed slot, and GetTotalDamage sums, over all parts, how far current health
 * sits below the limit.
 */
using UnityEngine;

/// <summary>
/// The dummy's ten parts, each with its health and maximum; it starts at full health.
/// </summary>
public class Ragdoll : MonoBehaviour
{
    public const int HEAD = 0;
    public const int BODY = 1;
    public const int L_HAND_0 = 2;
    public const int L_HAND_1 = 3;
    public const int R_HAND_0 = 4;
    public const int R_HAND_1 = 5;
    public const int L_LEG_0 = 6;
    public const int L_LEG_1 = 7;
    public const int R_LEG_0 = 8;
    public const int R_LEG_1 = 9;

    /// <summary>
    /// Ten entries, one per constant 0 to 9; the getters read fixed slots, so an array shorter than
    /// ten makes them throw.
    /// </summary>
    public float[] m_maxHealth = new float[10];
    public float[] m_health;

    void Awake()
    {
        // Cloning gives m_health its own array, so damage to it leaves m_maxHealth intact; plain
        // assignment would share one array and total damage would stay 0.
        m_health = (float[])m_maxHealth.Clone();
    }

    public float GetCurrHeadHealth() { return m_health[HEAD]; }
    public float GetHeadMaxHealth() { return m_maxHealth[HEAD]; }
    public float GetCurrBodyHealth() { return m_health[BODY]; }
    public float GetBodyMaxHealth() { return m_maxHealth[BODY]; }
    public float GetCurrLHand0Health() { return m_health[L_HAND_0]; }
    public float GetLHand0MaxHealth() { return m_maxHealth[L_HAND_0]; }
    public float GetCurrLHand1Health() { return m_health[L_HAND_1]; }
    public float GetLHand1MaxHealth() { return m_maxHealth[L_HAND_1]; }
    public float GetCurrRHand0Health() { return m_health[R_HAND_0]; }
    public float GetRHand0MaxHealth() { return m_maxHealth[R_HAND_0]; }
    public float GetCurrRHand1Health() { return m_health[R_HAND_1]; }
    public float GetRHand1MaxHealth() { return m_maxHealth[R_HAND_1]; }
    public float GetCurrLLeg0Health() { return m_health[L_LEG_0]; }
    public float GetLLeg0MaxHealth() { return m_maxHealth[L_LEG_0]; }
    public float GetCurrLLeg1Health() { return m_health[L_LEG_1]; }
    public float GetLLeg1MaxHealth() { return m_maxHealth[L_LEG_1]; }
    public float GetCurrRLeg0Health() { return m_health[R_LEG_0]; }
    public float GetRLeg0MaxHealth() { return m_maxHealth[R_LEG_0]; }
    public float GetCurrRLeg1Health() { return m_health[R_LEG_1]; }
    public float GetRLeg1MaxHealth() { return m_maxHealth[R_LEG_1]; }

    /// <summary>
    /// The health all parts have lost.
    /// </summary>
    public float GetTotalDamage()
    {
        float damage = 0f;
        for (int i = 0; i < m_health.Length; ++i)
        {
            // For a head at 60 of 100 and every other part full, the sum is 40.
            damage += m_maxHealth[i] - m_health[i];
        }
        return damage;
    }
}
