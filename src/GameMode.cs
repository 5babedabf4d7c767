/*
 * Keeps the current game mode in a static field that lasts across scenes. Setting the mode loads
 * the matching scene. Later calls to LoadGame and UpdateDamageRecord read that field to choose the
 * story or sandbox save paths. SetGameMode therefore has to run before LoadGame for the right lab
 * data to be rebuilt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMode : MonoBehaviour
{
    static int m_mode = M_NONE;

    public const int M_NONE = 0;
    public const int M_LAB_STORY = 1;
    public const int M_LAB_SANDBOX = 2;

    public const int M_MAIN_MENU = 100;

	void Start ()
    {
        DontDestroyOnLoad(gameObject);
	}

    void Update ()
    {
	}

    public static void SetGameMode(int mode)
    {
        m_mode = mode;

        // Only M_MAIN_MENU loads the menu scene; every other value, including M_NONE, loads the
        // building scene.
        if (m_mode == M_MAIN_MENU)
        {
            SceneManager.LoadScene("main_menu", LoadSceneMode.Single);
        }
        else
        {
            SceneManager.LoadScene("building_scene_new", LoadSceneMode.Single);
        }
    }

    /// <summary>
    /// This is an instance method, but it returns the shared static mode.
    /// </summary>
    public int GetGameMode()
    {
        return m_mode;
    }

    public static bool GetInSandbox()
    {
        return (m_mode == M_LAB_SANDBOX);
    }

    public static void LoadGame()
    {
        // Counters and achievement numbering are reset before the save file is read and its
        // objects are rebuilt.
        WeaponsCounter.ResetCounters();
        BaseAchievement.ResetNextID();

        GameSave.Load();

        // Game.state is set to "build" before the lab objects are placed.
        Game.state = "build";

        switch (m_mode)
        {
            case M_LAB_STORY:
                GameSave.LoadLabStory();
                break;
            case M_LAB_SANDBOX:
                GameSave.LoadLabSandbox();
                break;
            default:
                break;
        }
    }

    public static void UpdateDamageRecord(int val)
    {
        // Under M_NONE or M_MAIN_MENU no record is written.
        switch (m_mode)
        {
            case M_LAB_STORY:
                GameSave.UpdateLabStoryDamageRecord(val);
                break;
            case M_LAB_SANDBOX:
                GameSave.UpdateLabSandboxDamageRecord(val);
                break;
            default:
                break;
        }
    }
}
