using UnityEngine;

/// <summary>
/// The screen during a run; its stop button blinks to call the player back.
/// </summary>
public class IngameGUI : MonoBehaviour
{
    private Animator m_stopButton;

    public void Init()
    {
        m_stopButton = transform.Find("stop").GetComponent<Animator>();
    }

    public void StopButtonBlink()
    {
        m_stopButton.SetBool("blink", false);
    }
}
