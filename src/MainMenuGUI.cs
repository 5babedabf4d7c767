/*
 * Runs the main menu canvas. Start finds every label, slider, animator and panel by fixed child
 * paths under doors_pc, so the scene hierarchy must keep those names. It also hooks UpdateText to
 * the language-change event and fills the progress bars. Button handlers toggle the options and
 * authors panels, and the two are never left open together. Play and sandbox clicks only store a
 * target mode and show the loading text; Update switches the mode a short countdown later, in a
 * later frame than the click. Sound sliders are refilled from SoundManager when options open, and
 * they write back only while options are open.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuGUI : MonoBehaviour {
    /// <summary>
    /// Bar colors for the sandbox progress bar, packed one byte per channel in the red, green,
    /// blue, alpha order that MenuButtonProgress.UIntToColor unpacks. The inactive one is used
    /// while GameSave reports sandbox unavailable.
    /// </summary>
    const uint SANDBOX_INACTIVE_COLOR = 0xffffff3d;
    const uint SANDBOX_ACTIVE_COLOR = 0x00ff37ff;

    private static bool BASE_SCENE_EASY_ADD = false;

    GameObject m_doors;
    GameObject m_back;
    GameObject m_mainMenuButtons;
    GameObject m_progressResetMenu;
    MainCamera m_mainCamera;
    Animator m_doorsAnimator;
    Animator m_backAnimator;
    GameObject m_options;
    bool m_isOptionOpen = false;

    Text m_playText;
    Text m_optionsText;
    Text m_exitText;
    Text m_sandboxText;
    Text m_SandboxHelpText;
    Text m_totalVolume;
    Text m_music;
    Text m_sounds;
    Text m_language;
    Text m_resetGameText;
    Text m_yesText;
    Text m_noText;
    Text m_loadingText;

    /// <summary>
    /// Seconds left before Update switches the game mode; it is counted down only while
    /// m_inLoadGameMode is set.
    /// </summary>
    private float m_loadWaitTime = 0.1f;
    /// <summary>
    /// Set by the play or sandbox click and cleared by Update once the mode is switched; while set,
    /// further play and sandbox clicks are ignored.
    /// </summary>
    private bool m_inLoadGameMode = false;
    /// <summary>
    /// GameMode constant chosen by the accepted click, passed to GameMode.SetGameMode when the
    /// countdown ends.
    /// </summary>
    private int m_nextGameMode;

    Slider m_mainSoundSlider;
    Slider m_sfxSlider;
    Slider m_musicSlider;

    Animator m_authorAnim;
    /// <summary>
    /// Whether the authors scroll view is shown; AuthorsShow mirrors it into the animator's visible
    /// flag.
    /// </summary>
    bool m_showAuthors = false;

    /// <summary>
    /// Static, so it outlives this component: the cartoon is created at most once per run even if
    /// the menu is loaded again.
    /// </summary>
    private static bool CARTOON_WAS_CREATED = false;

    // Use this for initialization
    void Start () {
        // Needs an object named Main Camera with a MainCamera component; the canvas then renders
        // through that object's Camera.
        m_mainCamera = GameObject.Find("Main Camera").GetComponent<MainCamera>();
        GetComponent<Canvas>().worldCamera = m_mainCamera.GetComponent<Camera>();

        // Only the PC doors layout is used; the mobile one is switched off, and every later lookup
        // goes under doors_pc.
        transform.Find("doors_holder").Find("doors_mobile").gameObject.SetActive(false);
        m_doors = transform.Find("doors_holder").Find("doors_pc").gameObject;
        Debug.Log(m_doors.activeInHierarchy);
        m_doors.SetActive(true);
        
        Debug.Log("m_doors.activeInHierarchy: " + m_doors.activeInHierarchy);
        m_back = transform.Find("back").gameObject;

        m_doorsAnimator = m_doors.GetComponent<Animator>();
        m_backAnimator = m_back.GetComponent<Animator>();

        m_mainMenuButtons = m_doors.transform.Find("doorLeft").Find("mainMenuButtons").gameObject;
        m_progressResetMenu = m_doors.transform.Find("confirm_reset_progress").gameObject;

        m_options = m_doors.transform.Find("doorRight").Find("options").gameObject;

        m_playText = m_mainMenuButtons.transform.Find("play").Find("Text").gameObject.GetComponent<Text>();
        m_optionsText = m_mainMenuButtons.transform.Find("option").Find("Text").gameObject.GetComponent<Text>();
        m_exitText = m_mainMenuButtons.transform.Find("exit").Find("Text").gameObject.GetComponent<Text>();
        m_sandboxText = m_mainMenuButtons.transform.Find("sandbox").Find("Text").gameObject.GetComponent<Text>();
        m_SandboxHelpText = m_mainMenuButtons.transform.Find("sandbox_help_text").GetComponent<Text>();
        // Stays hidden until ShowSanboxHelpText is called.
        m_SandboxHelpText.gameObject.SetActive(false);
        // The sandbox button is clickable only once GameSave reports sandbox available;
        // UpdateButtonsProgress uses the same check to pick the bar color and scale.
        m_mainMenuButtons.transform.Find("sandbox").GetComponent<Button>().interactable = GameSave.IsSandboxAvailable();

        m_resetGameText = m_doors.transform.Find("confirm_reset_progress").Find("Text").gameObject.GetComponent<Text>();
        m_yesText = m_doors.transform.Find("confirm_reset_progress").Find("yes").Find("Text").gameObject.GetComponent<Text>();
        m_noText = m_doors.transform.Find("confirm_reset_progress").Find("no").Find("Text").gameObject.GetComponent<Text>();

        m_loadingText = m_doors.transform.Find("loading_text").GetComponent<Text>();

        m_totalVolume = m_doors.transform.Find("doorRight").Find("options").Find("t_general").gameObject.GetComponent<Text>();
        m_music = m_doors.transform.Find("doorRight").Find("options").Find("t_music").gameObject.GetComponent<Text>();
        m_sounds = m_doors.transform.Find("doorRight").Find("options").Find("t_sounds").gameObject.GetComponent<Text>();
        m_language = m_doors.transform.Find("doorRight").Find("options").Find("t_language").gameObject.GetComponent<Text>();
        m_authorAnim = m_doors.transform.Find("doorRight").Find("authors").Find("Scroll View").GetComponent<Animator>();
        // Keeps the three sliders so that UpdateSoundSettings and the volume handlers can read and
        // set them later.
        SetSliders(
                m_doors.transform.Find("doorRight").Find("options").Find("allSound").GetComponent<Slider>(),
                m_doors.transform.Find("doorRight").Find("options").Find("effects").GetComponent<Slider>(),
                m_doors.transform.Find("doorRight").Find("options").Find("music").GetComponent<Slider>()
            );

        // Relabels the menu on each language change; OnDestroy removes this handler again.
        Localization.Instance.OnChangeLang += UpdateText;

        m_loadingText.gameObject.SetActive(false);

        // Fills every label now in the current language.
        UpdateText();

        BaseAchievement.InitNextID();

        if (MusicController.IsGameMusic())
        {
            MusicController.PlayMenuMusic();
        }

        UpdateButtonsProgress();

        if (!CARTOON_WAS_CREATED)
        {
            CARTOON_WAS_CREATED = true;
            // Debug builds skip the cartoon, but the flag is already set above, so no cartoon
            // appears later in that run either.
            if (!Debug.isDebugBuild)
            {
                CreateCartoon();
            }
        }
    }

    public void OnDestroy()
    {
        // Unsubscribes so the Localization singleton stops calling UpdateText on this destroyed
        // menu, whose labels are gone.
        Localization.Instance.OnChangeLang -= UpdateText;
    }

    /// <summary>
    /// Stores the sliders that UpdateSoundSettings fills and that the volume handlers read.
    /// </summary>
    public void SetSliders(Slider mainSound, Slider sfx, Slider music)
    {
        m_mainSoundSlider = mainSound;
        m_sfxSlider = sfx;
        m_musicSlider = music;
    }

    /// <summary>
    /// Counts down the load delay. For example, starting from 0.1 s at about 0.016 s per frame, the
    /// time drops below zero on the seventh frame (0.1 - 7 × 0.016 = -0.012). The stored mode is
    /// then set once and loading mode ends.
    /// </summary>
    void Update () {
        if (m_inLoadGameMode)
        {
            m_loadWaitTime -= Time.deltaTime;
            if(m_loadWaitTime < 0)
            {
                GameMode.SetGameMode(m_nextGameMode);
                m_inLoadGameMode = false;
            }
        }
    }

    public void Show()
    {
    }

    public void Hide()
    {
    }

    public void ShowResetProgressMenu()
    {
        m_progressResetMenu.SetActive(true);
    }

    public void HideResetProgressMenu()
    {
        m_progressResetMenu.SetActive(false);
    }

    public void PlayButtonClickNew()
    {
        // Ignores repeated clicks while a load is pending, so the first chosen mode wins.
        if (!m_inLoadGameMode)
        {
            ShowLoadingText();
            m_inLoadGameMode = true;
            m_nextGameMode = GameMode.M_LAB_STORY;
        }
    }
    public void SandboxButtonClick()
    {
        // Same rule as PlayButtonClickNew, but it queues the sandbox mode.
        if (!m_inLoadGameMode)
        {
            ShowLoadingText();
            m_inLoadGameMode = true;
            m_nextGameMode = GameMode.M_LAB_SANDBOX;
        }
    }

    private void DestroyCamera()
    {
        Destroy(GameObject.Find("Main Camera"));
    }

    public void PlayButtonClick()
    {
    }
    public void ReturnToGame()
    {
        // Fires the doors' open trigger and plays the button sound.
        m_doorsAnimator.SetTrigger("open");
        UISounds.PlayGuiButton();
    }

    public void ExitToMainMenu()
    {
    }

    /// <summary>
    /// Toggles the options panel. Before opening, the sliders are refreshed while m_isOptionOpen is
    /// still false, so the volume handlers ignore the value changes this causes.
    /// </summary>
    public void OptionsShow()
    {
        if(m_isOptionOpen)
            ShowOptions(false);
        else
        {
            UpdateSoundSettings();
            ShowOptions(true);
        }
    }

    /// <summary>
    /// Each slider works in linear gain. Its range runs from -80 dB up to 0 dB (main), +5 dB
    /// (effects) or -5 dB (music), converted with SoundManager.DecibelToLinear, and its value is
    /// the stored decibel volume converted the same way. The range is set before the value because
    /// a Unity Slider clamps its value to its current range. Missing sliders are skipped.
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
    /// The dropdown index is cast straight to Language, so the dropdown entries must follow the
    /// enum's order.
    /// </summary>
    public void SetLanguage(Dropdown _dropDown)
    {
        int _langPos = _dropDown.value;
        Localization.currentLanguage = (Language)_langPos;
    }

    /// <summary>
    /// Replaces the menu with the loading text by deactivating options, the authors view and the
    /// buttons; m_isOptionOpen and m_showAuthors are left unchanged.
    /// </summary>
    private void ShowLoadingText()
    {
        m_loadingText.gameObject.SetActive(true);
        m_options.SetActive(false);
        m_authorAnim.gameObject.SetActive(false);
        m_mainMenuButtons.SetActive(false);
    }

    /// <summary>
    /// Does nothing when the panel is already in the requested state, so no extra animation trigger
    /// fires and no click sound plays. Opening also sets the language dropdown to the current
    /// language and closes the authors view.
    /// </summary>
    private void ShowOptions(bool _val)
    {
        if(m_isOptionOpen == _val)
            return;
        if (_val)
        {
            m_options.GetComponent<Animator>().SetTrigger("show");
            m_options.transform.Find("lang").GetComponent<Dropdown>().value = (int)Localization.currentLanguage;

            if (m_showAuthors)
                AuthorsShow(false);
        }
        else
            m_options.GetComponent<Animator>().SetTrigger("hide");
        m_isOptionOpen = _val;

        UISounds.PlayGuiButton();
    }

    public void ExitToDesktop()
    {
        UISounds.PlayGuiButton();
        Application.Quit();
    }

    /// <summary>
    /// Slider callback. The argument is replaced by the slider's own value, and the change is
    /// applied only while options are open.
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

    private void StartPlayNew()
    {
    }

    private void ShowMainMenu(bool _val)
    {
        m_doors.SetActive(_val);
    }

    /// <summary>
    /// Reloads every label from Localization in the current language, upper-cased; it is called
    /// from Start and on each language change.
    /// </summary>
    private void UpdateText()
    {
        m_playText.text = Localization.GetText("play", Localization.currentLanguage).ToUpper();
        m_optionsText.text = Localization.GetText("options", Localization.currentLanguage).ToUpper();
        m_exitText.text = Localization.GetText("exit", Localization.currentLanguage).ToUpper();
        m_sandboxText.text = Localization.GetText("sandbox", Localization.currentLanguage).ToUpper();
        m_SandboxHelpText.text = Localization.GetText("sandbox_help_text", Localization.currentLanguage).ToUpper();
        m_totalVolume.text = Localization.GetText("general_sound", Localization.currentLanguage).ToUpper();
        m_music.text = Localization.GetText("music_text", Localization.currentLanguage).ToUpper();
        m_sounds.text = Localization.GetText("sound_text", Localization.currentLanguage).ToUpper();
        m_language.text = Localization.GetText("t_language", Localization.currentLanguage).ToUpper();

        m_resetGameText.text = Localization.GetText("game_progress_msg", Localization.currentLanguage).ToUpper();
        m_yesText.text = Localization.GetText("yes_txt", Localization.currentLanguage).ToUpper();
        m_noText.text = Localization.GetText("no_txt", Localization.currentLanguage).ToUpper();

        m_loadingText.text = Localization.GetText("loading_text", Localization.currentLanguage).ToUpper();
    }

    /// <summary>
    /// Toggles the authors view; opening it first closes options, so the two never show together.
    /// </summary>
    public void AuthorsClick()
    {
        if(m_showAuthors)
            AuthorsShow(false);
        else
        {
            if (m_isOptionOpen)
                ShowOptions(false);
            AuthorsShow(true);
        }
    }

    private void AuthorsShow(bool _val)
    {
        if( _val )
            m_authorAnim.SetBool("visible", true);
        else
            m_authorAnim.SetBool("visible", false);
        m_showAuthors = _val;
    }

    /// <summary>
    /// Instantiates the cartoon prefab from Resources under the object named cartoon_holder and
    /// returns the copy. Both the resource and the holder must exist, or the call fails.
    /// </summary>
    public GameObject CreateCartoon()
    {
        GameObject origin_img = Resources.Load("cartoon/pc/CARTOON", typeof(GameObject)) as GameObject;
        GameObject new_img = UnityEngine.Object.Instantiate(origin_img, GameObject.Find("cartoon_holder").transform);
        return new_img;
    }

    /// <summary>
    /// Redraws both button bars from GameSave. The play bar shows completed achievements out of
    /// BaseAchievement.TOTAL and is skipped if the play button has no MenuButtonProgress. With
    /// sandbox available, the sandbox bar shows the sandbox damage record out of 80500 in the
    /// active color and sandbox_help is hidden. Otherwise it shows the normal damage record out of
    /// 16100; for example, 4025 gives a quarter-filled bar labelled 4025/16100.
    /// </summary>
    void UpdateButtonsProgress()
    {
        var _playprog = m_mainMenuButtons.transform.Find("play").GetComponent<MenuButtonProgress>();
        if (_playprog != null)
        {
            _playprog.SetProgress((int)GameSave.GetCompletedAchievementNum(), BaseAchievement.TOTAL);
        }
        var _sandprog = m_mainMenuButtons.transform.Find("sandbox").GetComponent<MenuButtonProgress>();

        if (GameSave.IsSandboxAvailable())
        {
            _sandprog.SetBarColor(SANDBOX_ACTIVE_COLOR);
            _sandprog.SetProgress(GameSave.GetDamageRecordSandbox(), 80500);
            m_mainMenuButtons.transform.Find("sandbox_help").gameObject.SetActive(false);
        }
        else
        {
            _sandprog.SetBarColor(SANDBOX_INACTIVE_COLOR);
            _sandprog.SetProgress(GameSave.GetDamageRecord(), 16100);
        }
    }
    
    public void ShowSanboxHelpText()
    {
        m_SandboxHelpText.gameObject.SetActive(true);
    }

    public void HideSandboxHelpText()
    {
        m_SandboxHelpText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets story progress first, so the bars redrawn next show the reset values before the
    /// confirm dialog closes.
    /// </summary>
    public void ResetStoryProgress()
    {
        GameSave.ResetStoryProgress();
        UpdateButtonsProgress();
        HideResetProgressMenu();
    }
}
