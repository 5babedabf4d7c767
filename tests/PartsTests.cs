/*
 * Covers separate parts of the game, from background, runes, music and sounds to purchases, ads,
 * saves and localization, with each test starting from Lab's fresh world. Mobile tests switch
 * Application.platform before OpenGame so that the scene is built for that platform. The local
 * SteamUtils helper clears Localization's static fields so that it picks its language again.
 */
using System;
using Heyzap;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class PartsTests : Lab
{
    const string DIALOG = "BuyFullVersionDialog(Clone)";

    [Fact]
    public void G14_BackgroundSceneAndDoors()
    {
        OpenGame();
        GameBackground background = Get<GameBackground>("GameBackground");

        // ShowBlack and ShowNormal swap which of the two scenes is active.
        background.ShowBlack();
        Assert.True(Shown("GameBackground/black_scene"));
        Assert.False(Shown("GameBackground/scene"));
        background.ShowNormal();
        Assert.False(Shown("GameBackground/black_scene"));
        Assert.True(Shown("GameBackground/scene"));
        background.OpenDoors();
        Assert.Equal("open", Get<Animator>("GameBackground/door/holder/border").lastTrigger);
        background.CloseDoors();
        Assert.Equal("close", Get<Animator>("GameBackground/door/holder/border").lastTrigger);
    }

    [Fact]
    public void G15_Runes()
    {
        OpenGame();
        BaseRune rune = Get<BaseRune>("Canvas/runes/rune");
        // After Init, the rune shows a rune1 model, hides fake_img and cannot be clicked.
        rune.Init();
        Assert.False(Shown("Canvas/runes/rune/fake_img"));
        Assert.False(Get<Button>("Canvas/runes/rune/Button").interactable);
        Assert.NotNull(Find("Canvas/runes/rune/rune1(Clone)"));

        // Id 2 replaces the rune1 child with a rune2 child at the local origin once a frame has
        // run. Rune 2 counts as being for fire guns and rune 3 does not.
        rune.SelectRune(2);
        Frames();
        Assert.True(rune.ForFireGuns());
        Assert.Null(Find("Canvas/runes/rune/rune1(Clone)"));
        Assert.Equal(Vector3.zero, Find("Canvas/runes/rune/rune2(Clone)").localPosition);
        rune.SelectRune(3);
        Assert.False(rune.ForFireGuns());
        rune.On();
        Assert.True(Get<Button>("Canvas/runes/rune/Button").interactable);
        // After Select, On no longer brings the button back; it reappears on Deselect.
        rune.Select();
        rune.On();
        Assert.False(Shown("Canvas/runes/rune/Button"));
        rune.Deselect();
        Assert.True(Shown("Canvas/runes/rune/Button"));

        SelectedRune slot = Get<SelectedRune>("Canvas/runes/slot");
        slot.SelectRune(4);
        // A highlighted slot with a rune shows the yellow button and marks its background as
        // selected. DeselectRune resets the id to 0.
        slot.SetHighlight(true);
        Frames();
        Assert.Equal(4, slot.GetId());
        Assert.True(Get<Animator>("Canvas/runes/slot/bg").GetBool("selected"));
        Assert.True(Shown("Canvas/runes/slot/yelow_button"));
        Assert.False(Shown("Canvas/runes/slot/blue_button"));
        slot.DeselectRune();
        Assert.Equal(0, slot.GetId());
        Assert.False(Get<Animator>("Canvas/runes/slot/bg").GetBool("selected"));

        GameObject weapon = Get<PlacementGrid>("PlacementGrid").CreateObject(2, Quaternion.identity, Vector3.zero, false, false, 0, Vector3.one, 0);
        RuneIcon icon = weapon.transform.Find("rune_icon").GetComponent<RuneIcon>();
        // The weapon's m_rune is the component on the rune5 child created under the icon.
        icon.SelectRune(weapon.GetComponent<BaseWeapon>(), 5);
        BaseIngameRune first = weapon.GetComponent<BaseWeapon>().m_rune;
        Assert.Same(icon.transform.Find("rune5(Clone)").GetComponent<BaseIngameRune>(), first);
        // Id 0 clears the weapon's rune at once, and the rune5 child is gone after a frame.
        icon.SelectRune(weapon.GetComponent<BaseWeapon>(), 0);
        Assert.Null(weapon.GetComponent<BaseWeapon>().m_rune);
        Frames();
        Assert.Null(icon.transform.Find("rune5(Clone)"));
    }

    [Fact]
    public void G16_MusicCrossFadesAndQueuesAChange()
    {
        // Play clicked while the menu music still fades in, from a new menu and back from the pause menu.
        GameMode.SetGameMode(GameMode.M_MAIN_MENU);
        // Declared outside the loop so that the later checks use the sources found in the last
        // pass.
        AudioSource[] sources = null;
        for (int i = 0; i < 2; ++i)
        {
            Frames(2);
            GameObject.Find("Canvas").GetComponent<MainMenuGUI>().PlayButtonClickNew();
            Frames(20);
            sources = GameObject.Find("MusicController").GetComponents<AudioSource>();
            Assert.True(sources[0].isPlaying);
            Assert.Equal(1f, sources[0].volume);
            GameObject.Find("Canvas").GetComponent<PauseMenu>().ExitToMainMenuNow();
        }
        Frames(20);
        Assert.Equal(1f, sources[1].volume);

        MusicController.PlayGameMusic();
        Assert.True(sources[0].isPlaying);
        // The switch is queued. Three frames later the game clip still holds source 0 and the menu
        // source is silent; ten frames after that the menu music plays at volume 1 and the game
        // music has stopped.
        MusicController.PlayMenuMusic();
        Frames(3);
        Assert.Equal("game_music", sources[0].clip.name);
        Assert.False(sources[1].isPlaying);
        Frames(10);
        Assert.True(sources[1].isPlaying);
        Assert.Equal(1f, sources[1].volume);
        Assert.False(sources[0].isPlaying);

        // Asking again for the music that is already playing leaves its volume at 1.
        MusicController.PlayMenuMusic();
        Assert.Equal(1f, sources[1].volume);

        MusicController.PauseCurrentMusic(true);
        Assert.False(sources[1].isPlaying);
        MusicController.PauseCurrentMusic(false);
        Assert.True(sources[1].isPlaying);
    }

    [Fact]
    public void G17_FatalitySounds()
    {
        OpenMenu();
        // The menu has no FatalitySound instance, so the call logs an error.
        FatalitySound.PlayFatalitySound(FatalitySoundType.Sawality);
        Assert.Contains("FatalitySound.PlayFatalitySound ERROR _instance == null", Engine.log);

        OpenGame();
        AudioSource source = Get<AudioSource>("FatalityManager");
        FatalitySound.PlayFatalitySound(FatalitySoundType.Sawality);
        Assert.Equal("saw", source.lastOneShot.name);
        // Without a pitch argument the pitch falls between 0.9 and 1.1. Passing 1.3 sets it
        // exactly.
        Assert.InRange(source.pitch, 0.9f, 1.1f);
        FatalitySound.PlayFatalitySound(FatalitySoundType.Sawality, null, 1f, false, 1.3f);
        Assert.Equal(1.3f, source.pitch);

        FatalitySound.SetIdleSound(null, FatalitySoundType.Sawality, 0.5f);
        Assert.True(source.isPlaying && source.loop);
        Assert.Equal(0.5f, source.volume);

        // Bladeality has no clip in this scene, so the call logs an error instead of playing.
        FatalitySound.PlayFatalitySound(FatalitySoundType.Bladeality);
        Assert.Contains("FatalitySound.PlayFatalitySound ERROR audioClip is null", Engine.log);
    }

    [Fact]
    public void G18_MobilePurchase()
    {
        Application.platform = RuntimePlatform.Android;
        OpenGame();
        // On mobile, weapon 38 carries a lock until the full version is bought.
        const string LOCK = "Canvas/BuildingGUI_holder/BuildingGUI_pc/weapons/38/lock";
        Assert.True(Shown(LOCK));
        Assert.False(IAPManager.HasFullVersion());

        IAPManager.ShowBuyFullVersionDialog();
        Frames();
        Assert.Equal("$2.99", Label(DIALOG + "/price"));
        Assert.Equal("All weapons, no ads", Label(DIALOG + "/description"));
        Assert.Equal("Buy full version", Label(DIALOG + "/buyHolder/buy/Text"));
        Assert.Equal("Get every weapon with the full version", Label(DIALOG + "/text"));

        // Without an approved purchase the buy click changes nothing and leaves the dialog open,
        // so it is closed by hand.
        Get<BuyFullVersionDialog>(DIALOG).OnBuyButtonClick();
        Assert.False(IAPManager.HasFullVersion());
        Assert.True(Shown(LOCK));
        Get<BuyFullVersionDialog>(DIALOG).OnCloseButtonClick();
        Assert.Null(GameObject.Find(DIALOG));

        IAPManager.ShowBuyFullVersionDialog();
        // Approving the product first makes the next buy succeed: full version on, weapon 38
        // unlocked and the dialog closed.
        UnityPurchasing.ApprovePurchase(IAPManager.FULL_VERSION_NAME);
        Get<BuyFullVersionDialog>(DIALOG).OnBuyButtonClick();
        Assert.True(IAPManager.HasFullVersion());
        Assert.False(Shown(LOCK));
        Assert.Null(GameObject.Find(DIALOG));
    }

    [Fact]
    public void G19_AdsGiveTheStartsBack()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        OpenGame();
        Game game = Get<Game>("Game");
        AdsManager ads = Get<AdsManager>("Managers");
        game.countStarts = 0;
        // Lab does not reset the shown counter, so the test compares against its current value.
        int shown = HZInterstitialAd.shownCount;

        // No ad is loaded in the first second: the ads button shows nothing and only closes.
        IAPManager.ShowBuyFullVersionDialog();
        ads.HandleOnAdLoaded(null, EventArgs.Empty);
        Assert.False(Get<Button>(DIALOG + "/adsHolder/ads").interactable);
        Get<BuyFullVersionDialog>(DIALOG).OnAdsButtonClick();
        Assert.Equal(shown, HZInterstitialAd.shownCount);
        Assert.Equal(0, game.countStarts);
        Assert.Null(GameObject.Find(DIALOG));

        // OpenGame already ran 0.5 s, and these ten frames add 1 s. A loaded ad then enables the
        // button, and watching it restores countStarts to FULL_STARTS.
        Frames(10);
        IAPManager.ShowBuyFullVersionDialog();
        ads.HandleOnAdLoaded(null, EventArgs.Empty);
        Assert.True(Get<Button>(DIALOG + "/adsHolder/ads").interactable);
        Get<BuyFullVersionDialog>(DIALOG).OnAdsButtonClick();
        Assert.Equal(shown + 1, HZInterstitialAd.shownCount);
        Assert.Equal(Game.FULL_STARTS, game.countStarts);
        Assert.Null(GameObject.Find(DIALOG));
        Assert.True(AdsManager.IsAdsAvailable());
    }

    [Fact]
    public void G20_SaveRoundTripAndAchievements()
    {
        OpenGame();
        PlayerMoney.LoadMoney(120, 4);
        GameSave.gameData.m_damageRecordStory = 60;
        GameSave.CompleteAchievement(7);
        GameSave.Save();
        // Money and gameData are wiped in memory so that Load has to bring back each value from
        // disk.
        PlayerMoney.ResetMoney();
        GameSave.gameData = new GameData();

        GameSave.Load();
        Assert.Equal(120, PlayerMoney.GetDollars());
        Assert.Equal(4, PlayerMoney.GetEuros());
        Assert.Equal(60, GameSave.GetDamageRecord());
        Assert.Equal(1u, GameSave.GetCompletedAchievementNum());
        Assert.False(Achieved("BEGINNING"));

        // After a story record of 71 instead of 60 is saved and loaded again, BEGINNING is
        // reported along with the other two achievements.
        GameSave.gameData.m_damageRecordStory = 71;
        GameSave.Save();
        GameSave.Load();
        Assert.True(Achieved("BEGINNING") && Achieved("FIRST_ACHIEVEMENT") && Achieved("TUTORIAL_COMPLETED"));

        // Sets both the Steam achievement and the flag kept in the save data.
        GameSave.OpenSteamAchievement(GameSave.A_Sawality);
        Assert.True(Achieved("Sawality"));
        Assert.True(GameSave.gameData.m_completedSteamAchievements[GameSave.A_Sawality]);
    }

    [Fact]
    public void G21_LocalizationFromTheSteamLanguage()
    {
        Assert.Equal("プレイ", Localization.GetText("play", Language.JP));
        Assert.Equal("Graj", Localization.GetText("play", Language.PL));

        SteamUtils("russian");
        Assert.Equal(Language.RU, Localization.currentLanguage);
        Assert.Equal("Играть", Localization.GetText("play"));
        // An unknown Steam language falls back to English.
        SteamUtils("klingon");
        Assert.Equal(Language.EN, Localization.currentLanguage);

        // A language set before the first load stays.
        SetStatic(typeof(Localization), "m_instanceSingleton", null);
        Steamworks.SteamUtils.uiLanguage = "russian";
        // French set before any lookup is expected to win over the Russian Steam language.
        Localization.currentLanguage = Language.FR;
        Assert.Equal(Language.FR, Localization.currentLanguage);
    }

    // Starts Localization anew, as a new run does, with that Steam UI language.
    static void SteamUtils(string language)
    {
        // Written in full because this helper's own name hides the Steamworks class inside
        // PartsTests.
        Steamworks.SteamUtils.uiLanguage = language;
        SetStatic(typeof(Localization), "m_instanceSingleton", null);
        SetStatic(typeof(Localization), "m_createInstance", false);
        // The lookup makes Localization start again and take its language from uiLanguage, as the
        // checks after each call show.
        Localization.GetText("play");
    }

    [Fact]
    public void G22_SmallParts()
    {
        OpenMenu();
        Assert.Equal("1.0.5", Label("Canvas/version"));
        MenuButtonProgress bar = Get<MenuButtonProgress>("Canvas/doors_holder/doors_pc/doorLeft/mainMenuButtons/play");
        // 30 of 120 scales the bar to 0.25 in x.
        bar.SetProgress(30, 120);
        // The colour is packed as red, green, blue and alpha bytes: 0x00ff37ff gives Color(0, 1,
        // 0x37 / 255, 1), as asserted.
        bar.SetBarColor(0x00ff37ff);
        Assert.Equal(0.25f, Find("Canvas/doors_holder/doors_pc/doorLeft/mainMenuButtons/play/progress").localScale.x);
        Assert.Equal(new Color(0, 1, 0x37 / 255f, 1), Get<Image>("Canvas/doors_holder/doors_pc/doorLeft/mainMenuButtons/play/progress").color);

        OpenGame();
        Assert.Null(Find("Canvas/ui/mobile"));
        Assert.NotNull(Find("Canvas/ui/pc"));
        // On Windows there is no mobile start counter, and HideCountMobileStarts is called to show
        // that it copes without one.
        Assert.Null(Find("GameBackground/countStarts"));
        FullStartsManager.instance.HideCountMobileStarts();

        PlacementGrid grid = Get<PlacementGrid>("PlacementGrid");
        // While a WeaponSelection object exists the grid ignores selection. Destroying it clears
        // the flag after a frame.
        GameObject selection = new GameObject("selection", typeof(WeaponSelection));
        Frames();
        Assert.True(grid.m_ignoreSelection);
        UnityEngine.Object.Destroy(selection);
        Frames();
        Assert.False(grid.m_ignoreSelection);
    }
}
