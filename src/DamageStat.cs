/*
 * Displays health for one body part as a "current/max" label and a bar scaled horizontally by the
 * health fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageStat : MonoBehaviour
{
    private Text m_text;
    private GameObject m_bar;

	void Start ()
    {
        m_text = transform.Find("value").GetComponent<Text>();
        m_bar = transform.Find("bar").gameObject;
    }

    public void SetValues(float life, float maxLife)
    {
        // The lookups repeat here so that SetValues works even when it is called before Start.
        m_text = transform.Find("value").GetComponent<Text>();
        m_bar = transform.Find("bar").gameObject;

        m_text.text = string.Empty + (int)life + "/" + (int)maxLife;

        // For example, 30 of 120 gives a fill of 0.25; negative life clamps to 0.
        float fill = Mathf.Max(0f, life / maxLife);
        m_bar.transform.localScale = new Vector3(fill, m_bar.transform.localScale.y);
    }
}
