/*
 * Checks people and walkers in the suburb scene as the goat is placed around them. ManAI people
 * notice, chase and hit the goat, fall asleep by distance and follow linked waypoints. A cop that
 * dies drops out of the police lists and respawns later. AI walkers start at a node, pause at
 * action nodes, handle deactivation and leave an exit node. Setup uses StreetWorld's Street,
 * tweaks and RunUntil.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class StreetPeopleTests : StreetWorld
{
    [Fact]
    public void APersonNoticesTheGoatChasesItAndHitsIt()
    {
        Street(1, 1);
        ManAI hippy = HippyMeetsTheGoat();
        // The hippy is in state 0 before noticing the goat, then in state 2 within 3 seconds,
        // chasing at speed 4.5.
        Assert.Equal(0, hippy.state);

        Assert.True(RunUntil(() => hippy.state == 2, 3));
        Assert.Equal(4.5f, hippy.GetComponent<NavMeshAgent>().speed);
        // One hit takes 10 hp from 100 and the agent stops to hit. Time keeps running and no lose
        // screen appears.
        Assert.True(RunUntil(() => Control.control.hp < 100, 5));

        Assert.Equal(90, Control.control.hp);
        Assert.True(hippy.GetComponent<NavMeshAgent>().isStopped);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Missions.lose_screen.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void ADeadCopIsCountedLeavesTheListOfItsIdAndComesBackAfter240Seconds()
    {
        ManAI cop = null;
        // The tweak turns the Hippy into cop id 2 and adds it to the cops list, the military list
        // and the goat's held list, so its removal from each can be checked.
        Street(1, 1, () =>
        {
            cop = Find<ManAI>("Hippy");
            cop.itsCop = true;
            cop.id = 2;
            CopController police = Find<CopController>("CopController");
            police.cops.Add(cop.gameObject);
            police.military.Add(cop.gameObject);
            Find<ObjectPhysics>("PLAYER").held.Add(cop.gameObject);
        });

        GoatAway();
        // Zero health kills the cop on the next step. It counts as a Hippy and a Man, leaves
        // military and held, and hides its indicator, while cops still holds a single entry.
        cop.healthCurrent = 0;
        Host.Step();

        Assert.Equal(1, Missions.CurrentHippy);
        Assert.Equal(1, Missions.CurrentMan);
        Assert.Empty(CopController.Instance.military);
        Assert.Single(CopController.Instance.cops);
        Assert.Empty(Goat.GetComponent<ObjectPhysics>().held);
        Assert.False(cop.indicator.gameObject.activeSelf);
        // The body stays active for about 3 seconds: still active at 2.9, gone at 3.1.
        Host.Run(2.9f);
        Assert.True(cop.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(cop.gameObject.activeSelf);
        // At 3.1 + 236.8 = 239.9 seconds the cop is still inactive. At 240.1 it is back with 10
        // health and its indicator, and the Man count stays 1.
        Host.Run(236.8f);
        Assert.False(cop.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.True(cop.gameObject.activeSelf);
        Assert.Equal(10, cop.healthCurrent);
        Assert.True(cop.indicator.gameObject.activeSelf);
        Assert.Equal(1, Missions.CurrentMan);
    }

    [Fact]
    public void APersonSleepsBeyond75UnitsAndWakesOnlyWithin70()
    {
        Street(1, 1);
        ManAI hippy = Find<ManAI>("Hippy");
        NavMeshAgent agent = hippy.GetComponent<NavMeshAgent>();
        // Each call moves the goat to the given distance along x from the hippy and reports
        // whether the hippy's agent is stopped.
        bool GoatAt(float distance)
        {
            Goat.position = hippy.transform.position + new Vector3(distance, -0.5f, 0);
            return agent.isStopped;
        }

        // At 73 units the agent never stops within 4.1 seconds, while at 77 it stops, so sleeping
        // starts beyond 75.
        Assert.False(RunUntil(() => GoatAt(73), 4.1f));
        Assert.True(RunUntil(() => GoatAt(77), 4.1f));
        Vector3 at = hippy.transform.position;
        // Back at 72 the hippy stays asleep and still for 2 seconds. At 65 it wakes within 0.7
        // seconds, idle in state 0 at speed 2 with animator speed 1.1.
        Assert.False(RunUntil(() => !GoatAt(72), 2));
        Assert.True(hippy.transform.position == at);

        Assert.True(RunUntil(() => !GoatAt(65), 0.7f));
        Assert.Equal(0, hippy.state);
        Assert.Equal(2, agent.speed);
        Assert.Equal(1.1f, hippy.anim.GetFloat("speed"));
    }

    [Fact]
    public void APersonWalksOnToAWaypointLinkedToTheOneItReached()
    {
        Load("suburbScene");
        // The hippy gets up to 15 seconds to reach a node other than its first.
        Goat.position = new Vector3(40, 0.5f, 20);
        ManAI hippy = Find<ManAI>("Hippy");
        GameObject first = hippy.curNode;

        Assert.True(RunUntil(() => hippy.curNode != first, 15));

        // The new node is one of the first node's possibleNodes. The hippy is about 3 units from
        // the first node, and its target is the new node's position.
        Assert.Contains(hippy.curNode, first.GetComponent<Waypoint>().possibleNodes);
        Assert.InRange(Vector3.Distance(hippy.transform.position, first.transform.position), 2.9f, 3.1f);
        Assert.True(hippy.target == hippy.curNode.transform.position);
    }

    /// <summary>A walker with no exit node, checked to start at the nearest node and run until it leaves it for an action
    /// node, where it pauses.</summary>
    static AI WalkerPausingAtAnActionNode()
    {
        Street(1, 1, () =>
        {
            // The first bot's exit object is cleared, and NodeD is added by the scene builder.
            Find<BotController>("Bots").bots[0].exitObj = null;
            Scenes.Node("NodeD", 13, 31);
        });
        GoatAway();
        AI walker = Object.FindObjectOfType<AI>();
        GameObject start = GameObject.Find("NodeB");
        Assert.Same(start, walker.curNode);

        Assert.True(RunUntil(() => walker.curNode != start, 25));
        return walker;
    }

    [Fact]
    public void TheWalkerStartsAtTheNearestNodeAndPausesFiveSecondsAtAnActionNode()
    {
        AI walker = WalkerPausingAtAnActionNode();
        // The action node is NodeA or NodeC. The walker has speed 0 and does not move for 4.9
        // seconds, then has speed 1 by 5.1 seconds.
        Assert.Contains(walker.curNode.name, new[] { "NodeA", "NodeC" });
        Assert.Equal(0, walker.speed);
        Vector3 at = walker.transform.position;
        Host.Run(4.9f);
        Assert.True(walker.transform.position == at);
        Host.Run(0.2f);
        Assert.Equal(1, walker.speed);
        Host.Run(1);
        // One second of walking moves the walker 0.5 to 1.3 units, and the Animator's switch is 1.
        Assert.InRange(Vector3.Distance(at, walker.transform.position), 0.5f, 1.3f);
        Assert.Equal(1, walker.GetComponent<Animator>().GetInteger("switch"));
    }

    [Fact]
    public void AWalkerDeactivatedDuringItsPauseWalksOnWhenActivatedAgain()
    {
        AI walker = WalkerPausingAtAnActionNode();
        // Deactivating during the pause and waiting past its 5 seconds must not leave the walker
        // stuck: after Activate it walks at speed 1 within half a second.
        walker.DeActivate();
        Host.Run(6);
        walker.Activate();
        Vector3 at = walker.transform.position;

        Host.Run(0.5f);
        Assert.Equal(1, walker.speed);
        Assert.False(walker.transform.position == at);
    }

    [Fact]
    public void AWalkerThatDoesNotBackTrackGoesRoundTheLoop()
    {
        Street(1, 1, () =>
        {
            AI ai = Find<BotController>("Bots").bots[0];
            ai.dontBackTrack = true;
            ai.doesActions = false;
            ai.speed = 1;
            ai.exitObj = null;
        });
        GoatAway();
        AI walker = Object.FindObjectOfType<AI>();
        var visited = new List<GameObject> { walker.curNode };

        // Each pass waits up to 40 seconds for the next node. A timeout ends the loop early and
        // fails the count of 6.
        while (visited.Count < 6 && RunUntil(() => walker.curNode != visited[^1], 40))
            visited.Add(walker.curNode);

        Assert.Equal(6, visited.Count);
        // No node equals the one two steps earlier, so in these six nodes the walker never turns
        // straight back.
        for (int i = 2; i < visited.Count; i++)
            Assert.NotSame(visited[i - 2], visited[i]);
    }

    [Fact]
    public void AWalkerIsActivatedOnceAndComesBackToItsStartAfterDeactivation()
    {
        Load("suburbScene");
        AI walker = Object.FindObjectOfType<AI>();
        Assert.True(walker.gameObject.activeSelf);
        walker.transform.position = Vector3.zero;
        walker.curNode = GameObject.Find("NodeA");

        // Activate on the already active walker leaves it where it was placed. After DeActivate,
        // Activate returns it to (10, 0, 31) and NodeB.
        walker.Activate();
        Assert.True(walker.transform.position == Vector3.zero);
        walker.DeActivate();
        Assert.False(walker.gameObject.activeSelf);
        walker.Activate();

        Assert.True(walker.gameObject.activeSelf);
        Assert.True(walker.transform.position == new Vector3(10, 0, 31));
        Assert.Same(GameObject.Find("NodeB"), walker.curNode);
    }

    [Fact]
    public void TheWalkerLeavesItsExitNodeOnlyWhenTheTrainIsNear()
    {
        Load("suburbScene");
        AI walker = Object.FindObjectOfType<AI>();
        // The walker starts at its exit node. At z 20 it stays idle (stateAnim 0) and its z does
        // not change. At z 33, facing 180 degrees, it starts walking and its z drops.
        walker.curNode = walker.exitObj;

        walker.transform.position = new Vector3(-10, 0, 20);
        Host.Step();
        Assert.Equal(0, walker.stateAnim);
        Assert.Equal(20, walker.transform.position.z, 3);

        walker.transform.position = new Vector3(-10, 0, 33);
        walker.transform.rotation = Quaternion.Euler(0, 180, 0);
        Host.Step();
        Assert.Equal(1, walker.stateAnim);
        Assert.True(walker.transform.position.z < 33);
    }
}
