/*
 * Stacks new-weapon notices vertically under this object. AddWeapon places each new item SIZE_Y
 * below the last one, and only the first item keeps its triangle. HideLastWeapon destroys the
 * oldest item at index 0 and sets a flag that makes Update slide the whole stack up until the new
 * first item sits at y 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NewWeapons : MonoBehaviour
{
    public GameObject m_newWeaponPrefab;

    private const float SIZE_Y = 87.0f; //height of 1 item.
    private List<GameObject> m_newWeapons = new List<GameObject>();
    private bool m_needChangePos = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Moves every item up by a tenth of the first item's y each frame; for example, -87
        // becomes -78.3. Once that step is under 0.1, the full remainder is applied and sliding
        // stops. With no items, the flag stays set and nothing moves.
        if (m_needChangePos)
        {
            float _offsetY = 0;
            if (m_newWeapons.Count > 0)
            {
                _offsetY = m_newWeapons[0].transform.GetComponent<RectTransform>().localPosition.y;
                _offsetY *= 0.1f;
                m_newWeapons[0].transform.Find("bg").Find("triangle").gameObject.SetActive(true);
                if (Mathf.Abs(_offsetY) < 0.1f)
                {
                    _offsetY = m_newWeapons[0].transform.GetComponent<RectTransform>().localPosition.y;
                    m_needChangePos = false;
                }
            }
            for (int i = 0; i < m_newWeapons.Count; i++)
            {
                RectTransform _curRect = m_newWeapons[i].transform.GetComponent<RectTransform>();
                _curRect.localPosition = new Vector3(-155, _curRect.localPosition.y - _offsetY, 0);
            }
        }
    }

    public void AddWeapon(string text, Image icon, float posX)
    {
        RectTransform _rectTransform = GetComponent<RectTransform>();
        // Also moves this container to posX.
        _rectTransform.localPosition = new Vector3(posX, transform.localPosition.y, transform.localPosition.z);
        GameObject _newItem = Instantiate(m_newWeaponPrefab, _rectTransform);
        RectTransform _newItemRect = _newItem.transform.GetComponent<RectTransform>();
        
        _newItem.transform.localScale = new Vector3(1, 1, 1);

        float _offsetY = 0;
        if(m_newWeapons.Count > 0)
        {
            // Measured from the last item's current y, so the spacing holds even while the stack
            // is sliding.
            _offsetY = m_newWeapons[m_newWeapons.Count - 1].transform.GetComponent<RectTransform>().localPosition.y - SIZE_Y;
            _newItem.transform.Find("bg").Find("triangle").gameObject.SetActive(false);
        }
        _newItemRect.localPosition = new Vector3(-155, _offsetY, 0);

        Image _curIcon = _newItem.transform.Find("bg").Find("icon").GetComponent<Image>();
        Text _nameText = _newItem.transform.Find("bg").Find("name").GetComponent<Text>();
        Text _captionText = _newItem.transform.Find("bg").Find("caption").GetComponent<Text>();

        _nameText.text = text;
        _curIcon.sprite = icon.sprite;
        _captionText.text = Localization.GetText("t_new_weapon", Language.NULL).ToUpper();

        _newItem.GetComponent<Animator>().SetTrigger("need_show");
        m_newWeapons.Add(_newItem);
    }

    /// <summary>
    /// Needs at least one item; indexing an empty list throws.
    /// </summary>
    public void HideLastWeapon()
    {
        m_needChangePos = true;
        Destroy(m_newWeapons[0]);
        m_newWeapons.RemoveAt(0);
    }
}
