/*
 * Drives the three missions loaded through LoadMission, and the survival mode that has no mission.
 * It checks how TaskOreder stages advance, either through ProgressInMission or through play, how
 * the quest position and arrow follow the current stage, and how the win box pays the mission
 * reward. Bite moves the dog, holds Attack for a given time, then runs half a second more with
 * Attack released.
 */
using CnControls;
using TaltaTro;
using UnityEngine;
using Xunit;

public class DogTaskTests : World
{
    [Fact]
    public void TheLastTaskGivesVictoryAndItsGold()
    {
        // Mission 0 has two stages.
        TaltaTro.TaskController tasks = LoadMission(0);
        TaskOreder order = tasks.currentTaskOrder;

        order.taskStructure[0].ProgressInMission();
        Assert.Equal(1, order.currentMission);
        Assert.False(tasks.WinBox.activeSelf);
        // Completing the second stage opens the win box, pays 100 gold, shows it as the reward,
        // sets time scale to 0, and pauses the game.
        order.taskStructure[1].ProgressInMission();

        Assert.True(tasks.WinBox.activeSelf);
        Assert.Equal(100, StaticData.currentGold);
        Assert.Equal("100", GUIElements.Instance.guiOnScene.MissionRevard.text);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(StaticData.GameStates.GAMEPAUSED, StaticData.currentGameState);
        AssertNoErrors();
    }

    /// <summary>
    /// Shared bite helper; the attack time decides how many bites land.
    /// </summary>
    static void Bite(float x, float z, float seconds)
    {
        Dog.transform.position = new Vector3(x, 0.5f, z);
        CnInputManager.SetButton("Attack", true);
        Host.Run(seconds);
        CnInputManager.SetButton("Attack", false);
        Host.Run(0.5f);
    }

    [Fact]
    public void EatingAdvancesToTheHitTaskWhichCountsOnlyAHumanNotBittenBefore()
    {
        TaltaTro.TaskController tasks = LoadMission(0);
        TaskOreder order = tasks.currentTaskOrder;
        Assert.Equal(new Vector3(0, 0.5f, 6), TaltaTro.TaskController.QuestPosition);
        Assert.True(tasks.MissionArrow.activeSelf);

        // Granny is bitten while the eating stage is current, so that bite counts for nothing.
        // Eating 1.5 units short of the quest point then advances to stage 1.
        Bite(-6, 10.8f, 0.1f);
        Assert.True(GameObject.Find("Granny").GetComponent<NPCController>().bitten);
        Dog.transform.position = new Vector3(0, 0.5f, 4.5f);
        Host.Step();
        GUIElements.Instance.guiOnScene.buttonEat.onClick.Invoke();
        Assert.Equal(1, order.currentMission);

        // A second bite on Granny does not complete the hit stage, because she was bitten before.
        // The quest position now tracks the Farmer.
        Bite(-6, 10.8f, 0.1f);
        Assert.Equal(1, order.currentMission);
        Assert.False(order.taskStructure[1].isReady);
        Assert.True(Vector3.Distance(GameObject.Find("Farmer").transform.position, TaltaTro.TaskController.QuestPosition) < 0.1f);
        AssertNoErrors();
    }

    [Fact]
    public void JumpCountsOnLandingThenTheCrateAndTheBarnEachAdvanceOneStage()
    {
        TaltaTro.TaskController tasks = LoadMission(1);
        TaskOreder order = tasks.currentTaskOrder;
        GameObject barn = GameObject.Find("MissionsObjects").transform.Find("Barn").gameObject;
        // missionsProgress alone leaves the jump stage at 0.
        order.missionsProgress();
        Assert.Equal(0, order.currentMission);

        // The dog is airborne after five steps, but the stage still waits.
        CnInputManager.SetButton("Jump", true);
        Host.Step(5);
        CnInputManager.SetButton("Jump", false);
        Assert.True(Dog.transform.position.y > 0.6f);
        Assert.Equal(0, order.currentMission);
        // After landing the stage advances, points at (-4, 0.5, 4), and keeps the barn hidden.
        Host.Run(1.5f);
        Assert.Equal(1, order.currentMission);
        Assert.Equal(new Vector3(-4, 0.5f, 4), TaltaTro.TaskController.QuestPosition);
        Assert.False(barn.activeSelf);

        // 0.6 seconds of biting breaks the crate, which shows the barn and points the quest at it.
        Bite(-4, 2, 0.6f);
        Assert.Equal(2, order.currentMission);
        Assert.True(barn.activeSelf);
        Assert.Equal(barn.transform.position, TaltaTro.TaskController.QuestPosition);

        // Reaching the barn position wins mission 1 and pays 150.
        Dog.transform.position = new Vector3(0, 0.5f, -18);
        Host.Run(1.1f);
        Assert.True(tasks.WinBox.activeSelf);
        Assert.Equal(150, StaticData.currentGold);
        AssertNoErrors();
    }

    [Fact]
    public void RidingADogCountsTheControlTaskAndACarBounceWins()
    {
        TaltaTro.TaskController tasks = LoadMission(2);
        TaskOreder order = tasks.currentTaskOrder;
        GameObject rex = GameObject.Find("Rex");

        // In mission 2, a 1.1-second bite completes the first stage, and the next stage points at
        // Rex.
        Bite(-6, 10.8f, 1.1f);
        Assert.Equal(1, order.currentMission);
        Assert.Equal(rex.transform.position, TaltaTro.TaskController.QuestPosition);
        // Taking Rex over completes the control stage.
        TakeOverRex();
        Assert.Equal(2, order.currentMission);

        // Driving Rex into the taxi and waiting three seconds wins. Gold is the 10 earned during
        // the bite plus the 200 reward.
        rex.transform.position = GameObject.Find("Taxi").transform.position + new Vector3(0, 0, 3);
        Host.Run(3);
        Assert.True(tasks.WinBox.activeSelf);
        Assert.Equal(10 + 200, StaticData.currentGold);
        AssertNoErrors();
    }

    [Fact]
    public void LeavingTheRiddenDogUndoesTheControlTask()
    {
        TaskOreder order = LoadMission(2).currentTaskOrder;
        order.taskStructure[0].ProgressInMission();

        TakeOverRex();
        Assert.Equal(2, order.currentMission);
        // Giving Rex back steps the mission back to 1. That stage is unready again with its one
        // repeat restored, while stage 0 stays done.
        PressControl();

        Assert.Equal(1, order.currentMission);
        Assert.False(order.taskStructure[1].isReady);
        Assert.Equal(1, order.taskStructure[1].repeatToFinish);
        Assert.True(order.taskStructure[0].isReady);
    }

    [Fact]
    public void AStageWithNoTargetLeftPointsNowhereWithoutAnError()
    {
        TaskOreder order = LoadMission(0).currentTaskOrder;
        // With every meat eaten, the eating stage has nothing left to point at.
        foreach (Item meat in Object.FindObjectsOfType<Item>())
            meat.MarkAsEaten();
        Host.Step();
        order.taskStructure[0].ProgressInMission();
        // HORSE matches no NPC in the scene, so QuestPosition must fall back to Vector3.zero
        // instead of failing.
        order.taskStructure[1].NPCType = NPCController.NPCType.HORSE;
        Host.Step();
        Assert.Equal(Vector3.zero, TaltaTro.TaskController.QuestPosition);

        order = LoadMission(1).currentTaskOrder;
        order.taskStructure[0].ProgressInMission();
        // The same fallback applies to a destroy stage whose GRAVE type matches no object.
        order.taskStructure[1].destroybleType = DestroybleObject.ObjectType.GRAVE;
        Host.Step();
        Assert.Equal(Vector3.zero, TaltaTro.TaskController.QuestPosition);

        order = LoadMission(2).currentTaskOrder;
        // And again for an opening stage whose NPC type is absent.
        order.taskStructure[0].NPCType = NPCController.NPCType.HORSE;
        Host.Step();
        Assert.Equal(Vector3.zero, TaltaTro.TaskController.QuestPosition);
        AssertNoErrors();
    }

    [Fact]
    public void AfterTheLastTaskAndAResumeTheDogStillBitesBreaksCratesLandsFromAPunchAndRides()
    {
        TaltaTro.TaskController tasks = LoadMission(0);
        tasks.currentTaskOrder.taskStructure[0].ProgressInMission();
        tasks.currentTaskOrder.taskStructure[1].ProgressInMission();
        Assert.True(tasks.WinBox.activeSelf);
        // The win set time scale to 0; pausing and resuming must restore normal play.
        GUIElements.Instance.guiOnScene.PauseButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Click("PauseResume");

        // One bite still takes Granny from 30 to 20.
        Bite(-6, 10.8f, 0.1f);
        Assert.Equal(20, GameObject.Find("Granny").GetComponent<NPCController>().stats.currentHP);
        DestroybleObject crate = GameObject.Find("Crate").GetComponent<DestroybleObject>();
        crate.HitObject();
        crate.HitObject();
        Assert.False(crate.GetComponent<MeshRenderer>().enabled);

        // A punch lands the dog within three seconds, after which taking over Rex still works.
        Dog.transform.position = new Vector3(0, 0.5f, -8);
        Dog.Punch(new Vector3(1, 0, 0));
        Host.Run(3);
        Assert.False(Dog.isPunched);
        TakeOverRex();
        Assert.Equal(PlayerController.PlayerTypes.Controlled, PlayerController.currentState);
        AssertNoErrors();
    }

    [Fact]
    public void SurvivalShowsSurviveAndNoArrowOrQuestMarker()
    {
        // Loading Game without LoadMission is survival mode. The quest position set beforehand is
        // reset to zero, the text reads SURVIVE!, and the arrow stays hidden.
        TaltaTro.TaskController.QuestPosition = new Vector3(5, 0, 5);
        Load("Game");
        TaltaTro.TaskController tasks = TaltaTro.TaskController.Instance;

        Assert.Equal("SURVIVE!", tasks.MissionTextInMenuGUI.text);
        Assert.False(tasks.MissionArrow.activeSelf);
        Assert.Equal(Vector3.zero, TaltaTro.TaskController.QuestPosition);
    }
}
