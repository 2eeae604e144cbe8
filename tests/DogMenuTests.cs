/*
 * Exercises the level menu built from the Menu scene: the number of level buttons, the blocks that
 * group them, which levels are open, and the scene each button or menu action loads. The highest
 * reached level is planted in PlayerPrefs under high_level before the scene loads. One test
 * registers its own scene builder, which changes the level count and switches openAllLevels on.
 * The last test finishes level one in a mission and then reloads the menu to see level two open.
 */
using System.Linq;
using TaltaTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DogMenuTests : World
{
    static MenuController Menu => Object.FindObjectOfType<MenuController>();

    [Fact]
    public void TheMenuOpensLevelsUpToTheHighestAndATapPlaysThatMission()
    {
        // Set before Load so the menu reads it while building its buttons.
        PlayerPrefs.SetInt("high_level", 3);
        Load("Menu");
        MenuController menu = Menu;

        Assert.Equal(50, menu.lvl_buttons.Count);
        // The 50 buttons are split 15, 15, 15 and 5 across four blocks.
        Assert.Equal(new[] { 15, 15, 15, 5 }, menu.Levels.Cast<Transform>().Select(block => block.childCount));
        // Labels start at one: the tenth child of the first block reads "10".
        Assert.Equal("10", menu.Levels.GetChild(0).GetChild(9).GetComponentInChildren<Text>().text);
        // With high_level 3, index 1 is completed, index 2 is the open current level, and index 3
        // is locked with no sprite.
        Assert.Equal(menu.lvl_completed, menu.lvl_buttons[1].GetComponent<Image>().sprite);
        Assert.Equal(menu.lvl_opened, menu.lvl_buttons[2].GetComponent<Image>().sprite);
        Assert.True(menu.lvl_buttons[2].btn.interactable);
        Assert.False(menu.lvl_buttons[3].btn.interactable);
        Assert.Null(menu.lvl_buttons[3].GetComponent<Image>().sprite);

        menu.lvl_buttons[2].btn.onClick.Invoke();
        Host.Step();

        Assert.Equal("Game", Host.SceneName);
        Assert.Equal(StaticData.GameType.MISSIONS, StaticData.currentGameType);
        TaltaTro.TaskController tasks = TaltaTro.TaskController.Instance;
        // Tapping the button at index 2 picks mission 2 of TaskOrderDescription.
        Assert.Same(tasks.TaskOrderDescription[2], tasks.currentTaskOrder);
        AssertNoErrors();
    }

    [Fact]
    public void SurvivalPlaysTheGameWithoutAMissionAndClearAndQuitDoTheirWork()
    {
        StaticData.currentGameType = StaticData.GameType.MISSIONS;
        Load("Menu");
        // Stored after Load, so the only thing that can remove it is the Clear click.
        PlayerPrefs.SetInt("gold", 70);

        Click("Clear");
        Click("Quit");
        Assert.False(PlayerPrefs.HasKey("gold"));
        Assert.True(Application.QuitCalled);

        Click("Survival");
        Host.Step();
        Assert.Equal("Game", Host.SceneName);
        Assert.Equal(StaticData.GameType.SURVIVLE, StaticData.currentGameType);
    }

    [Fact]
    public void AFullLastGroupStillAddsAnEmptyBlockAndOpenAllMarksEveryLevelCompleted()
    {
        PlayerPrefs.SetInt("high_level", 2);
        Host.RegisterScene("Menu30", () =>
        {
            Scenes.DogMenu();
            MenuController menu = GameObject.Find("MenuController").GetComponent<MenuController>();
            menu.CountLevels = 30;
            Scenes.Set(menu, "openAllLevels", true);
        });
        Load("Menu30");
        MenuController menu = Menu;

        // Thirty levels fill exactly two blocks of 15, yet a third, empty block named Block_3 is
        // still added.
        Assert.Equal(new[] { 15, 15, 0 }, menu.Levels.Cast<Transform>().Select(block => block.childCount));
        Assert.Equal("Block_3", menu.Levels.GetChild(2).name);
        // Works out to 640 a block, 1920 for three, so the empty block counts toward the width.
        Assert.Equal((120 * 5 + 40) * 3, menu.Levels.sizeDelta.x);
        Assert.All(menu.lvl_buttons, button => Assert.True(button.btn.interactable));
        Assert.Equal(menu.lvl_completed, menu.lvl_buttons[29].GetComponent<Image>().sprite);
        // With high_level 2, index 1 still shows the opened sprite, while the last button, index
        // 29, shows completed.
        Assert.Equal(menu.lvl_opened, menu.lvl_buttons[1].GetComponent<Image>().sprite);
    }

    [Fact]
    public void FinishingLevelOneOpensLevelTwoInTheMenu()
    {
        LoadMission(0);

        GUIElements.Instance.GoToNextLevel();
        Host.Step();
        // Finishing mission 0 moves the current task order to index 1.
        Assert.Equal(1, TaltaTro.TaskController.Instance.TaskOrderDescription.IndexOf(TaltaTro.TaskController.Instance.currentTaskOrder));
        Load("Menu");

        MenuController menu = Menu;
        // Reloading the menu after that win makes level two (index 1) playable and keeps level
        // three (index 2) locked.
        Assert.True(menu.lvl_buttons[1].btn.interactable);
        Assert.False(menu.lvl_buttons[2].btn.interactable);
    }
}
