/*
 * Drives one selected-rune slot around a child BaseRune. It shows the blue or the yellow button
 * every frame according to the highlight flag, and plays the background animator's "selected"
 * state while a rune is set. Start looks up the children named "rune", "bg", "blue_button" and
 * "yelow_button" and starts the slot empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectedRune : MonoBehaviour {

	private BaseRune m_baseRune;
	private Animator m_bgAnim;

	private GameObject m_blueButton;
	private GameObject m_yellowButton;

	private bool m_highlighted;
	
	void Start () 
	{
		m_baseRune = transform.Find("rune").GetComponent<BaseRune>();
		m_bgAnim = transform.Find("bg").GetComponent<Animator>();

		m_blueButton = transform.Find("blue_button").gameObject;
		m_yellowButton = transform.Find("yelow_button").gameObject;

		SelectRune(0);
	}
	
	void Update () 
	{
		if(m_highlighted)
		{
			m_blueButton.SetActive(false);
			m_yellowButton.SetActive(true);
		}
		else
		{
			m_blueButton.SetActive(true);
			m_yellowButton.SetActive(false);
		}
	}

	public void SelectRune(int id)
	{
		m_bgAnim.SetBool("selected", true);
		m_baseRune.SelectRune(id);

		// Id 0 first sets "selected" to true and then DeselectRune turns it off again, so clearing
		// the slot ends with the animation off.
		if(id == 0)
		{
			DeselectRune();
		}
	}

	public void DeselectRune()
	{
		m_baseRune.SelectRune(0);
		m_bgAnim.SetBool("selected", false);
	}

	public int GetId()
	{
		return m_baseRune.GetId();
	}
	
	public void DisableButton()
	{
		// Looked up on each call; a missing button is silently ignored.
		Transform tr = transform.Find("blue_button");
		if(tr)
		{
			tr.GetComponent<Button>().interactable = false;
		}
	}
	
	public void EnableButton()
	{
		Transform tr = transform.Find("blue_button");
		if(tr)
		{
			tr.GetComponent<Button>().interactable = true;
		}
	}
	
	public void SetHighlight(bool flag)
	{
		m_highlighted = flag;
	}
}
