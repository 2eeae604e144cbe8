/*
 * Drives the Game scene's on-screen controls through GUIElements, the dialogs and the menu tabs,
 * then checks state through StaticData, Time, PlayerPrefs, Debug.Logs and which objects
 * GameObject.Find reaches. Each test first calls Load with a scene name. Buttons are pressed
 * either through Click with an object name or by invoking a Button's onClick directly. Scene
 * changes asked for by GUIElements are followed by Host.Step before Host.SceneName is read,
 * because the stub performs a requested load only at the end of a frame.
 */
using TaltaTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DogGuiTests : World
{
    /// <summary>
    /// Read again on every use, so after a second Load it gives whatever Instance holds at that
    /// moment, not a value captured earlier.
    /// </summary>
    static GUIElements Gui => GUIElements.Instance;

    /// <summary>
    /// A destroyed result counts as not shown too, because Object's == treats a destroyed object as
    /// null.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void PauseShowsItsMenuAndAsksTheDeviceForItsAdAndResumeHidesItAndRunsTheGameAgain()
    {
        Load("Game");
        // The reference is kept so activeSelf can still be checked after the pause deactivates the
        // object.
        GameObject joystick = Gui.guiOnScene.JoiStick;
        // Invoke calls the listeners directly; the stub's UnityEvent does not look at the Button's
        // interactable flag.
        Gui.guiOnScene.PauseButton.GetComponent<Button>().onClick.Invoke();

        Assert.Equal(0, Time.timeScale);
        Assert.Equal(StaticData.GameStates.GAMEPAUSED, StaticData.currentGameState);
        Assert.False(joystick.activeSelf);
        // The stub's AndroidJavaObject.Call appends arguments only when there are some, so this
        // exact line means showPauseAD was called with none.
        Assert.Contains("[Log] AndroidJavaObject.Call showPauseAD", Debug.Logs);
        Assert.True(Gui.guiOnScene.PauseMenu.activeSelf);

        Click("PauseResume");
        Assert.False(Gui.guiOnScene.PauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(StaticData.GameStates.GAMERUNNING, StaticData.currentGameState);
        Assert.True(joystick.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void TheMusicButtonStopsAndRestartsTheMusicWithItsIcon()
    {
        Load("Game");
        AudioSource music = Gui.GetComponent<AudioSource>();
        Image icon = Gui.music.GetComponent<Image>();
        Assert.Equal("music_on", icon.sprite.name);

        // The same call both stops and restarts the music, so two calls must end where the test
        // began, with the music playing and the music_on icon.
        Gui.CloseMusic();
        Assert.False(music.isPlaying);
        Assert.Equal("music_off", icon.sprite.name);
        Gui.CloseMusic();
        Assert.True(music.isPlaying);
        Assert.Equal("music_on", icon.sprite.name);
    }

    [Fact]
    public void RestartAndMenuSaveAndLoadTheirScenesUnpausedAsTheOriginalDog()
    {
        Load("Game");
        Gui.guiOnScene.PauseButton.GetComponent<Button>().onClick.Invoke();
        // Each value set here must be undone or saved by the restart: the time scale of 0 from the
        // pause, the GAMEOVER state, the Controlled dog and the 40 gold.
        StaticData.currentGameState = StaticData.GameStates.GAMEOVER;
        PlayerController.currentState = PlayerController.PlayerTypes.Controlled;
        StaticData.currentGold = 40;
        Gui.RestartLevel();
        Host.Step();

        Assert.Equal("Game", Host.SceneName);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(StaticData.GameStates.GAMERUNNING, StaticData.currentGameState);
        Assert.Equal(PlayerController.PlayerTypes.Original, PlayerController.currentState);
        Assert.Equal(40, PlayerPrefs.GetInt("gold"));

        // A different amount from the earlier 40, so the saved value shows that GoToMenu saved it
        // again.
        StaticData.currentGold = 70;
        Gui.GoToMenu();
        Host.Step();
        Assert.Equal("Menu", Host.SceneName);
        Assert.Equal(70, PlayerPrefs.GetInt("gold"));
    }

    [Fact]
    public void OnlyOneDialogIsShownAndLosingPausesAndHidesTheJoystick()
    {
        Load("Game");
        DialogController dialogs = DialogController.instance;
        // Two dialogs are opened in turn; only the one opened last should remain.
        dialogs.ShowDialogStats();
        dialogs.ShowDialogMenu();
        Assert.True(Shown("DialogMenu"));
        Assert.False(Shown("DialogStats"));

        // Turned on first so that the lose dialog's hiding of it can be seen.
        Gui.guiOnScene.bloodImageGUI.gameObject.SetActive(true);
        dialogs.ShowDialogLose();
        Assert.True(Shown("DialogLose"));
        Assert.False(Shown("DialogMenu") || Shown("Blood") || Shown("Joystick"));
        Assert.Equal(StaticData.GameStates.GAMEPAUSED, StaticData.currentGameState);
    }

    [Fact]
    public void TheGiftPanelShowsOnlyWhenHeiIsTwoAndItsCloseButtonHidesIt()
    {
        Load("Game");
        Assert.False(Shown("GiftGame"));

        // Set before the second Load, so the panel is decided again while the new scene is built.
        ObjectsSorter.Hei = "2";
        Load("Game");
        Assert.True(Shown("GiftGame"));
        Click("GiftClose");
        Assert.False(Shown("GiftGame"));
    }

    [Fact]
    public void TheMenuTabsShowOneBoxAndTheMapCameraOnlyOnTheMapTab()
    {
        Load("Game");
        MenuWindowControl tabs = Object.FindObjectOfType<MenuWindowControl>();
        Assert.True(tabs.StatsBox.activeSelf && !tabs.MapBox.activeSelf && !tabs.MapCam.gameObject.activeSelf);

        tabs.ShowMap();
        Assert.True(tabs.MapBox.activeSelf && tabs.MapCam.gameObject.activeSelf && !tabs.StatsBox.activeSelf);
        // GetSiblingIndex is the place in the parent's child list, so 2 means the chosen header
        // now sits third among its siblings.
        Assert.Equal(2, tabs.HeaderMap.transform.GetSiblingIndex());

        tabs.ShowUpgrades();
        Assert.True(tabs.UpgradesBox.activeSelf && !tabs.MapBox.activeSelf && !tabs.MapCam.gameObject.activeSelf);
        Assert.Equal(2, tabs.HeaderUpgrades.transform.GetSiblingIndex());
    }

    [Fact]
    public void TheEarnButtonsRewardedAdGivesItsGoldOnceAfterAReload()
    {
        // Loaded twice, so the Earn button is tested as it behaves after a reload rather than on
        // the first load.
        Load("Game");
        Load("Game");
        Assert.Equal("Earn +50", GameObject.Find("EarnText").GetComponent<Text>().text);
        Click("Earn");

        Assert.Equal(50, StaticData.currentGold);
        Assert.Equal("50", Gui.guiOnScene.GUIGoldInGameText.text);
        Assert.Equal(50, PlayerPrefs.GetInt("gold"));
        AssertNoErrors();
    }
}
