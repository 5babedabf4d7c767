using UnityEngine;

/// <summary>
/// On the holder of the weapon buttons: while the full version is not bought, the lock icons
/// (WeaponUnlockIcon) below it show.
/// </summary>
public class LockWeaponForMobile : MonoBehaviour
{
    private static LockWeaponForMobile m_instance = null;

    void Awake()
    {
        m_instance = this;
    }

    public static void Lock(bool locked)
    {
        if (m_instance == null)
        {
            return;
        }

        foreach (WeaponUnlockIcon icon in m_instance.GetComponentsInChildren<WeaponUnlockIcon>(true))
        {
            icon.gameObject.SetActive(locked);
        }
    }
}
