/*
 * Attaches one in-game rune to a weapon and keeps its icon upright. SelectRune removes the current
 * rune and destroys it, then creates the prefab for the new id, applies it to the weapon and
 * parents it under this object. Every rune prefab must carry a BaseIngameRune component, because
 * both Remove and Apply are called through it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RuneIcon : MonoBehaviour {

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

	private Button m_button;

	private GameObject m_myRune;
	private GameObject m_selection;

	void Start () 
	{
		// The holder's own sprite is hidden, so only the child rune is drawn.
		SpriteRenderer s = GetComponent<SpriteRenderer>();
		
		s.enabled = false;
		
	}

	public void SelectRune(BaseWeapon weapon, int id)
	{
		m_id = id;

		// As in BaseRune, the switch uses the raw id, so 0 or any value outside 1..15 removes the
		// old rune and adds none.
		if (m_id < 0)
			m_id = 0;

		if (m_id > 15)
			m_id = 15;

		if(m_myRune)
		{
			// The rune's effect is taken off the weapon before its object is destroyed.
			m_myRune.GetComponent<BaseIngameRune>().Remove();
			Destroy(m_myRune);
			// Destroy takes effect only at the end of the frame, so clearing the reference keeps
			// the check below from picking up the old rune when no case matches.
			m_myRune = null;
		}

		switch(id)
		{
			case 1: m_myRune = Instantiate(rune1, new Vector3(0,0,0), rune1.transform.rotation); break;
			case 2: m_myRune = Instantiate(rune2, new Vector3(0,0,0), rune1.transform.rotation); break;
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
			// The effect is applied before parenting. The rune keeps its world scale, because
			// localScale is not reset here.
			m_myRune.GetComponent<BaseIngameRune>().Apply(weapon);
			
			m_myRune.transform.parent = transform;
			
			m_myRune.transform.localPosition = new Vector3(0,0,0);
		}
	}
	
	void Update () 
	{
		float angle = transform.parent.eulerAngles.z;

		// Resets the world rotation every frame, so the icon stays upright however its parent
		// turns.
		transform.eulerAngles = new Vector3(0,0,0);
	}
	
	public void Show()
	{
	}
	
	public void Hide()
	{
	}
	
	public int GetId()
	{
		return m_id;
	}
}
