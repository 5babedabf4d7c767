using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Rune1 : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

}
