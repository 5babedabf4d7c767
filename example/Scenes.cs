// The host's part of the two scenes, "main_menu" and "building_scene_new": what a Unity scene file
// and its prefabs would hold, built as objects with the children, components and inspector values
// that the scripts look up. Shared by the example and the tests.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Sets the number of weapon prefabs, weapon buttons and weapon names. BuildingGUI.Init indexes
    /// GameData.m_openedWeaponsStory, which has 39 entries, by button name, so a button numbered
    /// above 38 would fall outside that array.
    /// </summary>
    public const int WEAPONS = 39;

    // A child by "a/b/c" path, made where missing, with these components on the last one.
    public static GameObject Node(GameObject parent, string path, params Type[] components)
    {
        Transform t = parent.transform;
        foreach (string part in path.Split('/'))
        {
            Transform child = t.Find(part);
            if (child == null)
            {
                child = new GameObject(part, typeof(RectTransform)).transform;
                child.parent = t;
            }
            t = child;
        }
        foreach (Type c in components)
        {
            t.gameObject.AddComponent(c);
        }
        return t.gameObject;
    }

    // An inspector value, as the scene file would set it.
    public static void Set(object target, string field, object value)
    {
        // GetField searches instance fields, public or private, on the target's runtime type. A
        // name it does not find returns null, so SetValue then throws; the value must also be
        // assignable to the field's type.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Builds a top-level object with a RectTransform, named so that GameObject.Find can reach it
    /// by name, as Game.Start does for "Canvas" and "Managers".
    /// </summary>
    static GameObject Root(string name, params Type[] components)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        foreach (Type c in components)
        {
            go.AddComponent(c);
        }
        return go;
    }

    /// <summary>
    /// Maps each scene name to its builder method, then adds the full-version product to the store
    /// catalogue at 2.99 USD and sets up the two prefabs under their resource paths, all before any
    /// scene loads.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("main_menu", BuildMainMenu);
        Engine.RegisterScene("building_scene_new", BuildGame);
        UnityPurchasing.catalogue[IAPManager.FULL_VERSION_NAME] = new ProductMetadata("$2.99", "Full version", "All weapons, no ads", "USD", 2.99m);
        // The cartoon's art is missing: a blank placeholder stands in its place.
        Engine.Prefab(Prefab("CARTOON"), "cartoon/pc/CARTOON");
        Engine.Prefab(BuyDialog(), "mobile/ui/BuyFullVersionDialog");
    }

    /// <summary>
    /// Both scenes pass the same camera position. The menu position is the game position raised by
    /// 20 on y, so (0, 0, -10) gives (0, 20, -10).
    /// </summary>
    static void Common(Vector3 cameraPosition)
    {
        GameObject cam = Root("Main Camera", typeof(Camera), typeof(MainCamera));
        cam.transform.position = cameraPosition;
        Set(cam.GetComponent<MainCamera>(), "m_gamePosition", cameraPosition);
        Set(cam.GetComponent<MainCamera>(), "m_menuPosition", cameraPosition + new Vector3(0, 20, 0));

        // GameMode keeps its object, with the music, across scenes, so a scene adds it only when none is there yet.
        if (GameObject.Find("MusicController") == null)
        {
            // The object is named "MusicController" so that the Find check above sees it when the
            // next scene is built and no second copy is made; each clip list holds one clip.
            GameObject music = Root("MusicController", typeof(GameMode), typeof(MusicController), typeof(AudioSource), typeof(AudioSource));
            Set(music.GetComponent<MusicController>(), "_gameAudioClips", new AudioClip[] { new AudioClip("game_music") });
            Set(music.GetComponent<MusicController>(), "_menuAudioClips", new AudioClip[] { new AudioClip("menu_music") });
        }

        // So does GameSave.
        if (GameObject.Find("GameSave") == null)
        {
            // Named "GameSave" for the same Find check.
            Root("GameSave", typeof(GameSave));
        }
    }

    /// <summary>
    /// Gives the object an AudioSource and a UISounds whose click clip is set through its field.
    /// </summary>
    static void Sounds(GameObject go)
    {
        go.AddComponent<AudioSource>();
        Set(go.AddComponent<UISounds>(), "m_guiButtonClip", new AudioClip("click"));
    }

    // The door panels that the main menu and the pause menu share.
    static GameObject Doors(GameObject canvas, bool mainMenu)
    {
        // Both scenes get the same base layout under doors_holder/doors_pc: the left door's play,
        // option and exit buttons, the loading text, and the right door's option labels, three
        // sliders and language dropdown. Only the main menu adds the progress buttons, the sandbox
        // help, the reset confirmation and the authors view. The method returns doors_pc, which
        // WireOptions starts from.
        Node(canvas, "doors_holder/doors_mobile");
        GameObject doors = Node(canvas, "doors_holder/doors_pc", typeof(Animator));
        foreach (string button in new[] { "play", "option", "exit" })
        {
            Node(doors, "doorLeft/mainMenuButtons/" + button + "/Text", typeof(Text));
        }
        Node(doors, "doorLeft/ingameButtons");
        Node(doors, "loading_text", typeof(Text));
        Node(doors, "doorRight/options", typeof(Animator));
        foreach (string label in new[] { "t_general", "t_music", "t_sounds", "t_language" })
        {
            Node(doors, "doorRight/options/" + label, typeof(Text));
        }
        foreach (string slider in new[] { "allSound", "effects", "music" })
        {
            Node(doors, "doorRight/options/" + slider, typeof(Slider));
        }
        Node(doors, "doorRight/options/lang", typeof(Dropdown));
        if (mainMenu)
        {
            // This Node call returns the mainMenuButtons object made above, so the play button
            // gets its Button and MenuButtonProgress on the same object that already holds its
            // Text child.
            GameObject buttons = Node(doors, "doorLeft/mainMenuButtons");
            Node(buttons, "sandbox/Text", typeof(Text));
            foreach (string button in new[] { "play", "sandbox" })
            {
                Node(buttons, button, typeof(Button), typeof(MenuButtonProgress));
                Node(buttons, button + "/progress", typeof(Image));
                Node(buttons, button + "/progress_txt", typeof(Text));
            }
            Node(buttons, "sandbox_help_text", typeof(Text));
            Node(buttons, "sandbox_help");
            Node(doors, "confirm_reset_progress/Text", typeof(Text));
            Node(doors, "confirm_reset_progress/yes/Text", typeof(Text));
            Node(doors, "confirm_reset_progress/no/Text", typeof(Text));
            // The confirmation is built with its labels and then deactivated, so it starts hidden
            // and its texts are not listed by Program's Screen.
            Node(doors, "confirm_reset_progress").SetActive(false);
            Node(doors, "doorRight/authors/Scroll View", typeof(Animator));
        }
        return doors;
    }

    // The option sliders and the language list, wired to their handlers as the scene wires them.
    static void WireOptions(GameObject doors, Action<float> all, Action<float> effects, Action<float> music, Action<Dropdown> language)
    {
        // The sliders pass their new float value straight to the handler. The dropdown listener
        // drops the int index and passes the Dropdown itself, so the handler reads the choice from
        // it. The main menu wires MainMenuGUI's handlers here, and the game scene wires
        // PauseMenu's.
        Transform options = doors.transform.Find("doorRight/options");
        options.Find("allSound").GetComponent<Slider>().onValueChanged.AddListener(all);
        options.Find("effects").GetComponent<Slider>().onValueChanged.AddListener(effects);
        options.Find("music").GetComponent<Slider>().onValueChanged.AddListener(music);
        Dropdown lang = options.Find("lang").GetComponent<Dropdown>();
        lang.onValueChanged.AddListener(v => language(lang));
    }

    static void BuildMainMenu()
    {
        Common(new Vector3(0, 0, -10));
        Sounds(Root("UISounds"));
        Root("cartoon_holder");

        // MainMenuGUI sits on "Canvas", so Program gets it with GameObject.Find("Canvas").
        GameObject canvas = Root("Canvas", typeof(Canvas), typeof(MainMenuGUI));
        MainMenuGUI menu = canvas.GetComponent<MainMenuGUI>();
        GameObject doors = Doors(canvas, true);
        WireOptions(doors, menu.AllSoundLevel, menu.EffectsLevel, menu.MusicLEvel, menu.SetLanguage);
        Node(canvas, "back", typeof(Animator));
        Node(canvas, "version", typeof(Text), typeof(GameVersion));
    }

    // A prefab asset: out of the scene, its components get no messages until it is copied.
    static GameObject Prefab(string name, params Type[] components)
    {
        // The components are added to the object that Engine.Prefab returns, so they end up on the
        // prefab object itself.
        GameObject go = Engine.Prefab(new GameObject(name, typeof(RectTransform)));
        foreach (Type c in components)
        {
            go.AddComponent(c);
        }
        return go;
    }

    static GameObject[] Runes(Type runeComponent)
    {
        // Builds fifteen prefabs named rune1 to rune15, each carrying the given component. The
        // game scene builds one such array shared by all weapon icons and another shared by the
        // menu runes.
        GameObject[] runes = new GameObject[15];
        for (int i = 0; i < 15; ++i)
        {
            runes[i] = Prefab("rune" + (i + 1), runeComponent);
        }
        return runes;
    }

    static void SetRunes(object target, GameObject[] runes)
    {
        // Assigns runes[0] to runes[14] to the fields rune1 to rune15 by name, so the target type
        // needs all fifteen fields or Set throws.
        for (int i = 0; i < 15; ++i)
        {
            Set(target, "rune" + (i + 1), runes[i]);
        }
    }

    static GameObject Weapon(int type, GameObject[] runes)
    {
        // Each weapon type gets its own prefab named weapon_<type>, with a rune_icon child whose
        // RuneIcon holds the shared in-game rune prefabs.
        GameObject weapon = Prefab("weapon_" + type, typeof(GridElement), typeof(BaseWeapon));
        SetRunes(Node(weapon, "rune_icon", typeof(SpriteRenderer), typeof(RuneIcon)).GetComponent<RuneIcon>(), runes);
        return weapon;
    }

    static void MenuRune(GameObject parent, string path, GameObject[] runes)
    {
        // Gives each menu rune a BaseRune, its fake_img, Button and selection children, and the
        // menu rune prefabs in its fields; it is used for both the free rune and the one in the
        // slot.
        GameObject rune = Node(parent, path, typeof(BaseRune));
        Node(rune, "fake_img");
        Node(rune, "Button", typeof(Button));
        Node(rune, "selection");
        SetRunes(rune.GetComponent<BaseRune>(), runes);
    }

    static GameObject Tutorial()
    {
        // Tutorial pages are children named "1" to "7". Program reaches the mine button through
        // the copy on the canvas, at "Canvas/tutorial_holder/Tutorial(Clone)/1/mine".
        GameObject tutorial = Prefab("Tutorial");
        for (int i = 1; i <= 7; ++i)
        {
            Node(tutorial, i.ToString());
        }
        Node(tutorial, "2/selection");
        Node(tutorial, "1/mine", typeof(Button), typeof(PlaceMineTutorialButton));
        Node(tutorial, "6/money", typeof(Button), typeof(MoneyAndWeaponsTutorialButton));
        return tutorial;
    }

    static GameObject DamageNumber()
    {
        // The floating damage number has a TextMesh for the text and one for its shadow; BuildGame
        // gives this same prefab to both PoolManager and DamagesManager.
        GameObject number = Prefab("damage_done", typeof(DamageDone));
        Node(number, "shadow", typeof(TextMesh), typeof(Renderer));
        Node(number, "text", typeof(TextMesh), typeof(Renderer));
        return number;
    }

    static GameObject BuyDialog()
    {
        // The Text children are built before the component is added, so Find can give them to the
        // dialog's private fields right after. The ads button keeps the plain name "ads", which
        // Game.CheckAdsButtonInteractable looks up with GameObject.Find.
        GameObject dialog = Prefab("BuyFullVersionDialog");
        Node(dialog, "text", typeof(Text));
        Node(dialog, "buyHolder/buy/Text", typeof(Text));
        Node(dialog, "adsHolder/ads", typeof(Button));
        Node(dialog, "adsHolder/ads/Text", typeof(Text));
        Node(dialog, "playHolder/play/Text", typeof(Text));
        Node(dialog, "price", typeof(Text));
        Node(dialog, "description", typeof(Text));
        BuyFullVersionDialog buy = dialog.AddComponent<BuyFullVersionDialog>();
        Set(buy, "_buyButtonText", dialog.transform.Find("buyHolder/buy/Text").GetComponent<Text>());
        Set(buy, "_buyButtonPriceText", dialog.transform.Find("price").GetComponent<Text>());
        Set(buy, "_descriptionText", dialog.transform.Find("description").GetComponent<Text>());
        dialog.AddComponent<LocalizationBuyDialog>();
        return dialog;
    }

    static void BuildGame()
    {
        Common(new Vector3(0, 0, -10));

        // Managers hold the pool, damage, store and ads components that Game.Start and the damage
        // prefab wiring below look up by name.
        GameObject managers = Root("Managers", typeof(PoolManager), typeof(DamagesManager), typeof(IAPManager), typeof(AdsManager));
        GameObject number = DamageNumber();
        Set(managers.GetComponent<PoolManager>(), "m_damageTextPrefab", number);
        Set(managers.GetComponent<DamagesManager>(), "m_damageDone_prefab", number);
        Sounds(managers);

        GameObject fatality = Root("FatalityManager", typeof(FatalitySound), typeof(AudioSource));
        FatalitySoundSelector saw = new FatalitySoundSelector();
        saw.type = FatalitySoundType.Sawality;
        saw.audioClip = new AudioClip("saw");
        Set(fatality.GetComponent<FatalitySound>(), "fatalitySoundSelector", new FatalitySoundSelector[] { saw });

        Ragdoll ragdoll = Root("Ragdoll", typeof(Ragdoll)).GetComponent<Ragdoll>();
        // Holds ten health values, as many as the body-part stats in the damage panel.
        ragdoll.m_maxHealth = new float[] { 100, 300, 60, 40, 60, 40, 80, 60, 80, 60 };

        PlacementGrid grid = Root("PlacementGrid", typeof(PlacementGrid)).GetComponent<PlacementGrid>();
        // The prefab array is indexed by weapon type, so entry i is weapon_i, from 0 to 38.
        grid.m_weaponPrefabs = new GameObject[WEAPONS];
        GameObject[] runes = Runes(typeof(BaseIngameRune));
        for (int i = 0; i < WEAPONS; ++i)
        {
            grid.m_weaponPrefabs[i] = Weapon(i, runes);
        }

        GameObject game = Root("Game", typeof(Game), typeof(SaveGameBeforeQuit));
        // Game keeps this reference and returns it from GetRagdoll.
        game.GetComponent<Game>().m_ragdoll = ragdoll;

        GameObject canvas = Root("Canvas", typeof(Canvas), typeof(GUIManager));
        GUIManager gui = canvas.GetComponent<GUIManager>();
        // Only the pc tutorial prefab has pages and buttons; the mobile one is an empty prefab.
        gui.m_tutorialPrefab_pc = Tutorial();
        gui.m_tutorialPrefab_mobile = Prefab("Tutorial_mobile");
        GameCanvas(canvas);
        // PauseMenu is added to the same Canvas after its panels exist, and its doors are built
        // without the main-menu parts, so only the shared buttons and options are present.
        PauseMenu pause = canvas.AddComponent<PauseMenu>();
        WireOptions(Doors(canvas, false), pause.AllSoundLevel, pause.EffectsLevel, pause.MusicLEvel, pause.SetLanguage);

        GameObject background = Root("GameBackground", typeof(GameBackground), typeof(FullStartsManager));
        Node(background, "scene", typeof(SpriteRenderer));
        Node(background, "black_scene");
        Node(background, "door/holder/border", typeof(Animator), typeof(BackgroundDoor));
        Node(background, "countStarts", typeof(TextMesh));
    }

    // Each GUI holder has a pc and a mobile variant; the pc one carries the panel.
    static GameObject Holder(GameObject canvas, string name, params Type[] components)
    {
        // For "BuildingGUI" this makes BuildingGUI_holder with an empty BuildingGUI_mobile and a
        // BuildingGUI_pc. The components go only on the pc object, which is returned.
        Node(canvas, name + "_holder/" + name + "_mobile");
        return Node(canvas, name + "_holder/" + name + "_pc", components);
    }

    static void GameCanvas(GameObject canvas)
    {
        // Each body part gets a "<part>_stats" object with a value Text and a bar, plus a
        // DamageStat added after its children. The panel is deactivated once built, so it starts
        // hidden.
        GameObject damage = Node(canvas, "DamageGUI", typeof(DamageGUI));
        foreach (string part in new[] { "body", "head", "l_hand_0", "l_hand_1", "l_leg_0", "l_leg_1", "r_hand_0", "r_hand_1", "r_leg_0", "r_leg_1" })
        {
            Node(damage, part + "_stats/value", typeof(Text));
            Node(damage, part + "_stats/bar");
            Node(damage, part + "_stats", typeof(DamageStat));
        }
        foreach (string text in new[] { "damage_val", "record_val", "caption", "record_text", "damage_text" })
        {
            Node(damage, text, typeof(Text));
        }
        foreach (string part in new[] { "head", "chest", "hand_r_0", "hand_r_1", "hand_l_0", "hand_l_1", "but", "leg_l_0", "leg_l_1", "leg_r_0", "leg_r_1" })
        {
            Node(damage, "dummy/" + part, typeof(Animator));
        }
        damage.SetActive(false);

        GameObject progress = Holder(canvas, "TotalAchievementsProgress", typeof(TotalAchievementsProgress), typeof(MenuButtonProgress));
        Node(progress, "progress", typeof(Image));
        Node(progress, "progress_txt", typeof(Text));

        GameObject baseGUI = Holder(canvas, "BaseGUI", typeof(BaseGUI));
        Node(baseGUI, "upgrades", typeof(Animator));
        Node(baseGUI, "sandbox_label").SetActive(false);
        // Four achievement slots named 0 to 3. BaseGUI.SetVisibleAchievements shows them by child
        // index, so a count of 2 shows "0" and "1".
        for (int i = 0; i < 4; ++i)
        {
            Node(baseGUI, "achievements/" + i);
        }
        Node(canvas, "BaseBg/BaseBg_pc");
        Node(canvas, "BaseBg/BaseBg_mobile");

        GameObject building = Holder(canvas, "BuildingGUI", typeof(BuildingGUI), typeof(LockWeaponForMobile));
        // Buttons are named by their index alone, 0 to 38, because BuildingGUI.Init parses each
        // name as an index into the opened-weapons array. The names run from "Weapon 0" to "Weapon
        // 38".
        string[] names = new string[WEAPONS];
        for (int i = 0; i < WEAPONS; ++i)
        {
            names[i] = "Weapon " + i;
            Node(building, "weapons/" + i, typeof(Button));
        }
        building.GetComponent<BuildingGUI>().m_weaponNames = names;
        // The last weapons are for the full version only on phones; their locks start hidden.
        for (int i = WEAPONS - 5; i < WEAPONS; ++i)
        {
            GameObject lockIcon = Node(building, "weapons/" + i + "/lock", typeof(WeaponUnlockIcon));
            lockIcon.GetComponent<WeaponUnlockIcon>().m_weaponId = i;
            lockIcon.SetActive(false);
        }
        Node(building, "start", typeof(Button));

        GameObject speed = Holder(canvas, "SpeedGameGUI", typeof(SpeedGameGUI));
        // Each speed button (x1, x2, x4) gets a selection child.
        foreach (string button in new[] { "x1", "x2", "x4" })
        {
            Node(speed, button + "/selection");
        }
        Node(Holder(canvas, "IngameGUI", typeof(IngameGUI)), "stop", typeof(Animator));

        GameObject upgrades = Holder(canvas, "UpgradesGUI", typeof(UpgradesGUI));
        Node(upgrades, "description", typeof(Text));
        // Builds three upgrade rows, for weapon ids 0 to 2. Each row has MAX_UPGRADES step
        // children named 0 upward under "progresor", and UpgradesProgressor is added after them.
        // The whole panel is hidden once built.
        for (int id = 0; id < 3; ++id)
        {
            GameObject row = Node(upgrades, "row" + id, typeof(WeaponInfoForUpgrade));
            row.GetComponent<WeaponInfoForUpgrade>().m_weaponId = id;
            Node(row, "name", typeof(Text));
            Node(row, "button", typeof(Button));
            for (int step = 0; step < UpgradesGUI.MAX_UPGRADES; ++step)
            {
                Node(row, "progresor/" + step);
            }
            Node(row, "progresor", typeof(UpgradesProgressor));
        }
        upgrades.SetActive(false);

        GameObject health = Holder(canvas, "HealthGUI", typeof(HealthGUI));
        Node(health, "record", typeof(Text));
        Node(health, "weapons_bar");

        Node(canvas, "combo/Text", typeof(Text));
        Node(canvas, "combo", typeof(Combo));
        Node(canvas, "weapon_price/Text", typeof(Text));
        for (int i = 1; i <= 4; ++i)
        {
            Node(canvas, "grid" + i);
        }
        Node(canvas, "sandbox_open", typeof(Animator));
        Node(canvas, "tutorial_holder");

        GameObject zoom = Node(canvas, "zoom", typeof(ZoomButton));
        ((RectTransform)zoom.transform).sizeDelta = new Vector2(100, 100);
        Node(zoom, "active").SetActive(false);

        GameObject record = Node(canvas, "damage_record", typeof(Animator), typeof(DamageRecord));
        ((RectTransform)record.transform).sizeDelta = new Vector2(300, 80);
        foreach (string part in new[] { "triangle1", "triangle2" })
        {
            Node(record, "bg/" + part);
        }
        Node(record, "bg/bonus", typeof(Text));
        Node(record, "bg/name", typeof(Text));

        // The new-weapon item is a prefab outside the canvas; NewWeapons gets it through
        // m_newWeaponPrefab.
        GameObject item = Prefab("new_weapon_item", typeof(Animator), typeof(new_weapon));
        Node(item, "bg/triangle");
        Node(item, "bg/icon", typeof(Image));
        Node(item, "bg/name", typeof(Text));
        Node(item, "bg/caption", typeof(Text));
        Node(canvas, "new_weapons", typeof(NewWeapons)).GetComponent<NewWeapons>().m_newWeaponPrefab = item;
        Node(canvas, "damage_gradient", typeof(Animator), typeof(DamageGradient));

        GameObject runes = Node(canvas, "runes");
        // The menu runes use Rune1 prefabs, kept apart from the BaseIngameRune prefabs that the
        // weapons carry.
        GameObject[] menuRunes = Runes(typeof(Rune1));
        MenuRune(runes, "rune", menuRunes);
        MenuRune(runes, "slot/rune", menuRunes);
        Node(runes, "slot/bg", typeof(Animator));
        Node(runes, "slot/blue_button", typeof(Button));
        Node(runes, "slot/yelow_button", typeof(Button));
        Node(runes, "slot", typeof(SelectedRune));

        GameObject ui = Node(canvas, "ui");
        // CleanupUI gets its mobile and pc children through its private fields, which are set
        // right after the children are made.
        CleanupUI cleanup = ui.AddComponent<CleanupUI>();
        Set(cleanup, "_mobile", Node(ui, "mobile"));
        Set(cleanup, "_pc", Node(ui, "pc"));
    }
}
