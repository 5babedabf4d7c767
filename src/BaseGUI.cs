using UnityEngine;

/// <summary>
/// The frame of the game screen: the achievement slots, the blinking upgrades button and the
/// sandbox label.
/// </summary>
public class BaseGUI : MonoBehaviour
{
    private Transform m_achievements;
    private Animator m_upgrades;
    private GameObject m_sandboxLabel;

    void Awake()
    {
        m_achievements = transform.Find("achievements");
        m_upgrades = transform.Find("upgrades").GetComponent<Animator>();
        m_sandboxLabel = transform.Find("sandbox_label").gameObject;
    }

    /// <summary>
    /// Shows the first count achievement slots and hides the others.
    /// </summary>
    public void SetVisibleAchievements(int count)
    {
        for (int i = 0; i < m_achievements.childCount; ++i)
        {
            m_achievements.GetChild(i).gameObject.SetActive(i < count);
        }
    }

    public void ResetAchievements()
    {
        SetVisibleAchievements(0);
    }

    public void StartUpgradesBlink()
    {
        m_upgrades.SetBool("blink", true);
    }

    public void StopUpgradesBlink()
    {
        m_upgrades.SetBool("blink", false);
    }

    /// <summary>
    /// A run offers the next achievement that is not completed yet.
    /// </summary>
    public void StartGame()
    {
        BaseAchievement.InitNextID();
    }

    public void ShowSandboxLabel()
    {
        m_sandboxLabel.SetActive(true);
    }
}
