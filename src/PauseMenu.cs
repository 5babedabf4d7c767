/*
 * Runs the in-game pause menu on the same doors_pc layout as the main menu. Start caches labels,
 * sliders, panels, the camera and the placement grid by fixed names, and a 0.2 s coroutine then
 * calls Hide so play starts with the doors open. Show and Hide close or open the doors, pause or
 * resume grid selection, and move the camera between menu and game. Leaving for the main menu
 * takes two steps: ExitToMainMenu shows the loading text and sets a flag, and a few frames later
 * Update calls ExitToMainMenuNow, which destroys the game objects by name and switches the mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {

    Animator m_doorsAnimator;
    GameObject m_doors;
    GameObject m_menuButtons;
    GameObject m_ingameMenu;
    bool m_isOptionOpen = false;
    GameObject m_options;
    MainCamera m_cam;
    PlacementGrid m_grid;
    
    Slider m_mainSoundSlider;
    Slider m_sfxSlider;
    Slider m_musicSlider;

    Text m_playText;
    Text m_optionsText;
    Text m_exitText;
    Text m_totalVolume;
    Text m_music;
    Text m_sounds;
    Text m_language;
    Text m_loadingText;

    /// <summary>
    /// Set by ExitToMainMenu; while it is set, Update counts m_exitCounter down.
    /// </summary>
    bool m_needExitToMM = false;
    /// <summary>
    /// Frames to wait: counting down from 5, the value reaches -1 on the sixth Update, and only
    /// then does the exit run.
    /// </summary>
    int m_exitCounter = 5;

    // Use this for initialization
    void Start () {
        transform.Find("doors_holder").Find("doors_mobile").gameObject.SetActive(false);
        m_doors = transform.Find("doors_holder").Find("doors_pc").gameObject;

        m_menuButtons = m_doors.transform.Find("doorLeft").Find("mainMenuButtons").gameObject;
        m_ingameMenu = m_doors.transform.Find("doorLeft").Find("ingameButtons").gameObject;

        m_playText = m_menuButtons.transform.Find("play").Find("Text").gameObject.GetComponent<Text>();
        m_optionsText = m_menuButtons.transform.Find("option").Find("Text").gameObject.GetComponent<Text>();
        m_exitText = m_menuButtons.transform.Find("exit").Find("Text").gameObject.GetComponent<Text>();
        m_totalVolume = m_doors.transform.Find("doorRight").Find("options").Find("t_general").gameObject.GetComponent<Text>();
        m_music = m_doors.transform.Find("doorRight").Find("options").Find("t_music").gameObject.GetComponent<Text>();
        m_sounds = m_doors.transform.Find("doorRight").Find("options").Find("t_sounds").gameObject.GetComponent<Text>();
        m_language = m_doors.transform.Find("doorRight").Find("options").Find("t_language").gameObject.GetComponent<Text>();
        m_loadingText = m_doors.transform.Find("loading_text").GetComponent<Text>();
        m_loadingText.gameObject.SetActive(false);

        m_cam = GameObject.Find("Main Camera").GetComponent<MainCamera>();
        // The doors are activated before their animator is read and before Hide fires its trigger.
        m_doors.SetActive(true);
        m_doorsAnimator = m_doors.GetComponent<Animator>();
        m_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();

        // Hide uses m_grid, m_doorsAnimator and m_cam, all of which are set above by the time the
        // 0.2 s wait ends.
        StartCoroutine(HideSoon());

        m_options = transform.Find("doors_holder").Find("doors_pc").Find("doorRight").Find("options").gameObject;
        SetSliders(
                m_doors.transform.Find("doorRight").Find("options").Find("allSound").GetComponent<Slider>(),
                m_doors.transform.Find("doorRight").Find("options").Find("effects").GetComponent<Slider>(),
                m_doors.transform.Find("doorRight").Find("options").Find("music").GetComponent<Slider>()
            );

        UpdateText();
    }

    public void SetSliders(Slider mainSound, Slider sfx, Slider music)
    {
        m_mainSoundSlider = mainSound;
        m_sfxSlider = sfx;
        m_musicSlider = music;
    }

    /// <summary>
    /// Subscribes in OnEnable and unsubscribes in OnDisable, so labels follow language changes only
    /// while this menu is enabled.
    /// </summary>
    public void OnEnable()
    {
        Localization.Instance.OnChangeLang += UpdateText;
    }

    public void OnDisable()
    {
        Localization.Instance.OnChangeLang -= UpdateText;
    }

    IEnumerator HideSoon()
    {
        yield return new WaitForSeconds(0.2f);
        Hide();
    }

    void Update()
    {
        if (m_needExitToMM)
        {
            m_exitCounter--;
            if(m_exitCounter < 0)
            {
                ExitToMainMenuNow();
                m_needExitToMM = false;
            }
        }
    }

    /// <summary>
    /// Grid selection is ignored while the menu covers the game; Hide restores it.
    /// </summary>
    public void Show()
    {
        m_grid.IgnoreSelection();
        m_doorsAnimator.SetTrigger("close");
        m_cam.GoToMenu();
    }
    public void Hide()
    {
        m_grid.StopIgnoreSelection();
        m_doorsAnimator.SetTrigger("open");
        m_cam.GoToGame();
    }

    /// <summary>
    /// Toggles options. The sliders are refreshed while m_isOptionOpen is still false, so the
    /// volume handlers don't write those changes back.
    /// </summary>
    public void OptionsShow()
    {
        if (m_isOptionOpen)
            ShowOptions(false);
        else
        {
            UpdateSoundSettings();
            ShowOptions(true);
        }
    }

    /// <summary>
    /// Does nothing when already in the requested state; opening also sets the language dropdown to
    /// the current language.
    /// </summary>
    private void ShowOptions(bool _val)
    {
        if (m_isOptionOpen == _val)
            return;
        if (_val)
        {
            m_options.GetComponent<Animator>().SetTrigger("show");
            m_options.transform.Find("lang").GetComponent<Dropdown>().value = (int)Localization.currentLanguage;
        }
        else
            m_options.GetComponent<Animator>().SetTrigger("hide");
        m_isOptionOpen = _val;

        UISounds.PlayGuiButton();
    }

    /// <summary>
    /// The range is set before the value because Slider clamps its value to its range. The bounds
    /// are -80 dB up to 0, +5 or -5 dB, held in linear gain through DecibelToLinear.
    /// </summary>
    public void UpdateSoundSettings()
    {
        if (m_mainSoundSlider != null)
        {
            m_mainSoundSlider.minValue = SoundManager.DecibelToLinear(-80.0f);
            m_mainSoundSlider.maxValue = SoundManager.DecibelToLinear(0.0f);
            m_mainSoundSlider.value = SoundManager.DecibelToLinear(SoundManager.mainVolume);
        }
        if (m_sfxSlider != null)
        {
            m_sfxSlider.minValue = SoundManager.DecibelToLinear(-80.0f);
            m_sfxSlider.maxValue = SoundManager.DecibelToLinear(5.0f);
            m_sfxSlider.value = SoundManager.DecibelToLinear(SoundManager.sfxVolume);
        }
        if (m_musicSlider != null)
        {
            m_musicSlider.minValue = SoundManager.DecibelToLinear(-80.0f);
            m_musicSlider.maxValue = SoundManager.DecibelToLinear(-5.0f);
            m_musicSlider.value = SoundManager.DecibelToLinear(SoundManager.musicVolume);
        }
    }

    /// <summary>
    /// Hides options and buttons behind the loading text and leaves the actual exit to Update.
    /// </summary>
    public void ExitToMainMenu()
    {
        m_loadingText.gameObject.SetActive(true);
        m_options.SetActive(false);
        m_menuButtons.SetActive(false);
        m_needExitToMM = true;
    }

    /// <summary>
    /// Needs objects named Game and PlacementGrid. It clears the grid silently and destroys the
    /// ragdoll if there is one, then destroys the canvas, the game, the grid and each named
    /// manager. Finally it sets the main-menu mode and resets all pools.
    /// </summary>
    public void ExitToMainMenuNow()
    {
        Game _game = GameObject.Find("Game").GetComponent<Game>();
        PlacementGrid _grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
        _grid.DoClearAllSilent();
        if (_game.GetRagdoll())
        {
            Destroy(_game.GetRagdoll().gameObject);
        }
        Destroy(GameObject.Find("Canvas"));
        Destroy(_game.gameObject);
        Destroy(_grid.gameObject);

        Destroy(GameObject.Find("FatalityManager"));
        Destroy(GameObject.Find("ZeroGEffect"));
        Destroy(GameObject.Find("ClearScreen"));
        Destroy(GameObject.Find("WeaponsHideManager"));
        Destroy(GameObject.Find("HideAnim"));
        Destroy(GameObject.Find("Managers"));
        Destroy(GameObject.Find("GameBackground"));
        Destroy(GameObject.Find("MaskManager"));
        GameMode.SetGameMode(GameMode.M_MAIN_MENU);

        PoolManager.instance.ResetAllPools();
    }

    /// <summary>
    /// The index is cast straight to Language, so the dropdown order must match the enum.
    /// </summary>
    public void SetLanguage(Dropdown _dropDown)
    {
        int _langPos = _dropDown.value;
        Localization.currentLanguage = (Language)_langPos;
    }

    void UpdateText()
    {
        m_playText.text = Localization.GetText("play", Localization.currentLanguage).ToUpper();
        m_optionsText.text = Localization.GetText("options", Localization.currentLanguage).ToUpper();
        // The exit button here reads the exit_main_menu text, not the main menu's exit text.
        m_exitText.text = Localization.GetText("exit_main_menu", Localization.currentLanguage).ToUpper();
        m_totalVolume.text = Localization.GetText("general_sound", Localization.currentLanguage).ToUpper();
        m_music.text = Localization.GetText("music_text", Localization.currentLanguage).ToUpper();
        m_sounds.text = Localization.GetText("sound_text", Localization.currentLanguage).ToUpper();
        m_language.text = Localization.GetText("t_language", Localization.currentLanguage).ToUpper();
        m_loadingText.text = Localization.GetText("loading_text", Localization.currentLanguage).ToUpper();
    }

    /// <summary>
    /// The argument is replaced by the slider's own value, and the change is applied only while
    /// options are open.
    /// </summary>
    public void AllSoundLevel(float val)
    {
        if (m_isOptionOpen)
        {
            val = m_mainSoundSlider.value;
            SoundManager.SetMainVolume(val);
        }
    }

    /// <summary>
    /// Same rule as AllSoundLevel, for the music slider.
    /// </summary>
    public void MusicLEvel(float val)
    {
        if (m_isOptionOpen)
        {
            val = m_musicSlider.value;
            SoundManager.SetMusicVolume(val);
        }
    }

    /// <summary>
    /// Same rule as AllSoundLevel, for the effects slider.
    /// </summary>
    public void EffectsLevel(float val)
    {
        if (m_isOptionOpen)
        {
            val = m_sfxSlider.value;
            SoundManager.SetSFXVolume(val);
        }
    }
}
