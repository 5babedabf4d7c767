/*
 * Checks the main menu scene from the player's side: each test opens it through OpenMenu, calls
 * the menu's click handlers or sets its option controls, and reads back labels, button states,
 * animator triggers, sound settings and the save file. The constants build the door, button and
 * options paths that all the tests use.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Lab
{
    const string DOORS = "Canvas/doors_holder/doors_pc/";
    const string BUTTONS = DOORS + "doorLeft/mainMenuButtons/";
    const string OPTIONS = DOORS + "doorRight/options/";

    [Fact]
    public void M1_Open()
    {
        OpenMenu();

        Assert.Equal("PLAY", Label(BUTTONS + "play/Text"));
        Assert.Equal("SANDBOX", Label(BUTTONS + "sandbox/Text"));
        Assert.False(Get<Button>(BUTTONS + "sandbox").interactable);
        Assert.Equal("0/120", Label(BUTTONS + "play/progress_txt"));
        Assert.Equal("0/16100", Label(BUTTONS + "sandbox/progress_txt"));
        // While the sandbox is locked, the bar has the faint alpha 0x3d / 255.
        Assert.Equal(0x3d / 255f, Get<Image>(BUTTONS + "sandbox/progress").color.a, 3);
        AudioSource menuMusic = GameObject.Find("MusicController").GetComponents<AudioSource>()[1];
        Assert.True(menuMusic.isPlaying);
        Assert.Equal("menu_music", menuMusic.clip.name);
        Assert.NotNull(Find("cartoon_holder/CARTOON(Clone)"));

        // With the sandbox open and a record of 40250, the bar fills to 40250 / 80500 = 0.5 and
        // turns green. The target differs from the 16100 shown while the sandbox is locked.
        GameSave.gameData.m_sandboxAvaible = true;
        GameSave.gameData.m_damageRecordSandbox = 40250;
        OpenMenu();

        Assert.True(Get<Button>(BUTTONS + "sandbox").interactable);
        Assert.Equal("40250/80500", Label(BUTTONS + "sandbox/progress_txt"));
        Assert.Equal(0.5f, Find(BUTTONS + "sandbox/progress").localScale.x, 3);
        Assert.Equal(new Color(0, 1, 0x37 / 255f, 1), Get<Image>(BUTTONS + "sandbox/progress").color);
        Assert.False(Shown(BUTTONS + "sandbox_help"));
        // The cartoon appears only on the first menu opening: Lab clears CARTOON_WAS_CREATED, and
        // the second opening creates none.
        Assert.Null(Find("cartoon_holder/CARTOON(Clone)"));
    }

    [Fact]
    public void M2_PlayStoryAfterLoadingText()
    {
        MainMenuGUI menu = OpenMenu();

        menu.PlayButtonClickNew();
        // The sandbox click after Play is ignored, and the game opens in story mode.
        menu.SandboxButtonClick();
        Assert.True(Shown(DOORS + "loading_text"));
        Assert.Equal("LOADING...", Label(DOORS + "loading_text"));
        Assert.False(Shown(BUTTONS.TrimEnd('/')));
        Assert.False(Shown(OPTIONS.TrimEnd('/')));
        // One frame is not enough; the game scene is present after four.
        Frames();
        Assert.Null(GameObject.Find("Game"));

        Frames(3);
        Assert.NotNull(GameObject.Find("Game"));
        Assert.False(GameMode.GetInSandbox());
    }

    [Fact]
    public void M3_OptionsSlidersFollowSoundManager()
    {
        MainMenuGUI menu = OpenMenu();
        Slider music = Get<Slider>(OPTIONS + "music");
        Slider effects = Get<Slider>(OPTIONS + "effects");

        // Before OptionsShow sets the ranges, this 0.01 is expected to leave musicVolume at -5 dB.
        music.value = 0.01f;
        Assert.Equal(-5f, SoundManager.musicVolume, 3);

        menu.OptionsShow();
        Assert.Equal("show", Get<Animator>(OPTIONS.TrimEnd('/')).lastTrigger);
        // The slider ranges are linear forms of decibel limits: music from -80 to -5 dB, effects
        // up to +5 dB. The music slider starts at the current volume.
        Assert.Equal(SoundManager.DecibelToLinear(-80f), music.minValue, 6);
        Assert.Equal(SoundManager.DecibelToLinear(-5f), music.maxValue, 6);
        Assert.Equal(SoundManager.DecibelToLinear(5f), effects.maxValue, 6);
        Assert.Equal(SoundManager.DecibelToLinear(SoundManager.musicVolume), music.value, 6);

        // A change makes the decibel round trip, from linear -20 dB back to -20. allSound is
        // passed straight to AudioListener.volume.
        music.value = SoundManager.DecibelToLinear(-20f);
        Assert.Equal(-20f, SoundManager.musicVolume, 3);
        Get<Slider>(OPTIONS + "allSound").value = 0.5f;
        Assert.Equal(0.5f, AudioListener.volume, 3);

        // A second OptionsShow hides the panel.
        menu.OptionsShow();
        Assert.Equal("hide", Get<Animator>(OPTIONS.TrimEnd('/')).lastTrigger);
    }

    [Fact]
    public void M4_LanguageChangesEveryLabel()
    {
        OpenMenu();

        Get<Dropdown>(OPTIONS + "lang").value = (int)Language.FR;

        Assert.Equal(Language.FR, Localization.currentLanguage);
        Assert.Equal("JOUER", Label(BUTTONS + "play/Text"));
        Assert.Equal("LANGUE", Label(OPTIONS + "t_language"));
        // A missing key gives a marker text that names the key instead of an empty string.
        Assert.Equal("<text: nothing_here not found>", Localization.GetText("nothing_here"));
    }

    [Fact]
    public void M5_AuthorsAndOptionsCloseEachOther()
    {
        MainMenuGUI menu = OpenMenu();
        Animator authors = Get<Animator>(DOORS + "doorRight/authors/Scroll View");
        Animator options = Get<Animator>(OPTIONS.TrimEnd('/'));

        // Authors and options close each other. AuthorsClick toggles its own panel.
        menu.AuthorsClick();
        Assert.True(authors.GetBool("visible"));
        menu.OptionsShow();
        Assert.False(authors.GetBool("visible"));
        Assert.Equal("show", options.lastTrigger);
        menu.AuthorsClick();
        Assert.True(authors.GetBool("visible"));
        Assert.Equal("hide", options.lastTrigger);
        menu.AuthorsClick();
        Assert.False(authors.GetBool("visible"));
    }

    [Fact]
    public void M6_ResetStoryProgress()
    {
        GameSave.gameData.m_damageRecordStory = 5000;
        MainMenuGUI menu = OpenMenu();
        GameSave.CompleteAchievement(3);
        PlayerMoney.LoadMoney(500, 7);
        GameSave.gameData.m_upgrades[2] = 3;
        GameSave.gameData.m_objects.Add(new ObjectType());

        menu.ShowResetProgressMenu();
        Assert.True(Shown(DOORS + "confirm_reset_progress"));
        // The reset writes the save at once: money goes back to 75 dollars and 0 euros, the record
        // and achievements are cleared, and objects are removed.
        menu.ResetStoryProgress();

        GameData saved = SavedData();
        Assert.Equal(75, saved.m_dollars);
        Assert.Equal(0, saved.m_euros);
        Assert.Equal(0, saved.m_damageRecordStory);
        Assert.DoesNotContain(true, saved.m_completedAchievements);
        Assert.Equal(0, saved.m_upgrades[2]);
        // All 39 upgrade entries stay, set to 0 rather than removed.
        Assert.Equal(39, saved.m_upgrades.Count);
        Assert.Empty(saved.m_objects);
        Assert.Equal(75, PlayerMoney.GetDollars());
        Assert.Equal("0/120", Label(BUTTONS + "play/progress_txt"));
        Assert.Equal("0/16100", Label(BUTTONS + "sandbox/progress_txt"));
        Assert.False(Shown(DOORS + "confirm_reset_progress"));
    }

    [Fact]
    public void M7_SandboxHelpText()
    {
        MainMenuGUI menu = OpenMenu();
        Assert.False(Shown(BUTTONS + "sandbox_help_text"));

        menu.ShowSanboxHelpText();
        Assert.True(Shown(BUTTONS + "sandbox_help_text"));
        Assert.Equal("FINISH THE STORY TO OPEN THE SANDBOX", Label(BUTTONS + "sandbox_help_text"));
        menu.HideSandboxHelpText();
        Assert.False(Shown(BUTTONS + "sandbox_help_text"));
    }

    [Fact]
    public void M8_ExitQuitsAndTheGameKeepsItsStarts()
    {
        MainMenuGUI menu = OpenMenu();

        // Quitting plays the click sound through UISounds before the engine quits.
        menu.ExitToDesktop();
        Assert.Equal("click", Get<AudioSource>("UISounds").lastOneShot.name);
        Assert.True(Engine.hasQuit);

        OpenGame();
        Get<Game>("Game").countStarts = 2;
        // Quit is expected to write countStarts to PlayerPrefs.txt in the data folder as a
        // tab-separated line.
        Application.Quit();
        Assert.Contains("countStarts\t2", System.IO.File.ReadAllText(Application.persistentDataPath + "/PlayerPrefs.txt"));
    }
}
