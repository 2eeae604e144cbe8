/*
 * Plays the goat in the suburb scene through CnInputManager axes and the HeadButt, Grab, Throw and
 * Eat buttons. It then checks people's health, state and position and the mission counters read
 * through StreetWorld.Missions. Each attack first calls GoatBehind so the target stands directly
 * in front of the goat.
 */
using CnControls;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class StreetGoatTests : StreetWorld
{
    /// <summary>Puts the goat just behind man, facing it (along +z).</summary>
    static void GoatBehind(ManAI man)
    {
        // Places the goat 0.5 lower and 1.5 back in z, and the identity rotation faces +z, toward
        // the person.
        Goat.position = man.transform.position + new Vector3(0, -0.5f, -1.5f);
        Goat.rotation = Quaternion.identity;
    }

    [Fact]
    public void TheJoystickTurnsAndDrivesTheGoatToAPickup()
    {
        Load("suburbScene");
        GameObject healthPack = GameObject.Find("HealthPack");
        CnInputManager.SetAxis("Horizontal", 1);
        // Full right input for 0.75 seconds turns the goat toward the pack before it drives
        // forward.
        Host.Run(0.75f);
        CnInputManager.SetAxis("Horizontal", 0);
        CnInputManager.SetAxis("Vertical", 1);

        // RunUntil allows at most (int)(1.5 / 0.02) = 75 steps for the pack to be picked up and
        // deactivated, and only the health pack counter rises.
        Assert.True(RunUntil(() => !healthPack.activeSelf, 1.5f));
        Assert.Equal(1, Missions.CurrentHealthPack);
        Assert.Equal(0, Missions.CurrentCoins);
    }

    [Fact]
    public void HeadbuttsKillAPersonAndCountItsTypeAndMan()
    {
        Load("suburbScene");
        ManAI hippy = Find<ManAI>("Hippy");
        GoatBehind(hippy);
        Click("HeadButt");
        // One headbutt leaves the hippy alive with 5 health and in state 2, the state the people
        // tests see while a person chases.
        Assert.Equal(5, hippy.healthCurrent);
        Assert.Equal(2, hippy.state);
        Host.Step();
        Assert.True(hippy.isOn);

        // The hippy may have moved during the step, so the goat is placed behind it again before
        // the killing headbutt.
        GoatBehind(hippy);
        Click("HeadButt");
        Host.Step();

        // A kill counts once under the person's own type and once under Man.
        Assert.False(hippy.isOn);
        Assert.Equal(1, Missions.CurrentHippy);
        Assert.Equal(1, Missions.CurrentMan);
    }

    [Fact]
    public void APersonFleesWithItsOwnCryAfterTheThirdHeadbutt()
    {
        // The tweak raises the dog's health to 100 so that three headbutts leave it alive.
        Street(1, 1, () => Find<ManAI>("Dog").health = 100);
        ManAI dog = Find<ManAI>("Dog");
        for (int i = 0; i < 2; i++)
        {
            GoatBehind(dog);
            Click("HeadButt");
        }
        Assert.Equal(2, dog.state);

        GoatBehind(dog);
        Click("HeadButt");

        // After the third headbutt the dog switches to state 1 and runs at speed 6. Its own sound
        // plays, not the man scream.
        Assert.Equal(1, dog.state);
        Assert.Equal(6, dog.GetComponent<NavMeshAgent>().speed);
        Assert.True(Find<AudioSource>("soundDog").isPlaying);
        Assert.False(Find<AudioSource>("soundManScream").isPlaying);
    }

    [Fact]
    public void AGrabbedPersonIsCarriedThrownAheadLandsAndWalksAgain()
    {
        Load("suburbScene");
        ManAI hippy = Find<ManAI>("Hippy");
        GoatBehind(hippy);
        Click("Grab");
        Assert.False(hippy.isOn);
        CnInputManager.SetAxis("Vertical", 1);
        Host.Run(0.5f);
        CnInputManager.SetAxis("Vertical", 0);
        // While carried, the person sits exactly 2 above and 1 ahead of the goat in world space,
        // even after the goat has moved.
        Assert.True(hippy.transform.position == Goat.position + new Vector3(0, 2, 1));

        Click("Throw");
        Assert.Empty(Goat.GetComponent<ObjectPhysics>().held);
        // The test takes onFire clearing as the landing. Waiting 3 seconds allows up to 150 steps.
        Assert.True(RunUntil(() => !hippy.onFire, 3));

        // The person lands 5 to 12 units ahead in z, back on with a kinematic body, and walks
        // again within half a second.
        Assert.InRange(hippy.transform.position.z - Goat.position.z, 5, 12);
        Assert.True(hippy.isOn);
        Assert.True(hippy.GetComponent<Rigidbody>().isKinematic);
        Vector3 landed = hippy.transform.position;
        Host.Run(0.5f);
        Assert.False(hippy.transform.position == landed);
        AssertNoErrors();
    }

    [Fact]
    public void APersonGrabbedAsItIsKnockedOutExplodesWhereItLandsAndIsCountedOnce()
    {
        Load("suburbScene");
        ManAI hippy = Find<ManAI>("Hippy");
        GoatBehind(hippy);
        Click("HeadButt");
        Host.Step();
        GoatBehind(hippy);
        Click("HeadButt");
        // Grab comes right after the knocking-out headbutt, with no step in between.
        Click("Grab");
        Host.Step();

        Click("Throw");
        Host.Run(3);

        // Unity's == reports a destroyed object as null. The kill is still counted only once under
        // each counter.
        Assert.True(hippy == null);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Equal(1, Missions.CurrentHippy);
        Assert.Equal(1, Missions.CurrentMan);
        AssertNoErrors();
    }

    [Fact]
    public void AGrabbedDogThatIsEatenCountsAsAnEatenAnimalAndIsLetGo()
    {
        Load("suburbScene");
        ManAI dog = Find<ManAI>("Dog");
        GoatBehind(dog);
        Click("Grab");

        Click("Eat");

        // Eating a held dog counts as an animal, not a human, and releases it: back on, agent
        // enabled, unparented and removed from held.
        Assert.Equal(1, Missions.CurrentEatAnimal);
        Assert.Equal(0, Missions.CurrentEatHumen);
        Assert.True(dog.isOn);
        Assert.True(dog.GetComponent<NavMeshAgent>().enabled);
        Assert.Null(dog.transform.parent);
        Assert.Empty(Goat.GetComponent<ObjectPhysics>().held);
    }
}
