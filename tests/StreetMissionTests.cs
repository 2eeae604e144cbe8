/*
 * Tests mission flow in the suburb scene: zone placement and text, item counting toward the goal,
 * win and lose screens, and rewards and unlocks saved to PlayerPrefs. They also cover scene
 * reloads for next level, restart, last level and menu, and pooled popups. StreetWorld supplies
 * the shared helpers. Street seeds the PlayerData levels, then registers and loads a "street"
 * scene that builds the suburb and applies an optional tweak. RunUntil steps the host in
 * 0.02-second frames, and the goat placers move the player transform directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public abstract class StreetWorld : World
{
    /// <summary>
    /// MainConroller.Instance is read on each access, so after a scene reload these refer to the
    /// new scene's objects.
    /// </summary>
    protected static TaskController Missions => MainConroller.Instance.taskController;
    protected static Transform Goat => MainConroller.Instance.player.transform;

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static void Street(int level, int highest, System.Action tweak = null)
    {
        // The levels are set before loading so the scene starts on this mission. The tweak runs
        // inside the scene builder, right after the suburb is built.
        PlayerData.missionLevel = level;
        PlayerData.highestLevel = highest;
        Host.RegisterScene("street", () => { Scenes.Suburb(); tweak?.Invoke(); });
        Load("street");
    }

    protected static bool RunUntil(System.Func<bool> done, float seconds)
    {
        // done is checked before each step and once more at the end, so an already true condition
        // returns true with no steps. For example, 3 seconds allows (int)(3 / 0.02) = 150 steps.
        for (int frames = (int)(seconds / 0.02f); !done() && frames > 0; frames--)
            Host.Step();
        return done();
    }

    /// <summary>
    /// Moves the goat to (0, 0.5, -60), far along -z from the positions the tests use.
    /// </summary>
    protected static void GoatAway() => Goat.position = new Vector3(0, 0.5f, -60);

    protected static void TouchWithTheGoat(GameObject thing)
    {
        // One step at the thing's position lets its trigger fire, then the goat is moved off so
        // later steps run without it there.
        Goat.position = thing.transform.position;
        Host.Step();
        GoatAway();
    }

    protected static ManAI HippyMeetsTheGoat()
    {
        ManAI hippy = Find<ManAI>("Hippy");
        // Places the goat at (10, 0.5, 25), where the tests expect the hippy to notice it. The
        // hippy is returned for checks.
        Goat.position = new Vector3(10, 0.5f, 25);
        return hippy;
    }
}

public class StreetMissionTests : StreetWorld
{
    [Fact]
    public void AZoneMissionIsPlacedDescribedCountedAndWonByItsButtonWithTheEventSound()
    {
        // The tweak moves ZonePoint before the mission is set up. The task controller and its
        // 20-radius trigger are then placed at that point.
        Street(2, 2, () => GameObject.Find("ZonePoint").transform.position = new Vector3(30, 0, 50));

        Assert.True(Missions.transform.position == new Vector3(30, 0, 50));
        Assert.Equal(20, Missions.GetComponent<SphereCollider>().radius);
        Assert.True(Missions.GetComponent<SphereCollider>().enabled);
        Assert.Equal("Mission 2\nDo it in the marked zone", Missions.textManager.text.text);
        // Two Building increments show progress "2" without winning, and CompleteMission then wins
        // directly.
        Missions.IncrementItem(ItemType.Building);
        Missions.IncrementItem(ItemType.Building);
        Assert.Equal("2", Missions.progressText.text);
        Assert.False(Missions.win_screen.panel.activeSelf);

        Click("CompleteMission");

        Assert.True(Missions.win_screen.panel.activeSelf);
        // Level 2 pays 140 and plays the "event" clip. It unlocks level 3 in both PlayerData and
        // PlayerPrefs and stops time.
        Assert.Equal("140", Missions.win_screen.rewardText.text);
        Assert.Equal("event", AudioM.a.source.lastOneShot.name);
        Assert.Equal(140, PlayerData.score);
        Assert.Equal(3, PlayerData.highestLevel);
        Assert.Equal(3, PlayerPrefs.GetInt("highestLevel"));
        Assert.Equal(0, Time.timeScale);
        AssertNoErrors();
    }

    [Fact]
    public void AQuestLevelHasNoZoneAndIsWonByItsTenthStreetThing()
    {
        // Level 1 has no zone: the trigger is off, correct_zone is already true and the arrow is
        // hidden.
        Street(1, 1);
        Assert.False(Missions.GetComponent<SphereCollider>().enabled);
        Assert.True(Missions.correct_zone);
        Assert.False(Missions.arrow.gameObject.activeSelf);

        ItemType[] items = { ItemType.Fence, ItemType.Bin, ItemType.Klumba, ItemType.Lamp, ItemType.Svetofor, ItemType.Zontik,
            ItemType.Hezlong, ItemType.Nadgrob, ItemType.Hudrant, ItemType.Bench, ItemType.Box, ItemType.Dog };
        foreach (ItemType item in items)
            Missions.IncrementItem(item);

        // Twelve increments give only 9, so not every listed type counts toward this mission. The
        // next Fence makes 10, wins, and pays rewards[1].
        Assert.Equal("9", Missions.progressText.text);
        Assert.False(Missions.win_screen.panel.activeSelf);
        Missions.IncrementItem(ItemType.Fence);
        Assert.Equal("10", Missions.progressText.text);
        Assert.True(Missions.win_screen.panel.activeSelf);
        Assert.Equal(Missions.rewards[1], PlayerData.score);
    }

    [Fact]
    public void AHezlongThatReachesTheGoalWinsAtOnce()
    {
        Street(1, 1);
        for (int i = 0; i < 9; i++)
            Missions.IncrementItem(ItemType.Fence);

        // Nine Fences and then one Hezlong show exactly 10 and win at once.
        Missions.IncrementItem(ItemType.Hezlong);

        Assert.Equal("10", Missions.progressText.text);
        Assert.True(Missions.win_screen.panel.activeSelf);
    }

    [Theory]
    [InlineData(30, 30, 700)]
    [InlineData(2, 5, 140)]
    public void WinningTheLastLevelOrAReplayedOneUnlocksNothingButPays(int level, int highest, int reward)
    {
        // Level 30 of 30 and a replayed level 2 of 5 leave highestLevel unchanged in memory and in
        // PlayerPrefs, but still pay 700 and 140.
        Street(level, highest);

        Click("CompleteMission");

        Assert.Equal(highest, PlayerData.highestLevel);
        Assert.Equal(highest, PlayerPrefs.GetInt("highestLevel"));
        Assert.Equal(reward, PlayerData.score);
        Assert.Equal(reward, PlayerPrefs.GetInt("score"));
    }

    [Fact]
    public void TheZoneHidesTheArrowWhileTheGoatIsInsideAndTheArrowTurnsToIt()
    {
        Street(2, 2);
        Transform arrow = Missions.arrow;
        Assert.False(Missions.correct_zone);

        // At (0, 0.5, 30) the goat is inside the zone, so correct_zone is set and the arrow is
        // hidden. At (40, 0.5, 40) it is outside, the arrow shows, and it points at yaw 270 and
        // pitch 60 to one decimal.
        Goat.position = new Vector3(0, 0.5f, 30);
        Host.Step();
        Assert.True(Missions.correct_zone);
        Assert.False(arrow.gameObject.activeSelf);

        Goat.position = new Vector3(40, 0.5f, 40);
        Host.Step();
        Assert.False(Missions.correct_zone);
        Assert.True(arrow.gameObject.activeSelf);
        Assert.Equal(270, arrow.eulerAngles.y, 1);
        Assert.Equal(60, arrow.eulerAngles.x, 1);
    }

    [Fact]
    public void SavedProgressIsReadBackBeforeTheMissionIsSet()
    {
        // The saved values are written before loading. The scene reads all three back, and the
        // mission text uses the saved level 5.
        PlayerPrefs.SetInt("missionLevel", 5);
        PlayerPrefs.SetInt("highestLevel", 7);
        PlayerPrefs.SetInt("score", 30);

        Load("suburbScene");

        Assert.Equal(new[] { 5, 7, 30 }, new[] { PlayerData.missionLevel, PlayerData.highestLevel, PlayerData.score });
        Assert.Equal("Mission 5\nDo it in the marked zone", Missions.textManager.text.text);
    }

    [Fact]
    public void NextLevelPlaysTheFollowingLevelAndSavesIt()
    {
        Street(1, 1);
        MainConroller first = MainConroller.Instance;
        Click("CompleteMission");

        // NextLevel reloads the scene: a new MainConroller appears, level 2 is saved, time runs
        // again and the win panel is closed.
        Click("NextLevel");
        Host.Step();

        Assert.NotSame(first, MainConroller.Instance);
        Assert.Equal(2, PlayerData.missionLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("missionLevel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Mission 2\nDo it in the marked zone", Missions.textManager.text.text);
        Assert.False(Missions.win_screen.panel.activeSelf);
    }

    [Fact]
    public void PausePlayRestartLoadLastMenuAndTheLinks()
    {
        Street(3, 6);
        MainConroller main = MainConroller.Instance;
        // Pause stops time and sets the pause flag, and Play restores time scale 1. OpenGameURL
        // records the first of the two URLs checked at the end.
        main.Pause();
        Assert.Equal(0, Time.timeScale);
        Assert.True(main.pause);
        main.Play();
        Assert.Equal(1, Time.timeScale);
        main.OpenGameURL();

        Click("CompleteMission");
        // Restart reloads the same mission 3 with time running. LoadLast then jumps to the highest
        // level, 6.
        Click("Restart");
        Host.Step();
        Assert.NotSame(main, MainConroller.Instance);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Mission 3\nDo it in the marked zone", Missions.textManager.text.text);

        MainConroller.Instance.LoadLast();
        Host.Step();
        Assert.Equal(6, PlayerData.missionLevel);
        Assert.Equal("Mission 6\nDo it in the marked zone", Missions.textManager.text.text);

        // Menu loads the "menu" scene and leaves missionLevel 6 saved. MoreGames, clicked there,
        // adds the second URL.
        Click("Menu");
        Host.Step();
        Assert.Equal("menu", Host.SceneName);
        Assert.Equal(6, PlayerPrefs.GetInt("missionLevel"));
        Click("MoreGames");
        Assert.Equal(new[] { "https://store.example/game", "https://store.example/more-games" }, Application.OpenedURLs);
    }

    [Fact]
    public void APopupComesFromThePoolOffsetAlongTheObjectAndHidesAfterItsLife()
    {
        Load("suburbScene");
        Transform sign = new GameObject("Sign").transform;
        sign.position = new Vector3(1, 2, 3);
        sign.eulerAngles = new Vector3(0, 0, 90);

        // The offset is applied in the sign's local frame. With 90 degrees about z, up * 4 becomes
        // (-4, 0, 0), so (1, 2, 3) gives (-3, 2, 3).
        MainConroller.Instance.PopupMessage("hi", sign, Vector3.up * 4, Color.red);
        InGamePopup popup = Object.FindObjectOfType<InGamePopup>();
        Assert.True(popup.transform.position == new Vector3(-3, 2, 3));
        Assert.Equal("hi", popup.text.text);
        Assert.Equal(Color.red, popup.text.color);
        for (int i = 0; i < 5; i++)
            MainConroller.Instance.PopupMessage("more", sign, Vector3.zero, Color.white);
        // Six popups shown together give six pooled children. After 1.5 seconds the first is
        // hidden, and the next popup reuses a hidden one, so the count stays six.
        Assert.Equal(6, Find<Transform>("Pool").childCount);

        Host.Run(1.5f);
        Assert.False(popup.gameObject.activeSelf);
        MainConroller.Instance.PopupMessage("again", sign, Vector3.zero, Color.white);
        Assert.Equal(6, Find<Transform>("Pool").childCount);
    }

    [Fact]
    public void AFatalHitPausesAndShowsTheLoseScreenWithTheGiftPanel()
    {
        // Hei "2" lets the gift panel show on death. With 10 hp, a single 10-point hit from the
        // hippy brings the goat to 0.
        ObjectsSorter.Hei = "2";
        Street(1, 1);
        Control.control.hp = 10;
        HippyMeetsTheGoat();

        Assert.True(RunUntil(() => Missions.lose_screen.activeSelf, 8));
        Assert.Equal(0, Control.control.hp);
        Assert.Equal(0, Time.timeScale);
        // An extra step is needed before the gift panel shows on the lose screen.
        Host.Step();
        DiedShowGift gift = Missions.lose_screen.GetComponent<DiedShowGift>();
        Assert.True(gift.GameDied_Gift.activeSelf);
        // Buy writes the log line checked next, and close hides the panel.
        gift.diedGift_buy.onClick.Invoke();
        Assert.Equal("[Log] DIEDIEDIEIDIED死了", Debug.Logs.Last());
        gift.dieGift_close.onClick.Invoke();
        Assert.False(gift.GameDied_Gift.activeSelf);
    }

    [Fact]
    public void TheGiftPanelStaysHiddenForOtherSwitchesAndAnyCallbackHidesIt()
    {
        // With Hei "1" the panel stays hidden after death. When it is shown by hand, the answers
        // "0" and "1" both hide it.
        ObjectsSorter.Hei = "1";
        Load("suburbScene");
        Control.AddHP(-100);
        Host.Step();
        DiedShowGift gift = Missions.lose_screen.GetComponent<DiedShowGift>();
        Assert.False(gift.GameDied_Gift.activeSelf);

        foreach (string answer in new[] { "0", "1" })
        {
            gift.GameDied_Gift.SetActive(true);
            gift.DiedGift_onCallBack(answer);
            Assert.False(gift.GameDied_Gift.activeSelf);
        }
    }

    [Fact]
    public void AStreetMissionIsWonOnceWithOneReward()
    {
        // The levels are set in PlayerData directly before Load. Sixteen Man increments win level
        // 3 once: score and saved score both equal the single 160 reward, level 4 is unlocked and
        // time stops.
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
}
