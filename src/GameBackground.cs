/*
 * Switches a background kept across scene loads between a normal scene and a black scene, and
 * passes door open and close requests to a BackgroundDoor under its own hierarchy.
 */
using UnityEngine;

public class GameBackground : MonoBehaviour
{
    GameObject m_black;
    GameObject m_normal;
    SpriteRenderer m_bg;
    BackgroundDoor m_door;
    GameObject m_countStarts = null;

    void Start ()
    {
        // Children are found by name once; if any named child is missing, these lookups throw
        // before the rest of Start runs.
        m_normal = transform.Find("scene").gameObject;
        m_black = transform.Find("black_scene").gameObject;
        m_door = transform.Find("door").Find("holder").Find("border").GetComponent<BackgroundDoor>();
        m_bg = transform.Find("scene").GetComponent<SpriteRenderer>();

        // DontDestroyOnLoad keeps this object alive across scene loads.
        DontDestroyOnLoad(this);

        m_countStarts = transform.Find("countStarts").gameObject;

        ShowNormal();
    }

    void Update ()
    {
	}

    public void ShowBlack()
    {
        m_black.SetActive(true);
        m_normal.SetActive(false);

        if (m_countStarts != null)
        {
            
        }
    }

    public void ShowNormal()
    {
        m_black.SetActive(false);
        m_normal.SetActive(true);

        if (m_countStarts != null)
        {
            
        }
    }

    public void OpenDoors()
    {
        // OpenDoors and CloseDoors need Start to have run first, since m_door is null until then.
        m_door.Open();
    }

    public void CloseDoors()
    {
        m_door.Close();
    }

    public void PutOnBot()
    {
        
    }
}
