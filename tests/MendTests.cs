using TaltaTro;
using UnityEngine;
using Xunit;

/// <summary>
/// The parts that were not joined and the slips that gave wrong results; each test fails without its mend.
/// </summary>
public class MendTests : StreetWorld
{
    [Fact]
    public void AStreetMissionIsWonOnceWithOneReward()
    {
        PlayerData.missionLevel = 3;
        PlayerData.highestLevel = 3;
        Load("suburbScene");
        for (int i = 0; i < 16; i++)
            Missions.IncrementItem(ItemType.Man);

        Assert.True(MainConroller.Instance.winMenu.panel.activeSelf);
        Assert.Equal("160", MainConroller.Instance.winMenu.rewardText.text);
        Assert.Equal(160, PlayerData.score);
        Assert.Equal(4, PlayerData.highestLevel);
        Assert.Equal(4, PlayerPrefs.GetInt("highestLevel"));
        Assert.Equal(160, PlayerPrefs.GetInt("score"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TheWalkerLeavesItsExitNodeOnlyWhenTheTrainIsNear()
    {
        Load("suburbScene");
        AI walker = Object.FindObjectOfType<AI>();
        walker.curNode = walker.exitObj;

        walker.transform.position = new Vector3(-10, 0, 20);
        Host.Step();
        Assert.Equal(0, walker.stateAnim);
        Assert.Equal(20, walker.transform.position.z, 3);

        walker.transform.position = new Vector3(-10, 0, 33);
        walker.transform.rotation = Quaternion.Euler(0, 180, 0);
        Host.Step();
        Assert.Equal(1, walker.stateAnim);
        Assert.True(walker.transform.position.z < 33);
    }

    [Fact]
    public void PatrollingHumansAreListedAsHumansAndNotAsCars()
    {
        Load("Game");

        Assert.Equal(new[] { "Farmer" }, StaticData.humans.ConvertAll(npc => npc.name));
        Assert.Equal(new[] { "Taxi" }, StaticData.cars.ConvertAll(npc => npc.name));
    }

    [Fact]
    public void FinishingLevelOneOpensLevelTwoInTheMenu()
    {
        LoadMission(0);

        GUIElements.Instance.GoToNextLevel();
        Host.Step();
        Assert.Equal(1, TaltaTro.TaskController.Instance.TaskOrderDescription.IndexOf(TaltaTro.TaskController.Instance.currentTaskOrder));
        Load("Menu");

        MenuController menu = Object.FindObjectOfType<MenuController>();
        Assert.True(menu.lvl_buttons[1].btn.interactable);
        Assert.False(menu.lvl_buttons[2].btn.interactable);
    }
}
