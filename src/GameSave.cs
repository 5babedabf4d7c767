/*
 * Keeps one GameData in a static field, writes it with BinaryFormatter to a file under
 * Application.persistentDataPath, and reads it back on Awake. Load either restores the file, with
 * ParseData pushing money and achievement flags into PlayerMoney and the static flag array, or
 * starts a new game and writes a first save at once. LoadLabStory or LoadLabSandbox then rebuilds
 * saved objects on the PlacementGrid and sets up the GUI for that mode. IN_LOAD_GAME is raised
 * while saved data is applied. Steam achievements go to MySteamManager and are recorded in the
 * save data.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

public class GameSave: MonoBehaviour
{
    /// <summary>
    /// All static members read and write this one instance; Awake replaces it before loading.
    /// </summary>
    static GameData m_gameData = new GameData();
    /// <summary>
    /// Set while saved data is applied. It is cleared at the end of each lab load and, after a file
    /// load, by Update a few frames later.
    /// </summary>
    public static bool IN_LOAD_GAME = false;
    /// <summary>
    /// Static and never saved, so the three early Steam achievements are granted at most once per
    /// run.
    /// </summary>
    static bool m_brokenAchievementsUnlocked = false;
    /// <summary>
    /// Frame count since the last file load; Update uses it to delay clearing IN_LOAD_GAME.
    /// </summary>
    static int m_counter = 0;
    static bool m_canSkipCartoon = false;
    static bool m_inExitLoadGame = false;
    /// <summary>
    /// One flag per achievement index from 0 to 131. After ParseData it refers to the same array as
    /// the save data, so writes here also reach m_gameData.
    /// </summary>
    static bool[] m_completedAchievements = new bool[132];

    public static GameData gameData
    {
        set { m_gameData = value; }
        get { return m_gameData; }
    }

    /// <summary>
    /// These ids index m_completedSteamAchievements and select the Steam name in
    /// OpenSteamAchievement. They run from 0 to 36, which gives the count of 37.
    /// </summary>
    public const int A_BEGINNING = 0;
    public const int A_FIRST_ACHIEVEMENT = 1;
    public const int A_HALF = 2;
    public const int A_ALL_ACHIEVEMENTS = 3;
    public const int A_TUTORIAL_COMPLETED = 4;
    public const int A_BULETALITY = 5;
    public const int A_Plasmality = 6;
    public const int A_Bladeality = 7;
    public const int A_Sawality = 8;
    public const int A_Portality = 9;
    public const int A_Fireality = 10;
    public const int A_Rocketality = 11;
    public const int A_Blackholeality = 12;
    public const int A_Bombality = 13;
    public const int A_Lightningality = 14;
    public const int A_Gravitality = 15;
    public const int A_Maceality = 16;
    public const int A_Shurikenality = 17;
    public const int A_Piranhality = 18;
    public const int A_Shotgunality = 19;
    public const int A_Discality = 20;
    public const int A_Laserality = 21;
    public const int A_Fatality = 22;
    public const int A_Stakeality = 23;
    public const int A_Poisonality = 24;
    public const int A_Spikeality = 25;
    public const int A_Monstrality = 26;
    public const int A_Frozenality = 27;
    public const int A_Grenadality = 28;
    public const int A_Wallality = 29;
    public const int A_dummy = 30;
    public const int A_D20000 = 31;
    public const int A_D30000 = 32;
    public const int A_boss = 33;
    public const int A_Springality = 34;
    public const int A_Crossbowality = 35;
    public const int A_Minality = 36;
    public const int TOTAL_STEAM_ACHIEVEMENTS = 37;

    /// <summary>
    /// Compared against m_gameData.m_tutorialProgress, for example in LoadLabStory.
    /// </summary>
    public const int TUTORIAL_0 = 0;
    public const int TUTORIAL_1 = 1;
    public const int TUTORIAL_2 = 2;
    public const int TUTORIAL_3 = 3;
    public const int TUTORIAL_4 = 4;
    public const int TUTORIAL_5 = 5;
    public const int TUTORIAL_6 = 6;
    public const int TUTORIAL_7 = 7;
    public const int TUTORIAL_8 = 8;

    private const string RELEASE_SAVE_NAME = "/gameSave0182.gd";
    /// <summary>
    /// Appended to Application.persistentDataPath by both Save and Load.
    /// </summary>
    private const string SaveName = "/gameSave0182.gd";

    void Awake()
    {
        // New GameData drops any earlier static contents, so Load starts from a fresh object or
        // from the file.
        DontDestroyOnLoad(this);
        m_gameData = new GameData();
        Load();
    }

    void Update()
    {
        // After Load sets m_counter to 0, the counter goes 0 to 1 and then 1 to 2. The third
        // Update sees 2 and clears both flags, so IN_LOAD_GAME stays set for two more frames.
        if(m_inExitLoadGame)
        {
            if(m_counter >= 2)
            {
                m_inExitLoadGame = false;
                IN_LOAD_GAME = false;
            }
            ++m_counter;
        }
    }

    public static void SetInLoadGame(bool val)
    {
        IN_LOAD_GAME = val;
    }

    public static void ClearStoryObjects()
    {
        // Removes only the story layout; sandbox objects stay.
        m_gameData.m_objects.Clear();
    }

    public static void ClearStoryWeapons()
    {
        // A fresh array marks all 39 story weapons as closed.
        m_gameData.m_openedWeaponsStory = new bool[39];
    }

    public static void Save()
    {
        // In sandbox, money and achievement flags are not copied, so the story values already in
        // m_gameData are written unchanged.
        if(!GameMode.GetInSandbox())
        {
            m_gameData.m_euros = PlayerMoney.GetEuros();
            m_gameData.m_dollars = PlayerMoney.GetDollars();
            m_gameData.m_completedAchievements = m_completedAchievements;
        }

        // The version counter goes up by one on every save.
        ++m_gameData.m_version;

        BinaryFormatter formatter = new BinaryFormatter();
        // FileMode.Create replaces any existing file, so each save is a full rewrite.
        FileStream file = File.Open(Application.persistentDataPath + SaveName, FileMode.Create);

        formatter.Serialize(file, m_gameData);
        file.Close();
    }

    public static void Load()
    {
        bool pass = false;

        string loadPath = Application.persistentDataPath + SaveName;

        if (File.Exists(loadPath))
        {
            // Raised before objects and money are restored; Update clears it later through
            // m_inExitLoadGame.
            IN_LOAD_GAME = true;
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(loadPath, FileMode.Open))
            {
                // The as cast gives null if the file holds some other type.
                m_gameData = bf.Deserialize(file) as GameData;
            }
            // Runs right after deserializing, so older saves get their missing fields filled in
            // before anything reads them.
            ParseData();
            m_inExitLoadGame = true;
            m_counter = 0;
            pass = true;

            // A story damage record above 70 grants the three early achievements once per run. For
            // example, a record of 120 sends BEGINNING, FIRST_ACHIEVEMENT and TUTORIAL_COMPLETED.
            if(m_gameData.m_damageRecordStory > 70 && !m_brokenAchievementsUnlocked)
            {
                m_brokenAchievementsUnlocked = true;
                OpenSteamAchievement(A_BEGINNING);
                OpenSteamAchievement(A_FIRST_ACHIEVEMENT);
                OpenSteamAchievement(A_TUTORIAL_COMPLETED);
            }
        }

        // Set in both branches, and before the first save of a new game, so the new file also
        // stores true.
        m_gameData.m_cartoonShown = true;

        if(!pass)
        {
            //Начало новой игры
            for (int i = 0; i < 39; ++i)
            {
                // One zero upgrade level per weapon slot, 39 in all, matching the length of the
                // other per-weapon arrays.
                m_gameData.m_upgrades.Add(0);
            }

            PlayerMoney.ResetMoney();
            // Save copies PlayerMoney's reset amounts into the data, unless sandbox mode is on.
            Save();
        }
        else
        {
            // Set only when a save file existed.
            m_canSkipCartoon = true;
        }
    }

    public static void LoadLabStory()
    {
        PlacementGrid grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();

        // Raised while each object is recreated with saved position (z forced to 0), rotation,
        // scale, placement and rotation speed.
        IN_LOAD_GAME = true;
        for (int i = 0; i < m_gameData.m_objects.Count; ++i)
        {
            ObjectType obj = m_gameData.m_objects[i];
            Vector3 pos = new Vector3(obj.pos.x, obj.pos.y, 0.0f);
            Quaternion rot = obj.rotation;

            grid.CreateObject(obj.type, rot, pos, false, false, obj.placementType,
                              obj.scale, obj.rotationSpeed);
        }
        IN_LOAD_GAME = false;

        GUIManager guiManager = GameObject.Find("Canvas").GetComponent<GUIManager>();
        guiManager.GetUpgradesGUI().SetWeaponLevels(m_gameData.m_upgrades);
        // Visibility levels only rise: 1 always, 2 from TUTORIAL_3, 4 from TUTORIAL_7. Each later
        // call overrides the one before it, so a progress of 5 ends at level 2.
        guiManager.GetBaseGUI().SetVisibleAchievements(1);

        if (m_gameData.m_tutorialProgress >= TUTORIAL_3)
        {
            guiManager.GetBaseGUI().SetVisibleAchievements(2);
        }

        if (m_gameData.m_tutorialProgress >= TUTORIAL_7)
        {
            guiManager.GetBaseGUI().SetVisibleAchievements(4);
        }

        // Runs after the upgrade levels and achievement visibility have been set.
        guiManager.GetAchievementProgress().UpdateProgress();
        guiManager.GetHealthGUI().SetRecordDamage(m_gameData.m_damageRecordStory, false, true);     
    }

    public static void LoadLabSandbox()
    {
        PlacementGrid grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();

        // Same rebuild as the story lab, but it reads the separate sandbox object list.
        IN_LOAD_GAME = true;
        for (int i = 0; i < m_gameData.m_objectsSandbox.Count; ++i)
        {
            ObjectType obj = m_gameData.m_objectsSandbox[i];
            Vector3 pos = new Vector3(obj.pos.x, obj.pos.y, 0.0f);
            Quaternion rot = obj.rotation;

            grid.CreateObject(obj.type, rot, pos, false, false, obj.placementType,
                              obj.scale, obj.rotationSpeed);
        }
        IN_LOAD_GAME = false;

        GUIManager guiManager = GameObject.Find("Canvas").GetComponent<GUIManager>();
        // Sandbox ignores saved upgrades, maxes every weapon, opens all weapons and hides the
        // story tutorial and achievement GUI.
        guiManager.GetUpgradesGUI().SetWeaponLevelsToMax();
        guiManager.GetBaseGUI().SetVisibleAchievements(0);
        guiManager.GetBaseGUI().ShowSandboxLabel();
        guiManager.GetHealthGUI().SetRecordDamage(m_gameData.m_damageRecordSandbox, false, true);

        guiManager.GetHealthGUI().HideWeaponsBar();
        guiManager.GetBuildingGUI().OpenAllWeapons();
        guiManager.GetBuildingGUI().ShowStartGame();
        guiManager.HideTutorialHolder();
        guiManager.GetAchievementProgress().Hide();

        // Euros are zeroed in PlayerMoney only; Save does not copy money while in sandbox, so the
        // stored story money is kept.
        PlayerMoney.ZeroEuros();
    }

    public static void ParseData()
    {
        // A save without m_openedWeaponsStory gets a fresh array, and its m_damageRecord becomes
        // the story record.
        if(m_gameData.m_openedWeaponsStory == null) {
            m_gameData.m_openedWeaponsStory = new bool[39];
            m_gameData.m_damageRecordStory = m_gameData.m_damageRecord;
        }

        PlayerMoney.LoadMoney(m_gameData.m_dollars, m_gameData.m_euros);
        // Shares the loaded array instead of copying it; CompleteAchievement and
        // ResetStoryProgress then change the save data directly.
        m_completedAchievements = m_gameData.m_completedAchievements;
    }

    /// <summary>
    /// Returns the first index at or after startFrom that is not completed, or
    /// ACHIEVEMENTS_ORDER.Count if none is left or startFrom is already past the end. For example,
    /// flags [true, true, false] with startFrom 0 give 2.
    /// </summary>
    public static int GetNextAchievementId(int startFrom)
    {
        for(int i = startFrom; i < BaseAchievement.ACHIEVEMENTS_ORDER.Count; ++i)
        {
            if(!m_completedAchievements[i])
            {
                return i;
            }
        }

        return BaseAchievement.ACHIEVEMENTS_ORDER.Count;
    }

    public static void SetUpgrades(int[] upgrades)
    {
        // Copies exactly the first 39 entries; a shorter array throws IndexOutOfRangeException
        // after the list has already been cleared.
        m_gameData.m_upgrades.Clear();

        for (int i = 0; i < 39; ++i)
        {
            m_gameData.m_upgrades.Add(upgrades[i]);
        }
    }

    public static void SetObjects(List<GameObject> objects)
    {
		// Each object must carry both GridElement and BaseWeapon, or the lookups below throw
		// partway through, leaving the list partly rebuilt.
		m_gameData.m_objects.Clear();

		for (int i = 0; i < objects.Count; ++i)
		{
			GameObject obj = objects[i];

			GridElement element = obj.GetComponent<GridElement>();

			ObjectType objType = new ObjectType();
			// World position and rotation are stored, but only local scale; LoadLabStory passes
			// them back to PlacementGrid.CreateObject.
			objType.pos = obj.transform.position;
			objType.scale = obj.transform.localScale;
			objType.rotation = obj.transform.rotation;
			objType.type = element.GetWeaponType();
			objType.placementType = element.GetMyPlacement();
			objType.rotationSpeed = obj.GetComponent<BaseWeapon>().m_rotationSpeed;

			m_gameData.m_objects.Add(objType);
		}
    }

    public static void SetSandboxObjects(List<GameObject> objects)
    {
        // Same capture as SetObjects, kept in the separate sandbox list so the two layouts never
        // mix.
        m_gameData.m_objectsSandbox.Clear();

        for (int i = 0; i < objects.Count; ++i)
        {
            GameObject obj = objects[i];
            
            GridElement element = obj.GetComponent<GridElement>();

            ObjectType objType = new ObjectType();
            objType.pos = obj.transform.position;
            objType.scale = obj.transform.localScale;
            objType.rotation = obj.transform.rotation;
            objType.type = element.GetWeaponType();
            objType.placementType = element.GetMyPlacement();
			objType.rotationSpeed = obj.GetComponent<BaseWeapon>().m_rotationSpeed;

            m_gameData.m_objectsSandbox.Add(objType);
        }
    }

    public static void CompleteAchievement(int id)
    {
        // The id must be in 0 to 131. The flag is written to disk only on the next story-mode
        // Save.
        m_completedAchievements[id] = true;
    }

    public static uint GetCompletedAchievementNum()
    {
        uint num = 0;

        // Counts over all 132 slots, not just those in ACHIEVEMENTS_ORDER.
        for (int i = 0; i < 132; ++i)
        {
            if (m_completedAchievements[i]) { ++num; }
        }

        return num;
    }

    public static bool CartoonShown()
    {
        return m_gameData.m_cartoonShown;
    }

    public static void SetCartoonShown()
    {
        m_gameData.m_cartoonShown = true;
    }

    public static int GetTutorialProgress()
    {
        return m_gameData.m_tutorialProgress;
    }

    public static void SetTutorialProgress2(int val)
    {
        // Overwrites the progress with any value, including a lower one.
        m_gameData.m_tutorialProgress = val;
    }

    public static bool IsSteamAchievementOpened(int id)
    {
        // Only these three ids report their stored state; every other id returns false even if it
        // was recorded.
        if(id == A_BEGINNING || id == A_FIRST_ACHIEVEMENT || id == A_TUTORIAL_COMPLETED) {
            return m_gameData.m_completedSteamAchievements[id];
        }

        return false;
    }

    public static bool IsSandboxAvailable()
    {
        return m_gameData.m_sandboxAvaible;
    }

    public static void OpenSandbox()
    {
        // Only the first opening shows the GUI notice and saves at once; later calls do nothing.
        if(!m_gameData.m_sandboxAvaible)
        {
            GameObject.Find("Canvas").GetComponent<GUIManager>().ShowSandboxOpen();
            m_gameData.m_sandboxAvaible = true;
            GameSave.Save();
        }
    }

    public static void OpenSteamAchievement(int id, uint param1 = 0, uint param2 = 0, bool doSave = true)
    {
        // This local decides whether the id is recorded in m_completedSteamAchievements.
        bool doSave_ = true;

        switch (id)
        {
            case A_BEGINNING:
                MySteamManager.SetAchievement("BEGINNING");
                break;
            case A_FIRST_ACHIEVEMENT:
                MySteamManager.SetAchievement("FIRST_ACHIEVEMENT");
                break;
            case A_HALF:
                // HALF and ALL unlock only when param1 equals param2, but the stat is always set
                // to param1. For example, param1 10 and param2 66 only update the stat and record
                // nothing.
                doSave_ = false;
                if(param1 == param2) {
                    MySteamManager.SetAchievement("HALF_ACHIEVEMENTS");
                    doSave_ = true;
                }
                MySteamManager.SetStat("opened_achievements", param1);
                break;
            case A_ALL_ACHIEVEMENTS:
                doSave_ = false;
                if(param1 == param2) {
                    MySteamManager.SetAchievement("ALL_ACHIEVEMENTS");
                    doSave_ = true;
                }
                MySteamManager.SetStat("opened_achievements", param1);
                break;
            case A_TUTORIAL_COMPLETED:
                MySteamManager.SetAchievement("TUTORIAL_COMPLETED");
                break;
            case A_BULETALITY:
                MySteamManager.SetAchievement("BULETALITY");
                break;
            case A_Plasmality:
                MySteamManager.SetAchievement("Plasmality");
                break;
            case A_Bladeality:
                MySteamManager.SetAchievement("Bladeality");
                break;
            case A_Sawality:
                MySteamManager.SetAchievement("Sawality");
                break;
            case A_Portality:
                MySteamManager.SetAchievement("Portality");
                break;
            case A_Fireality:
                MySteamManager.SetAchievement("Fireality");
                break;
            case A_Rocketality:
                MySteamManager.SetAchievement("Rocketality");
                break;
            case A_Blackholeality:
                MySteamManager.SetAchievement("Blackholeality");
                break;
            case A_Bombality:
                MySteamManager.SetAchievement("Bombality");
                break;
            case A_Lightningality:
                MySteamManager.SetAchievement("Lightningality");
                break;
            case A_Gravitality:
                MySteamManager.SetAchievement("Gravitality");
                break;
            case A_Maceality:
                MySteamManager.SetAchievement("Maceality");
                break;
            case A_Shurikenality:
                MySteamManager.SetAchievement("Shurikenality");
                break;
            case A_Piranhality:
                MySteamManager.SetAchievement("Piranhality");
                break;
            case A_Shotgunality:
                MySteamManager.SetAchievement("Shotgunality");
                break;
            case A_Discality:
                MySteamManager.SetAchievement("Discality");
                break;
            case A_Laserality:
                MySteamManager.SetAchievement("Laserality");
                break;
            case A_Fatality:
                MySteamManager.SetAchievement("Fatality");
                break;
            case A_Stakeality:
                MySteamManager.SetAchievement("Stakeality");
                break;
            case A_Poisonality:
                MySteamManager.SetAchievement("Poisonality");
                break;
            case A_Spikeality:
                MySteamManager.SetAchievement("Spikeality");
                break;
            case A_Monstrality:
                MySteamManager.SetAchievement("Monstrality");
                break;
            case A_Frozenality:
                MySteamManager.SetAchievement("Frozenality");
                break;
            case A_Grenadality:
                MySteamManager.SetAchievement("Grenadality");
                break;
            case A_Wallality:
                MySteamManager.SetAchievement("Wallality");
                break;
            case A_dummy:
                MySteamManager.SetAchievement("dummy");
                break;
            case A_D20000:
                MySteamManager.SetAchievement("D20000");
                break;
            case A_D30000:
                MySteamManager.SetAchievement("D30000");
                break;
            case A_boss:
                MySteamManager.SetAchievement("boss");
                break;
            case A_Springality:
                MySteamManager.SetAchievement("Springality");
                break;
            case A_Crossbowality:
                MySteamManager.SetAchievement("Crossbowality");
                break;
            case A_Minality:
                MySteamManager.SetAchievement("Minality");
                break;
        } 

        if(doSave_)
        {
            m_gameData.m_completedSteamAchievements[id] = true;
        }

        // A_boss skips the check, because the check itself opens A_boss; without this the two
        // calls would recurse without end once all are recorded.
        if (id != A_boss)
        {
            CheckAllFatalitiesOpened();
        }

        // Stats are stored after every call, including those that only set a stat.
        MySteamManager.StoreStats();
    }

    private static void CheckAllFatalitiesOpened()
    {
        // Checks 28 weapon achievements: all ids from 5 to 29, plus Springality, Crossbowality and
        // Minality. It leaves out ids 0 to 4, dummy, D20000, D30000 and boss.
        bool val = m_gameData.m_completedSteamAchievements[A_BULETALITY] &&
                   m_gameData.m_completedSteamAchievements[A_Plasmality] &&
                   m_gameData.m_completedSteamAchievements[A_Bladeality] &&
                   m_gameData.m_completedSteamAchievements[A_Sawality] &&
                   m_gameData.m_completedSteamAchievements[A_Portality] &&
                   m_gameData.m_completedSteamAchievements[A_Fireality] &&
                   m_gameData.m_completedSteamAchievements[A_Rocketality] &&
                   m_gameData.m_completedSteamAchievements[A_Blackholeality] &&
                   m_gameData.m_completedSteamAchievements[A_Bombality] &&
                   m_gameData.m_completedSteamAchievements[A_Lightningality] &&
                   m_gameData.m_completedSteamAchievements[A_Gravitality] &&
                   m_gameData.m_completedSteamAchievements[A_Maceality] &&
                   m_gameData.m_completedSteamAchievements[A_Shurikenality] &&
                   m_gameData.m_completedSteamAchievements[A_Piranhality] &&
                   m_gameData.m_completedSteamAchievements[A_Shotgunality] &&
                   m_gameData.m_completedSteamAchievements[A_Discality] &&
                   m_gameData.m_completedSteamAchievements[A_Laserality] &&
                   m_gameData.m_completedSteamAchievements[A_Fatality] &&
                   m_gameData.m_completedSteamAchievements[A_Stakeality] &&
                   m_gameData.m_completedSteamAchievements[A_Poisonality] &&
                   m_gameData.m_completedSteamAchievements[A_Spikeality] &&
                   m_gameData.m_completedSteamAchievements[A_Monstrality] &&
                   m_gameData.m_completedSteamAchievements[A_Frozenality] &&
                   m_gameData.m_completedSteamAchievements[A_Grenadality] &&
                   m_gameData.m_completedSteamAchievements[A_Wallality] &&
                   m_gameData.m_completedSteamAchievements[A_Springality] &&
                   m_gameData.m_completedSteamAchievements[A_Crossbowality] &&
                   m_gameData.m_completedSteamAchievements[A_Minality];

        if (val)
        {
            OpenSteamAchievement(A_boss);
        }
    }

    public static void ResetTutorialProgress()
    {
        m_gameData.m_tutorialProgress = TUTORIAL_0;
    }

    public static void OpenStoryWeapon(int id)
    {
        // id must be in 0 to 38, the length of the story weapons array.
        m_gameData.m_openedWeaponsStory[id] = true;
    }

    public static void UpdateLabStoryDamageRecord(int val)
    {
        // The value is stored as given, with no check against the old record; the caller decides
        // whether it is higher.
        m_gameData.m_damageRecordStory = val;
    }

    public static void UpdateLabSandboxDamageRecord(int val)
    {
        m_gameData.m_damageRecordSandbox = val;
    }

    public static int GetDamageRecord()
    {
        return m_gameData.m_damageRecordStory;
    }

    public static int GetDamageRecordSandbox()
    {
        return m_gameData.m_damageRecordSandbox;
    }

    public static bool CanSkipCartoon()
    {
        return m_canSkipCartoon;
    }

    public static void ResetStoryProgress()
    {
        // Story layout, upgrades, achievement flags, money and story record are reset. Sandbox
        // objects and record, Steam achievements, tutorial progress and opened story weapons are
        // kept.
        m_gameData.m_objects.Clear();
        m_gameData.m_upgrades.Clear();

        for (int i = 0; i < 39; ++i)
        {
            m_gameData.m_upgrades.Add(0);
        }

        for (int i = 0; i < 132; ++i)
        {
            // The shared array is cleared in place, so m_gameData's flags are cleared too; the
            // next line keeps the two linked even if they were not.
            m_completedAchievements[i] = false;
        }

        m_gameData.m_completedAchievements = m_completedAchievements;

        m_gameData.m_euros = 0;
        m_gameData.m_dollars = PlayerMoney.START_DOLLARS;
        m_gameData.m_damageRecordStory = 0;
        
        // Save then copies PlayerMoney's reset amounts over the euros and dollars set above,
        // unless sandbox mode is on.
        PlayerMoney.ResetMoney();
        Save();
    }
}
