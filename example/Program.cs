// The start: the host's part. It registers the scenes, loads the one named by the first argument ("Menu", "Game",
// "suburbScene" or "menu"; "Menu" by default) and then plays a few hundred frames as a player would: touches on the
// joystick and the buttons. It prints what the games' own code logs, and a few lines of state.
using System;
using CnControls;
using TaltaTro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.RegisterAll();
        string scene = args.Length > 0 ? args[0] : "Menu";
        Host.LoadScene(scene);
        Host.Step();
        State();
        if (scene == "Menu")
        {
            Console.WriteLine("[player] taps level 1");
            // The builder gives the menu only a button prefab and no buttons, so the first entry
            // of lvl_buttons exists only after the menu's own code has filled it during the
            // earlier Step.
            UnityEngine.Object.FindObjectOfType<MenuController>().lvl_buttons[0].btn.onClick.Invoke();
            Host.Step();
            State();
        }
        // Host.SceneName is read again instead of scene, because the tap above can have loaded
        // Game from Menu.
        if (Host.SceneName == "Game")
            PlayDog();
        else if (Host.SceneName == "suburbScene")
            PlayStreet();
        else if (Host.SceneName == "menu")
        {
            Console.WriteLine("[player] taps More games");
            GameObject.Find("MoreGames").GetComponent<Button>().onClick.Invoke();
            Host.Step();
        }
        State();
    }

    static void State()
    {
        // Builds one line per call for whichever scene is loaded. The fields it reads differ per
        // game, and any scene name not listed adds nothing after its name.
        string state = "[state] scene " + Host.SceneName;
        if (Host.SceneName == "Game")
        {
            TaskOreder order = TaltaTro.TaskController.Instance.currentTaskOrder;
            // In survival mode the mission list is not consulted. Otherwise an index past the end
            // means every task of the order is done: with two tasks, currentMission 2 prints
            // mission complete.
            string task = StaticData.currentGameType == StaticData.GameType.SURVIVLE ? "survive" : order.currentMission < order.taskStructure.Count
                ? order.taskStructure[order.currentMission].description : "mission complete";
            PlayerController.PlayerStats stats = PlayerController.Instance.playerStats;
            state += ", gold " + StaticData.currentGold + ", task: " + task + ", HP " + stats.currentHP + "/" + stats.maxHP +
                ", hunger " + stats.currentHunger + "/" + stats.maxHunger;
        }
        else if (Host.SceneName == "suburbScene" || Host.SceneName == "menu")
        {
            state += ", level " + PlayerData.missionLevel + " (highest " + PlayerData.highestLevel + "), score " + PlayerData.score;
            // Control and MainConroller are read only for suburbScene, because the street menu
            // builds neither.
            if (Host.SceneName == "suburbScene")
                state += ", HP " + Control.control.hp + ", ammo " + Control.control.ammo + ", coins " +
                    MainConroller.Instance.taskController.CurrentCoins;
        }
        else if (Host.SceneName == "Menu")
        {
            state += ", open levels up to " + StaticData.highestLevel;
        }
        Console.WriteLine(state);
    }

    /// <summary>Turns the joystick toward target and pushes it forward while facing it; true once within reach.</summary>
    static bool SteerTo(Transform body, Vector3 target, float reach)
    {
        // Height is dropped, so only ground distance and bearing count. With reach 0 the method
        // returns true only when the body stands exactly on the target's ground position, so
        // callers passing 0 stop on some other condition.
        Vector3 to = target - body.position;
        to.y = 0;
        if (to.magnitude <= reach)
        {
            CnInputManager.SetAxis("Vertical", 0);
            CnInputManager.SetAxis("Horizontal", 0);
            return true;
        }
        // This is the bearing to the target minus the current heading, in degrees. Atan2 yields
        // -180 to 180 and eulerAngles.y 0 to 360, so the difference stays above -540 and the wrap
        // below never takes a negative remainder.
        float turn = MathF.Atan2(to.x, to.z) * Mathf.Rad2Deg - body.eulerAngles.y;
        // Wraps the angle into -180 to 180 to take the shorter turn. For example, bearing 10 with
        // heading 350 gives -340, then 200 % 360 - 180 = 20, a right turn of 20.
        turn = (turn + 540) % 360 - 180;
        CnInputManager.SetAxis("Horizontal", Mathf.Clamp(turn / 20, -1, 1));
        // Steering is full at 20 degrees off or more, and forward is pushed only within 30
        // degrees. At 45 degrees off, the body turns in place until it faces the target.
        CnInputManager.SetAxis("Vertical", Mathf.Abs(turn) < 30 ? 1 : 0);
        return false;
    }

    static void PlayDog()
    {
        // One Step first, so that the tutorial and the items have been created and started.
        Host.Step();
        TutorialController tutorial = UnityEngine.Object.FindObjectOfType<TutorialController>();
        // Each pass presses the Button on the object the current step refers to, or the generic
        // clicker when it refers to nothing. The loop ends when the tutorial deactivates its own
        // object.
        while (tutorial != null && tutorial.gameObject.activeSelf)
        {
            TutorialStep step = tutorial.steps[tutorial.step];
            Console.WriteLine("[player] reads the tutorial: " + step.message);
            Button next = step.refered_object != null ? step.refered_object.GetComponent<Button>() : tutorial.clicker;
            next.onClick.Invoke();
            Host.Step();
        }

        PlayerController dog = PlayerController.Instance;
        Button eat = GUIElements.Instance.guiOnScene.buttonEat;
        // Takes the first uneaten entry of the item list; in the built scene that is a Meat.
        Item food = Array.Find(StaticData.allItems, item => !item.eaten);
        Console.WriteLine("[player] steers the joystick to the " + food.name);
        // Stops once the eat button shows or after 300 frames. Reach 0 keeps the dog moving until
        // then.
        for (int frame = 0; frame < 300 && !eat.gameObject.activeSelf; frame++)
        {
            SteerTo(dog.transform, food.transform.position, 0);
            Host.Step();
        }
        // Aiming at its own position makes the distance zero, so this call only zeroes both axes
        // and stops the dog.
        SteerTo(dog.transform, dog.transform.position, 1);
        Host.Step();
        Console.WriteLine("[player] presses Eat");
        eat.onClick.Invoke();
        Host.Step();
        Console.WriteLine("[state] " + food.name + " eaten: " + food.eaten);
        State();

        // As built, Granny is the only standing human, since the Farmer patrols.
        NPCController human = Array.Find(StaticData.allNPCs,
            npc => npc.isRefersToTheType(NPCController.NPCType.HUMAN) && npc.movement.currentPatchType == NPCController.patchsType.NoTarget);
        Console.WriteLine("[player] runs to " + human.name + " and attacks");
        for (int frame = 0; frame < 400 && !SteerTo(dog.transform, human.transform.position, 1.5f); frame++)
            Host.Step();
        // The button is held for exactly one Step and then released, making a single press.
        CnInputManager.SetButton("Attack", true);
        Host.Step();
        CnInputManager.SetButton("Attack", false);
        Host.Run(1);
    }

    static void PlayStreet()
    {
        Host.Step();
        Transform goat = MainConroller.Instance.player.transform;
        GameObject coin = GameObject.Find("Coin");
        Console.WriteLine("[player] steers the joystick to the coin");
        // The loop ends when the coin object is no longer active, or after 300 frames.
        for (int frame = 0; frame < 300 && coin.activeSelf; frame++)
        {
            SteerTo(goat, coin.transform.position, 0);
            Host.Step();
        }
        SteerTo(goat, goat.position, 1);
        State();

        ManAI hippy = GameObject.Find("Hippy").GetComponent<ManAI>();
        Console.WriteLine("[player] runs to the hippy and headbutts it until it falls");
        Button headButt = GameObject.Find("HeadButt").GetComponent<Button>();
        for (int frame = 0; frame < 600 && hippy.isOn; frame++)
        {
            // Headbutts only when in reach and on frames divisible by 25, so at most one press per
            // 25 frames.
            if (SteerTo(goat, hippy.transform.position, 1.5f) && frame % 25 == 0)
                headButt.onClick.Invoke();
            Host.Step();
        }
        Console.WriteLine("[state] hippies " + MainConroller.Instance.taskController.CurrentHippy + ", people " +
            MainConroller.Instance.taskController.CurrentMan);
        Host.Run(0.5f);
    }
}
