/*
 * Plays the Animator's "blink" trigger; Blink needs Start to have cached the Animator first.
 */
using UnityEngine;

public class DamageGradient : MonoBehaviour
{
    Animator m_anim;

	void Start ()
    {
        m_anim = GetComponent<Animator>();
    }
	
    public void Blink()
    {
        m_anim.SetTrigger("blink");
    }
}
