/*
 * Runs the current mission of a scene: it reads the mission number from PlayerData.missionLevel,
 * sets up a trigger zone and a guide arrow for it, counts reported items, and signals completion
 * when the mission's count reaches its goal. Other code reports items through IncrementItem, which
 * raises a per-type counter and, for some types, the shared infrostructur or animals totals; each
 * counter's setter then raises ItemIncremented. Awake must call SetMission before it subscribes
 * the goal handlers for the level, because those handlers and CompleteMission rely on the state
 * SetMission leaves behind. The two trigger callbacks keep correct_zone and the arrow in step with
 * where the player is, and CompleteMission unlocks the next level and shows the win screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using System;

/// <summary>
/// SetMission calls GetComponent&lt;SphereCollider&gt;() several times, and Unity adds the required
/// collider when the script is attached, so those calls find one.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class TaskController : MonoBehaviour
{
    public int progress;
    /// <summary>
    /// Each goal handler writes the bare count here, such as "7" (or five times the count on some
    /// levels), without the target.
    /// </summary>
    public Text progressText;
    /// <summary>
    /// CompleteMission shows this with the reward stored for the current mission id.
    /// </summary>
    public WinScreen win_screen;
    public GameObject lose_screen;
    /// <summary>
    /// SetMission passes it the current mission's description as soon as the mission is chosen.
    /// </summary>
    public TextManager textManager;
    /// <summary>
    /// Points the player toward the mission zone. It is hidden for quest-type missions and while
    /// the player is inside the zone, and shown again on leaving.
    /// </summary>
    public Transform arrow;
    /// <summary>
    /// True while the player is inside the trigger zone. Quest-type missions have no zone, so it
    /// stays true for them. Set by SetMission and by the two trigger callbacks.
    /// </summary>
    public bool correct_zone;
    /// <summary>
    /// Indexed by mission id, like radiuses, rewards and descriptions, so each array needs at least
    /// id + 1 entries for every id passed to SetMission. A null entry leaves this object where it
    /// already stands.
    /// </summary>
    public Transform[] positions;
    /// <summary>
    /// A value of 0 marks a quest-type mission with no zone; any other value becomes the trigger
    /// sphere's radius and keeps the arrow coroutine looping.
    /// </summary>
    public float[] radiuses;
    /// <summary>
    /// CompleteMission passes rewards[ID] to the win screen, so entry 5 is the reward for mission
    /// 5.
    /// </summary>
    public int[] rewards;
    public string[] special_names;
    /// <summary>
    /// Text entered in the inspector as backslash followed by n becomes a real line break when
    /// SetMission shows it.
    /// </summary>
    public string[] descriptions;
    /// <summary>
    /// Invoked by the goal handlers once their count reaches the target, and again by
    /// CompleteMission. Each caller in the handlers checks it for null first.
    /// </summary>
    public Action MissionCompleted;
    /// <summary>
    /// Raised from every Current* setter with the matching ItemType, and by IncrementItem for
    /// Hezlong, which has no setter. The handlers added in Awake ignore that argument, so every
    /// handler runs on every item, whatever its type.
    /// </summary>
    public System.Action<ItemType> ItemIncremented;
    #region Items

    /// <summary>
    /// One counter for each tracked item type. Each starts at zero on every new instance and is
    /// changed only through its matching property, so every change raises ItemIncremented.
    /// </summary>
    int currentPee;
    int currentFuelAutomat;
    int currentHealthPack;
    int currentBazookaFire;
    int currentDog;
    int currentMan;
    int currentBench;
    int currentFence;
    int currentPole;
    int currentBox;
    int currentBarrel;
    int currentCoins;
    int currentBottles;
    int currentCatKik;
    int currentMushroom;
    int currentLamp;
    int currentGeek;
    int currentBazookaKill;
    int currentHippy;
    int currentNadgrob;
    int currentZombi;
    int currentBin;
    int currentEmo;
    int currentRoker;
    int currentHudrant;
    int currentOld;
    int currentMankik;
    int currentKlumba;
    int currentZontik;
    int currentWorker;
    int currentPozarn;
    int currentKingkong;
    int currentBicers;
    int currentGodzila;
    int currentSvetofor;
    int currentBuilding;
    int currentCopCar;
    int currentMillitariCar;
    int currentCloun;
    int currentEatHumen;
    int currentEatAnimal;
    int currentWoman;
    #endregion

    /// <summary>
    /// Every Current* property follows the same pattern: the getter returns the field, and the
    /// setter stores the value and then raises ItemIncremented. Because the setter runs on any
    /// assignment, a ++ raises the event once, and setting the same value or a lower one raises it
    /// too.
    /// </summary>
    public int CurrentPee
    {
        set
        {
            // The value is stored before the event is raised, so handlers that read the property
            // inside the event already see the new count.
            currentPee = value;
            // With no subscribers, as on levels 7, 16 and 28 or before Awake adds handlers, the
            // value is still stored and nothing else happens.
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Peeing);
        }
        get
        {
            return currentPee;
        }
    }

    public int CurrentFuelAutomat
    {
        set
        {
            currentFuelAutomat = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.FuelAutomat);
        }
        get
        {
            return currentFuelAutomat;
        }
    }

    public int CurrentHealthPack
    {
        set
        {
            currentHealthPack = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.HealthPack);
        }
        get
        {
            return currentHealthPack;
        }
    }

    public int CurrentBazookaFire
    {
        set
        {
            currentBazookaFire = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.BazookaFire);
        }
        get
        {
            return currentBazookaFire;
        }
    }

    public int CurrentDog
    {
        set
        {
            currentDog = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Dog);
        }
        get
        {
            return currentDog;
        }
    }

    public int CurrentMan
    {
        set
        {
            currentMan = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Man);
        }
        get
        {
            return currentMan;
        }
    }

    public int CurrentBench
    {
        set
        {
            currentBench = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Bench);
        }
        get
        {
            return currentBench;
        }
    }

    public int CurrentFence
    {
        set
        {
            currentFence = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Fence);
        }
        get
        {
            return currentFence;
        }
    }

    public int CurrentPole
    {
        set
        {
            currentPole = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Pole);
        }
        get
        {
            return currentPole;
        }
    }

    public int CurrentBox
    {
        set
        {
            currentBox = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Box);
        }
        get
        {
            return currentBox;
        }
    }

    public int CurrentBarrel
    {
        set
        {
            currentBarrel = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Barrel);
        }
        get
        {
            return currentBarrel;
        }
    }

    public int CurrentCoins
    {
        set
        {
            // The event carries ItemType.Coin, the singular name, which is also the case that
            // IncrementItem routes here.
            currentCoins = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Coin);
        }
        get
        {
            return currentCoins;
        }
    }

    /// <summary>
    /// IncrementItem has no Bottle case, so this counter moves only when the property is set
    /// directly.
    /// </summary>
    public int CurrentBottles
    {
        set
        {
            currentBottles = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Bottle);
        }
        get
        {
            return currentBottles;
        }
    }

    public int CurrentCatKik
    {
        set
        {
            // The event carries ItemType.Cat. IncrementItem's Cat case reaches this setter first
            // and increments animals afterward, so handlers running now still see the old animals
            // total.
            currentCatKik = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Cat);
        }
        get
        {
            return currentCatKik;
        }
    }

    public int CurrentMushroom
    {
        set
        {
            currentMushroom = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Mushroom);
        }
        get
        {
            return currentMushroom;
        }
    }

    /// <summary>
    /// The property name uses a lower-case l, while its field and event type use Lamp;
    /// IncrementItem's Lamp case calls it by this spelling.
    /// </summary>
    public int Currentlamp
    {
        set
        {
            currentLamp = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Lamp);
        }
        get
        {
            return currentLamp;
        }
    }

    public int CurrentGeek
    {
        set
        {
            currentGeek = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Geek);
        }
        get
        {
            return currentGeek;
        }
    }

    public int CurrentBazookaKill
    {
        set
        {
            currentBazookaKill = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.BazookaKill);
        }
        get
        {
            return currentBazookaKill;
        }
    }

    public int CurrentHippy
    {
        set
        {
            currentHippy = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Hippy);
        }
        get
        {
            return currentHippy;
        }
    }

    public int CurrentNadgrob
    {
        set
        {
            currentNadgrob = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Nadgrob);
        }
        get
        {
            return currentNadgrob;
        }
    }

    public int CurrentZombi
    {
        set
        {
            currentZombi = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Zombi);
        }
        get
        {
            return currentZombi;
        }
    }

    public int CurrentBin
    {
        set
        {
            currentBin = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Bin);
        }
        get
        {
            return currentBin;
        }
    }

    public int CurrentEmo
    {
        set
        {
            currentEmo = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Emo);
        }
        get
        {
            return currentEmo;
        }
    }

    public int CurrentRoker
    {
        set
        {
            currentRoker = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Roker);
        }
        get
        {
            return currentRoker;
        }
    }

    public int CurrentHudrant
    {
        set
        {
            currentHudrant = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Hudrant);
        }
        get
        {
            return currentHudrant;
        }
    }

    public int CurrentOld
    {
        set
        {
            currentOld = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Old);
        }
        get
        {
            return currentOld;
        }
    }

    public int CurrentMankik
    {
        set
        {
            currentMankik = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Mankik);
        }
        get
        {
            return currentMankik;
        }
    }

    public int CurrentKlumba
    {
        set
        {
            currentKlumba = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Klumba);
        }
        get
        {
            return currentKlumba;
        }
    }

    public int CurrentZontik
    {
        set
        {
            currentZontik = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Zontik);
        }
        get
        {
            return currentZontik;
        }
    }

    public int CurrentWorker
    {
        set
        {
            currentWorker = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Worker);
        }
        get
        {
            return currentWorker;
        }
    }

    public int CurrentPozarn
    {
        set
        {
            currentPozarn = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Pozarn);
        }
        get
        {
            return currentPozarn;
        }
    }

    public int CurrentKingkong
    {
        set
        {
            currentKingkong = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Kingkong);
        }
        get
        {
            return currentKingkong;
        }
    }

    public int CurrentBicers
    {
        set
        {
            currentBicers = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Bicers);
        }
        get
        {
            return currentBicers;
        }
    }

    public int CurrentGodzila
    {
        set
        {
            currentGodzila = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Godzila);
        }
        get
        {
            return currentGodzila;
        }
    }

    public int CurrentSvetofor
    {
        set
        {
            currentSvetofor = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Svetofor);
        }
        get
        {
            return currentSvetofor;
        }
    }

    /// <summary>
    /// Level 2 reads this property, and levels 14 and 25 read the currentBuilding field directly.
    /// Both give the same number, and neither read raises the event.
    /// </summary>
    public int CurrentBuilding
    {
        set
        {
            currentBuilding = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Building);
        }
        get
        {
            return currentBuilding;
        }
    }

    public int CurrentCopCar
    {
        set
        {
            currentCopCar = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.CopCar);
        }
        get
        {
            return currentCopCar;
        }
    }

    public int CurrentMillitariCar
    {
        set
        {
            currentMillitariCar = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.MillitariCar);
        }
        get
        {
            return currentMillitariCar;
        }
    }

    public int CurrentCloun
    {
        set
        {
            currentCloun = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Cloun);
        }
        get
        {
            return currentCloun;
        }
    }

    public int CurrentEatHumen
    {
        set
        {
            currentEatHumen = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.EatHumen);
        }
        get
        {
            return currentEatHumen;
        }
    }

    public int CurrentEatAnimal
    {
        set
        {
            currentEatAnimal = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.EatAnimal);
        }
        get
        {
            return currentEatAnimal;
        }
    }

    public int CurrentWoman
    {
        set
        {
            currentWoman = value;
            if (ItemIncremented != null)
                ItemIncremented(ItemType.Woman);
        }
        get
        {
            return currentWoman;
        }
    }


    /// <summary>
    /// A shared total across nine item types: Fence, Bin, Klumba, Lamp, Svetofor, Zontik, Hezlong,
    /// Nadgrob and Hudrant. IncrementItem raises it before the matching counter, so the
    /// infrastructure-level handlers see the new total.
    /// </summary>
    public int infrostructur;
    /// <summary>
    /// Counts Dog, Cat and Horse items. It is always incremented after any event for that item, and
    /// none of the handlers here read it.
    /// </summary>
    public int animals;

    /// <summary>
    /// SetMission runs first so that ID, the collider and the arrow are ready before the coroutine
    /// and handlers use them. The level chain then either subscribes goal handlers, sets the police
    /// aggression level, or does both, depending on PlayerData.missionLevel. A level with no branch
    /// gets no handler.
    /// </summary>
    void Awake()
    {
        // SetMission indexes radiuses, descriptions and, for zone missions, positions with
        // missionLevel, so those arrays must already hold an entry for this level.
        SetMission(PlayerData.missionLevel);
        // The coroutine is started only here. If a later SetMission call switches from a
        // quest-type mission to a zone mission, the arrow is shown but no coroutine turns it.
        if (positions != null && radiuses != null)
            StartCoroutine(CrUpdateArrow());
        #region Ivents
        // Level 1 counts the shared infrastructure total up to 10, and the display shows the raw
        // total.
        if (PlayerData.missionLevel == 1)
        {
            // The nine handlers below are identical and differ only in their parameter names.
            // Because each ignores its argument, every raise runs all nine: the text is written
            // nine times, and once infrostructur reaches 10, MissionCompleted is invoked nine
            // times on that raise and on every later one.
            ItemIncremented += delegate (ItemType zontik)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hezlong)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType lamp)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hudrant)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType fence)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType klumba)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType svetofor)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType bin)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType nadgrob)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 2)
        {
            // Building count reaching 10 ends the mission. Since the handler ignores its argument,
            // any other item that raises the event rechecks the unchanged count, and once 10 is
            // reached each such raise invokes MissionCompleted again.
            ItemIncremented += delegate (ItemType Building)
            {
                progressText.text = CurrentBuilding + "";
                // Logs the building count to the Unity console on every raise of any item type,
                // not only on buildings.
                Debug.Log(CurrentBuilding);
                if (CurrentBuilding >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 3)
        {
            // Man count reaching 15 ends the mission. For example, after 14 Men a Dog item reruns
            // this handler and shows "14"; the next Man raises the count to 15 and invokes
            // MissionCompleted.
            ItemIncremented += delegate (ItemType Man)
            {
                progressText.text = CurrentMan + "";
                if (CurrentMan >= 15 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 4)
        {
            // The target is compared with the raw infrastructure total, while the display shows
            // five times that total. Hitting the target at 60 items therefore shows "300", and 12
            // items show "60".
            int kolvo = 60;
            ItemIncremented += delegate (ItemType zontik)
            {
                // Only the display is scaled; the completion check below uses the unscaled total.
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hezlong)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType lamp)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hudrant)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType fence)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType klumba)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType svetofor)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType bin)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType nadgrob)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 5)
        {
            // Woman count reaching 10 ends the mission; the check runs on every raise, whatever
            // the item type.
            ItemIncremented += delegate (ItemType Woman)
            {
                progressText.text = CurrentWoman + "";
                if (CurrentWoman >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 6)
        {
            // EatAnimal count reaching 5 ends the mission. Level 19 uses the same counter with a
            // target of 50.
            ItemIncremented += delegate (ItemType EatAnimal)
            {
                progressText.text = CurrentEatAnimal + "";
                if (CurrentEatAnimal >= 5 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 7)
        {
            // Level 7 only raises the aggression level to one above
            // CopController.Instance.forStars.y and subscribes no handler, so this class never
            // updates progressText or invokes MissionCompleted on this level.
            CopController.Instance.aggroLvl = CopController.Instance.forStars.y + 1;
        }
        else if (PlayerData.missionLevel == 8)
        {
            // Same infrastructure count as level 1, but the target is 30 and kept in a local that
            // the nine handlers capture; the display shows the raw total.
            int kolvo = 30;
            ItemIncremented += delegate (ItemType zontik)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hezlong)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType lamp)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hudrant)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType fence)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType klumba)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType svetofor)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType bin)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType nadgrob)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 9)
        {
            ItemIncremented += delegate (ItemType Cloun)
            {
                progressText.text = CurrentCloun + "";
                if (CurrentCloun >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 10)
        {
            // The aggression level is set to one above forStars.y before the CopCar handler is
            // added, so it applies from the moment the level starts.
            CopController.Instance.aggroLvl = CopController.Instance.forStars.y + 1;


            // CopCar count reaching 5 ends the mission; level 22 repeats this with a target of 10.
            ItemIncremented += delegate (ItemType CopCar)
            {
                progressText.text = CurrentCopCar + "";
                if (CurrentCopCar >= 5 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 11)
        {

            ItemIncremented += delegate (ItemType Godzila)
            {
                progressText.text = CurrentGodzila + "";
                // A target of 1 means the first Godzila completes the mission. Levels 20 and 30
                // use the same counter with targets of 2 and 3.
                if (CurrentGodzila >= 1 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 12)
        {
            // Scaled display as on level 4, with a target of 100 raw items: the text reads "500"
            // when the mission completes.
            int kolvo = 100;
            ItemIncremented += delegate (ItemType zontik)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hezlong)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType lamp)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hudrant)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType fence)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType klumba)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType svetofor)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType bin)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType nadgrob)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 13)
        {
            ItemIncremented += delegate (ItemType Old)
            {
                progressText.text = CurrentOld + "";
                if (CurrentOld >= 20 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 14)
        {
            // Reads the field rather than the property, with the same result. Building count
            // reaching 20 ends the mission; level 25 uses a target of 50 the same way.
            ItemIncremented += delegate (ItemType Building)
            {
                progressText.text = currentBuilding + "";
                if (currentBuilding >= 20 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 15)
        {
            // Unscaled infrastructure count with a target of 100, so the text and the target use
            // the same number.
            int kolvo = 100;
            ItemIncremented += delegate (ItemType zontik)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hezlong)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType lamp)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hudrant)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType fence)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType klumba)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType svetofor)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType bin)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType nadgrob)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 16)
        {
            // Level 16 only sets the aggression level, here to one above forStars.z, with no
            // handler, like level 7.
            CopController.Instance.aggroLvl = CopController.Instance.forStars.z + 1;
        }
        else if (PlayerData.missionLevel == 17)
        {
            // EatHumen count reaching 30 ends the mission.
            ItemIncremented += delegate (ItemType EatHumen)
            {
                progressText.text = CurrentEatHumen + "";
                if (CurrentEatHumen >= 30 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 18)
        {
            // Scaled display with a target of 160 raw items, shown as "800" on completion; each
            // item adds 5 to the shown number.
            int kolvo = 160;
            ItemIncremented += delegate (ItemType zontik)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hezlong)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType lamp)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hudrant)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType fence)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType klumba)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType svetofor)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType bin)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType nadgrob)
            {
                progressText.text = (infrostructur * 5) + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 19)
        {
            // EatAnimal count with a target of 50, which is ten times the target on level 6.
            ItemIncremented += delegate (ItemType EatAnimal)
            {
                progressText.text = CurrentEatAnimal + "";
                if (CurrentEatAnimal >= 50 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 20)
        {

            ItemIncremented += delegate (ItemType Godzila)
            {
                progressText.text = CurrentGodzila + "";
                if (CurrentGodzila >= 2 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 21)
        {
            // Cloun count reaching 30 ends the mission; level 9 uses the same counter with a
            // target of 10.
            ItemIncremented += delegate (ItemType Cloun)
            {
                progressText.text = CurrentCloun + "";
                if (CurrentCloun >= 30 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 22)
        {
            // Same aggression setting as levels 7 and 10 (one above forStars.y), combined here
            // with a CopCar target of 10.
            CopController.Instance.aggroLvl = CopController.Instance.forStars.y + 1;

            ItemIncremented += delegate (ItemType CopCar)
            {
                progressText.text = CurrentCopCar + "";
                if (CurrentCopCar >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 23)
        {
            // Unscaled infrastructure count with a target of 150.
            int kolvo = 150;
            ItemIncremented += delegate (ItemType zontik)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hezlong)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType lamp)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hudrant)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType fence)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType klumba)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType svetofor)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType bin)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType nadgrob)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 24)
        {
            // This level uses forStars.w plus one, and the MillitariCar count must reach 10.
            CopController.Instance.aggroLvl = CopController.Instance.forStars.w + 1;
            ItemIncremented += delegate (ItemType MillitariCar)
            {
                progressText.text = CurrentMillitariCar + "";
                if (CurrentMillitariCar >= 10 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 25)
        {
            ItemIncremented += delegate (ItemType Building)
            {
                progressText.text = currentBuilding + "";
                if (currentBuilding >= 50 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 26)
        {
            // Man count with a target of 100, compared with 15 on level 3.
            ItemIncremented += delegate (ItemType Man)
            {
                progressText.text = CurrentMan + "";
                if (CurrentMan >= 100 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 27)
        {
            // Unscaled infrastructure count with a target of 222, the highest among the
            // infrastructure levels.
            int kolvo = 222;
            ItemIncremented += delegate (ItemType zontik)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hezlong)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType lamp)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType hudrant)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType fence)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType klumba)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType svetofor)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };

            ItemIncremented += delegate (ItemType bin)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
            ItemIncremented += delegate (ItemType nadgrob)
            {
                progressText.text = infrostructur + "";
                if (infrostructur >= kolvo && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 28)
        {
            // Level 28 takes the aggression level from the separate forStars5 value plus one and
            // subscribes no handler.
            CopController.Instance.aggroLvl = CopController.Instance.forStars5 + 1;
        }
        else if (PlayerData.missionLevel == 29)
        {
            // Hippy count reaching 100 ends the mission.
            ItemIncremented += delegate (ItemType Hippy)
            {
                progressText.text = CurrentHippy + "";
                if (CurrentHippy >= 100 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        else if (PlayerData.missionLevel == 30)
        {
            // Godzila count reaching 3 ends the mission.
            ItemIncremented += delegate (ItemType Godzila)
            {
                progressText.text = CurrentGodzila + "";
                if (CurrentGodzila >= 3 && MissionCompleted != null)
                    MissionCompleted();
            };
        }
        #endregion
    }

    /// <summary>
    /// Each frame, aims the arrow at this object's position while the current mission has a
    /// non-zero radius. The loop condition is checked again every frame, so if a later SetMission
    /// picks a quest-type id, the coroutine ends on the next pass.
    /// </summary>
    IEnumerator CrUpdateArrow()
    {
        // For a quest-type mission this is already false on the first check, since Awake called
        // SetMission before starting the coroutine, so the coroutine finishes without turning the
        // arrow.
        while (radiuses[ID] != 0) //Point Type
        {
            // LookAt sets the arrow's full rotation toward this object, and the next steps then
            // replace only the pitch.
            arrow.LookAt(transform);
            // eulerAngles returns a Vector3 copy, so the angle is changed on the copy and assigned
            // back; changing .x on the property directly would not compile. For example, LookAt
            // giving (0, 90, 0) becomes (60, 90, 0).
            tmpVect3 = arrow.eulerAngles;
            tmpVect3.x = 60f;
            arrow.eulerAngles = tmpVect3;
            // Yields for one frame, so the arrow follows the player's movement each frame for as
            // long as the zone mission lasts.
            yield return null;
        }
    }

    /// <summary>
    /// A reused buffer for the arrow's angles, written and read within one pass of the coroutine
    /// loop.
    /// </summary>
    Vector3 tmpVect3;
    /// <summary>
    /// Stores the mission id in ID, where the coroutine, the gizmo and CompleteMission read it, and
    /// then configures this object either as a quest mission with no zone or as a zone mission with
    /// a trigger sphere. Finally it shows the description. The id is used as an index, so it must
    /// be valid for radiuses and descriptions, and for positions when the radius is non-zero.
    /// </summary>
    public void SetMission(int id)
    {
        ID = id;
        // A radius of 0 marks a quest-type mission: the player counts as in the correct zone
        // everywhere, and no arrow is shown.
        if (radiuses[id] == 0)     //Quest Type
        {
            // With the collider disabled, Unity sends no trigger events, so OnTriggerEnter and
            // OnTriggerExit cannot change correct_zone or the arrow on this mission.
            GetComponent<SphereCollider>().enabled = false;
            correct_zone = true;
            arrow.gameObject.SetActive(false);
        }
        else
        {
            // The collider is enabled again here, since an earlier call for a quest-type mission
            // may have disabled it.
            GetComponent<SphereCollider>().enabled = true;
            arrow.gameObject.SetActive(true);
            // Moves this object, and with it the sphere and the arrow's target, onto the
            // configured point. A null entry keeps the current position.
            if (positions[id] != null)
                transform.position = positions[id].position;

            // For example, radiuses[3] = 15 makes the trigger a sphere of radius 15 around the
            // mission point, in the collider's local scale.
            GetComponent<SphereCollider>().radius = radiuses[id];
            Debug.Log(radiuses[id]);
            // The player counts as outside the zone until OnTriggerEnter reports otherwise, even
            // if they are already standing inside the sphere.
            correct_zone = false;
        }    

        // Replace turns each two-character sequence of backslash and n into a real line break
        // before TextManager shows the text.
        textManager.ShowText(descriptions[id].Replace("\\n", "\n"));
    }

    /// <summary>
    /// Fires only while the sphere collider is enabled, which means only on zone missions.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        // Only colliders tagged "Player" count, so other objects passing through the zone leave
        // the state unchanged.
        if (col.tag != "Player")
            return;

        // Inside the zone the arrow is hidden and correct_zone is set, for other code to read.
        correct_zone = true;
        arrow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reverses OnTriggerEnter: leaving the sphere clears correct_zone and shows the arrow again.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (col.tag != "Player")
            return;

        correct_zone = false;
        arrow.gameObject.SetActive(true);
    }

    /// <summary>
    /// The current mission id, set only by SetMission. It stays 0 until SetMission runs.
    /// </summary>
    int ID;

    /// <summary>
    /// Draws the zone in the Scene view as a half-transparent red sphere at this object's position.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 0, 0, 0.5f);
        // In the editor before play, ID is still 0, so the sphere shows radiuses[0]; during play
        // it shows the current mission's radius. A radius of 0 draws nothing visible.
        Gizmos.DrawSphere(transform.position, radiuses[ID]);
    }

    /// <summary>
    /// Finishes the current mission. It invokes MissionCompleted, unlocks the next level when this
    /// was the newest one, plays the "event" sound, and opens the win screen with this mission's
    /// reward.
    /// </summary>
    public void CompleteMission()
    {
        // Unlike the goal handlers, this call does not first check MissionCompleted for null.
        MissionCompleted();
        // Unlocks only when playing the newest unlocked level. For example, with highestLevel 5,
        // finishing level 5 makes it 6 and saves, finishing level 3 changes nothing, and finishing
        // level 30 never raises it past 30.
        if (PlayerData.missionLevel == PlayerData.highestLevel && PlayerData.missionLevel < 30)
        {
            PlayerData.highestLevel++;
            // Progress is saved only when the unlock happens; replaying an older level saves
            // nothing here.
            PlayerData.instance.SaveData();
        }
        AudioM.PlaySound("event");
        // ID matches PlayerData.missionLevel unless SetMission was called with another id after
        // Awake.
        win_screen.Show(rewards[ID]);
    }

    /// <summary>
    /// Maps a reported item to its counter. Incrementing the property raises ItemIncremented, so
    /// infrostructur is raised before it and the handlers read the new count; animals is
    /// incremented on the following line, after the handlers have already run. Unlisted item
    /// types change nothing.
    /// </summary>
    public void IncrementItem(ItemType item)
    {
        // Each case raises at most one property and, for some types, one shared total. For the
        // nine infrastructure types the shared total comes first, while animals comes after the
        // property.
        switch (item)
        {
            case ItemType.Man:
                CurrentMan++;
                break;
            case ItemType.Woman:
                CurrentWoman++;
                break;
            case ItemType.Bench:
                CurrentBench++;
                break;
            case ItemType.Fence:
                // infrostructur must go up before CurrentFence raises the event, so that the
                // infrastructure-level handlers compare the new total with their target. The other
                // infrastructure cases keep the same order.
                infrostructur++;
                CurrentFence++;
                break;
            case ItemType.Box:
                CurrentBox++;
                break;
            case ItemType.Coin:
                CurrentCoins++;
                break;
            case ItemType.Bin:
                infrostructur++;
                CurrentBin++;
                break;
            case ItemType.HealthPack:
                CurrentHealthPack++;
                break;
            case ItemType.Dog:
                CurrentDog++;
                // Runs after the Dog event, so any handler reading animals during that event would
                // see the count from before this Dog.
                animals++;
                break;
            case ItemType.BazookaFire:
                CurrentBazookaFire++;
                break;
            case ItemType.Mushroom:
                CurrentMushroom++;
                break;
            case ItemType.FuelAutomat:
                CurrentFuelAutomat++;
                break;
            case ItemType.Peeing:
                CurrentPee++;
                break;
            case ItemType.Klumba:
                infrostructur++;
                CurrentKlumba++;
                break;
            case ItemType.Lamp:
                infrostructur++;
                Currentlamp++;
                break;
            case ItemType.Svetofor:
                infrostructur++;
                CurrentSvetofor++;
                break;
            case ItemType.Zontik:
                infrostructur++;
                CurrentZontik++;
                break;
            // Hezlong has no counter of its own, so only infrostructur grows and ItemIncremented is
            // raised here.
            case ItemType.Hezlong:
                infrostructur++;
                if (ItemIncremented != null)
                    ItemIncremented(ItemType.Hezlong);
                break;
            case ItemType.Cat:
                CurrentCatKik++;
                // Same order as Dog: the Cat event comes first, then animals goes up.
                animals++;
                break;
            case ItemType.Geek:
                CurrentGeek++;
                break;
            case ItemType.Hippy:
                CurrentHippy++;
                break;
            case ItemType.Nadgrob:
                infrostructur++;
                CurrentNadgrob++;
                break;
            case ItemType.Zombi:
                CurrentZombi++;
                break;
            case ItemType.Emo:
                CurrentEmo++;
                break;
            case ItemType.Roker:
                CurrentRoker++;
                break;
            case ItemType.Mankik:
                CurrentMankik++;
                break;
            case ItemType.BazookaKill:
                CurrentBazookaKill++;
                break;
            case ItemType.Hudrant:
                infrostructur++;
                CurrentHudrant++;
                break;
            case ItemType.Old:
                CurrentOld++;
                break;
            case ItemType.Worker:
                CurrentWorker++;
                break;
            case ItemType.Pozarn:
                CurrentPozarn++;
                break;
            case ItemType.Kingkong:
                CurrentKingkong++;
                break;
            case ItemType.Bicers:
                CurrentBicers++;
                break;
            case ItemType.Godzila:
                // Each Godzila raises the event once, so on level 11 the first one completes the
                // mission.
                CurrentGodzila++;
                break;
            case ItemType.Building:
                // Building levels 2, 14 and 25 all depend on this single call.
                CurrentBuilding++;
                break;
            case ItemType.CopCar:
                CurrentCopCar++;
                break;
            case ItemType.MillitariCar:
                CurrentMillitariCar++;
                break;
            // Horse has no counter of its own and raises no event, so it changes only animals and
            // no handler runs.
            case ItemType.Horse:
                animals++;
                break;
            case ItemType.Cloun:
                CurrentCloun++;
                break;
            case ItemType.EatHumen:
                CurrentEatHumen++;
                break;
            case ItemType.EatAnimal:
                // Feeds levels 6 and 19, whose handlers read this counter.
                CurrentEatAnimal++;
                break;
        }
    }
}
