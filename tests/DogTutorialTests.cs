/*
 * Walks the tutorial overlay that shows when tutorialCompleted is 0. It clicks through the
 * messages while the game is paused, checks the step that lifts the attack button under the
 * tutorial until the button is tapped, and drives the editor helpers NextStep, PrevStep,
 * InitMessages and SaveStep. The checks read the step index, the message text, and the button's
 * parent.
 */
using TaltaTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DogTutorialTests : World
{
    static TutorialController ShowTutorial()
    {
        // Clearing tutorialCompleted before Load makes the scene show the tutorial.
        StaticData.tutorialCompleted = 0;
        Load("Game");
        return GameObject.Find("Tutorial").GetComponent<TutorialController>();
    }

    [Fact]
    public void TheTutorialShowsItsStepsPausedAndLiftsTheAttackButtonUntilItIsTapped()
    {
        TutorialController tutorial = ShowTutorial();
        // The button's original parent and sibling index are kept, to check it returns to the
        // exact same place.
        Transform attack = GUIElements.Instance.guiOnScene.AttackButton.transform;
        Transform canvas = attack.parent;
        int index = attack.GetSiblingIndex();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(StaticData.GameStates.GAMEPAUSED, StaticData.currentGameState);
        Assert.Equal("Welcome, dog!", tutorial.message.text);

        // The attack step reparents the button under the tutorial and disables the clicker, so
        // only the button can advance this step.
        tutorial.clicker.onClick.Invoke();
        Assert.Equal("Use attack button to attack enemies.", tutorial.message.text);
        Assert.Same(tutorial.transform, attack.parent);
        Assert.False(tutorial.clicker.enabled);

        // Tapping the button puts it back at its old index, re-enables the clicker, and moves on
        // to the last message with the arrow hidden.
        attack.GetComponent<Button>().onClick.Invoke();
        Assert.Same(canvas, attack.parent);
        Assert.Equal(index, attack.GetSiblingIndex());
        Assert.True(tutorial.clicker.enabled);
        Assert.Equal("Good luck!", tutorial.message.text);
        Assert.False(tutorial.arrow.gameObject.activeSelf);

        // The last click hides the tutorial, restores time scale 1 and the running state, and
        // saves 1 under the tutorial key. A later tap on the attack button leaves the tutorial
        // hidden.
        tutorial.clicker.onClick.Invoke();
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(StaticData.GameStates.GAMERUNNING, StaticData.currentGameState);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
        attack.GetComponent<Button>().onClick.Invoke();
        Assert.False(tutorial.gameObject.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void TheEditorHelpersPutALiftedControlBackWhenTheyLeaveItsStep()
    {
        TutorialController tutorial = ShowTutorial();
        Transform attack = GUIElements.Instance.guiOnScene.AttackButton.transform;
        Transform canvas = attack.parent;
        tutorial.clicker.onClick.Invoke();
        Assert.Same(tutorial.transform, attack.parent);

        // Leaving the attack step in either direction puts the button back, and stepping onto it
        // lifts it again. Trace: click to step 1, then NextStep to 2, PrevStep to 1, and PrevStep
        // to 0.
        tutorial.NextStep();
        Assert.Same(canvas, attack.parent);
        Assert.True(tutorial.clicker.enabled);
        tutorial.PrevStep();
        Assert.Same(tutorial.transform, attack.parent);
        tutorial.PrevStep();
        Assert.Same(canvas, attack.parent);
        Assert.Equal(0, tutorial.step);
    }

    [Fact]
    public void TheEditorHelpersBuildSeventeenStepsWrapBackAndSaveTheArrow()
    {
        TutorialController tutorial = ShowTutorial();
        // InitMessages builds 17 steps.
        tutorial.InitMessages();
        Assert.Equal(17, tutorial.steps.Count);

        // PrevStep from step 0 wraps to the last step, index 16.
        tutorial.PrevStep();
        Assert.Equal(16, tutorial.step);
        Assert.Equal("Good luck!", tutorial.message.text);

        // SaveStep stores the arrow's position and angle and the popup's position into step 16.
        tutorial.arrow.anchoredPosition = new Vector2(10, 20);
        tutorial.arrow.eulerAngles = new Vector3(0, 0, 45);
        tutorial.popup.anchoredPosition = new Vector2(5, 6);
        tutorial.SaveStep();
        // NextStep wraps to 0 and loads that step's zero arrow position.
        tutorial.NextStep();
        Assert.Equal(0, tutorial.step);
        Assert.Equal(Vector2.zero, tutorial.arrow.anchoredPosition);

        // Going back to 16 restores the saved layout.
        tutorial.PrevStep();
        Assert.Equal(new Vector2(10, 20), tutorial.arrow.anchoredPosition);
        Assert.Equal(45, tutorial.arrow.eulerAngles.z, 2);
        Assert.Equal(new Vector2(5, 6), tutorial.popup.anchoredPosition);
    }
}
