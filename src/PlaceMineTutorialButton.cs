using UnityEngine;

/// <summary>
/// Starts the second tutorial stage at 1 without checking the current stage and without saving.
/// </summary>
public class PlaceMineTutorialButton : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ClickF()
    {
        GameSave.SetTutorialProgress2(1);
        GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(1);
    }
}
