using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The building screen: the start button and the weapon buttons, named by weapon id under
/// "weapons". In story mode only the weapons the save has opened can be taken.
/// </summary>
public class BuildingGUI : MonoBehaviour
{
    public string[] m_weaponNames;

    private GameObject m_start;
    private Transform m_weapons;

    public void Init()
    {
        m_start = transform.Find("start").gameObject;
        m_weapons = transform.Find("weapons");

        if (!GameMode.GetInSandbox())
        {
            for (int i = 0; i < m_weapons.childCount; ++i)
            {
                Transform weapon = m_weapons.GetChild(i);
                weapon.GetComponent<Button>().interactable = GameSave.gameData.m_openedWeaponsStory[int.Parse(weapon.name)];
            }
        }
    }

    public string GetWeaponNameById(int id)
    {
        return m_weaponNames[id];
    }

    public void ShowStartGame()
    {
        m_start.SetActive(true);
    }

    public void HideStartGame()
    {
        m_start.SetActive(false);
    }

    public void OpenAllWeapons()
    {
        for (int i = 0; i < m_weapons.childCount; ++i)
        {
            m_weapons.GetChild(i).GetComponent<Button>().interactable = true;
        }
    }
}
