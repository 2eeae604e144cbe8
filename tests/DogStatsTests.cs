/*
 * Covers gold, experience and upgrades held in StaticData statics: buying HP and hunger upgrades,
 * level-ups from experience, the cap at the last level, and reading saved values from PlayerPrefs.
 * Several tests set statics or PlayerPrefs before Load, so the scene starts from those values.
 */
using TaltaTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DogStatsTests : World
{
    static GUIElements.GUIIndicators Gui => GUIElements.Instance.guiOnScene;

    /// <summary>
    /// The stats of the current player instance.
    /// </summary>
    static PlayerController.PlayerStats Stats => PlayerController.Instance.playerStats;

    [Fact]
    public void BuyingAnHpUpgradeSpendsGoldRaisesMaxHpAndSaves()
    {
        // 250 gold buys one HP level for 100, leaving 150. Max HP becomes 110 and current HP is
        // filled to it, the next level is shown at 200, and gold and level are written to
        // PlayerPrefs.
        StaticData.currentGold = 250;
        Load("Game");
        Object.FindObjectOfType<MenuWindowControl>().ShowUpgrades();
        Click("BuyHP");

        Assert.Equal(150, StaticData.currentGold);
        Assert.Equal(1, StaticData.UpgradeHPLevel);
        Assert.Equal(110, Stats.maxHP);
        Assert.Equal(110, Stats.currentHP);
        Assert.Equal(new[] { "150", "150", "110", "200", "Level: 1" }, new[] { Gui.GUIGoldInGameText.text,
            Gui.GUIGoldUpgradeMenu.text, Gui.GUICurrentMaxHPAmount.text, Gui.GUIUpgradeHPCost.text, Gui.GUIUpgradeHPLevel.text });
        Assert.Equal(150, PlayerPrefs.GetInt("gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("upgrade_hp"));
        AssertNoErrors();
    }

    [Fact]
    public void EachHungerLevelAddsTenToTheBaseAndCostsOneHundredPerLevel()
    {
        StaticData.currentGold = 350;
        Load("Game");
        Stats.currentHunger = 5;
        // Two hunger levels cost 100 and then 200, taking 350 down to 50. Max hunger becomes 100 +
        // 2 × 10 = 120, current hunger is filled to it, the next cost reads 300, and max HP is
        // unaffected.
        StaticData.Instance.BayHanger();
        StaticData.Instance.BayHanger();

        Assert.Equal(50, StaticData.currentGold);
        Assert.Equal(2, StaticData.UpgradeHangerLevel);
        Assert.Equal(120, Stats.maxHunger);
        Assert.Equal(120, Stats.currentHunger);
        Assert.Equal("300", Gui.GUIUpgradeHungerCost.text);
        Assert.Equal(100, Stats.maxHP);
    }

    [Fact]
    public void TooLittleGoldBuysNothing()
    {
        // 99 gold is one short of the first level of either upgrade, so nothing changes and no
        // gold key is saved.
        StaticData.currentGold = 99;
        Load("Game");
        StaticData.Instance.BayHP();
        StaticData.Instance.BayHanger();

        Assert.Equal(99, StaticData.currentGold);
        Assert.Equal(0, StaticData.UpgradeHPLevel + StaticData.UpgradeHangerLevel);
        Assert.Equal(100, Stats.maxHP);
        Assert.Equal(100, Stats.maxHunger);
        Assert.False(PlayerPrefs.HasKey("gold"));
    }

    [Fact]
    public void ALevelUpTakesOneLevelPerCallStartsExpAtZeroAndRestoresHpAndHunger()
    {
        Load("Game");
        Stats.currentHP = 40;
        Stats.currentHunger = 20;
        // 9 experience is not enough for level 1, and HP stays at 40.
        StaticData.AddExp(9);
        Assert.Equal(0, StaticData.currentLevel);
        Assert.Equal(40, Stats.currentHP);

        // Adding 100 takes exactly one level even though it is more than needed. Experience
        // restarts at 0 instead of carrying over, and HP and hunger are refilled; 20 more then
        // reaches level 2.
        StaticData.AddExp(100);
        Assert.Equal(1, StaticData.currentLevel);
        Assert.Equal(0, StaticData.currentExp);
        Assert.Equal(100, Stats.currentHP);
        Assert.Equal(100, Stats.currentHunger);

        StaticData.AddExp(20);
        Assert.Equal(2, StaticData.currentLevel);
    }

    [Fact]
    public void TheLastLevelOfTheTableIsTheHighest()
    {
        Load("Game");
        // At maxLevel - 1 experience only accumulates, and the level never rises.
        StaticData.currentLevel = StaticData.maxLevel - 1;
        StaticData.AddExp(500);
        StaticData.AddExp(10);

        Assert.Equal(StaticData.maxLevel - 1, StaticData.currentLevel);
        StaticData.Instance.refreshGUI();
        // The display is one-based, so that index shows as level 50, and 510 experience is shown
        // against the 500 needed.
        Assert.Equal("LEVEL: 50\nEXP: 510 / 500", Gui.GUICurrentLevel.text);
    }

    [Fact]
    public void SavedStatsAreReadBackAndAbsentOnesKeepTheirValues()
    {
        // Gold, level, experience and the hunger upgrade are saved keys and are read back.
        // highestLevel has no saved key, so the 4 set before Load survives.
        PlayerPrefs.SetInt("gold", 300);
        PlayerPrefs.SetInt("level", 2);
        PlayerPrefs.SetInt("exp", 7);
        PlayerPrefs.SetInt("upgrade_hanger", 3);
        StaticData.highestLevel = 4;

        Load("Game");
        Assert.Equal(new[] { 300, 2, 7, 3, 4 }, new[] { StaticData.currentGold, StaticData.currentLevel,
            StaticData.currentExp, StaticData.UpgradeHangerLevel, StaticData.highestLevel });
        // Stored level 2 displays as level 3, which needs 30 experience.
        Assert.Equal("LEVEL: 3\nEXP: 7 / 30", Gui.GUICurrentLevel.text);
        Assert.Equal("300", Gui.GUIGoldInGameText.text);
        Assert.Equal("Level: 3", Gui.GUIUpgradeHungerLevel.text);
    }
}
