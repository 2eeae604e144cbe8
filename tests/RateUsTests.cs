/*
 * Drives the rating UI in the loaded "Game" scene. Clicking ShowRatingButton toggles the rating
 * windows and the label's text. The windows' buttons record the URLs they open, and ShowRate
 * forces the windows open. Clicking a star lights it and every lower star and raises the static
 * new-rating event. Label and window changes are read after Host.Step, one frame after the click
 * or call.
 */
using TaltaTro;
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RateUsTests : World
{
    static GameObject Windows => GUIElements.Instance.guiOnScene.rateManager.windows;

    static string Label => GameObject.Find("ShowRatingLabel").GetComponent<Text>().text;

    [Fact]
    public void TheRatingWindowsOpenRateEmailAndClose()
    {
        Load("Game");
        Assert.Equal("Show Rating Windows", Label);

        Click("ShowRatingButton");
        Host.Step();
        Assert.True(Windows.activeSelf);
        Assert.Equal("Hide Rating Windows", Label);

        Click("RatingWindows/RateUs");
        Click("RatingWindows/SendEmail");
        // Rate and email each record their URL in click order, and the list holds exactly these
        // two.
        Assert.Equal(new[] { "https://store.example/app", "mailto:support@example.com" }, Application.OpenedURLs);

        Click("RatingWindows/CloseRating");
        Host.Step();
        Assert.False(Windows.activeSelf);
        Assert.Equal("Show Rating Windows", Label);
        AssertNoErrors();
    }

    [Fact]
    public void TheShowButtonTogglesAndShowRateForcesTheWindowsOpen()
    {
        Load("Game");
        Click("ShowRatingButton");
        Click("ShowRatingButton");
        Assert.False(Windows.activeSelf);

        GUIElements.Instance.ShowRate();
        // Calling ShowRate twice still leaves the windows open, so unlike the button it opens them
        // rather than toggling.
        GUIElements.Instance.ShowRate();
        Host.Step();
        Assert.True(Windows.activeSelf);
        Assert.Equal("Hide Rating Windows", Label);
    }

    [Fact]
    public void AStarLightsItselfAndTheStarsBeforeItAndTellsListeners()
    {
        Load("Game");
        GUIElements.Instance.ShowRate();
        float Alpha(int i) => GameObject.Find("Star" + i).GetComponent<Image>().color.a;
        Assert.All(new[] { 0, 1, 2, 3, 4 }, i => Assert.Equal(0f, Alpha(i)));
        int told = -1;
        StarsManager.OnNewratingEventHandler listener = index => told = index;
        StarsManager.onNewratingEvent += listener;
        // The event is static, so the finally block unsubscribes the listener; otherwise it would
        // outlive this test.
        try
        {
            Click("Star4");
            Click("Star1");
        }
        finally { StarsManager.onNewratingEvent -= listener; }

        // Star4 then Star1 leaves only Star0 and Star1 lit, so the later, lower click dims the
        // stars above it. The listener last heard index 1.
        Assert.Equal(new[] { 1f, 1f, 0f, 0f, 0f }, new[] { Alpha(0), Alpha(1), Alpha(2), Alpha(3), Alpha(4) });
        Assert.Equal(1, told);
        // The overlay reports this point as not hit, so it does not take clicks meant for the
        // stars under it.
        Assert.False(GameObject.Find("RateOverlay").GetComponent<GraphicIgnoreRaycast>()
            .IsRaycastLocationValid(new Vector2(10, 10), null));
    }
}
