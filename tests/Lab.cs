/*
 * Gives each test an isolated world and short ways to drive and inspect it. The constructor resets
 * the engine, points persistentDataPath at a new temporary folder, fixes platform, Steam language
 * and achievements, and returns the scripts' static fields to their starting values before
 * registering the scenes. Dispose resets again and deletes that folder.
 */
using System;
using System.IO;
using System.Reflection;
using Steamworks;
using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts with a fresh engine, a fresh data folder and the example's scenes.
public abstract class Lab : IDisposable
{
    protected Lab()
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("lab").FullName;
        Application.platform = RuntimePlatform.WindowsPlayer;
        SteamUtils.uiLanguage = "english";
        SteamUserStats.ResetAllStats(true);
        Localization.currentLanguage = Language.EN;
        // Without these resets, music, cartoon, achievement, purchase and ad state would carry
        // over from the previous test.
        SetStatic(typeof(MusicController), "_changeMusicNow", false);
        SetStatic(typeof(MusicController), "_needCheckAfterChange", false);
        SetStatic(typeof(MusicController), "currentMusicType", MusicType.NONE);
        SetStatic(typeof(MusicController), "targetMusicType", MusicType.NONE);
        SetStatic(typeof(MainMenuGUI), "CARTOON_WAS_CREATED", false);
        SetStatic(typeof(GameSave), "m_completedAchievements", new bool[132]);
        SetStatic(typeof(GameSave), "m_brokenAchievementsUnlocked", false);
        SetStatic(typeof(IAPManager), "_hasFullVersion", false);
        SetStatic(typeof(Heyzap.HZInterstitialAd), "s_loaded", false);
        Game.state = "build";
        Scenes.Register();
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(Application.persistentDataPath, true);
    }

    protected static void SetStatic(Type type, string field, object value)
    {
        // If the name is misspelt, GetField returns null and SetValue throws a
        // NullReferenceException.
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    protected static void Frames(int count = 1)
    {
        for (int i = 0; i < count; ++i)
        {
            // Each frame advances 0.1 s, so OpenMenu and OpenGame run half a second.
            Engine.RunFrame(0.1f);
        }
    }

    // Each scene opens and runs until its music has faded in, as a player waits for it.
    protected static MainMenuGUI OpenMenu()
    {
        GameMode.SetGameMode(GameMode.M_MAIN_MENU);
        Frames(5);
        return GameObject.Find("Canvas").GetComponent<MainMenuGUI>();
    }

    protected static GUIManager OpenGame(int mode = GameMode.M_LAB_STORY)
    {
        GameMode.SetGameMode(mode);
        Frames(5);
        return GameObject.Find("Canvas").GetComponent<GUIManager>();
    }

    protected static void ExitToMenu()
    {
        GameObject.Find("Canvas").GetComponent<PauseMenu>().ExitToMainMenuNow();
        Frames(5);
    }

    // "Root/child/path" from an active root object.
    protected static Transform Find(string path)
    {
        int slash = path.IndexOf('/');
        // GameObject.Find resolves only the first segment. The rest goes through Transform.Find,
        // which also reaches inactive children, so Shown can report hidden objects.
        Transform root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash)).transform;
        return slash < 0 ? root : root.Find(path.Substring(slash + 1));
    }

    protected static T Get<T>(string path)
    {
        return Find(path).GetComponent<T>();
    }

    protected static string Label(string path)
    {
        return Get<UnityEngine.UI.Text>(path).text;
    }

    protected static bool Shown(string path)
    {
        return Find(path).gameObject.activeInHierarchy;
    }

    protected static bool Achieved(string name)
    {
        bool achieved;
        SteamUserStats.GetAchievement(name, out achieved);
        return achieved;
    }

    // What the save on disk holds now.
    protected static GameData SavedData()
    {
        // Reading the file rather than GameSave.gameData checks what was actually written.
        using (FileStream file = File.OpenRead(Application.persistentDataPath + "/gameSave0182.gd"))
        {
#pragma warning disable SYSLIB0011
            return (GameData)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(file);
#pragma warning restore SYSLIB0011
        }
    }
}
