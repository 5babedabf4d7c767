using UnityEngine;

/// <summary>
/// The game speed buttons; each child carries a "selection" mark, and the first is normal speed.
/// </summary>
public class SpeedGameGUI : MonoBehaviour
{
    public void ResetButtons()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            transform.GetChild(i).Find("selection").gameObject.SetActive(i == 0);
        }
    }
}
