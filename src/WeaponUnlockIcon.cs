/*
 * Holds only a weapon id, which is set in the Unity inspector.
 */
using UnityEngine;

public class WeaponUnlockIcon : MonoBehaviour {

    public int m_weaponId;
}
