using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The upgrades panel. It keeps how often each weapon was upgraded; a weapon's level is that
/// count plus one, as the grid counts it. Each upgrade costs one euro.
/// </summary>
public class UpgradesGUI : MonoBehaviour
{
    public const int MAX_UPGRADES = 3;
    public const int UPGRADE_PRICE = 1;

    private int[] m_upgrades = new int[39];
    private Text m_description;
    private PlacementGrid m_grid;

    public void Init()
    {
        m_description = transform.Find("description").GetComponent<Text>();
        m_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
    }

    public int GetWeaponLevel(int id)
    {
        return m_upgrades[id] + 1;
    }

    /// <summary>
    /// Returns the new upgrade count, or 0 when there is no euro to pay or the weapon is full.
    /// </summary>
    public int UpgradeWeapon(int id)
    {
        if (m_upgrades[id] >= MAX_UPGRADES || !PlayerMoney.SpendEuros(UPGRADE_PRICE))
        {
            return 0;
        }

        ++m_upgrades[id];
        return m_upgrades[id];
    }

    public void SetWeaponUpgradeDescription(int id, bool show)
    {
        BuildingGUI buildingGUI = GameObject.Find("Canvas").GetComponent<GUIManager>().GetBuildingGUI();
        m_description.text = buildingGUI.GetWeaponNameById(id) + " " + GetWeaponLevel(id) + "/" + (MAX_UPGRADES + 1);
        m_description.gameObject.SetActive(show);
    }

    public void SaveCurrentUpgrades()
    {
        GameSave.SetUpgrades(m_upgrades);
    }

    public void SetWeaponLevels(System.Collections.Generic.List<int> upgrades)
    {
        for (int i = 0; i < m_upgrades.Length; ++i)
        {
            m_upgrades[i] = upgrades[i];
            m_grid.UpdateWeaponslevel(i, GetWeaponLevel(i));
        }
    }

    public void SetWeaponLevelsToMax()
    {
        for (int i = 0; i < m_upgrades.Length; ++i)
        {
            m_upgrades[i] = MAX_UPGRADES;
            m_grid.UpdateWeaponslevel(i, GetWeaponLevel(i));
        }
    }
}
