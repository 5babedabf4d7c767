/*
 * Shows one rune in a UI slot: Init prepares the slot's child objects, then SelectRune replaces
 * the displayed rune with a fresh copy of one of fifteen prefabs. On, Off, Select and Deselect
 * switch the slot's "Button" and "selection" children between states. GetId and ForFireGuns report
 * the stored id and whether that id's rune is marked as usable only with fire guns. Init must run
 * before the button methods, because it is the only place that fills m_button and m_selection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BaseRune : MonoBehaviour {

	public GameObject rune1;
	public GameObject rune2;
	public GameObject rune3;
	public GameObject rune4;
	public GameObject rune5;
	public GameObject rune6;
	public GameObject rune7;
	public GameObject rune8;
	public GameObject rune9;
	public GameObject rune10;
	public GameObject rune11;
	public GameObject rune12;
	public GameObject rune13;
	public GameObject rune14;
	public GameObject rune15;
	
	public int m_id = 1;

	/// <summary>
	/// Stays null when the slot has no "Button" child, and then On, Off, Select and Deselect throw.
	/// </summary>
	private Button m_button;

	private GameObject m_myRune;
	private GameObject m_selection;

	private bool m_onlyForFireGuns = true;
	
	public void Init () 
	{
		GameObject buttonBackground = transform.Find("fake_img").gameObject;

		buttonBackground.SetActive(false);

		// The button and the selection are looked up only if a "Button" child exists; a slot
		// without one still gets its rune drawn below.
		Transform tr = transform.Find("Button");
		if (tr) {
			m_button = tr.GetComponent<Button> ();
			m_selection = transform.Find ("selection").gameObject;
			m_selection.SetActive (false);
			Off ();
		}

		// Draws the rune for the id set in the inspector, which is 1 unless overridden.
		SelectRune(m_id);
	}
	
	public void SelectRune(int id)
	{
		m_id = id;

		// The stored id is clamped to 0..15, but the switch below reads the raw argument, so only
		// 1 to 15 create a rune; SelectRune(0) draws nothing and leaves the slot empty.
		if (m_id < 0)
			m_id = 0;

		if (m_id > 15)
			m_id = 15;

		if(m_myRune)
		{
			Destroy(m_myRune);
		}

		// Reset on every call so that only case 2 leaves the flag true.
		m_onlyForFireGuns = false;

		switch(id)
		{
			case 1: m_myRune = Instantiate(rune1, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 2: m_onlyForFireGuns = true;
					m_myRune = Instantiate(rune2, new Vector3(0,0,0), rune1.transform.rotation); 
					break;
			case 3: m_myRune = Instantiate(rune3, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 4: m_myRune = Instantiate(rune4, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 5: m_myRune = Instantiate(rune5, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 6: m_myRune = Instantiate(rune6, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 7: m_myRune = Instantiate(rune7, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 8: m_myRune = Instantiate(rune8, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 9: m_myRune = Instantiate(rune9, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 10: m_myRune = Instantiate(rune10, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 11: m_myRune = Instantiate(rune11, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 12: m_myRune = Instantiate(rune12, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 13: m_myRune = Instantiate(rune13, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 14: m_myRune = Instantiate(rune14, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 15: m_myRune = Instantiate(rune15, new Vector3(0,0,0), rune1.transform.rotation); break;
		}

		if(m_myRune)
		{
			// Setting parent keeps the world transform, so scale and position are reset afterwards
			// to make the rune fill the slot at its origin.
			m_myRune.transform.parent = transform;
			
			m_myRune.transform.localScale = new Vector3 (1,1,1);

			m_myRune.transform.localPosition = new Vector3(0,0,0);
		}
	}
	
	void Update () 
	{
		
	}

	public void On()
	{
		// A selected slot keeps its button hidden, so On cannot bring it back over the selection.
		if (!m_selection.activeSelf) {
			m_button.interactable = true;
			m_button.gameObject.SetActive(true);
		}
	}

	public void Off()
	{
		// The button stays visible but cannot be clicked.
		m_button.interactable = false;
		m_button.gameObject.SetActive(true);
	}

	public void Select()
	{
		m_selection.SetActive(true);
		m_button.gameObject.SetActive(false);
	}

	public void Deselect()
	{
		m_selection.SetActive(false);
		m_button.gameObject.SetActive(true);
	}

	public int GetId()
	{
		return m_id;
	}

	public bool ForFireGuns()
	{
		return m_onlyForFireGuns;
	}
}
