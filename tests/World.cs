using System.Reflection;
using CnControls;
using TaltaTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's world and the games' statics are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh world, the example's scene builders registered, the games' statics and saves as for a new
/// player (the dog game's tutorial marked done, so a scene starts running).
/// </summary>
public abstract class World
{
    protected World()
    {
        Host.Reset();
        Scenes.RegisterAll();
        PlayerPrefs.DeleteAll();
        CnInputManager.Reset();
        Debug.Logs.Clear();
        Application.OpenedURLs.Clear();
        Application.QuitCalled = false;
        ObjectsSorter.Hei = null;
        Random.InitState(1);
        StaticData.currentGameState = StaticData.GameStates.GAMERUNNING;
        StaticData.currentGameType = StaticData.GameType.SURVIVLE;
        StaticData.currentMission = 0;
        StaticData.currentGold = 0;
        StaticData.currentLevel = 0;
        StaticData.currentExp = 0;
        StaticData.highestLevel = 1;
        StaticData.tutorialCompleted = 1;
        StaticData.UpgradeHPLevel = 0;
        StaticData.UpgradeHangerLevel = 0;
        PlayerController.currentState = PlayerController.PlayerTypes.Original;
        PlayerData.missionLevel = 1;
        PlayerData.highestLevel = 1;
        PlayerData.score = 0;
        // As at a new start of the game, the street game's progress is read from PlayerPrefs again.
        typeof(PlayerData).GetField("loaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        TaltaTro.TaskController.QuestPosition = Vector3.zero;
    }

    protected static PlayerController Dog => PlayerController.Instance;

    /// <summary>Puts the dog beside Rex, the dog that can be driven, and takes him over with the Control button.</summary>
    protected static void TakeOverRex()
    {
        Dog.transform.position = new Vector3(-3, 0.5f, -4.5f);
        PressControl();
    }

    /// <summary>Runs until just before seconds have passed and checks that state has not changed yet, then just after and
    /// checks that it has.</summary>
    protected static void AssertChangesAfter(float seconds, System.Func<bool> state)
    {
        bool before = state();
        Host.Run(seconds - 0.1f);
        Assert.Equal(before, state());
        Host.Run(0.2f);
        Assert.NotEqual(before, state());
    }

    /// <summary>Presses and releases the Control button; it acts on release.</summary>
    protected static void PressControl()
    {
        CnInputManager.SetButton("Control", true);
        Host.Step();
        CnInputManager.SetButton("Control", false);
        Host.Step();
    }

    /// <summary>Loads a scene and runs its first frame, so that every Start has run.</summary>
    protected static void Click(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    protected static void Load(string scene)
    {
        Host.LoadScene(scene);
        Host.Step();
    }

    /// <summary>Loads the dog game in mission mode at the given mission (0 is level 1).</summary>
    protected static TaltaTro.TaskController LoadMission(int mission)
    {
        StaticData.currentGameType = StaticData.GameType.MISSIONS;
        StaticData.currentMission = mission;
        Load("Game");
        return TaltaTro.TaskController.Instance;
    }

    protected static void AssertNoErrors()
    {
        Assert.DoesNotContain(Debug.Logs, line => line.StartsWith("[Error]"));
    }
}
