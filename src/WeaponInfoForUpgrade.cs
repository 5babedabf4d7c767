/*
 * Shows one weapon's name and upgrade progress and runs its upgrade button. Start takes the
 * building and upgrade GUIs from the Canvas's GUIManager and the grid from PlacementGrid. Update
 * then redraws the progress every frame from the weapon's level. A successful upgrade refreshes
 * the description and passes the new level on to the grid.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponInfoForUpgrade : MonoBehaviour {
	
	public int m_weaponId;
	
	private BuildingGUI m_buildingGUI;
	private UpgradesGUI m_upgradesGUI;
	private UpgradesProgressor m_progressor;
	private PlacementGrid m_grid;
	
	private Button m_button;
	private Text m_displayName;
	
	private GameObject m_selection;

	private string m_name = string.Empty;
	private string m_nextUpgradeDescription = string.Empty;
	
	// Use this for initialization
	void Start () 
	{
		m_buildingGUI = GameObject.Find("Canvas").GetComponent<GUIManager>().GetBuildingGUI();
		m_upgradesGUI = GameObject.Find("Canvas").GetComponent<GUIManager>().GetUpgradesGUI();
		
		m_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
		
		m_name = m_buildingGUI.GetWeaponNameById(m_weaponId);

		m_displayName = transform.Find("name").GetComponent<Text>();
		m_progressor = transform.Find("progresor").GetComponent<UpgradesProgressor>();
		
		m_button = transform.Find("button").GetComponent<Button>();
		
		if(transform.Find("selection"))
		{
			m_selection = transform.Find("selection").gameObject;
		}

		m_displayName.text = m_name;
	}
	
	void Update()
    {
		// Level 1 shows as progress 0.
		UpdateProgressor(m_upgradesGUI.GetWeaponLevel(m_weaponId) - 1);
    }

	public void SetUpgradeDescriptionText()
	{
		// Descriptions are shown only while the button component is enabled, which means the
		// weapon is not yet maxed.
		if (m_button.enabled)
			m_upgradesGUI.SetWeaponUpgradeDescription(m_weaponId, true);
	}

	// Update button listener
	public void UpgradeWeapon()
	{
		int level = m_upgradesGUI.UpgradeWeapon(m_weaponId);
		
		// A positive result means the upgrade happened; for example, a returned 2 refreshes the
		// description and sends 3 to the grid.
		if(level > 0)
		{
			m_upgradesGUI.SetWeaponUpgradeDescription(m_weaponId, true);
			m_grid.UpdateWeaponslevel(m_weaponId, level + 1);
		}
	}

	public void UpdateProgressor(int progress)
	{
		m_progressor = transform.Find("progresor").GetComponent<UpgradesProgressor>();		
		m_button = transform.Find("button").GetComponent<Button>();
		
		m_progressor.SetProgress(progress);
		
		// The button is disabled only when the bar is full and progress is above 0, so a weapon at
		// level 1 can always be upgraded.
		if(m_progressor.IsFull() && progress > 0)
		{
			m_button.enabled = false;
		}
		else
		{
			m_button.enabled = true;
		}
	}
}
