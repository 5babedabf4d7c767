/*
 * Tutorial button handler: only when saved tutorial progress is 7, it passes 4 to
 * SetVisibleAchievements, moves GUIManager and GameSave to stage 8, and saves.
 */
using UnityEngine;

public class MoneyAndWeaponsTutorialButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClickEv()
    {
        if (GameSave.GetTutorialProgress() == 7)
        {
            GameObject.Find("Canvas").GetComponent<GUIManager>().GetBaseGUI().SetVisibleAchievements(4);
            GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(8);
            GameSave.SetTutorialProgress2(8);
            GameSave.Save();
        }
    }
}
