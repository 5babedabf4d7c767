using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar above the game: the damage record and the weapons bar.
/// </summary>
public class HealthGUI : MonoBehaviour
{
    private Text m_recordText;
    private GameObject m_weaponsBar;
    private float m_recordDamage = 0f;

    public void StartInit()
    {
        m_recordText = transform.Find("record").GetComponent<Text>();
        m_weaponsBar = transform.Find("weapons_bar").gameObject;
    }

    /// <summary>
    /// save writes the record to the current mode's save; updateText shows it on the bar.
    /// </summary>
    public void SetRecordDamage(float record, bool save, bool updateText)
    {
        m_recordDamage = record;

        if (save)
        {
            GameMode.UpdateDamageRecord((int)record);
        }

        if (updateText)
        {
            m_recordText.text = string.Empty + (int)record;
        }
    }

    public float GetRecordDamage()
    {
        return m_recordDamage;
    }

    public void HideWeaponsBar()
    {
        m_weaponsBar.SetActive(false);
    }
}
