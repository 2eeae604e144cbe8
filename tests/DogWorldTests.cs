/*
 * Tests world systems around the player: cars punching bodies that touch them, with a one-second
 * wait between punches; crates that break after two hits and return after ten seconds; distance
 * culling of NPCs; the map avatar and the quest marker; and how NPCs are sorted into humans and
 * cars. Player punches are counted from captured Debug.Logs lines. Crates and NPCs are found by
 * name.
 */
using System.Linq;
using TaltaTro;
using UnityEngine;
using Xunit;

public class DogWorldTests : World
{
    static GameObject Taxi => GameObject.Find("Taxi");

    /// <summary>
    /// Counts player punches by matching the exact logged line.
    /// </summary>
    static int Punches => Debug.Logs.Count(line => line == "[Log] Collision done with player");

    /// <summary>
    /// Places a body 0.4 units on the taxi's negative-x side and steps once so the contact
    /// registers.
    /// </summary>
    static void TouchTheTaxi(GameObject body)
    {
        body.transform.position = Taxi.transform.position + new Vector3(-0.4f, 0, 0);
        Host.Step();
    }

    [Fact]
    public void TheTaxiKnocksThePlayerAwayFromIt()
    {
        Load("Game");
        PlayerController player = PlayerController.Instance;
        // The knock-back pushes the player more than one unit further toward negative x within ten
        // steps, and only one punch is logged.
        TouchTheTaxi(player.gameObject);
        float x = player.transform.position.x;

        Assert.True(player.isPunched);
        Host.Step(10);
        Assert.True(player.transform.position.x < x - 1);
        Assert.Equal(1, Punches);
        AssertNoErrors();
    }

    [Fact]
    public void ACarPunchesAgainOnlyAfterOneSecond()
    {
        Load("Game");
        GameObject player = PlayerController.Instance.gameObject;
        // Touching again 0.9 seconds after the first punch logs nothing new.
        TouchTheTaxi(player);
        player.transform.position = new Vector3(0, 0.5f, 0);
        Host.Run(0.9f);
        TouchTheTaxi(player);
        Assert.Equal(1, Punches);

        // After 1.1 seconds in total, the next touch logs a second punch.
        player.transform.position = new Vector3(0, 0.5f, 0);
        Host.Run(0.2f);
        TouchTheTaxi(player);
        Assert.Equal(2, Punches);
    }

    [Fact]
    public void ACarPunchesADogThatNobodyDrivesAndThenWaitsASecondForThePlayer()
    {
        Load("Game");
        NPCController rex = GameObject.Find("Rex").GetComponent<NPCController>();

        // An undriven Rex is punched and logged as an NPC. The player touching the taxi right
        // after is not punched, so the wait covers every target.
        TouchTheTaxi(rex.gameObject);
        Assert.True(rex.isPunched);
        Assert.Contains("[Log] Collision done with NPC", Debug.Logs);
        TouchTheTaxi(PlayerController.Instance.gameObject);

        Assert.False(PlayerController.Instance.isPunched);
        Assert.Equal(0, Punches);
    }

    [Fact]
    public void ACarPunchedDogWithoutANavMeshAgentLandsWithoutAnError()
    {
        Load("Game");
        NPCController rex = GameObject.Find("Rex").GetComponent<NPCController>();
        // With Rex's NavMeshAgent destroyed, the punch and the landing must still complete within
        // a second without errors.
        Object.Destroy(rex.movement.navMesh);
        Host.Step();

        rex.transform.position = Taxi.transform.position + new Vector3(-0.4f, 0.8f, 0);
        Host.Step();
        Assert.True(rex.isPunched);
        Host.Run(1);
        Assert.False(rex.isPunched);
        AssertNoErrors();
    }

    static DestroybleObject Crate => GameObject.Find("Crate").GetComponent<DestroybleObject>();

    /// <summary>
    /// A crate counts as present only when both its renderer and its collider are on.
    /// </summary>
    static bool Shown(DestroybleObject crate) =>
        crate.GetComponent<MeshRenderer>().enabled && crate.GetComponent<Collider>().enabled;

    [Fact]
    public void TwoBitesBreakTheCrateAndItComesBackAfterTenSeconds()
    {
        Load("Game");
        DestroybleObject crate = Crate;
        // Held Attack bites at once and again within 0.6 seconds. After the first bite the crate
        // stands; after the second it is gone, and two objects named Splinters exist.
        PlayerController.Instance.transform.position = new Vector3(-4, 0.5f, 2.6f);
        CnControls.CnInputManager.SetButton("Attack", true);
        Host.Run(0.3f);
        Assert.True(Shown(crate));
        Host.Run(0.3f);
        CnControls.CnInputManager.SetButton("Attack", false);

        Assert.False(Shown(crate));
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Splinters")));
        // The crate is still broken at 9.6 seconds and back by 11.1, which is the ten-second
        // restore.
        Host.Run(9);
        Assert.False(Shown(crate));
        Host.Run(1.5f);
        Assert.True(Shown(crate));
        AssertNoErrors();
    }

    [Fact]
    public void HitsOnABrokenCrateDoNotCountAgainAndTheRestoredOneNeedsAllItsHits()
    {
        // The destroy stage needs 2.
        TaskOreder order = LoadMission(1).currentTaskOrder;
        order.taskStructure[0].ProgressInMission();
        order.taskStructure[1].repeatToFinish = 2;
        DestroybleObject crate = Crate;

        // The five hits break the crate once and count once, from 2 to 1; hits on the broken crate
        // are ignored.
        for (int i = 0; i < 5; i++)
            crate.HitObject();
        Assert.Equal(1, order.taskStructure[1].repeatToFinish);
        // After the restore, the crate again needs two hits, and the second one completes the
        // stage.
        Host.Run(10);
        crate.HitObject();
        Assert.True(Shown(crate));
        crate.HitObject();

        Assert.False(Shown(crate));
        Assert.Equal(2, order.currentMission);
        AssertNoErrors();
    }

    [Fact]
    public void ABrokenCrateAdvancesOnlyADestroyTaskOfItsType()
    {
        TaskOreder order = LoadMission(1).currentTaskOrder;
        DestroybleObject crate = Crate;
        crate.HitObject();
        crate.HitObject();
        Assert.Equal(0, order.currentMission);
        Assert.Equal(1, order.taskStructure[0].repeatToFinish);

        // A crate broken during the jump stage changed nothing. Now a destroy stage set to GRAVE
        // is not advanced by this crate either.
        Host.Run(10);
        order.taskStructure[0].ProgressInMission();
        order.taskStructure[1].destroybleType = DestroybleObject.ObjectType.GRAVE;
        crate.HitObject();
        crate.HitObject();
        Assert.Equal(1, order.currentMission);
        Assert.False(order.taskStructure[1].isReady);
    }

    /// <summary>
    /// Builds a CAR NPC at x 30 with a two-point path from its own z to z 40, named after the car.
    /// </summary>
    static NPCController Car(string name, float z)
    {
        Transform[] path = { Scenes.Obj(name + "_a", null, 30, 0.5f, z).transform, Scenes.Obj(name + "_b", null, 30, 0.5f, 40).transform };
        return Scenes.Npc(name, new Vector3(30, 0.5f, z), NPCController.NPCType.CAR, path);
    }

    [Fact]
    public void FarNPCsSwitchOffAndComeBackWhenThePlayerReturns()
    {
        Load("Game");
        NPCController[] npcs = StaticData.allNPCs;
        Transform player = PlayerController.Instance.transform;
        // Moving the player to (150, 0.5, 150) switches every NPC off within 1.1 seconds.
        // Returning to the origin switches them all back on.
        player.position = new Vector3(150, 0.5f, 150);
        Host.Run(1.1f);
        Assert.All(npcs, npc => Assert.False(npc.gameObject.activeSelf));

        player.position = new Vector3(0, 0.5f, 0);
        Host.Run(1.1f);
        Assert.All(npcs, npc => Assert.True(npc.gameObject.activeSelf));
        AssertNoErrors();
    }

    [Fact]
    public void ACulledCarStaysOffWhileAnActiveCarIsWithinFourUnits()
    {
        // The van sits at (30, 0.5, 2). When the player returns, the taxi comes back first, and
        // the van stays off one more second while the active taxi is near it.
        Host.RegisterScene("twoCars", () => { Scenes.DogGame(); Car("Van", 2); });
        Load("twoCars");
        GameObject taxi = Taxi, van = GameObject.Find("Van");
        Transform player = PlayerController.Instance.transform;
        player.position = new Vector3(150, 0.5f, 150);
        Host.Run(1.1f);
        Assert.False(taxi.activeSelf || van.activeSelf);

        player.position = new Vector3(0, 0.5f, 0);
        Host.Run(1.1f);
        Assert.True(taxi.activeSelf);
        Assert.False(van.activeSelf);
        Host.Run(1);
        Assert.True(van.activeSelf);
    }

    [Fact]
    public void TheMapAvatarStaysUprightAndTheQuestMarkerFollowsTheQuestAtItsOwnHeight()
    {
        TaskOreder order = LoadMission(1).currentTaskOrder;
        Transform marker = GameObject.Find("QuestMarker").transform;
        Assert.False(marker.GetComponent<MeshRenderer>().enabled);

        // The marker stays hidden during the jump stage. Once the crate stage is current, it shows
        // at the quest's x and z at height 20.
        order.taskStructure[0].ProgressInMission();
        PlayerController.Instance.transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Step();
        Assert.Equal(new Vector3(-4, 20, 4), marker.position);
        Assert.True(marker.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(Quaternion.identity, GameObject.Find("MapAvatar").transform.rotation);
    }

    [Fact]
    public void PatrollingHumansAreListedAsHumansAndNotAsCars()
    {
        // The patrolling Farmer is listed only in humans, and the Taxi alone in cars.
        Load("Game");

        Assert.Equal(new[] { "Farmer" }, StaticData.humans.ConvertAll(npc => npc.name));
        Assert.Equal(new[] { "Taxi" }, StaticData.cars.ConvertAll(npc => npc.name));
    }
}
