/*
 * Checks the suburb's pickups, the mushroom's dizzy effect, the camera and the mission panel. It
 * also covers the hopping ball, the AudioM sound helpers, mission child naming and MeshInstance
 * copying. Pickups are triggered through TouchWithTheGoat, and their timed return or expiry is
 * checked with AssertChangesAfter.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StreetThingsTests : StreetWorld
{
    [Fact]
    public void TheCoinAddsScoreWithAPopupAndComesBackAfter240Seconds()
    {
        Load("suburbScene");
        GameObject coin = GameObject.Find("Coin");

        TouchWithTheGoat(coin);

        // A coin adds 10 score and one coin and plays "coin". It shows "+10" 4 units above itself,
        // then hides until 240 seconds pass.
        Assert.Equal(10, PlayerData.score);
        Assert.Equal(1, Missions.CurrentCoins);
        Assert.Equal("coin", AudioM.a.source.lastOneShot.name);
        InGamePopup popup = Object.FindObjectOfType<InGamePopup>();
        Assert.Equal("+10", popup.text.text);
        Assert.True(popup.transform.position == coin.transform.position + Vector3.up * 4);
        Assert.False(coin.activeSelf);
        AssertChangesAfter(240, () => coin.activeSelf);
    }

    [Fact]
    public void OnePickupGrantsScoreHealthAndAmmoTogetherAndHealthStopsAtMax()
    {
        // The tweak adds a Crate at x 20 that grants 5 score, 20 health and 2 ammo. 90 + 20 is
        // capped to 100.
        Street(1, 1, () => Scenes.Pickup("Crate", 20, 0, 5, 20, 2));
        Control.control.hp = 90;

        Goat.position = new Vector3(20, 1, 0);
        Host.Step();

        Assert.Equal(5, PlayerData.score);
        Assert.Equal(100, Control.control.hp);
        Assert.Equal(2, Control.control.ammo);
        Assert.Equal(1, Missions.CurrentCoins);
        Assert.Equal(1, Missions.CurrentHealthPack);
        var popups = Object.FindObjectsOfType<InGamePopup>().Select(p => (p.text.text, p.text.color));
        // One popup appears per grant, in this order and colour: white score, red health, blue
        // ammo.
        Assert.Equal(new[] { ("+5", Color.white), ("+20 Health", Color.red), ("Bazooka +2 shoots", Color.blue) }, popups);
    }

    [Fact]
    public void TheMushroomMakesTheGoatDizzyFor120SecondsIsCountedAndComesBackAfter240()
    {
        Load("suburbScene");
        GameObject stars = Goat.GetComponent<PlayerDizzyEffect>().effect;
        GameObject mushroom = GameObject.Find("Mushroom");

        TouchWithTheGoat(mushroom);

        // The second wait continues from the first, so the mushroom returns about 240 seconds
        // after the touch, while the stars end at 120.
        Assert.True(stars.activeSelf);
        Assert.False(mushroom.activeSelf);
        Assert.Equal(1, Missions.CurrentMushroom);
        AssertChangesAfter(120, () => stars.activeSelf);
        AssertChangesAfter(119.9f, () => mushroom.activeSelf);
    }

    [Fact]
    public void ASecondMushroomRestartsTheDizzyTimer()
    {
        Street(1, 1, () =>
        {
            GameObject second = Scenes.Obj("Mushroom2", null, 0, 1, -20);
            // A trigger collider and an ActivateDizzy pointing at the player make this object a
            // second mushroom.
            second.AddComponent<SphereCollider>().isTrigger = true;
            second.AddComponent<ActivateDizzy>().dizzy = Find<PlayerDizzyEffect>("PLAYER");
        });
        GameObject stars = Goat.GetComponent<PlayerDizzyEffect>().effect;

        TouchWithTheGoat(GameObject.Find("Mushroom"));
        Host.Run(100);
        // The second mushroom at 100 seconds restarts the 120-second timer rather than leaving 20.
        TouchWithTheGoat(GameObject.Find("Mushroom2"));

        AssertChangesAfter(120, () => stars.activeSelf);
    }

    [Fact]
    public void TheCameraKeepsTheGoatsPositionAndHeadingAndThePanelShowsTheLevelAndItsLiveCount()
    {
        Street(2, 2);
        Transform camera = GameObject.Find("Main Camera").transform;
        Assert.Equal("Level 2", Find<UnityEngine.UI.Text>("MissionProgressName").text);
        UnityEngine.UI.Text count = Object.FindObjectOfType<MissionProgText>().text1;
        Assert.Equal("0", count.text);
        Missions.IncrementItem(ItemType.Building);
        // The count text updates with each increment, without a step.
        Assert.Equal("1", count.text);

        Goat.position = new Vector3(5, 0.5f, 5);
        Goat.eulerAngles = new Vector3(30, 90, 10);
        Host.Run(2);

        // The camera copies the goat's position and yaw only, so the goat's pitch of 30 and roll
        // of 10 show as 0 on the camera.
        Assert.True(camera.position == Goat.position);
        Assert.InRange(camera.eulerAngles.y, 87, 93);
        Assert.Equal(0, camera.eulerAngles.x, 3);
        Assert.Equal(0, camera.eulerAngles.z, 3);

        // Level 0 has no mission progress text.
        Street(0, 2);
        Assert.Null(Object.FindObjectOfType<MissionProgText>());
    }

    [Fact]
    public void TheBallHopsAtOnceAndThenEveryTwoToFourSeconds()
    {
        Load("suburbScene");
        Rigidbody ball = Find<Rigidbody>("Ball");
        // The ball is already moving up at 2 on load, which is the first hop.
        Assert.Equal(2, ball.velocity.y, 3);

        var hops = new List<int>();
        for (int frame = 0; frame < 1000; frame++)
        {
            Host.Step();
            // A hop shows as a single frame above 1.9. 1000 steps of 0.02 seconds make 20 seconds,
            // so gaps of 100 to 201 frames are 2 to about 4 seconds.
            if (ball.velocity.y > 1.9f)
                hops.Add(frame);
        }

        Assert.InRange(hops.Count, 5, 10);
        Assert.All(hops.Zip(hops.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 100, 201));
    }

    [Fact]
    public void SoundsPlayByNameAndPlaySoundOnceSkipsTheClipAlreadySet()
    {
        Load("suburbScene");
        AudioSource source = AudioM.a.source;

        AudioM.PlaySoundOnce("eat", 0.3f);
        Assert.Equal("eat", source.lastOneShot.name);
        // PlaySoundOnce sets the volume it is given, and PlaySound resets it to 1. An unknown name
        // plays nothing.
        Assert.Equal(0.3f, source.volume);
        AudioM.PlaySound("coin");
        Assert.Equal("coin", source.lastOneShot.name);
        Assert.Equal(1, source.volume);
        AudioM.PlaySound("nothing");
        Assert.Null(source.lastOneShot);

        // With clips[0] set as the current clip, PlaySoundOnce("coin") adds no one-shot, so the
        // test expects clips[0] to be the coin clip. PlayA plays on the second source, sour.
        source.clip = AudioM.a.clips[0];
        int played = source.oneShots;
        AudioM.PlaySoundOnce("coin");
        Assert.Equal(played, source.oneShots);
        AudioM.PlayA("g");
        Assert.Equal("g", AudioM.a.sour.lastOneShot.name);
    }

    [Fact]
    public void MissionChildrenAreNumberedFromOneAndAMeshInstanceKeepsItsParts()
    {
        Load("suburbScene");
        AutoMissionCreator creator = Object.FindObjectOfType<AutoMissionCreator>();

        creator.CreateMissionChildObjects();
        // The children are named from "[1]" upward.
        Assert.Equal(new[] { "[1]", "[2]", "[3]" }, creator.transform.Cast<Transform>().Select(t => t.name));

        Mesh mesh = new Mesh();
        var instance = new DCM.MeshInstance { mesh = mesh, subMeshIndex = 2, transform = Matrix4x4.identity };
        // MeshInstance is a value type: changing the copy leaves the original at index 2, while
        // both keep the same Mesh reference.
        DCM.MeshInstance copy = instance;
        copy.subMeshIndex = 5;
        Assert.Same(mesh, instance.mesh);
        Assert.Equal(2, instance.subMeshIndex);
        Assert.Equal(Matrix4x4.identity, instance.transform);
    }
}
