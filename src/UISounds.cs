/*
 * Plays the button click through a static handle to the scene instance, set in Start; a call made
 * before any Start has run only logs and returns.
 */
using UnityEngine;

/// <summary>
/// The click of the menu buttons.
/// </summary>
public class UISounds : MonoBehaviour
{
    [SerializeField]
    AudioClip m_guiButtonClip;

    AudioSource m_audioSource;

    private static UISounds m_instance = null;

    void Start()
    {
        m_instance = this;

        m_audioSource = GetComponent<AudioSource>();
    }

    public static void PlayGuiButton()
    {
        if (m_instance == null)
        {
            Debug.Log("UISounds.PlayGuiButton ERROR m_instance == null");
            return;
        }

        m_instance.m_audioSource.PlayOneShot(m_instance.m_guiButtonClip);
    }
}
