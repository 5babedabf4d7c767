/*
 * Shows a floating damage number. Init writes the damage, truncated to an integer, into a text
 * TextMesh and a shadow TextMesh, both on the "FX" sorting layer. Update then drifts the object
 * upward, slows it every frame and counts down a one-second lifetime.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageDone : MonoBehaviour
{
    private Vector2 m_aim;
    private float m_damage;
    private TextMesh m_text;
    private TextMesh m_shadow;
    private float m_speed = 4;
    private float m_lifeTime = 1;
    private float m_mul = 0.1f;

    public void Init(float damage)
    {
        // With m_speed 4 this is (0, 1), so Update starts the drift at 4 units per second upward.
        m_aim = new Vector2(0f, 4/m_speed);

        m_damage = damage;

        m_shadow = this.gameObject.transform.Find("shadow").GetComponent<TextMesh>();
        m_shadow.text = string.Empty + (int)damage;

        Renderer rendererShadow = this.gameObject.transform.Find("shadow").GetComponent<Renderer>();
        // Order 31 against the text's 1000 keeps the shadow drawn behind the number.
        rendererShadow.sortingOrder = 31;
        rendererShadow.sortingLayerName = "FX";

        m_text = this.gameObject.transform.Find("text").GetComponent<TextMesh>();
        m_text.text = string.Empty + (int)damage;

        Renderer renderer = this.gameObject.transform.Find("text").GetComponent<Renderer>();
        renderer.sortingOrder = 1000;
        renderer.sortingLayerName = "FX";
    }

    void Update()
    {
        Vector3 pos = transform.position;
        pos.x += m_aim.x * Time.deltaTime * m_speed;
        pos.y += m_aim.y * Time.deltaTime * m_speed;
        transform.position = pos;
        // The decay runs per frame, not per second: after 20 frames the aim is about 0.36 of its
        // start, so the drift distance depends on frame rate.
        m_aim = m_aim* 0.95f;

        m_lifeTime -= Time.deltaTime;

        if (m_lifeTime < 0)
        {
        }
    }
}
