using UnityEngine;

/// <summary>
/// The game camera. At the normal size of 5.4 it shows the whole 1920x1080 canvas; zoom halves
/// the size. The pause menu moves it to the menu and back.
/// </summary>
public class MainCamera : MonoBehaviour
{
    public const float NORMAL_SIZE = 5.4f;
    public const float ZOOM_SIZE = 2.7f;
    // Screen pixels per canvas unit, and the canvas shift in y, on a 1920x1080 screen.
    public const float GAME_SCALE_X = 1f;
    public const float HALF_DELTA_Y = 0f;

    public Vector3 m_menuPosition;
    public Vector3 m_gamePosition;

    private Camera Cam()
    {
        return GetComponent<Camera>();
    }

    public float GetSize()
    {
        return Cam().orthographicSize;
    }

    public float GetSizeX()
    {
        return 1920f * GetSize() / NORMAL_SIZE;
    }

    public float GetSizeY()
    {
        return 1080f * GetSize() / NORMAL_SIZE;
    }

    public void SetInZoom(bool inZoom)
    {
        Cam().orthographicSize = inZoom ? ZOOM_SIZE : NORMAL_SIZE;
    }

    public void GoToMenu()
    {
        transform.position = m_menuPosition;
    }

    public void GoToGame()
    {
        transform.position = m_gamePosition;
    }
}
