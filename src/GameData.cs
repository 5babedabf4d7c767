using System.Collections.Generic;

/// <summary>
/// Everything GameSave writes to disk. m_damageRecord is the record of old saves, from before the
/// story and sandbox records were kept apart; ParseData moves it into m_damageRecordStory.
/// </summary>
[System.Serializable]
public class GameData
{
    public int m_version = 0;
    public int m_dollars = 0;
    public int m_euros = 0;
    public int m_tutorialProgress = GameSave.TUTORIAL_0;
    public int m_damageRecord = 0;
    public int m_damageRecordStory = 0;
    public int m_damageRecordSandbox = 0;
    public bool m_cartoonShown = false;
    public bool m_sandboxAvaible = false;
    public List<int> m_upgrades = new List<int>();
    public List<ObjectType> m_objects = new List<ObjectType>();
    public List<ObjectType> m_objectsSandbox = new List<ObjectType>();
    public bool[] m_openedWeaponsStory = new bool[39];
    public bool[] m_completedAchievements = new bool[132];
    public bool[] m_completedSteamAchievements = new bool[GameSave.TOTAL_STEAM_ACHIEVEMENTS];
}
