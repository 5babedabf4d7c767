// Plays the host: builds the scenes, runs frames and clicks through the main flow as a player
// would, printing what each screen shows. The save is kept between runs in the folder below.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Calls Engine.RunFrame count times with a step of 0.1, so Frames(3) advances the engine by
    /// 0.3 in total, one frame at a time.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            Engine.RunFrame(0.1f);
        }
    }

    /// <summary>
    /// The part before the first slash names a top-level object, found with GameObject.Find, and
    /// the rest is looked up beneath it with Transform.Find. For example,
    /// "Canvas/doors_holder/doors_pc" finds "Canvas", then "doors_holder/doors_pc" under it, and a
    /// path with no slash returns the root itself. A root that is not found leaves root null, so
    /// reading its transform throws.
    /// </summary>
    static Transform Find(string path)
    {
        int slash = path.IndexOf('/');
        GameObject root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
        return slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
    }

    // The active labels under an object, and the panels asked for.
    static void Screen(string title, string root, params string[] panels)
    {
        Console.WriteLine("== " + title);
        // Passing false leaves out labels on inactive objects, so text inside hidden panels is not
        // printed; labels with empty text are skipped as well.
        foreach (Text text in Find(root).GetComponentsInChildren<Text>(false))
        {
            if (text.text != string.Empty)
            {
                // The parent's name is added in brackets because many labels share the name
                // "Text", such as the one under each menu button.
                Console.WriteLine("  " + text.gameObject.name + (text.transform.parent != null ? " (" + text.transform.parent.gameObject.name + ")" : "") + ": " + text.text);
            }
        }
        foreach (string panel in panels)
        {
            // Panel paths are relative to root. activeInHierarchy is false when the panel or any
            // of its parents is inactive, so "hidden" can come from a hidden ancestor.
            Console.WriteLine("  [" + panel + "] " + (Find(root + "/" + panel).gameObject.activeInHierarchy ? "shown" : "hidden"));
        }
    }

    public static void Main()
    {
        // The save folder is set before the first scene loads, so GameSave works under this temp
        // folder; the fixed folder name lets the save, and its write count printed below, carry
        // over from run to run.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "lab-example-save");
        Directory.CreateDirectory(Application.persistentDataPath);
        // Registers the scene builders and prefabs, which must happen before LoadScene can build
        // "main_menu".
        Scenes.Register();

        SceneManager.LoadScene("main_menu", LoadSceneMode.Single);
        Frames(3);
        Console.WriteLine("Save at " + Application.persistentDataPath + ", written " + GameSave.gameData.m_version + " times before this run");
        Screen("Main menu", "Canvas/doors_holder/doors_pc/doorLeft", "mainMenuButtons/sandbox_help");

        MainMenuGUI menu = GameObject.Find("Canvas").GetComponent<MainMenuGUI>();
        menu.OptionsShow();
        Slider music = Find("Canvas/doors_holder/doors_pc/doorRight/options/music").GetComponent<Slider>();
        // Setting the value fires the slider's onValueChanged listener, which WireOptions
        // connected to MainMenuGUI.MusicLEvel; that is how SoundManager.musicVolume has changed by
        // the time it is printed.
        music.value = music.maxValue / 2;
        Console.WriteLine("== Options: music slider " + music.value + " of " + music.maxValue + ", kept as " + SoundManager.musicVolume + " dB");
        // Setting the dropdown value fires its listener, which passes the dropdown to SetLanguage,
        // so Localization.currentLanguage is already changed when the labels are printed; the
        // language is then set back to EN.
        Find("Canvas/doors_holder/doors_pc/doorRight/options/lang").GetComponent<Dropdown>().value = (int)Language.DE;
        Screen("Language: " + Localization.currentLanguage, "Canvas/doors_holder/doors_pc");
        Find("Canvas/doors_holder/doors_pc/doorRight/options/lang").GetComponent<Dropdown>().value = (int)Language.EN;
        menu.OptionsShow();

        menu.PlayButtonClickNew();
        Frames(1);
        // A single frame after the play click, the loading text and the menu buttons are checked;
        // the four frames after that run before the game scene's Canvas paths are looked up.
        Screen("Play story", "Canvas/doors_holder/doors_pc", "loading_text", "doorLeft/mainMenuButtons");
        Frames(4);
        Screen("Game: building", "Canvas", "BuildingGUI_holder/BuildingGUI_pc/start", "tutorial_holder");
        Console.WriteLine("  tutorial stage " + GameSave.GetTutorialProgress() + ", dollars " + PlayerMoney.GetDollars() + ", euros " + PlayerMoney.GetEuros());

        GUIManager gui = GameObject.Find("Canvas").GetComponent<GUIManager>();
        // The mine tutorial button is clicked only at tutorial stage 0, so a save that has already
        // passed that stage skips this step.
        if (GameSave.GetTutorialProgress() == 0)
        {
            Find("Canvas/tutorial_holder/Tutorial(Clone)/1/mine").GetComponent<PlaceMineTutorialButton>().ClickF();
            Console.WriteLine("== Mine button: tutorial stage " + GameSave.GetTutorialProgress());
        }
        // The x position is the number of objects already in the save, so each run places its new
        // weapon at an x no earlier run has used.
        GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>().CreateObject(3, Quaternion.identity, new Vector3(GameSave.gameData.m_objects.Count, 1, 0), true, true, 0, Vector3.one, 0f);
        Console.WriteLine("== Weapon placed: " + GameSave.gameData.m_objects.Count + " weapons in the save");

        // Each panel is shown, given frames to run, printed and hidden again before the next one
        // is opened.
        gui.ShowDamageGUI();
        Frames(1);
        Screen("Damage panel", "Canvas/DamageGUI");
        gui.HideDamageGUI();

        gui.ShowUpgradesGUI();
        Frames(2);
        Screen("Upgrades panel", "Canvas/UpgradesGUI_holder/UpgradesGUI_pc");
        gui.HideUpgradesGUI();

        Game game = GameObject.Find("Game").GetComponent<Game>();
        game.StartGame();
        Frames(2);
        // Game.state is the static string that StartGame sets to "play" and StopGame sets back to
        // "build".
        Screen("Run (state " + Game.state + ")", "Canvas", "IngameGUI_holder/IngameGUI_pc", "SpeedGameGUI_holder/SpeedGameGUI_pc", "BuildingGUI_holder/BuildingGUI_pc");
        game.StopGame();
        Console.WriteLine("== Run stopped: state " + Game.state);

        PauseMenu pause = GameObject.Find("Canvas").GetComponent<PauseMenu>();
        pause.Show();
        Screen("Pause menu", "Canvas/doors_holder/doors_pc/doorLeft/mainMenuButtons");
        pause.ExitToMainMenu();
        // Ten frames run after leaving the pause menu, before the main menu's Canvas is looked up
        // again.
        Frames(10);
        Screen("Back in the main menu", "Canvas/doors_holder/doors_pc/doorLeft");
    }
}
