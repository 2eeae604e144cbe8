using TaltaTro;
using UnityEngine;
using Xunit;

public class DogTaskTests : World
{
    [Fact]
    public void TheLastTaskGivesVictoryAndItsGold()
    {
        TaltaTro.TaskController tasks = LoadMission(0);
        TaskOreder order = tasks.currentTaskOrder;

        order.taskStructure[0].ProgressInMission();
        Assert.Equal(1, order.currentMission);
        Assert.False(tasks.WinBox.activeSelf);
        order.taskStructure[1].ProgressInMission();

        Assert.True(tasks.WinBox.activeSelf);
        Assert.Equal(100, StaticData.currentGold);
        Assert.Equal("100", GUIElements.Instance.guiOnScene.MissionRevard.text);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(StaticData.GameStates.GAMEPAUSED, StaticData.currentGameState);
        AssertNoErrors();
    }
}
