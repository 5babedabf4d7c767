using UnityEngine;

public class SaveGameBeforeQuit : MonoBehaviour 
{

	Game m_game;
	// Use this for initialization
	void Start () 
	{
		m_game = gameObject.GetComponent<Game>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Needs a Game on this object, which is looked up in Start. Save writes the value out before
	/// the application exits.
	/// </summary>
	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("countStarts", m_game.countStarts);
		PlayerPrefs.Save();
	}
}
