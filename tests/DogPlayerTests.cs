/*
 * Checks the dog as the player: steering with the stick, eating meat through the Eat button,
 * hunger and HP draining down to the lose dialog, and how far one bite reaches. Input is set with
 * CnInputManager axes and buttons, and time advances through the World host. The tests then read
 * the player's stats, the GUI bars, and scene objects.
 */
using CnControls;
using TaltaTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DogPlayerTests : World
{
    /// <summary>
    /// Shortcut to the on-scene GUI indicators.
    /// </summary>
    static GUIElements.GUIIndicators Gui => GUIElements.Instance.guiOnScene;

    [Fact]
    public void TheDogWalksToMeatAndTheEatButtonEatsItUntilItComesBack()
    {
        Load("Game");
        Button eat = Gui.buttonEat;
        Item meat = GameObject.Find("Meat").GetComponent<Item>();
        Dog.playerStats.currentHunger = 50;
        Dog.playerStats.currentHP = 95;

        // Walks forward until the Eat button appears. The loop is capped at 50 steps, so a missing
        // button ends in a failed position check instead of an endless loop.
        CnInputManager.SetAxis("Vertical", 1);
        for (int i = 0; i < 50 && !eat.gameObject.activeSelf; i++)
            Host.Step();
        CnInputManager.SetAxis("Vertical", 0);
        Host.Step();
        Assert.InRange(Dog.transform.position.z, 3, 5);
        // Eating at hunger 50 and HP 95 adds 30 hunger, giving 80, shown as 0.8 on the bar. HP
        // would reach 105 but is capped at 100.
        eat.onClick.Invoke();

        Assert.Equal(80, Dog.playerStats.currentHunger);
        Assert.Equal(100, Dog.playerStats.currentHP);
        Assert.Equal(0.8f, Gui.HungerBar.Value, 3);
        Assert.False(meat.GetComponent<MeshRenderer>().enabled);
        // The meat hides at once, but the Eat button only drops after the next step.
        Host.Step();
        Assert.False(eat.gameObject.activeSelf);

        // After twenty seconds the meat is back, and with it the button.
        Host.Run(20);
        Assert.True(meat.GetComponent<MeshRenderer>().enabled);
        Assert.True(eat.gameObject.activeSelf);
        Dog.playerStats.currentHunger = 90;
        Dog.playerStats.currentHP = 50;
        // Second meal: hunger 90 + 30 is capped at 100, and HP rises by 10, from 50 to 60.
        eat.onClick.Invoke();
        Assert.Equal(100, Dog.playerStats.currentHunger);
        Assert.Equal(60, Dog.playerStats.currentHP);
        AssertNoErrors();
    }

    [Fact]
    public void TheStickTurnsTheDogAndMovesItAlongItsHeading()
    {
        Load("Game");

        // Full right stick for 45 steps, then a small residue for 5 more, leaves the dog facing 90
        // degrees.
        CnInputManager.SetAxis("Horizontal", 1);
        Host.Step(45);
        CnInputManager.SetAxis("Horizontal", 0.1f);
        Host.Step(5);
        Assert.Equal(90, Dog.transform.eulerAngles.y, 2);

        CnInputManager.SetAxis("Horizontal", 0);
        // Half forward stick for 11 steps moves it 1.2 units along +x with no drift in z, so
        // movement follows the heading.
        CnInputManager.SetAxis("Vertical", 0.5f);
        Host.Step(11);
        Assert.Equal(1.2f, Dog.transform.position.x, 2);
        Assert.Equal(0, Dog.transform.position.z, 2);
    }

    [Fact]
    public void HungerStopsAtZeroAndOnlyThenHPDrainsUntilTheLoseDialogWhoseRestartLoadsTheGameAgain()
    {
        Load("Game");
        // Hunger falls about one point per second: from 3 to 1 after 2.1 seconds, with the hunger
        // bar panicking, then to 0 two seconds later, while HP is still untouched.
        Dog.playerStats.currentHunger = 3;
        Dog.playerStats.currentHP = 10;

        Host.Run(2.1f);
        Assert.Equal(1, Dog.playerStats.currentHunger);
        Assert.True(Gui.HungerBar.Panic);
        Host.Run(2);
        Assert.Equal(0, Dog.playerStats.currentHunger);
        Assert.Equal(10, Dog.playerStats.currentHP);

        // Only at zero hunger does HP drain, 5 per second: from 10 to 5, then to 0. At 0 the lose
        // dialog opens, the joystick hides and the game pauses.
        Host.Run(1.1f);
        Assert.Equal(5, Dog.playerStats.currentHP);
        Assert.True(Gui.HPBar.Panic);
        Host.Run(1);
        Assert.Equal(0, Dog.playerStats.currentHP);
        Assert.Equal(0, Dog.playerStats.currentHunger);
        Assert.True(DialogController.instance.DialogLose.activeSelf);
        Assert.False(Gui.JoiStick.activeSelf);
        Assert.Equal(StaticData.GameStates.GAMEPAUSED, StaticData.currentGameState);

        // Restart in the lose dialog reloads the Game scene in running state within two steps.
        Click("LoseRestart");
        Host.Step(2);
        Assert.Equal("Game", Host.SceneName);
        Assert.Equal(StaticData.GameStates.GAMERUNNING, StaticData.currentGameState);
        Assert.False(DialogController.instance.DialogLose.activeSelf);
    }

    [Fact]
    public void OneBiteHitsOnlyTheFirstNpcInReachAndOneCrate()
    {
        Load("Game");
        // Granny and Rex stand the same distance from the dog, √2 each, on opposite sides. Only
        // Granny loses HP, so a bite stops at the first NPC it reaches.
        Dog.transform.position = new Vector3(-4, 0.5f, 2);
        NPCController granny = GameObject.Find("Granny").GetComponent<NPCController>();
        NPCController rex = GameObject.Find("Rex").GetComponent<NPCController>();
        granny.transform.position = new Vector3(-5, 0.5f, 3);
        rex.transform.position = new Vector3(-3, 0.5f, 3);
        DestroybleObject crate = GameObject.Find("Crate").GetComponent<DestroybleObject>();

        // Each bite takes 10 HP, from 30 to 20.
        CnInputManager.SetButton("Attack", true);
        Host.Step();
        Assert.Equal(20, granny.stats.currentHP);
        Assert.Equal(30, rex.stats.currentHP);
        // With Attack held, the next bite lands between 0.4 and 0.6 seconds after the first.
        Host.Run(0.4f);
        Assert.Equal(20, granny.stats.currentHP);
        Host.Run(0.2f);
        Assert.Equal(10, granny.stats.currentHP);

        // The nearby crate is broken by the same held attack.
        Assert.False(crate.GetComponent<MeshRenderer>().enabled);
    }
}
