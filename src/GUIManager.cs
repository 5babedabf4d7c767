/*
 * Sets up and switches the main game GUI. Init turns on the pc variant of each panel and turns off
 * its mobile twin, then caches the panels, grids and helpers, initializes the health, upgrades,
 * ingame and building panels, and starts in building mode. ShowGUI swaps between the building and
 * ingame layouts. The show and hide methods toggle the damage and upgrades panels while pausing
 * placement-grid selection, and several of them advance the saved tutorial progress.
 * SetTutorialStage2 creates the tutorial prefab when needed and shows the step for a stage, and
 * UpdateWeaponPricePos projects a world position into canvas coordinates for the price label.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
    public GameObject m_tutorialPrefab_pc;
    public GameObject m_tutorialPrefab_mobile;

	private GameObject m_buildingGUI;
    private GameObject m_ingameGUI;
    private GameObject m_damageGUI;
    private GameObject m_upgradesGUI;
    private GameObject m_healthGUI;
    private GameObject m_speedGameGUI;

    private BaseGUI m_baseGUI;
    private TotalAchievementsProgress m_achievementsProgress;

    private GameObject m_grid1;
    private GameObject m_grid2;
    private GameObject m_grid3;
    private GameObject m_grid4;
    private GameObject m_bSelectRotation;
    private GameObject m_upgradesButton;
    private GameObject m_doors;
    private GameObject m_tutorial;
    private GameObject m_tutorialHolder;

    private PlacementGrid m_grid;

    private Animator m_sandboxOpen;
    private Combo m_combo;

    /// <summary>
    /// These are the mode ids for ShowGUI; any other value hides both the building and the ingame
    /// layouts.
    /// </summary>
    public const int BUILDING_GUI = 1;
    public const int INGAME_GUI = 2;

    public void Init()
    {
        m_damageGUI = transform.Find("DamageGUI").gameObject;
              
        // The mobile twin is hidden and the pc one is used; the same pattern repeats for each
        // panel below.
        transform.Find("TotalAchievementsProgress_holder").Find("TotalAchievementsProgress_mobile").gameObject.SetActive(false);
        m_achievementsProgress = transform.Find("TotalAchievementsProgress_holder").Find("TotalAchievementsProgress_pc").GetComponent<TotalAchievementsProgress>();

        // Both BaseGUI variants are switched off here, and the pc one is switched back on further
        // down.
        transform.Find("BaseGUI_holder").Find("BaseGUI_pc").gameObject.SetActive(false);
        transform.Find("BaseGUI_holder").Find("BaseGUI_mobile").gameObject.SetActive(false);

        transform.Find("BaseBg").Find("BaseBg_pc").gameObject.SetActive(true);
        transform.Find("BaseBg").Find("BaseBg_mobile").gameObject.SetActive(false);

        m_baseGUI = transform.Find("BaseGUI_holder").Find("BaseGUI_pc").GetComponent<BaseGUI>();


        m_buildingGUI = transform.Find("BuildingGUI_holder").Find("BuildingGUI_pc").gameObject;
        transform.Find("BuildingGUI_holder").Find("BuildingGUI_mobile").gameObject.SetActive(false);

        transform.Find("SpeedGameGUI_holder").Find("SpeedGameGUI_mobile").gameObject.SetActive(false);
        m_speedGameGUI = transform.Find("SpeedGameGUI_holder").Find("SpeedGameGUI_pc").gameObject;

        transform.Find("IngameGUI_holder").Find("IngameGUI_mobile").gameObject.SetActive(false);
        m_ingameGUI = transform.Find("IngameGUI_holder").Find("IngameGUI_pc").gameObject;

        transform.Find("UpgradesGUI_holder").Find("UpgradesGUI_mobile").gameObject.SetActive(false);
        m_upgradesGUI = transform.Find("UpgradesGUI_holder").Find("UpgradesGUI_pc").gameObject;

        transform.Find("doors_holder").Find("doors_mobile").gameObject.SetActive(false);
        m_doors = transform.Find("doors_holder").Find("doors_pc").gameObject;


        m_ingameGUI.SetActive(true);
        m_speedGameGUI.SetActive(true);

        m_buildingGUI.SetActive(true);

        m_baseGUI.gameObject.SetActive(true);
        m_achievementsProgress.gameObject.SetActive(true);

        // The health panel is deactivated and then reactivated before StartInit. It has to be
        // ready before DamageGUI asks GetHealthGUI for the record.
        transform.Find("HealthGUI_holder").Find("HealthGUI_pc").gameObject.SetActive(false);
        transform.Find("HealthGUI_holder").Find("HealthGUI_mobile").gameObject.SetActive(false);
        m_healthGUI = transform.Find("HealthGUI_holder").Find("HealthGUI_pc").gameObject;
        
        m_healthGUI.SetActive(true);
        m_healthGUI.GetComponent<HealthGUI>().StartInit();
        m_healthGUI.transform.localScale = new Vector3(1f, 1f, 1f);



        m_upgradesButton = m_baseGUI.transform.Find("upgrades").gameObject;

        m_combo = transform.Find("combo").GetComponent<Combo>();

        // These two serialized fields are assigned by lookup here, replacing any value set in the
        // inspector.
        m_weaponPrice = transform.Find("weapon_price").gameObject;
        m_cam = GameObject.Find("Main Camera").GetComponent<UnityEngine.Camera>();

        m_grid1 = this.transform.Find("grid1").gameObject;
        m_grid2 = this.transform.Find("grid2").gameObject;
        m_grid3 = this.transform.Find("grid3").gameObject;
        m_grid4 = this.transform.Find("grid4").gameObject;

        m_sandboxOpen = this.transform.Find("sandbox_open").GetComponent<Animator>();
        m_tutorialHolder = this.transform.Find("tutorial_holder").gameObject;

        m_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();

        // The damage panel is switched on and then hidden at once. Passing fromGameInit as true
        // skips StopIgnoreSelection, because nothing has called IgnoreSelection yet. If the saved
        // progress is 6, this call also moves the tutorial to stage 7.
        m_damageGUI.SetActive(true);
        
        HideDamageGUI(false, true);
        ShowGUI(BUILDING_GUI);

        // Keeps the canvas object alive across scene loads.
        DontDestroyOnLoad(this);

        m_doors.SetActive(true);

        // The panel Inits run last, after every reference above has been cached.
        m_upgradesGUI.GetComponent<UpgradesGUI>().Init();
        m_ingameGUI.GetComponent<IngameGUI>().Init();
        m_buildingGUI.GetComponent<BuildingGUI>().Init();
    }

    public void ShowDamageGUI()
    {
        m_damageGUI.SetActive(true);

        // Opening the damage panel at tutorial step 5 moves the tutorial to 6; HideDamageGUI then
        // moves 6 to 7.
        if (GameSave.GetTutorialProgress() == 5)
        {
            SetTutorialStage2(6);
            GameSave.SetTutorialProgress2(6);
        }

        UISounds.PlayGuiButton();

        // Grid selection stays suspended while the panel is open; HideDamageGUI (outside game
        // init) and HideUpgradesGUI resume it.
        m_grid.IgnoreSelection();
    }

    public void HideDamageGUI(bool playSound = true, bool fromGameInit = false)
    {
        m_damageGUI.SetActive(false);

        if (GameSave.GetTutorialProgress() == 6)
        {
            GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(7);
            GameSave.SetTutorialProgress2(7);
        }

        if (playSound)
        {
            UISounds.PlayGuiButton();
        }

        if (!fromGameInit)
        {
            m_grid.StopIgnoreSelection();
        }
    }

    /// <summary>
    /// Closes the panel without sound, but still resumes grid selection and checks for tutorial
    /// step 6.
    /// </summary>
    public void HideDamageGUISilent()
    {
        HideDamageGUI(false, false);
    }

    public void ShowUpgradesGUI()
    {
        // Opening upgrades moves tutorial step 9 to 10, and stage 10 opens achievement 4 in
        // SetTutorialStage2.
        if (GameSave.GetTutorialProgress() == 9)
        {
            GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(10);
            GameSave.SetTutorialProgress2(10);
        }

        m_upgradesGUI.SetActive(true);
        m_grid.IgnoreSelection();
        UISounds.PlayGuiButton();
    }

    public void HideUpgradesGUI()
    {
        // The current upgrades are stored before the panel is deactivated, and then the whole save
        // is written.
        m_upgradesGUI.GetComponent<UpgradesGUI>().SaveCurrentUpgrades();
        m_upgradesGUI.SetActive(false);
        GameSave.Save();

        m_grid.StopIgnoreSelection();
        UISounds.PlayGuiButton();
    }

    public void ShowSpeedGameGUI()
    {
        m_speedGameGUI.SetActive(true);
    }

    public void HideSpeedGameGUI()
    {
        m_speedGameGUI.SetActive(false);
    }

	public void ShowGUI(int type)
    {
		// Everything is switched off first, so only the chosen mode's objects end up visible.
		m_buildingGUI.SetActive(false);
        m_ingameGUI.SetActive(false);

        m_grid1.SetActive(false);
        m_grid2.SetActive(false);
        m_grid3.SetActive(false);
        m_grid4.SetActive(false);

        // m_tutorial stays null until CreateTutorial runs, which is why it is checked before use.
        if (m_tutorial)
        {
            m_tutorial.SetActive(false);
        }

        switch (type)
        {
            case BUILDING_GUI:
                m_buildingGUI.SetActive(true);

                m_grid1.SetActive(true);
                m_grid2.SetActive(true);
                m_grid3.SetActive(true);
                m_grid4.SetActive(true);

                if (m_tutorial)
                {
                    m_tutorial.SetActive(true);
                }

                m_upgradesButton.SetActive(true);

                HideSpeedGameGUI();
                // The upgrades button blinks only when PlayerMoney.GetEuros() is above zero.
                if (PlayerMoney.GetEuros() > 0)
                {
                    m_baseGUI.StartUpgradesBlink();
                }
                break;
            case INGAME_GUI:

                // Entering play hides the start button, then hides the upgrades button and stops
                // its blink.
                m_buildingGUI.GetComponent<BuildingGUI>().HideStartGame();

                m_ingameGUI.SetActive(true);
                m_ingameGUI.GetComponent<IngameGUI>().StopButtonBlink();
                m_upgradesButton.SetActive(false);
                m_baseGUI.StopUpgradesBlink();

                ShowSpeedGameGUI();
                break;
        }
	}

    public void ResetAchievements()
    {
        m_baseGUI.ResetAchievements();
    }
    
    public void StartGame()
    {
        m_speedGameGUI.GetComponent<SpeedGameGUI>().ResetButtons();


        m_baseGUI.StartGame();
        
    }

    public HealthGUI GetHealthGUI()
    {
        return m_healthGUI.GetComponent<HealthGUI>();
    }

    public BuildingGUI GetBuildingGUI()
    {
        return m_buildingGUI.GetComponent<BuildingGUI>();
    }

    public BaseGUI GetBaseGUI()
    {
        return m_baseGUI.GetComponent<BaseGUI>();
    }

    public UpgradesGUI GetUpgradesGUI()
    {
        return m_upgradesGUI.GetComponent<UpgradesGUI>();
    }

    public IngameGUI GetIngameGUI()
    {
        return m_ingameGUI.GetComponent<IngameGUI>();
    }

    public void CreateTutorial(bool setStage = true)
    {
        // если мы в песочнице, выходим
        if (GameMode.GetInSandbox())
        {
            return; 
        }

        // Only one tutorial instance is ever made; later calls keep it. SetTutorialStage2 passes
        // setStage false, so this call does not re-enter it.
        if (m_tutorial == null)
        {
            // The instance is a child of tutorial_holder, so HideTutorialHolder hides it along
            // with the holder.
            m_tutorial = Object.Instantiate(m_tutorialPrefab_pc, this.transform.Find("tutorial_holder"));
            m_tutorial.transform.localScale = new Vector3(1f, 1f, 1f);

            if (setStage)
            {
                SetTutorialStage2(GameSave.GetTutorialProgress());
            }
        }
    }

    public void UpdateDamageStats()
    {
        m_damageGUI.GetComponent<DamageGUI>().UpdateStats();
    }

    public void InitDamageStats()
    {
        m_damageGUI.GetComponent<DamageGUI>().InitStats();
    }

    public void SetTutorialStage2(int stage)
    {
        if (m_tutorial == null)
        {
            CreateTutorial(false);
        }

        // All seven step children and the start button are reset before the stage shows its own.
        // Child names do not match stage numbers: stage 7 shows "6" and stage 9 shows "7".
        m_tutorial.transform.Find("1").gameObject.SetActive(false);
        m_tutorial.transform.Find("2").gameObject.SetActive(false);
        m_tutorial.transform.Find("3").gameObject.SetActive(false);
        m_tutorial.transform.Find("4").gameObject.SetActive(false);
        m_tutorial.transform.Find("5").gameObject.SetActive(false);
        m_tutorial.transform.Find("6").gameObject.SetActive(false);
        m_tutorial.transform.Find("7").gameObject.SetActive(false);
        GetBuildingGUI().HideStartGame();

        // Stage 6 shows nothing. Stage 8, stage 10 and any value outside 0 to 10 only show the
        // start button; stage 10 also opens achievement 4.
        switch (stage)
        {
            // Start game
            case 0:
                m_tutorial.transform.Find("1").gameObject.SetActive(true);
                break;

            // 2nd steps of ragdoll (tip n2, elbows and so on)
            case 1:
                m_tutorial.transform.Find("2").gameObject.SetActive(true);
                m_tutorial.transform.Find("2").Find("selection").gameObject.SetActive(true);
                break;

            // 2nd steps of ragdoll ( selection )
            case 2:
                m_tutorial.transform.Find("2").gameObject.SetActive(true);
                m_tutorial.transform.Find("2").Find("selection").gameObject.SetActive(false);
                break;

            // Вы поняли как управлять? - тут же показывается кнопка СТАРТ ИГРА
            case 3:
                m_tutorial.transform.Find("3").gameObject.SetActive(true);
                GetBuildingGUI().ShowStartGame();
                break;

            // Вы на верном пути. Вы уже заработали немного денег. - кнопка СТАРТ ИГРА должна остаться видимой, но без эффекта подсветки.
            case 4:
                // Stage 4 also reactivates the tutorial root, which ShowGUI hides outside building
                // mode.
                m_tutorial.transform.Find("4").gameObject.SetActive(true);
                m_tutorial.SetActive(true);
                GetBuildingGUI().ShowStartGame();
                break;

            // Побывал в кирпиче?
            case 5:
                m_tutorial.transform.Find("5").gameObject.SetActive(true);
                break;

            // когда уходим в сандбокс - выключаем СТАРТ
            case 6:
                break;

            // Вы доделали дейтаблок - вычищаем информационное окно сандбокса.
            case 7:
                m_tutorial.transform.Find("6").gameObject.SetActive(true);
                break;

            case 8:
                GetBuildingGUI().ShowStartGame();
                break;

            // Вы сделаете новые пушки прямо сегодня!
            case 9:
                m_tutorial.transform.Find("7").gameObject.SetActive(true);
                break;

            case 10:
                // The check comes first so the achievement is opened only once.
                if (!GameSave.IsSteamAchievementOpened(4))
                {
                    GameSave.OpenSteamAchievement(4);
                }
                GetBuildingGUI().ShowStartGame();
                break;

            default:
                GetBuildingGUI().ShowStartGame();
                break;

        }
    }

    public void ShowSandboxOpen()
    {
        m_sandboxOpen.SetTrigger("show");
    }

    public void AddDamageStreak(float dmg)
    {
        m_combo.UpdateDamage(dmg);
    }

    public TotalAchievementsProgress GetAchievementProgress()
    {
        return m_achievementsProgress;
    }

    [SerializeField] private UnityEngine.Camera m_cam;
    [SerializeField] private GameObject m_weaponPrice;

    public void ShowWeaponPrice(int price)
    {
        m_weaponPrice.SetActive(true);
        // The price shows as "$" plus the integer, so 150 becomes "$150".
        m_weaponPrice.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = "$" + price;
    }

    public void HideWeaponPrice()
    {
        m_weaponPrice.SetActive(false);
    }

    /// <summary>
    /// The offset is applied in world space according to facing. A mirrored object (negative
    /// scaleX) shifts left by offset.x. Angle 270 adds offset.y to x and subtracts offset.x from y,
    /// and angle 90 adds offset.x to y. The angles are compared exactly, so only values of exactly
    /// 90 or 270 take these branches.
    /// </summary>
    public void UpdateWeaponPricePos(Vector3 pos, Vector3 offset, float scaleX, float angle)
    {
        if (scaleX < 0)
        {
            pos.x -= offset.x;
        }
        if (angle == 270)
        {
            pos.x += offset.y;
            pos.y -= offset.x;
        }
        if (angle == 90)
        {
            pos.y += offset.x;
        }
        // Screen pixels are divided by GAME_SCALE_X to get canvas units. The result is then
        // shifted by 960 plus X_CHECK_POS_1 / GAME_SCALE_X on x, and by 540 plus HALF_DELTA_Y on
        // y, which makes it relative to the canvas centre for localPosition.
        Vector3 vec = m_cam.WorldToScreenPoint(pos);
        vec /= MainCamera.GAME_SCALE_X;
        if (angle == 270)
        {
            // In the 270 case the label is also lowered by 40 canvas units after scaling.
            vec.y -= 40;
        }
        vec.x -= 1920 / 2 + PlacementGrid.X_CHECK_POS_1 / MainCamera.GAME_SCALE_X;
        vec.y -= 1080 / 2 + MainCamera.HALF_DELTA_Y;
        m_weaponPrice.transform.localPosition = vec;
    }

    public void HideTutorialHolder()
    {
        // Hiding the holder hides whichever tutorial stage is currently shown.
        m_tutorialHolder.SetActive(false);
    }

    public void ShowTutorialHolder()
    {
        m_tutorialHolder.SetActive(true);
    }

    public GameObject GetDoors()
    {
        return m_doors;
    }
}
