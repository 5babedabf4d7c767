/*
 * Shows a new-record popup. Start caches the popup's background parts, and SetXPos places it
 * horizontally, fills the localized caption and the money bonus, and fires the "show" animation.
 */
using UnityEngine;

public class DamageRecord : MonoBehaviour
{
    private RectTransform m_rectTransform;
    private Animator m_anim;
    private GameObject m_tri1;
    private GameObject m_tri2;
    private UnityEngine.UI.Text m_bonus;
    private UnityEngine.UI.Text m_caption;

	// Use this for initialization
	void Start ()
    {
        m_rectTransform = (RectTransform)transform;
        m_anim = gameObject.GetComponent<Animator>();
        m_tri1 = transform.Find("bg").Find("triangle1").gameObject;
        m_tri2 = transform.Find("bg").Find("triangle2").gameObject;
        m_bonus = transform.Find("bg").Find("bonus").gameObject.GetComponent<UnityEngine.UI.Text>();
        m_caption = transform.Find("bg").Find("name").gameObject.GetComponent<UnityEngine.UI.Text>();

        // Only the first pointer triangle is visible until a placement far to the right swaps the
        // two.
        m_tri2.SetActive(false);
    }

    public void SetXPos(float X, int newMoney)
    {
        if (X > 1550)
        {
            // Past 1550 the popup moves to the left of X: with a rect 200 wide, X = 1600 becomes
            // 1600 − 188 = 1412.
            X -= m_rectTransform.rect.width - 12f;
            m_tri1.SetActive(false);
            m_tri2.SetActive(true);
        }

        m_bonus.text = "+ $" + newMoney;
        m_caption.text = Localization.GetText("t_new_record").ToUpper();

        // Only x changes; y and z keep their current layout values.
        m_rectTransform.localPosition = new Vector3(X, m_rectTransform.localPosition.y, m_rectTransform.localPosition.z);

        m_anim.SetTrigger("show");
    }
}
