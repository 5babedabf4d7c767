/*
 * Shows a progress bar and a val/max label on a menu button by scaling the child progress image
 * along x and tinting it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonProgress : MonoBehaviour
{
    GameObject m_bar;
    private Text m_text;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    void Init()
    {
        m_bar = transform.Find("progress").gameObject;
        m_text = transform.Find("progress_txt").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetProgress(int val, int max)
    {
        // Children are looked up on every call, so this works even before Start has run.
        Init();
        // For example, 25 of 100 gives an x scale of 0.25.
        float _bar_val = (float)val / max;
        m_text.text = "" + val + "/" + max;
        m_bar.transform.localScale = new Vector3(_bar_val, m_bar.transform.localScale.y, m_bar.transform.localScale.z);
    }

    public void SetBarColor(uint color)
    {
        Init();
        m_bar.GetComponent<Image>().color = UIntToColor(color);
    }

    /// <summary>
    /// Reads bytes as RRGGBBAA; for example, 0x80FF00FF gives red 128/255, green 1, blue 0, alpha
    /// 1.
    /// </summary>
    Color UIntToColor(uint color)
    {
        float r = (byte)(color >> 24);
        float g = (byte)(color >> 16);
        float b = (byte)(color >> 8);
        float a = (byte)(color >> 0);

        return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
    }
}
