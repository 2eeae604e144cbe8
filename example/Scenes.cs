// The host's part: what Unity's scene files would hold. Each builder creates the scene's objects, their components and
// the field values that the Inspector would hold; art (sprites, clips, materials) is blank placeholders. Public, so that
// the tests build the same scenes.
using System.Collections.Generic;
using System.Reflection;
using TaltaTro;
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
    public static void RegisterAll()
    {
        // Scene names are case-sensitive: Menu is the dog game's menu, and menu is the street
        // game's.
        Host.RegisterScene("Menu", DogMenu);
        Host.RegisterScene("Game", DogGame);
        Host.RegisterScene("suburbScene", Suburb);
        Host.RegisterScene("menu", StreetMenu);
    }

    #region helpers

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set first and the world position is then assigned, so x, y and z are world
        // coordinates even for children.
        if (parent != null)
            go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    public static Text NewText(string name, Transform parent)
    {
        return Obj(name, parent).AddComponent<Text>();
    }

    public static Button NewButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick = null)
    {
        GameObject go = Obj(name, parent);
        // Every button gets an Image as its graphic. The listener is optional because several
        // callers wire their handlers afterwards.
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>Sets a serialized field, private ones included, as Unity's scene loading does.</summary>
    public static void Set(object target, string field, object value)
    {
        // Looks the field up by name, public or not, on the target's runtime type, and writes the
        // value through reflection.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static T Asset<T>(string name) where T : Object, new()
    {
        // Needs a parameterless constructor. Only the name is set, so each placeholder is told
        // apart by its name alone.
        T asset = new T();
        asset.name = name;
        return asset;
    }

    static MeshRenderer Body(GameObject go)
    {
        // Each body gets its own fresh Material instance.
        MeshRenderer renderer = go.AddComponent<MeshRenderer>();
        renderer.material = new Material();
        return renderer;
    }

    static GameObject Ground(string layer)
    {
        // The box is centred at -0.5 with height 1, so its 400 by 400 top face lies at y = 0,
        // below the objects placed at 0.5 or 1.
        GameObject ground = Obj("Ground", null, 0, -0.5f, 0);
        // The layer is looked up by name: the dog game passes Road, the street game Default.
        ground.layer = LayerMask.NameToLayer(layer);
        ground.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
        return ground;
    }

    #endregion

    #region dog game

    /// <summary>The dog game's level menu.</summary>
    public static void DogMenu()
    {
        Transform canvas = Obj("Canvas").transform;
        GameObject levels = Obj("Levels", canvas);
        levels.AddComponent<GridLayoutGroup>().spacing = new Vector2(40, 40);

        GameObject buttonPrefab = Host.Prefab("LvlButton");
        buttonPrefab.AddComponent<Image>();
        // The prefab's button starts not interactable.
        buttonPrefab.AddComponent<Button>().interactable = false;
        GameObject label = Host.Prefab("Text");
        label.AddComponent<Text>();
        label.transform.SetParent(buttonPrefab.transform);
        GameObject blockPrefab = Host.Prefab("Block");
        GridLayoutGroup block = blockPrefab.AddComponent<GridLayoutGroup>();
        // Blocks lay out cells of 120 by 120, with constraintCount 5.
        block.cellSize = new Vector2(120, 120);
        block.constraintCount = 5;

        MenuController menu = Obj("MenuController").AddComponent<MenuController>();
        menu.lvl_opened = Asset<Sprite>("lvl_opened");
        menu.lvl_completed = Asset<Sprite>("lvl_completed");
        menu.Levels = levels.GetComponent<RectTransform>();
        // The menu keeps the prefab's LvlButton component, not the GameObject.
        menu.PrefabBtn = buttonPrefab.AddComponent<LvlButton>();
        menu.PrefabBlock = block;

        // Survival passes -1 to LoadLevel, beside the numbered levels.
        NewButton("Survival", canvas, () => menu.LoadLevel(-1));
        NewButton("Clear", canvas, menu.ClearData);
        NewButton("Quit", canvas, menu.Quit);
    }

    static Indicator Bar(string name, Transform parent)
    {
        GameObject bar = Obj(name, parent);
        Indicator indicator = bar.AddComponent<Indicator>();
        // The fill is an Image on a child object named Fill.
        indicator.fill = Obj("Fill", bar.transform).AddComponent<Image>();
        return indicator;
    }

    static Transform[] Path(string name, params Vector3[] points)
    {
        Transform[] path = new Transform[points.Length];
        // Creates one empty object per point, named after the owner and its index (Farmer_point0
        // to Farmer_point2 for the Farmer), in the order given.
        for (int i = 0; i < points.Length; i++)
            path[i] = Obj(name + "_point" + i, null, points[i].x, points[i].y, points[i].z).transform;
        return path;
    }

    /// <summary>
    /// An NPC on the ground. With a path it patrols it, else it stands. A controllable one carries a disabled
    /// PlayerController of type Controlled and a cat marker, and a person its death particles, as the prefabs do.
    /// </summary>
    public static NPCController Npc(string name, Vector3 position, NPCController.NPCType type, Transform[] path,
        bool controllable = false)
    {
        GameObject go = Obj(name, null, position.x, position.y, position.z);
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>();
        go.AddComponent<Animator>();
        NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
        // Cars move at 6 and every other type at 2.
        agent.speed = type == NPCController.NPCType.CAR ? 6 : 2;
        NPCController npc = go.AddComponent<NPCController>();
        npc.stats = new NPCController.Stats
        {
            maxHP = 30, currentHP = 30, dmg = 5, AttackRange = 1.5f, AttackCD = 1, LoseRange = 8, canAttack = true,
            canBeControlled = controllable, NPCType = new List<NPCController.NPCType> { type }
        };
        // Without a path, the NPC gets an empty points array rather than null and starts in
        // NoTarget and IDLE. With a path, it starts in Patrule and Walk.
        npc.movement = new NPCController.Patchs
        {
            currentPatchType = path != null ? NPCController.patchsType.Patrule : NPCController.patchsType.NoTarget,
            points = path ?? new Transform[0], movementSpeed = 2, renderer = Body(go), offWhenPlayerFar = true,
            currentState = path != null ? NPCController.states.Walk : NPCController.states.IDLE
        };
        npc.sounds = new NPCController.NPCSounds
        {
            source = go.AddComponent<AudioSource>(), takeDMG = Asset<AudioClip>("npc_hurt"),
            Attack = Asset<AudioClip>("npc_attack"), Die = Asset<AudioClip>("npc_die")
        };
        // Only humans get a DestroyableBuild, holding the blood particle prefab.
        if (type == NPCController.NPCType.HUMAN)
            go.AddComponent<DestroyableBuild>().particlePrefab = Host.Prefab("BloodParticles");
        if (controllable)
        {
            // The cat marker is placed 2 above the NPC and starts hidden.
            npc.stats.cat = Obj("Cat", go.transform, position.x, position.y + 2, position.z);
            npc.stats.cat.SetActive(false);
            // This second PlayerController gets the same settings as the player dog but is
            // disabled at build time.
            PlayerController driven = go.AddComponent<PlayerController>();
            driven.playerType = PlayerController.PlayerTypes.Controlled;
            driven.enabled = false;
            SetPlayerSettings(driven, go);
        }
        return npc;
    }

    static void SetPlayerSettings(PlayerController pc, GameObject go)
    {
        // Used for the player dog and for each controllable NPC, so both start with equal stats,
        // jump velocity, attack cooldown and interaction radius.
        pc.playerStats = new PlayerController.PlayerStats
        {
            maxHP = 100, currentHP = 100, maxHunger = 100, currentHunger = 100, hungerDrainValue = 2,
            hungerDrainInterval = 2, HPDrainValue = 5, HPDrainInterval = 1
        };
        pc.moveSettings.jumpVel = 8;
        pc.fightSettings.attackCD = 0.5f;
        pc.fightSettings.interactZoneRadius = 1.2f;
        Transform zone = Obj("InteractZone", go.transform).transform;
        // The zone sits 1 ahead on the local z axis, so it moves and turns with the body.
        zone.localPosition = new Vector3(0, 0, 1);
        pc.fightSettings.interatCollider = zone;
        pc.sounds = new PlayerController.PlayerSounds
        {
            source = go.AddComponent<AudioSource>(), takeDMG = Asset<AudioClip>("hurt"), Attack = Asset<AudioClip>("bite"),
            Die = Asset<AudioClip>("die"), Eat = Asset<AudioClip>("eat"), Jump = Asset<AudioClip>("jump")
        };
    }

    public static Item Food(string name, float x, float z)
    {
        // A trigger sphere at height 0.5, just above the ground's top face at 0.
        GameObject go = Obj(name, null, x, 0.5f, z);
        go.AddComponent<SphereCollider>().isTrigger = true;
        Body(go);
        Item item = go.AddComponent<Item>();
        item.itemType = Item.ItemType.Eatable;
        item.itemName = Item.ItemName.Meat;
        item.hungerRestore = 30;
        item.hpRestore = 10;
        return item;
    }

    public static DestroybleObject Crate(string name, float x, float z, GameObject particles)
    {
        GameObject go = Obj(name, null, x, 0.5f, z);
        go.layer = LayerMask.NameToLayer("DestractbleObjects");
        go.AddComponent<BoxCollider>();
        go.AddComponent<MeshRenderer>();
        DestroybleObject crate = go.AddComponent<DestroybleObject>();
        // Crates take hitCount 2 and have restoreTime 10, and any destroyer type counts.
        crate.hitCount = 2;
        crate.restoreTime = 10;
        crate.destractbleType = new List<DestroybleObject.ObjectType> { DestroybleObject.ObjectType.ANY };
        // The particle prefab is passed in, so several crates can share one.
        go.AddComponent<DestroyableBuild>().particlePrefab = particles;
        return crate;
    }

    static TaltaTro.Task NewTask(string description, TaltaTro.Task.questType type, int repeat)
    {
        // The target fields are always HUMAN, Meat and ANY, whatever the quest type. Tasks that
        // need another NPC type, like Control and Bounce below, are therefore written out in full.
        return new TaltaTro.Task
        {
            description = description, currentQuestType = type, repeatToFinish = repeat,
            NPCType = NPCController.NPCType.HUMAN, itemToInteract = Item.ItemName.Meat,
            destroybleType = DestroybleObject.ObjectType.ANY
        };
    }

    /// <summary>
    /// The dog game: GUI, dialogs, the player dog and its camera, people, a cat following one, a controllable dog, a car,
    /// food, crates, the tutorial and three missions (eat then hit a human; jump, break a crate, reach the barn; kill,
    /// control, bounce).
    /// </summary>
    public static void DogGame()
    {
        Ground("Road");
        Transform canvas = Obj("Canvas").transform;

        // The GUI, its music source playing from the start.
        GameObject guiObject = Obj("GUI", canvas);
        // The GUI's audio source is started here, at build time.
        guiObject.AddComponent<AudioSource>().Play();
        GUIElements gui = guiObject.AddComponent<GUIElements>();
        // Two sprites: music_off at index 0 and music_on at index 1.
        gui.aa = new[] { Asset<Sprite>("music_off"), Asset<Sprite>("music_on") };
        gui.music = NewButton("Music", canvas, gui.CloseMusic).gameObject;
        GUIElements.GUIIndicators g = gui.guiOnScene;
        g.HPBar = Bar("HPBar", canvas);
        g.HungerBar = Bar("HungerBar", canvas);
        g.bloodImageGUI = Obj("Blood", canvas).AddComponent<Image>();
        g.bloodImageGUI.gameObject.SetActive(false);
        g.buttonEat = NewButton("EatButton", canvas);
        g.GUIGoldInGameText = NewText("Gold", canvas);
        g.GUIGoldUpgradeMenu = NewText("GoldUpgrade", canvas);
        g.GUICurrentLevel = NewText("Level", canvas);
        g.GUIUpgradeHPLevel = NewText("UpgradeHPLevel", canvas);
        g.GUIUpgradeHungerLevel = NewText("UpgradeHungerLevel", canvas);
        g.GUICurrentMaxHPAmount = NewText("MaxHP", canvas);
        g.GUICurrentMaxHungerAmount = NewText("MaxHunger", canvas);
        g.GUIUpgradeHPCost = NewText("UpgradeHPCost", canvas);
        g.GUIUpgradeHungerCost = NewText("UpgradeHungerCost", canvas);
        g.MissionRevard = NewText("MissionReward", canvas);
        g.MissionDescription = NewText("MissionDescription", canvas);
        g.WinMenu = Obj("WinMenu", canvas);
        g.LoseMenu = Obj("LoseMenu", canvas);
        g.PauseMenu = Obj("PauseMenu", canvas);
        NewButton("WinNextLevel", g.WinMenu.transform, gui.GoToNextLevel);
        NewButton("WinToMenu", g.WinMenu.transform, gui.GoToMenu);
        NewButton("WinRate", g.WinMenu.transform, gui.ShowRate);
        // Resume both calls ResumeGame and hides the pause menu. The pause button below pairs
        // PauseGame with showing it.
        NewButton("PauseResume", g.PauseMenu.transform, gui.ResumeGame).onClick.AddListener(() => g.PauseMenu.SetActive(false));
        NewButton("PauseRestart", g.PauseMenu.transform, gui.RestartLevel);
        NewButton("PauseToMenu", g.PauseMenu.transform, gui.GoToMenu);
        // The three menus are hidden only after their buttons have been added beneath them.
        g.WinMenu.SetActive(false);
        g.LoseMenu.SetActive(false);
        g.PauseMenu.SetActive(false);
        g.Avatar = Obj("Avatar", canvas);
        Button pause = NewButton("PauseButton", canvas, gui.PauseGame);
        pause.onClick.AddListener(() => g.PauseMenu.SetActive(true));
        g.PauseButton = pause.gameObject;
        g.JumpButton = NewButton("JumpButton", canvas).gameObject;
        g.AttackButton = NewButton("AttackButton", canvas).gameObject;
        g.ControlButton = NewButton("ControlButton", canvas).gameObject;
        g.GoldBar = Obj("GoldBar", canvas);
        g.JoiStick = Obj("Joystick", canvas);
        GameObject rate = Obj("RateUs", canvas);
        g.rateManager = rate.AddComponent<RateUsManager>();
        g.rateManager.windows = Obj("RatingWindows", rate.transform);
        g.rateManager.windows.SetActive(false);
        g.rateManager.storeURL = "https://store.example/app";
        g.rateManager.supportEmail = "support@example.com";
        StarsManager starsManager = Obj("Stars", g.rateManager.windows.transform).AddComponent<StarsManager>();
        starsManager.stars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Copies the loop index because the lambda captures a variable, and this for loop has
            // a single i shared by every pass. Without the copy, every star would pass 5 to
            // OnClicked.
            int star = i;
            starsManager.stars[i] = NewButton("Star" + i, starsManager.transform, () => starsManager.OnClicked(star)).gameObject;
        }
        ButtonShowRatingWindows showRating = Obj("ShowRating", canvas).AddComponent<ButtonShowRatingWindows>();
        showRating.text = NewText("ShowRatingLabel", showRating.transform);
        NewButton("ShowRatingButton", showRating.transform, showRating.OnClicked);
        Transform windows = g.rateManager.windows.transform;
        // Each window button's handler sits on its own child object, created in the same
        // statement.
        NewButton("CloseRating", windows, Obj("Close", windows).AddComponent<ButtonClose>().OnClickedClose);
        NewButton("RateUs", windows, Obj("Rate", windows).AddComponent<ButtonRateUs>().OnClikedRateUs);
        NewButton("SendEmail", windows, Obj("Email", windows).AddComponent<ButtonSendEmail>().OnClikedSendEmail);
        Obj("RateOverlay", windows).AddComponent<GraphicIgnoreRaycast>();

        // StaticData and the objects that the missions switch on.
        StaticData staticData = Obj("StaticData").AddComponent<StaticData>();
        staticData.MissionsObjects = Obj("MissionsObjects");
        // The barn lies under MissionsObjects, 20 back along z.
        GameObject barn = Obj("Barn", staticData.MissionsObjects.transform, 0, 0, -20);

        DialogController dialogs = Obj("Dialogs", canvas).AddComponent<DialogController>();
        dialogs.DialogWin = Obj("DialogWin", canvas);
        dialogs.DialogLose = Obj("DialogLose", canvas);
        NewButton("LoseRestart", dialogs.DialogLose.transform, gui.RestartLevel);
        NewButton("LoseToMenu", dialogs.DialogLose.transform, gui.GoToMenu);
        dialogs.DialogMenu = Obj("DialogMenu", canvas);
        dialogs.DialogStats = Obj("DialogStats", canvas);
        dialogs.DialogTutorial = Obj("DialogTutorial", canvas);
        dialogs.Gift_game = Obj("GiftGame", canvas);
        dialogs.gift_game = NewButton("GiftBuy", dialogs.Gift_game.transform);
        dialogs.gift_close = NewButton("GiftClose", dialogs.Gift_game.transform);

        // The player dog.
        GameObject dog = Obj("Player", null, 0, 0.5f, 0);
        dog.AddComponent<Rigidbody>();
        dog.AddComponent<SphereCollider>();
        dog.AddComponent<Animator>();
        PlayerController player = dog.AddComponent<PlayerController>();
        SetPlayerSettings(player, dog);
        Obj("MapAvatar", dog.transform, 0, 3, 0).AddComponent<MapFixAvatar>();
        // The eat button is wired straight to the player's Eat.
        g.buttonEat.onClick.AddListener(player.Eat);

        GameObject cameraObject = Obj("Main Camera");
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraController>().target = dog.transform;
        // The camera and OptimizeController both receive the dog.
        Obj("Optimize").AddComponent<OptimizeController>().player = dog;

        // People, a dog that can be driven, a car on the road, food and crates.
        Npc("Farmer", new Vector3(4, 0.5f, 10), NPCController.NPCType.HUMAN,
            Path("Farmer", new Vector3(4, 0.5f, 10), new Vector3(8, 0.5f, 10), new Vector3(8, 0.5f, 14)));
        Npc("Granny", new Vector3(-6, 0.5f, 12), NPCController.NPCType.HUMAN, null);
        // Rex is the only controllable NPC in this scene.
        Npc("Rex", new Vector3(-3, 0.5f, -3), NPCController.NPCType.DOG, null, true);
        NPCController cat = Npc("Cat", new Vector3(-6, 0.5f, 20), NPCController.NPCType.ANIMAL, null);
        // The cat is switched from standing to following Granny. GameObject.Find succeeds only
        // because Granny was created above.
        cat.movement.currentPatchType = NPCController.patchsType.Follow;
        cat.movement.currentState = NPCController.states.Walk;
        cat.stats.Target = GameObject.Find("Granny");
        NPCController car = Npc("Taxi", new Vector3(30, 0.5f, 0), NPCController.NPCType.CAR,
            Path("Taxi", new Vector3(30, 0.5f, 0), new Vector3(30, 0.5f, 40)));
        // The car can neither attack nor die. It carries a CarPunch with punchForce 8.
        car.stats.canAttack = false;
        car.stats.immortal = true;
        CarPunch punch = car.gameObject.AddComponent<CarPunch>();
        punch.punchForce = 8;
        Food("Meat", 0, 6);
        Food("Meat", 12, -8);
        // One Splinters prefab is passed to the crate.
        GameObject particles = Host.Prefab("Splinters");
        Crate("Crate", -4, 4, particles);

        // The mission arrow, the quest marker on the map, and the missions.
        TaltaTro.TaskController tasks = Obj("TaskController").AddComponent<TaltaTro.TaskController>();
        tasks.MissionTextGUI = NewText("MissionText", canvas);
        tasks.MissionTextInMenuGUI = NewText("MissionTextInMenu", canvas);
        tasks.MissionArrow = Obj("MissionArrow", dog.transform, 0, 2, 0);
        tasks.WinBox = g.WinMenu;
        // The current order starts as an empty TaskOreder.
        tasks.currentTaskOrder = new TaskOreder { description = "" };
        // The barn serves as both mission position and point to reach, with radius 3, and as the
        // task's mission object.
        TaltaTro.Task reach = NewTask("Reach the barn", TaltaTro.Task.questType.Reach, 1);
        reach.MissionPosition = barn.transform;
        reach.pointToReach = barn.transform;
        reach.radius = 3;
        reach.MissionsObjects = barn;
        // Three orders with gold rewards of 100, 150 and 200. Each lists its tasks in the order
        // currentMission indexes them.
        tasks.TaskOrderDescription = new List<TaskOreder>
        {
            new TaskOreder
            {
                description = "Eat some meat, then bite a human", goldForCompliting = 100,
                taskStructure = new List<TaltaTro.Task>
                {
                    NewTask("Eat meat", TaltaTro.Task.questType.Eat, 1),
                    NewTask("Bite a human", TaltaTro.Task.questType.Hit, 1)
                }
            },
            new TaskOreder
            {
                description = "Jump, break a crate and run to the barn", goldForCompliting = 150,
                taskStructure = new List<TaltaTro.Task>
                {
                    NewTask("Jump", TaltaTro.Task.questType.Jump, 1),
                    NewTask("Break a crate", TaltaTro.Task.questType.Destroy, 1),
                    reach
                }
            },
            new TaskOreder
            {
                description = "Beat a human, ride a dog, get hit by a car", goldForCompliting = 200,
                taskStructure = new List<TaltaTro.Task>
                {
                    NewTask("Beat a human", TaltaTro.Task.questType.Kill, 1),
                    new TaltaTro.Task
                    {
                        description = "Ride a dog", currentQuestType = TaltaTro.Task.questType.Control, repeatToFinish = 1,
                        NPCType = NPCController.NPCType.DOG
                    },
                    new TaltaTro.Task
                    {
                        description = "Get hit by a car", currentQuestType = TaltaTro.Task.questType.Bounce, repeatToFinish = 1,
                        NPCType = NPCController.NPCType.CAR
                    }
                }
            }
        };
        // A marker 20 above the origin carries MapFixTarget, as the dog's MapAvatar child carries
        // MapFixAvatar.
        Obj("QuestMarker", null, 0, 20, 0).AddComponent<MeshRenderer>().gameObject.AddComponent<MapFixTarget>();

        // The in-game menu: its tabs, the upgrade buttons and the rewarded-ad button.
        GameObject headers = Obj("Headers", canvas);
        MenuWindowControl tabs = Obj("MenuWindow", canvas).AddComponent<MenuWindowControl>();
        // Each header button calls the tab control's matching Show method.
        tabs.HeaderStats = NewButton("HeaderStats", headers.transform, tabs.ShowStats).gameObject;
        tabs.HeaderMap = NewButton("HeaderMap", headers.transform, tabs.ShowMap).gameObject;
        tabs.HeaderUpgrades = NewButton("HeaderUpgrades", headers.transform, tabs.ShowUpgrades).gameObject;
        tabs.StatsBox = Obj("StatsBox", canvas);
        tabs.MapBox = Obj("MapBox", canvas);
        tabs.UpgradesBox = Obj("UpgradesBox", canvas);
        tabs.MapCam = Obj("MapCamera").AddComponent<Camera>();
        // The upgrade buttons call StaticData's BayHP and BayHanger.
        NewButton("BuyHP", tabs.UpgradesBox.transform, staticData.BayHP);
        NewButton("BuyHunger", tabs.UpgradesBox.transform, staticData.BayHanger);
        EarnButton earn = NewButton("Earn", canvas).gameObject.AddComponent<EarnButton>();
        earn.rewardText = NewText("EarnText", canvas);
        earn.reward = 50;
        // The handler is added through the Button on the same object, because NewButton was given
        // none.
        earn.GetComponent<Button>().onClick.AddListener(earn.EarnButtonHandler);

        // The tutorial: three steps, the second lifting the attack button above the overlay.
        GameObject tutorialObject = Obj("Tutorial", canvas);
        TutorialController tutorial = tutorialObject.AddComponent<TutorialController>();
        tutorial.message = NewText("TutorialMessage", tutorialObject.transform);
        tutorial.arrow = Obj("TutorialArrow", tutorialObject.transform).GetComponent<RectTransform>();
        tutorial.window = Obj("TutorialWindow", tutorialObject.transform).GetComponent<RectTransform>();
        tutorial.popup = Obj("TutorialPopup", tutorialObject.transform).GetComponent<RectTransform>();
        // The clicker calls OnClick. PlayDog presses it for each step that refers to no object.
        tutorial.clicker = NewButton("TutorialClicker", tutorialObject.transform, tutorial.OnClick);
        tutorial.steps = new List<TutorialStep>
        {
            new TutorialStep("Welcome, dog!"),
            new TutorialStep("Use attack button to attack enemies."),
            new TutorialStep("Good luck!")
        };
        // Step 1 refers to the attack button, so PlayDog presses that button instead of the
        // clicker for that step.
        tutorial.steps[1].refered_object = g.AttackButton.GetComponent<RectTransform>();
        tutorial.steps[2].show_arrow = false;
    }

    #endregion

    #region street game

    static AudioSource Sound(string name)
    {
        // The sources differ only by their object names.
        return Obj(name).AddComponent<AudioSource>();
    }

    /// <summary>A street pickup: score, health and ammo amounts, hidden after use and back after 240 s.</summary>
    public static AddScores Pickup(string name, float x, float z, int score, int hp, int ammo)
    {
        GameObject go = Obj(name, null, x, 1, z);
        go.AddComponent<SphereCollider>().isTrigger = true;
        AddScores pickup = go.AddComponent<AddScores>();
        // Score, hp, ammo and the two flags are written by name through Set, while soundOnHit is
        // assigned directly and matches the name of the first AudioM clip.
        Set(pickup, "score", score);
        Set(pickup, "hp", hp);
        Set(pickup, "ammo", ammo);
        Set(pickup, "setInactiveAfterUse", true);
        Set(pickup, "regenerate", true);
        pickup.soundOnHit = "coin";
        return pickup;
    }

    public static GameObject Node(string name, float x, float z, bool actionNode = false)
    {
        GameObject node = Obj(name, null, x, 0, z);
        // Every waypoint is tagged Node.
        node.tag = "Node";
        node.AddComponent<Waypoint>().actionNode = actionNode;
        return node;
    }

    /// <summary>A person or animal of the street: agent, animator, health bar, first waypoint.</summary>
    public static ManAI Person(string name, float x, float z, ItemType type, string typeName, GameObject firstNode)
    {
        GameObject go = Obj(name, null, x, 1, z);
        go.AddComponent<SphereCollider>();
        // Kinematic, so forces and collisions do not move the body.
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<NavMeshAgent>();
        ManAI man = go.AddComponent<ManAI>();
        man.anim = go.AddComponent<Animator>();
        // World coordinates under a parent at height 1 put the bar 2 above the person.
        GameObject bar = Obj("HealthBar", go.transform, x, 3, z);
        man.indicator = bar.AddComponent<HealthIndicator>();
        man.indicator.fill = Obj("Fill", bar.transform).transform;
        man.itemType = type;
        man.typeName = typeName;
        man.damage = 10;
        man.curNode = firstNode;
        man.explosionPrefab = Host.Prefab("Explosion");
        return man;
    }

    /// <summary>
    /// The street game at PlayerData.missionLevel: the goat player, the mission zone and the level data of levels 0 to 30, the
    /// pool of popups, pickups, a mushroom, people and a dog on waypoints, a walker, the police and the GUI.
    /// </summary>
    public static void Suburb()
    {
        // PlayerData is the first object this builder creates.
        Obj("PlayerData").AddComponent<PlayerData>();
        Ground("Default");
        Transform canvas = Obj("Canvas").transform;

        AudioM audio = Obj("Audio").AddComponent<AudioM>();
        audio.sour = audio.gameObject.AddComponent<AudioSource>();
        audio.source = audio.gameObject.AddComponent<AudioSource>();
        audio.m = Asset<AudioClip>("m");
        audio.g = Asset<AudioClip>("g");
        // Three clips in this order; coin is the name the pickups use.
        audio.clips = new[] { Asset<AudioClip>("coin"), Asset<AudioClip>("event"), Asset<AudioClip>("eat") };
        Sound("soundKick");
        Sound("soundDog");
        Sound("soundManScream");

        // The goat.
        GameObject goat = Obj("PLAYER", null, 0, 1, 0);
        // The goat is tagged Player.
        goat.tag = "Player";
        goat.AddComponent<SphereCollider>();
        goat.AddComponent<Rigidbody>();
        Control control = goat.AddComponent<Control>();
        control.speed = 6;
        control.turnSpeed = 120;
        control.damage = 5;
        control.reach = 1;
        ObjectPhysics hands = goat.AddComponent<ObjectPhysics>();
        PlayerDizzyEffect dizzy = goat.AddComponent<PlayerDizzyEffect>();
        dizzy.effect = Obj("DizzyStars", goat.transform, 0, 2.5f, 0);
        dizzy.effect.SetActive(false);
        GameObject cameraObject = Obj("Main Camera");
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<MainCam>().target = goat;

        // Screens.
        WinScreen win = Obj("WinScreen", canvas).AddComponent<WinScreen>();
        win.panel = Obj("WinPanel", canvas);
        win.panel.SetActive(false);
        win.rewardText = NewText("WinReward", win.panel.transform);
        GameObject lose = Obj("LoseScreen", canvas);
        lose.SetActive(false);
        DiedShowGift gift = lose.AddComponent<DiedShowGift>();
        gift.GameDied_Gift = Obj("DiedGift", lose.transform);
        gift.diedGift_buy = NewButton("DiedGiftBuy", gift.GameDied_Gift.transform);
        gift.dieGift_close = NewButton("DiedGiftClose", gift.GameDied_Gift.transform);

        // The police, before the TaskController whose levels raise their aggro.
        CopController cops = Obj("CopController").AddComponent<CopController>();
        // Thresholds 1 to 4 go in a Vector4, and the fifth is held separately as 5.
        cops.forStars = new Vector4(1, 2, 3, 4);
        cops.forStars5 = 5;

        // The mission zone and the level data: zone levels (radius 20) and quest levels (radius 0) in turn.
        GameObject zone = Obj("MissionZone", null, 0, 0, 40);
        zone.AddComponent<SphereCollider>().isTrigger = true;
        TaskController missions = zone.AddComponent<TaskController>();
        missions.progressText = NewText("Progress", canvas);
        missions.win_screen = win;
        missions.lose_screen = lose;
        missions.textManager = Obj("MissionDescription", canvas).AddComponent<TextManager>();
        missions.textManager.text = NewText("MissionDescriptionText", canvas);
        missions.arrow = Obj("Arrow", goat.transform, 0, 3, 0).transform;
        // Levels 0 to 30, hence 31 entries in each array.
        int levels = 31;
        missions.positions = new Transform[levels];
        missions.radiuses = new float[levels];
        missions.rewards = new int[levels];
        missions.special_names = new string[levels];
        missions.descriptions = new string[levels];
        for (int i = 0; i < levels; i++)
        {
            // Even levels get radius 20 and odd ones radius 0. Rewards grow by 20 per level, so
            // level 5 pays 100 + 100 = 200.
            missions.radiuses[i] = i % 2 == 0 ? 20 : 0;
            missions.rewards[i] = 100 + 20 * i;
            missions.special_names[i] = "Level " + i;
            missions.descriptions[i] = "Mission " + i + "\\nDo it in the marked zone";
        }
        // Only index 2 is given a position, at the same spot as the zone, z 40.
        missions.positions[2] = Obj("ZonePoint", null, 0, 0, 40).transform;

        // Pooled popups.
        GameObject popup = Host.Prefab("Popup");
        // The popup prefab carries InGamePopup together with the Text it writes to.
        popup.AddComponent<InGamePopup>().text = popup.AddComponent<Text>();
        MonoPull pool = Obj("Pool").AddComponent<MonoPull>();
        pool.prefabs = new[] { popup };

        // Waypoints, people and a dog, a walker.
        GameObject a = Node("NodeA", 10, 10);
        GameObject b = Node("NodeB", 10, 30, true);
        GameObject c = Node("NodeC", -10, 30);
        // Each waypoint links to the other two, so every node can lead to either of the others.
        a.GetComponent<Waypoint>().possibleNodes = new[] { b, c };
        b.GetComponent<Waypoint>().possibleNodes = new[] { a, c };
        c.GetComponent<Waypoint>().possibleNodes = new[] { a, b };
        // The hippy starts from NodeB, the action node, and the dog from NodeA.
        Person("Hippy", 12, 12, ItemType.Hippy, "hippy", b);
        Person("Dog", -12, 28, ItemType.Dog, "dog", a);
        GameObject walker = Obj("Walker", null, 10, 0, 31);
        walker.AddComponent<Animator>();
        AI ai = walker.AddComponent<AI>();
        ai.doesActions = true;
        ai.exitObj = c;
        ai.trTrain4 = Obj("Train", null, -10, 0, 40).transform;
        // The walker is built inactive, and BotController holds it as its single bot.
        walker.SetActive(false);
        BotController bots = Obj("Bots").AddComponent<BotController>();
        bots.bots = new[] { ai };

        // Pickups and a mushroom.
        Pickup("Coin", 0, 5, 10, 0, 0);
        Pickup("HealthPack", 5, 0, 0, 25, 0);
        Pickup("Bazooka", -5, 0, 0, 0, 3);
        GameObject mushroom = Obj("Mushroom", null, 0, 1, -6);
        mushroom.AddComponent<SphereCollider>().isTrigger = true;
        // The mushroom trigger holds the goat's dizzy effect.
        mushroom.AddComponent<ActivateDizzy>().dizzy = dizzy;
        GameObject ball = Obj("Ball", null, 6, 0.5f, 6);
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<NPCJump>();

        // GUI and the game's controller.
        MissionProgText progress = Obj("MissionProgress", canvas).AddComponent<MissionProgText>();
        progress.text1 = missions.progressText;
        progress.mission = NewText("MissionProgressName", progress.transform);
        URLsManager urls = Obj("URLs").AddComponent<URLsManager>();
        urls.gameURL = "https://store.example/game";
        urls.freeGamesURL = "https://store.example/more-games";
        Obj("Missions").AddComponent<AutoMissionCreator>().MissionsAmount = 3;
        // MainConroller gets the mission zone's TaskController, the bots, the goat, the pool and
        // the win screen. Program reads coins and counts through main.taskController.
        MainConroller main = Obj("MainController").AddComponent<MainConroller>();
        main.taskController = missions;
        main.botController = bots;
        main.player = goat;
        main.pull = pool;
        main.winMenu = win;
        // HeadButt, Grab, Throw and Eat go straight to the goat's own components. PlayStreet finds
        // HeadButt by name.
        NewButton("HeadButt", canvas, control.HeadButt);
        NewButton("Grab", canvas, hands.Grab);
        NewButton("Throw", canvas, hands.Throw);
        NewButton("Eat", canvas, hands.Eat);
        NewButton("CompleteMission", canvas, missions.CompleteMission);
        NewButton("NextLevel", win.panel.transform, main.NextLevel);
        NewButton("Pause", canvas, main.Pause);
        NewButton("Play", canvas, main.Play);
        NewButton("Restart", canvas, main.Restart);
        NewButton("Menu", canvas, main.Menu);
    }

    /// <summary>The street game's menu: the saved progress and the link to more games.</summary>
    public static void StreetMenu()
    {
        // Like Suburb, the menu creates its own PlayerData object.
        Obj("PlayerData").AddComponent<PlayerData>();
        URLsManager urls = Obj("URLs").AddComponent<URLsManager>();
        urls.gameURL = "https://store.example/game";
        urls.freeGamesURL = "https://store.example/more-games";
        // The only button opens the free-games address through URLsManager. Program finds it as
        // MoreGames.
        NewButton("MoreGames", Obj("Canvas").transform, urls.OpenFreeGamesURL);
    }

    #endregion
}
