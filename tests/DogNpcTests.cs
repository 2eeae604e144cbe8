/*
 * Exercises NPC behaviour in the loaded game scene: bites and counter-attacks, death rewards,
 * patrols, following, and taking over a dog with the control key. Each test loads a scene through
 * the World base class, sets input with CnInputManager, and advances simulated time with Host.Step
 * or Host.Run. It then reads NPC movement and stats, the player's stats, the GUI, and StaticData
 * rewards. The same scene objects (Granny, Cat, Rex, Farmer, Taxi) are found by name in every
 * test.
 */
using CnControls;
using TaltaTro;
using UnityEngine;
using Xunit;

public class DogNpcTests : World
{
    /// <summary>
    /// Finds an NPC by the name of its GameObject in the loaded scene and returns its
    /// NPCController.
    /// </summary>
    static NPCController Npc(string name) => GameObject.Find(name).GetComponent<NPCController>();

    [Fact]
    public void ABittenGrannyFightsBackFlashesAndDiesGivingExpGoldAndParticles()
    {
        Load("Game");
        NPCController granny = Npc("Granny");
        // Puts the dog within bite reach of Granny, so one Attack step lands on her.
        Dog.transform.position = new Vector3(-6, 0.5f, 10.8f);

        // A single step with Attack held is enough. Granny flashes red, takes the dog as her
        // target and is marked bitten, and her counter-attack has already cost the dog 5 HP, from
        // 100 to 95.
        CnInputManager.SetButton("Attack", true);
        Host.Step();
        Assert.Equal(Color.red, granny.movement.renderer.material.color);
        Assert.Same(Dog.gameObject, granny.stats.Target);
        Assert.True(granny.bitten);
        Assert.Equal(95, Dog.playerStats.currentHP);
        // The red flash has ended by 0.3 seconds.
        Host.Run(0.3f);
        Assert.Equal(Color.white, granny.movement.renderer.material.color);

        // Attack stays held, so the bites continue until Granny dies. Her death pays 5 experience
        // and 10 gold, updates the gold text, disables her collider and renderer, and spawns a
        // BloodParticles clone.
        Host.Run(1);
        Assert.Equal(NPCController.states.Dead, granny.movement.currentState);
        Assert.Equal(5, StaticData.currentExp);
        Assert.Equal(10, StaticData.currentGold);
        Assert.Equal("10", GUIElements.Instance.guiOnScene.GUIGoldInGameText.text);
        Assert.False(granny.GetComponent<Collider>().enabled);
        Assert.False(granny.movement.renderer.enabled);
        Assert.NotNull(GameObject.Find("BloodParticles(Clone)"));
        AssertNoErrors();
    }

    [Fact]
    public void AGrannyWhoKillsTheDogDropsItsTarget()
    {
        Load("Game");
        NPCController granny = Npc("Granny");
        // With only 10 HP the dog loses to Granny's counter-attacks within 1.1 seconds, even
        // though Attack is released after the first step.
        Dog.playerStats.currentHP = 10;
        Dog.transform.position = new Vector3(-6, 0.5f, 10.8f);
        CnInputManager.SetButton("Attack", true);
        Host.Step();
        CnInputManager.SetButton("Attack", false);
        Host.Run(1.1f);

        // Once the dog is dead, Granny drops her target and goes back to walking instead of
        // staying in a fight.
        Assert.True(DialogController.instance.DialogLose.activeSelf);
        Assert.Null(granny.stats.Target);
        Assert.Equal(NPCController.states.Walk, granny.movement.currentState);
        AssertNoErrors();
    }

    [Fact]
    public void ADeadNpcHitAgainByAnotherNpcDiesOnlyOnce()
    {
        Load("Game");
        NPCController granny = Npc("Granny");
        NPCController cat = Npc("Cat");
        // 30 damage credited to the dog kills Granny outright and pays the 10 gold once.
        granny.takeDmg(30, Dog.gameObject);
        Assert.Equal(10, StaticData.currentGold);

        // The cat's two hits on the dead Granny must not kill her again: gold stays at 10 and only
        // one BloodParticles clone exists.
        cat.HitTarget();
        cat.HitTarget();

        Assert.Equal(NPCController.states.Dead, granny.movement.currentState);
        Assert.Equal(10, StaticData.currentGold);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "BloodParticles(Clone)");
    }

    [Fact]
    public void APatrolStartsAtTheNearestPointAndLoopsBackToTheFirst()
    {
        // The registered scene variant moves the Farmer next to a later patrol point, so the
        // patrol cannot simply begin at point 0.
        Host.RegisterScene("LateFarmer", () =>
        {
            Scenes.DogGame();
            GameObject.Find("Farmer").transform.position = new Vector3(8, 0.5f, 13);
        });
        Load("LateFarmer");
        NPCController farmer = Npc("Farmer");
        // Point 2 is the nearest to (8, 0.5, 13), so the patrol starts there.
        Assert.Equal(2, farmer.movement.currentPointId);

        // After one second the index has wrapped from the last point back to 0, whose position is
        // (4, 0.5, 10), and the farmer is moving toward lower x.
        Host.Run(1);
        Assert.Equal(0, farmer.movement.currentPointId);
        Assert.Equal(new Vector3(4, 0.5f, 10), farmer.movement.navMesh.destination);
        Assert.True(farmer.transform.position.x < 8);
    }

    [Fact]
    public void AFollowerChasesItsTargetAndStopsWithinAttackRange()
    {
        Load("Game");
        NPCController cat = Npc("Cat");

        // Eight seconds is enough for the cat to catch Granny. It must stop 1.4 to 1.5 units away,
        // with its NavMesh path cleared rather than still pushing on.
        Host.Run(8);
        float distance = Vector3.Distance(cat.transform.position, GameObject.Find("Granny").transform.position);
        Assert.InRange(distance, 1.4f, 1.5f);
        Assert.False(cat.movement.navMesh.hasPath);
    }

    [Fact]
    public void TheControlKeyTakesOverADogAndGivesItBack()
    {
        Load("Game");
        NPCController rex = Npc("Rex");
        GameObject dog = Dog.gameObject;

        // After the takeover the dog is inactive, Rex's PlayerController is enabled, the object in
        // stats.cat is shown, and the camera and OptimizeController both point at Rex.
        TakeOverRex();
        Assert.Equal(PlayerController.PlayerTypes.Controlled, PlayerController.currentState);
        Assert.False(dog.activeSelf);
        Assert.True(rex.stats.cat.activeSelf);
        Assert.True(rex.GetComponent<PlayerController>().enabled);
        Assert.Same(rex.transform, CameraController.Instance.target);
        Assert.Same(rex.gameObject, OptimizeController.Instance.player);

        // Ten steps of forward stick move Rex past z = -1, which shows that input now drives him.
        CnInputManager.SetAxis("Vertical", 1);
        Host.Step(10);
        CnInputManager.SetAxis("Vertical", 0);
        Assert.True(rex.transform.position.z > -1);
        // The second control press hands back: the dog reappears at Rex's position, the camera and
        // OptimizeController return to it, and Rex is set to switch off when the player is far.
        PressControl();

        Assert.Equal(PlayerController.PlayerTypes.Original, PlayerController.currentState);
        Assert.True(dog.activeSelf);
        Assert.False(rex.stats.cat.activeSelf);
        Assert.False(rex.GetComponent<PlayerController>().enabled);
        Assert.Equal(rex.transform.position, dog.transform.position);
        Assert.Same(dog.transform, CameraController.Instance.target);
        Assert.Same(dog, OptimizeController.Instance.player);
        Assert.True(rex.movement.offWhenPlayerFar);
        // Damage to the dog after the handback must still show the blood overlay image.
        Dog.dealDmg(5, rex.gameObject);
        Assert.True(GUIElements.Instance.guiOnScene.bloodImageGUI.enabled);
        Assert.True(GUIElements.Instance.guiOnScene.bloodImageGUI.gameObject.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void RexIsTakenOverAgainAfterBeingGivenBack()
    {
        Load("Game");
        TakeOverRex();
        PressControl();

        // A third press must take Rex over again, so repeated toggling keeps working.
        PressControl();

        Assert.Equal(PlayerController.PlayerTypes.Controlled, PlayerController.currentState);
        Assert.True(Npc("Rex").GetComponent<PlayerController>().enabled);
        Assert.False(Dog.gameObject.activeSelf);
    }

    [Fact]
    public void ADrivenDogCannotHurtItselfAndAnImmortalCarTakesNoDamage()
    {
        Load("Game");
        NPCController rex = Npc("Rex");
        NPCController taxi = Npc("Taxi");
        TakeOverRex();

        // While Rex is driven, damage sourced from Rex himself marks him bitten but leaves his 30
        // HP intact and starts no fight.
        rex.takeDmg(10, rex.gameObject);
        taxi.takeDmg(50, rex.gameObject);

        // The taxi is likewise marked bitten, but it keeps its 30 HP and does not die from 50
        // damage.
        Assert.True(rex.bitten);
        Assert.Equal(30, rex.stats.currentHP);
        Assert.NotEqual(NPCController.states.Fight, rex.movement.currentState);
        Assert.True(taxi.bitten);
        Assert.Equal(30, taxi.stats.currentHP);
        Assert.NotEqual(NPCController.states.Dead, taxi.movement.currentState);
    }

    [Fact]
    public void AKillPaysOnlyWhenItsTargetIsTheEnabledPlayer()
    {
        Load("Game");
        NPCController rex = Npc("Rex");
        NPCController granny = Npc("Granny");
        TakeOverRex();
        PressControl();

        // After the handback, a kill credited to Rex still kills Granny. It does not mark her
        // bitten, and it pays no gold or experience, because Rex is no longer the enabled player.
        granny.takeDmg(30, rex.gameObject);

        Assert.Equal(NPCController.states.Dead, granny.movement.currentState);
        Assert.False(granny.bitten);
        Assert.Equal(0, StaticData.currentGold);
        Assert.Equal(0, StaticData.currentExp);
    }
}
