/*
 * Shows a fixed version string in the Text component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameVersion : MonoBehaviour
{
    private const string GAME_VERSION = "1.0.5";
    private Text m_version;
    
	void Start ()
    {
        m_version = GetComponent<Text>();
        m_version.text = GAME_VERSION;
	}
	
	void Update ()
    {
		
	}
}
