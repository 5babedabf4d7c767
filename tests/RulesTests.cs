/*
 * Exercises game rules through the Lab test base: save loading and migration, achievement
 * unlocking, sandbox money, tutorial stages, weapon upgrades, store purchases and the damage
 * display. Tests open the menu or a game with Lab helpers, drive static managers such as GameSave,
 * PlayerMoney and IAPManager, and check the result through those managers, the saved data or scene
 * objects found by path. WriteSave places a serialized GameData in the save file so that
 * GameSave.Load can be checked against known contents. Several tests change mode or platform
 * partway through, so later assertions depend on the steps before them.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests : Lab
{
    /// <summary>
    /// Overwrites the save file with the given data, binary-serialized, so that a later
    /// GameSave.Load call in the test reads exactly these fields.
    /// </summary>
    static void WriteSave(GameData data)
    {
        using (FileStream file = File.Create(Application.persistentDataPath + "/gameSave0182.gd"))
        {
#pragma warning disable SYSLIB0011
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, data);
#pragma warning restore SYSLIB0011
        }
    }

    [Fact]
    public void GameSave_OldSaveIsMigratedAndACurrentOneIsNot()
    {
        GameData old = new GameData();
        // A null story-weapons array is what marks this save as old; the test expects loading to
        // keep the 500 record and to rebuild the array with 39 entries.
        old.m_openedWeaponsStory = null;
        old.m_damageRecord = 500;
        WriteSave(old);
        GameSave.Load();
        Assert.Equal(500, GameSave.GetDamageRecord());
        Assert.Equal(39, GameSave.gameData.m_openedWeaponsStory.Length);

        // This save keeps the array a new GameData starts with, so it counts as current and the
        // record is expected to come from m_damageRecordStory (20), not m_damageRecord (500).
        GameData current = new GameData();
        current.m_damageRecord = 500;
        current.m_damageRecordStory = 20;
        WriteSave(current);
        GameSave.Load();
        Assert.Equal(20, GameSave.GetDamageRecord());
    }

    [Fact]
    public void GameSave_AchievementRules()
    {
        OpenMenu();
        // At 3 of 5 only the progress stat is set to 3; the achievement and its completed flag
        // stay off until a later call reaches 5 of 5.
        GameSave.OpenSteamAchievement(GameSave.A_HALF, 3, 5);
        Assert.False(Achieved("HALF_ACHIEVEMENTS"));
        int stat;
        Steamworks.SteamUserStats.GetStat("opened_achievements", out stat);
        Assert.Equal(3, stat);
        Assert.False(GameSave.gameData.m_completedSteamAchievements[GameSave.A_HALF]);
        GameSave.OpenSteamAchievement(GameSave.A_ALL_ACHIEVEMENTS, 5, 5);
        Assert.True(Achieved("ALL_ACHIEVEMENTS"));
        Assert.True(GameSave.gameData.m_completedSteamAchievements[GameSave.A_ALL_ACHIEVEMENTS]);

        int[] fatalities = { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 34, 35 };
        foreach (int id in fatalities)
        {
            GameSave.OpenSteamAchievement(id);
        }
        // Opening every id in the list still leaves "boss" locked, and adding A_Minality is what
        // unlocks it.
        Assert.False(Achieved("boss"));
        GameSave.OpenSteamAchievement(GameSave.A_Minality);
        Assert.True(Achieved("boss"));
        Assert.True(GameSave.gameData.m_completedSteamAchievements[GameSave.A_boss]);

        GameSave.CompleteAchievement(0);
        GameSave.CompleteAchievement(1);
        // GetNextAchievementId skips completed ids: with 0 and 1 done it returns 2, and with 0 to
        // 119 done it returns 120.
        Assert.Equal(2, GameSave.GetNextAchievementId(0));
        for (int i = 0; i < 120; ++i)
        {
            GameSave.CompleteAchievement(i);
        }
        Assert.Equal(120, GameSave.GetNextAchievementId(0));
    }

    [Fact]
    public void GameSave_SandboxKeepsTheStoryMoney()
    {
        OpenMenu();
        OpenGame(GameMode.M_LAB_SANDBOX);
        PlayerMoney.LoadMoney(999, 9);
        GameSave.Save();
        // Saving in sandbox mode writes 75 dollars and 0 euros, not the 999 and 9 loaded during
        // the session.
        Assert.Equal(75, SavedData().m_dollars);
        Assert.Equal(0, SavedData().m_euros);
    }

    [Fact]
    public void Tutorial_StagesMoveOnlyFromTheirOwnStage()
    {
        GUIManager gui = OpenGame();
        GameSave.SetTutorialProgress2(4);
        gui.ShowDamageGUI();
        gui.HideDamageGUI();
        gui.ShowUpgradesGUI();
        Get<MoneyAndWeaponsTutorialButton>("Canvas/tutorial_holder/Tutorial(Clone)/6/money").OnClickEv();
        // Progress is at stage 4, so clicking the stage 6 button must leave it at 4, with no
        // change to the saved progress and no tutorial achievement.
        Assert.Equal(4, GameSave.GetTutorialProgress());
        Assert.Equal(0, SavedData().m_tutorialProgress);
        Assert.False(Achieved("TUTORIAL_COMPLETED"));

        ExitToMenu();
        OpenGame(GameMode.M_LAB_SANDBOX);
        Assert.Equal(0, Find("Canvas/tutorial_holder").childCount);
    }

    [Fact]
    public void Upgrades_RefusedWithoutEurosOrWhenFull()
    {
        GUIManager gui = OpenGame();
        UpgradesGUI upgrades = gui.GetUpgradesGUI();
        // With no euros the upgrade is refused: it returns 0 and the level stays at 1.
        Assert.Equal(0, upgrades.UpgradeWeapon(0));
        Assert.Equal(1, upgrades.GetWeaponLevel(0));

        PlayerMoney.LoadMoney(75, 10);
        for (int i = 1; i <= UpgradesGUI.MAX_UPGRADES; ++i)
        {
            // Each accepted upgrade returns the new level and costs one euro, so after
            // MAX_UPGRADES steps 10 - MAX_UPGRADES euros remain.
            Assert.Equal(i, upgrades.UpgradeWeapon(0));
        }
        Assert.Equal(0, upgrades.UpgradeWeapon(0));
        Assert.Equal(10 - UpgradesGUI.MAX_UPGRADES, PlayerMoney.GetEuros());

        gui.ShowUpgradesGUI();
        // Two frames pass before the buttons are read: the row 0 button is disabled at the maximum
        // level, while row 1 stays enabled.
        Frames(2);
        Assert.False(Get<Button>("Canvas/UpgradesGUI_holder/UpgradesGUI_pc/row0/button").enabled);
        Assert.True(Get<Button>("Canvas/UpgradesGUI_holder/UpgradesGUI_pc/row1/button").enabled);
    }

    [Fact]
    public void Store_NotStartedOnPcAndNoSecondPurchase()
    {
        OpenGame();
        // On the default platform the dialog never appears, the weapon 38 lock is hidden, and no
        // full version is owned.
        IAPManager.ShowBuyFullVersionDialog();
        Frames();
        Assert.Null(GameObject.Find("BuyFullVersionDialog(Clone)"));
        Assert.False(Shown("Canvas/BuildingGUI_holder/BuildingGUI_pc/weapons/38/lock"));
        Assert.False(IAPManager.HasFullVersion());

        ExitToMenu();
        Application.platform = RuntimePlatform.Android;
        OpenGame();
        UnityEngine.Purchasing.UnityPurchasing.ApprovePurchase(IAPManager.FULL_VERSION_NAME);
        IAPManager.StartPurchase();
        // The second purchase after an approved one is expected to write the "already has" message
        // to the engine log.
        IAPManager.StartPurchase();
        Assert.Contains("FullVersion alredy has", Engine.log);
    }

    [Fact]
    public void DamageStat_NegativeHealthEmptiesTheBar()
    {
        OpenGame();
        DamageStat stat = Get<DamageStat>("Canvas/DamageGUI/head_stats");
        // Negative health is shown as text but scales the bar to 0 rather than to a negative
        // width.
        stat.SetValues(-20, 100);
        Assert.Equal("-20/100", Label("Canvas/DamageGUI/head_stats/value"));
        Assert.Equal(0f, Find("Canvas/DamageGUI/head_stats/bar").localScale.x);
    }
}
