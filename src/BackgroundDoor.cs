using UnityEngine;

/// <summary>
/// The door in the game background, opened and closed by its animator.
/// </summary>
public class BackgroundDoor : MonoBehaviour
{
    public void Open()
    {
        GetComponent<Animator>().SetTrigger("open");
    }

    public void Close()
    {
        GetComponent<Animator>().SetTrigger("close");
    }
}
