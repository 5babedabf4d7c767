using UnityEngine;

/// <summary>
/// The bar of completed story achievements out of 120, drawn by the MenuButtonProgress beside it.
/// </summary>
public class TotalAchievementsProgress : MonoBehaviour
{
    public void UpdateProgress()
    {
        GetComponent<MenuButtonProgress>().SetProgress((int)GameSave.GetCompletedAchievementNum(), BaseAchievement.TOTAL);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
