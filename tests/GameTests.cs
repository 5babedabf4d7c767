/*
 * Drives the game scene end to end through the Lab base: each test opens a scene, calls the game's
 * objects and managers directly, steps frames where the scene needs time, and then checks objects
 * by path, label text, animator state or the save file read back from disk. WriteStorySave
 * prepares a story save from the menu before the game loads it, and Place puts a weapon on the
 * grid with fixed values that G7 reads back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Lab
{
    /// <summary>
    /// TUTORIAL ends in a slash so that a stage number or a child path can be appended directly, as
    /// in TUTORIAL + "3".
    /// </summary>
    const string BUILDING = "Canvas/BuildingGUI_holder/BuildingGUI_pc";
    const string TUTORIAL = "Canvas/tutorial_holder/Tutorial(Clone)/";
    const string UPGRADES = "Canvas/UpgradesGUI_holder/UpgradesGUI_pc";

    static PlacementGrid Grid()
    {
        return Get<PlacementGrid>("PlacementGrid");
    }

    /// <summary>
    /// Rotation 90 degrees about z, position (2, 1, 0), x scale mirrored to -1 and rotation speed
    /// 45. G7 finds these again in the save, along with the 1 as placementType, and on the restored
    /// object.
    /// </summary>
    static GameObject Place(int type)
    {
        return Grid().CreateObject(type, Quaternion.Euler(0, 0, 90), new Vector3(2, 1, 0), true, true, 1, new Vector3(-1, 1, 1), 45f);
    }

    // A story save written before the game scene opens.
    static void WriteStorySave(int tutorialStage)
    {
        // The menu is opened first so that gameData is edited in memory and then written to disk
        // by Save, which the next OpenGame reads.
        OpenMenu();
        GameSave.gameData.m_tutorialProgress = tutorialStage;
        GameSave.gameData.m_damageRecordStory = 900;
        // Upgrade counts are stored one below the weapon level: this 2 comes back as level 3 in
        // G1, and G6 saves 1 for a level-2 weapon.
        GameSave.gameData.m_upgrades[3] = 2;
        ObjectType weapon = new ObjectType();
        weapon.type = 3;
        weapon.pos = new Vector3(4, 2, 0);
        weapon.scale = Vector3.one;
        weapon.rotation = Quaternion.identity;
        GameSave.gameData.m_objects.Add(weapon);
        // Achievements 0 to 4 give the "5/120" total that G1 checks.
        for (int i = 0; i < 5; ++i)
        {
            GameSave.CompleteAchievement(i);
        }
        GameSave.Save();
    }

    [Fact]
    public void G1_StartStoryRestoresTheSave()
    {
        WriteStorySave(3);

        OpenGame();

        // PC layouts are expected because Lab sets the platform to WindowsPlayer.
        Assert.True(Shown(BUILDING));
        Assert.False(Shown("Canvas/BuildingGUI_holder/BuildingGUI_mobile"));
        Assert.True(Shown("Canvas/BaseBg/BaseBg_pc"));
        Assert.False(Shown("Canvas/BaseBg/BaseBg_mobile"));
        BaseWeapon weapon = Get<BaseWeapon>("weapon_3(Clone)");
        Assert.Equal(new Vector3(4, 2, 0), weapon.transform.position);
        Assert.Equal(3, weapon.m_level);
        Assert.Equal(3, GameObject.Find("Canvas").GetComponent<GUIManager>().GetUpgradesGUI().GetWeaponLevel(3));
        Assert.True(Shown("Canvas/BaseGUI_holder/BaseGUI_pc/achievements/1"));
        Assert.False(Shown("Canvas/BaseGUI_holder/BaseGUI_pc/achievements/2"));
        Assert.Equal("5/120", Label("Canvas/TotalAchievementsProgress_holder/TotalAchievementsProgress_pc/progress_txt"));
        Assert.Equal("900", Label("Canvas/HealthGUI_holder/HealthGUI_pc/record"));
        Assert.True(Shown(TUTORIAL + "3"));
        Assert.True(Shown(BUILDING + "/start"));
        // Source 0 of MusicController carries the game music and source 1 the menu music, as M1
        // and G16 also show.
        AudioSource gameMusic = GameObject.Find("MusicController").GetComponents<AudioSource>()[0];
        Assert.True(gameMusic.isPlaying);
        Assert.Equal("game_music", gameMusic.clip.name);
    }

    [Fact]
    public void G2_StartSandboxFromTheMenu()
    {
        OpenMenu();
        PlayerMoney.LoadMoney(75, 5);
        GameObject.Find("Canvas").GetComponent<MainMenuGUI>().SandboxButtonClick();
        // M2 shows that the game scene appears within four frames of a menu click.
        Frames(4);

        GUIManager gui = GameObject.Find("Canvas").GetComponent<GUIManager>();
        Assert.True(GameMode.GetInSandbox());
        Assert.Equal(UpgradesGUI.MAX_UPGRADES + 1, gui.GetUpgradesGUI().GetWeaponLevel(20));
        Assert.True(Shown("Canvas/BaseGUI_holder/BaseGUI_pc/sandbox_label"));
        Assert.False(Shown("Canvas/HealthGUI_holder/HealthGUI_pc/weapons_bar"));
        Assert.True(Get<Button>(BUILDING + "/weapons/30").interactable);
        Assert.True(Shown(BUILDING + "/start"));
        Assert.False(Shown("Canvas/tutorial_holder"));
        Assert.False(Shown("Canvas/TotalAchievementsProgress_holder/TotalAchievementsProgress_pc"));
        // Starting sandbox is expected to leave 0 euros, although 5 were loaded before the click.
        Assert.Equal(0, PlayerMoney.GetEuros());
    }

    [Fact]
    public void G3_TutorialStages()
    {
        // With an empty data folder there is no save, so the tutorial starts at panel 1.
        GUIManager gui = OpenGame();
        Assert.True(Shown(TUTORIAL + "1"));

        Get<PlaceMineTutorialButton>(TUTORIAL + "1/mine").ClickF();
        Assert.Equal(1, GameSave.GetTutorialProgress());
        Assert.True(Shown(TUTORIAL + "2/selection"));
        gui.SetTutorialStage2(4);
        Assert.True(Shown(TUTORIAL + "4") && Shown(BUILDING + "/start"));

        // Progress and visible stage are set separately. Stage 7 is expected to show panel 6, and
        // the money button moves progress to 8 and writes it to disk.
        GameSave.SetTutorialProgress2(7);
        gui.SetTutorialStage2(7);
        Assert.True(Shown(TUTORIAL + "6"));
        Get<MoneyAndWeaponsTutorialButton>(TUTORIAL + "6/money").OnClickEv();
        Assert.Equal(8, SavedData().m_tutorialProgress);
        Assert.True(Shown("Canvas/BaseGUI_holder/BaseGUI_pc/achievements/3"));
        Assert.True(Shown(BUILDING + "/start"));

        // At progress 5, showing the damage GUI moves it to 6 and hiding it moves it to 7.
        GameSave.SetTutorialProgress2(5);
        gui.ShowDamageGUI();
        Assert.Equal(6, GameSave.GetTutorialProgress());
        gui.HideDamageGUI();
        Assert.Equal(7, GameSave.GetTutorialProgress());
        Assert.True(Shown(TUTORIAL + "6"));

        GameSave.SetTutorialProgress2(9);
        gui.ShowUpgradesGUI();
        Assert.Equal(10, GameSave.GetTutorialProgress());
        Assert.True(Achieved("TUTORIAL_COMPLETED"));
    }

    [Fact]
    public void G4_ARunAndBackToBuilding()
    {
        OpenGame();
        Game game = Get<Game>("Game");
        // G17 shows that this starts a looping sound on the FatalityManager source, so StopGame
        // can be seen to silence it.
        FatalitySound.SetIdleSound(null, FatalitySoundType.Sawality);
        // x2 is selected by hand so that StartGame can be seen to reset the speed to x1.
        Find("Canvas/SpeedGameGUI_holder/SpeedGameGUI_pc/x2/selection").gameObject.SetActive(true);

        game.StartGame();
        Assert.Equal("play", Game.state);
        Assert.True(Shown("Canvas/IngameGUI_holder/IngameGUI_pc"));
        Assert.False(Shown(BUILDING));
        Assert.True(Shown("Canvas/SpeedGameGUI_holder/SpeedGameGUI_pc/x1/selection"));
        Assert.False(Shown("Canvas/SpeedGameGUI_holder/SpeedGameGUI_pc/x2/selection"));
        Assert.False(Shown("Canvas/BaseGUI_holder/BaseGUI_pc/upgrades"));

        // After a run that ends with 2 euros, the upgrades button is expected to blink. G6 spends
        // euros on upgrades.
        PlayerMoney.LoadMoney(75, 2);
        game.StopGame();
        Assert.Equal("build", Game.state);
        Assert.True(Shown(BUILDING));
        Assert.False(Shown("Canvas/IngameGUI_holder/IngameGUI_pc"));
        Assert.False(Get<AudioSource>("FatalityManager").isPlaying);
        Assert.True(Get<Animator>("Canvas/BaseGUI_holder/BaseGUI_pc/upgrades").GetBool("blink"));
    }

    [Fact]
    public void G5_DamageStatsFollowTheRagdollInPlay()
    {
        GUIManager gui = OpenGame();
        Ragdoll ragdoll = Get<Ragdoll>("Ragdoll");
        gui.ShowDamageGUI();
        Get<Game>("Game").StartGame();
        // Damage is the health lost over all parts: the head goes from 100 to 50 and the hand from
        // 60 to 15, so 50 + 45 = 95.
        ragdoll.m_health[Ragdoll.HEAD] = 50;
        // R_HAND_0 is expected on the l_hand_0 row and on the hand_l_0 dummy part, while hand_r_0
        // stays at level 0.
        ragdoll.m_health[Ragdoll.R_HAND_0] = 15;
        gui.GetHealthGUI().SetRecordDamage(1234, false, true);

        Frames();

        Assert.Equal("50/100", Label("Canvas/DamageGUI/head_stats/value"));
        Assert.Equal(0.5f, Find("Canvas/DamageGUI/head_stats/bar").localScale.x, 3);
        // Damage levels here: half health gives 1, 15 of 60 gives 2, and an emptied part gives 3
        // below.
        Assert.Equal(1, Get<Animator>("Canvas/DamageGUI/dummy/head").GetInteger("dmg_lvl"));
        Assert.Equal("15/60", Label("Canvas/DamageGUI/l_hand_0_stats/value"));
        Assert.Equal(2, Get<Animator>("Canvas/DamageGUI/dummy/hand_l_0").GetInteger("dmg_lvl"));
        Assert.Equal(0, Get<Animator>("Canvas/DamageGUI/dummy/hand_r_0").GetInteger("dmg_lvl"));
        Assert.Equal("95", Label("Canvas/DamageGUI/damage_val"));
        Assert.Equal("1234", Label("Canvas/DamageGUI/record_val"));

        // Emptying the body adds 395 - 95 = 300 to the damage total.
        ragdoll.m_health[Ragdoll.BODY] = 0;
        Frames();
        Assert.Equal("395", Label("Canvas/DamageGUI/damage_val"));
        Assert.Equal(3, Get<Animator>("Canvas/DamageGUI/dummy/but").GetInteger("dmg_lvl"));
    }

    [Fact]
    public void G6_UpgradeSpendsAEuroAndReachesTheGrid()
    {
        GUIManager gui = OpenGame();
        GameObject placed = Place(1);
        // One euro pays for the first upgrade and leaves 0, so the second UpgradeWeapon call finds
        // no money and the level stays at 2.
        PlayerMoney.LoadMoney(75, 1);
        gui.ShowUpgradesGUI();
        Frames(2);
        WeaponInfoForUpgrade row = Get<WeaponInfoForUpgrade>(UPGRADES + "/row1");
        Assert.Equal("Weapon 1", Label(UPGRADES + "/row1/name"));
        Assert.False(Shown(UPGRADES + "/row1/progresor/0"));

        row.UpgradeWeapon();
        Frames();
        Assert.Equal(0, PlayerMoney.GetEuros());
        Assert.Equal(2, gui.GetUpgradesGUI().GetWeaponLevel(1));
        // The upgrade also reaches the weapon that was placed earlier.
        Assert.Equal(2, placed.GetComponent<BaseWeapon>().m_level);
        Assert.True(Shown(UPGRADES + "/row1/progresor/0"));
        Assert.Equal("Weapon 1 2/4", Label(UPGRADES + "/description"));

        row.UpgradeWeapon();
        Assert.Equal(2, gui.GetUpgradesGUI().GetWeaponLevel(1));

        gui.HideUpgradesGUI();
        // The saved count is 1, one below level 2.
        Assert.Equal(1, SavedData().m_upgrades[1]);
        Assert.False(Shown(UPGRADES));
    }

    [Fact]
    public void G7_ObjectsAreSavedAndRestored()
    {
        OpenGame();
        Place(5);
        // Placing an object writes the save at once.
        ObjectType saved = SavedData().m_objects[0];
        Assert.Equal(5, saved.type);
        Assert.Equal(1, saved.placementType);
        Assert.Equal(45f, saved.rotationSpeed);
        Assert.Equal(-1f, saved.scale.x);

        ExitToMenu();
        OpenGame();
        GameObject restored = GameObject.Find("weapon_5(Clone)");
        Assert.Equal(new Vector3(2, 1, 0), restored.transform.position);
        Assert.Equal(90f, restored.transform.eulerAngles.z, 2);
        Assert.Equal(45f, restored.GetComponent<BaseWeapon>().m_rotationSpeed);

        // The object is gone after a frame, yet the save still holds one entry, so the silent
        // clear is expected not to rewrite m_objects.
        Grid().DoClearAllSilent();
        Frames();
        Assert.Null(GameObject.Find("weapon_5(Clone)"));
        Assert.Single(SavedData().m_objects);

        ExitToMenu();
        // Sandbox objects go to m_objectsSandbox, and the single story entry stays in m_objects.
        OpenGame(GameMode.M_LAB_SANDBOX);
        Place(7);
        Assert.Equal(7, SavedData().m_objectsSandbox[0].type);
        Assert.Single(SavedData().m_objects);
    }

    [Fact]
    public void G8_WeaponPriceTag()
    {
        GUIManager gui = OpenGame();
        const string PRICE = "Canvas/weapon_price";

        gui.ShowWeaponPrice(120);
        Assert.Equal("$120", Label(PRICE + "/Text"));
        // The same point and size are placed four times. Side 1 at 0 degrees gives (100, 100),
        // side -1 moves x to 50, 90 degrees lifts y to 150, and 270 degrees gives (120, 10).
        gui.UpdateWeaponPricePos(new Vector3(1, 1, 0), new Vector3(0.5f, 0.2f, 0), 1, 0);
        Assert.Equal(100f, Find(PRICE).localPosition.x, 2);
        Assert.Equal(100f, Find(PRICE).localPosition.y, 2);
        gui.UpdateWeaponPricePos(new Vector3(1, 1, 0), new Vector3(0.5f, 0.2f, 0), -1, 0);
        Assert.Equal(50f, Find(PRICE).localPosition.x, 2);
        gui.UpdateWeaponPricePos(new Vector3(1, 1, 0), new Vector3(0.5f, 0.2f, 0), 1, 90);
        Assert.Equal(150f, Find(PRICE).localPosition.y, 2);
        gui.UpdateWeaponPricePos(new Vector3(1, 1, 0), new Vector3(0.5f, 0.2f, 0), 1, 270);
        Assert.Equal(120f, Find(PRICE).localPosition.x, 2);
        Assert.Equal(10f, Find(PRICE).localPosition.y, 2);

        gui.HideWeaponPrice();
        Assert.False(Shown(PRICE));
    }

    [Fact]
    public void G9_SandboxUnlockShownOnceAndSaved()
    {
        OpenGame();
        Animator unlock = Get<Animator>("Canvas/sandbox_open");

        GameSave.OpenSandbox();
        Assert.Equal("show", unlock.lastTrigger);
        Assert.True(SavedData().m_sandboxAvaible);

        // Clearing lastTrigger shows that a second OpenSandbox, once the sandbox is open, fires no
        // animation.
        unlock.lastTrigger = null;
        GameSave.OpenSandbox();
        Assert.Null(unlock.lastTrigger);
    }

    [Fact]
    public void G10_DamageNumbersComeFromThePool()
    {
        OpenGame();
        DamagesManager damages = Get<DamagesManager>("Managers");

        // 42.9 is shown as "42", so the fraction is dropped rather than rounded, and the z value
        // of 7 becomes 0.
        damages.AddDamage(new Vector3(2, 3, 7), 42.9f);
        GameObject number = Find("Managers/damage_done(Clone)").gameObject;
        Assert.Equal("42", number.transform.Find("text").GetComponent<TextMesh>().text);
        Assert.Equal(new Vector3(2, 3, 0), number.transform.position);
        Frames(2);
        Assert.True(number.transform.position.y > 3);
        // After 11 frames of 0.1 s the number has risen and has been deactivated.
        Frames(9);
        Assert.False(number.activeSelf);

        // The deactivated object is handed out again. A second number shown at the same time needs
        // a new child, which makes two.
        damages.AddDamage(Vector3.zero, 5);
        Assert.True(number.activeSelf);
        damages.AddDamage(Vector3.zero, 6);
        Assert.Equal(2, Find("Managers").childCount);
        damages.DestroyAllDamages();
        Assert.False(Find("Managers").GetChild(1).gameObject.activeSelf);
        Assert.False(number.activeSelf);

        ExitToMenu();
        OpenGame();
        // A new game scene builds a new pool, so the old object is not returned.
        Assert.NotSame(number, PoolManager.instance.damageTextPool.GetObject());
    }

    [Fact]
    public void G11_Popups()
    {
        OpenGame();
        DamageRecord record = Get<DamageRecord>("Canvas/damage_record");
        // An x of 1600 places the popup at 1312 with triangle2 shown, and 50 is the bonus "+ $50".
        record.SetXPos(1600, 50);
        Assert.Equal(1312f, record.transform.localPosition.x);
        Assert.False(Shown("Canvas/damage_record/bg/triangle1"));
        Assert.True(Shown("Canvas/damage_record/bg/triangle2"));
        Assert.Equal("+ $50", Label("Canvas/damage_record/bg/bonus"));
        Assert.Equal("NEW RECORD", Label("Canvas/damage_record/bg/name"));
        Assert.Equal("show", Get<Animator>("Canvas/damage_record").lastTrigger);

        NewWeapons popups = Get<NewWeapons>("Canvas/new_weapons");
        Image icon = Find("Canvas/new_weapons").gameObject.AddComponent<Image>();
        popups.AddWeapon("Saw", icon, 300);
        popups.AddWeapon("Mace", icon, 300);
        Transform second = Find("Canvas/new_weapons").GetChild(1);
        // The second popup sits 87 units below the first and hides its triangle. Once the first
        // one has hidden, it moves up to 0 and shows the triangle again.
        Assert.Equal(-87f, second.localPosition.y);
        Assert.False(second.Find("bg/triangle").gameObject.activeSelf);
        Assert.Equal("NEW WEAPON", second.Find("bg/caption").GetComponent<Text>().text);

        Find("Canvas/new_weapons").GetChild(0).GetComponent<new_weapon>().HideMe();
        Frames(60);
        Assert.Equal(1, Find("Canvas/new_weapons").childCount);
        Assert.Equal(0f, second.localPosition.y, 2);
        Assert.True(second.Find("bg/triangle").gameObject.activeSelf);

        Get<DamageGradient>("Canvas/damage_gradient").Blink();
        Assert.Equal("blink", Get<Animator>("Canvas/damage_gradient").lastTrigger);
    }

    [Fact]
    public void G12_ZoomButtonFollowsTheCamera()
    {
        OpenGame();
        Frames();
        Transform zoom = Find("Canvas/zoom");
        Assert.Equal(1f, zoom.localScale.x);
        Assert.Equal(960f, zoom.localPosition.x, 2);

        // Scale and x follow the camera on each frame. At size 2.7 the button halves, moving from
        // x 960 to 480, and setting size 8 by hand brings scale 1 back without the toggle.
        zoom.GetComponent<ZoomButton>().TogleZoom();
        Frames();
        Assert.Equal(2.7f, Get<Camera>("Main Camera").orthographicSize);
        Assert.True(Shown("Canvas/zoom/active"));
        Assert.Equal(0.5f, zoom.localScale.x, 3);
        Assert.Equal(480f, zoom.localPosition.x, 2);

        Get<Camera>("Main Camera").orthographicSize = 8f;
        Frames();
        Assert.Equal(1f, zoom.localScale.x);
    }

    [Fact]
    public void G13_PauseMenu()
    {
        OpenGame();
        PauseMenu pause = Get<PauseMenu>("Canvas");
        Animator doors = Get<Animator>("Canvas/doors_holder/doors_pc");
        Frames(2);
        Assert.Equal("open", doors.lastTrigger);

        // The pause menu closes the doors, lifts the camera to y 20 and makes the grid ignore
        // selection.
        pause.Show();
        Assert.Equal("close", doors.lastTrigger);
        Assert.Equal(20f, Find("Main Camera").position.y);
        Assert.True(Grid().m_ignoreSelection);
        pause.OptionsShow();
        Assert.Equal("show", Get<Animator>("Canvas/doors_holder/doors_pc/doorRight/options").lastTrigger);
        Get<Dropdown>("Canvas/doors_holder/doors_pc/doorRight/options/lang").value = (int)Language.DE;
        Assert.Equal("HAUPTMENÜ", Label("Canvas/doors_holder/doors_pc/doorLeft/mainMenuButtons/exit/Text"));

        // The scene change is delayed: the game is still present three frames later and is gone
        // six frames after that.
        pause.ExitToMainMenu();
        Assert.True(Shown("Canvas/doors_holder/doors_pc/loading_text"));
        Assert.False(Shown("Canvas/doors_holder/doors_pc/doorLeft/mainMenuButtons"));
        Frames(3);
        Assert.NotNull(GameObject.Find("Game"));
        Frames(6);
        Assert.Null(GameObject.Find("Game"));
        Assert.Null(GameObject.Find("Managers"));
        Assert.NotNull(Get<MainMenuGUI>("Canvas"));
    }
}
