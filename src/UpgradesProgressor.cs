using UnityEngine;

/// <summary>
/// An upgrade level bar: each child is one step, lit while the progress reaches it.
/// </summary>
public class UpgradesProgressor : MonoBehaviour
{
    private int m_progress = 0;

    public void SetProgress(int progress)
    {
        m_progress = progress;

        for (int i = 0; i < transform.childCount; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(i < progress);
        }
    }

    public bool IsFull()
    {
        return m_progress >= transform.childCount;
    }
}
