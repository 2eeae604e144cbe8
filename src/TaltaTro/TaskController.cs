/*
 * Runs mission mode. Task holds one objective's settings and its countdown. TaskController picks
 * the active TaskOreder at startup, places the player, and each frame points an arrow at the
 * nearest thing the current objective needs. When a Task's counter reaches zero it asks the
 * controller's current order to advance, and that order calls back into Victory once every task is
 * ready. The static Instance and QuestPosition are the shared state: Task and TaskOreder reach the
 * controller through Instance, and QuestPosition holds the arrow's target, or zero when there is
 * none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TaltaTro
{


    /// <summary>
    /// Serializable, so each objective is edited as an element of TaskOreder.taskStructure in the
    /// inspector. Which target fields matter depends on currentQuestType: Eat reads itemToInteract,
    /// Reach and Jump read MissionPosition and radius, Destroy reads destroybleType, and Kill,
    /// Control, Bounce and Hit read NPCType and onlyQuestNPC.
    /// </summary>
    [System.Serializable]
    public class Task
    {
        public string description;
        /// <summary>
        /// Activated when this task becomes the current one, either at startup or when the previous
        /// task finishes.
        /// </summary>
        public GameObject MissionsObjects;
        public Transform MissionPosition;
        /// <summary>
        /// Read only at startup, and only for the order's current task, to place and turn the
        /// player.
        /// </summary>
        public Transform StartPlayerPosition;
        public questType currentQuestType;
        public bool isReady;
        /// <summary>
        /// When true, the NPC searches consider only NPCs whose stats mark them as quest NPCs.
        /// </summary>
        public bool onlyQuestNPC;
        public Transform pointToReach;
        public float radius;
        /// <summary>
        /// Countdown of remaining actions; the task is marked ready when it reaches zero or below.
        /// </summary>
        public int repeatToFinish;
        public NPCController.NPCType NPCType;
        public Item.ItemName itemToInteract;
        public DestroybleObject.ObjectType destroybleType;
        public enum questType
        {
            Eat, Jump, Destroy, Kill, Control, Hit, Reach, Bounce
        }

        /// <summary>
        /// Each call uses up one repeat. Example: with repeatToFinish at 3, the third call sets
        /// isReady and tells the current order to advance. Calls after that keep decrementing and
        /// notify the order again.
        /// </summary>
        public void ProgressInMission()
        {
            repeatToFinish--;
            if(repeatToFinish <= 0)
            {
                isReady = true;
                // The notice goes to TaskController.Instance.currentTaskOrder, whichever order
                // that is at the time of the call.
                TaskController.Instance.currentTaskOrder.missionsProgress();
            }
        }
        /// <summary>
        /// True only for a Reach or Jump task with a MissionPosition, and only when some collider
        /// inside the sphere of the given radius sits on a GameObject with an enabled
        /// PlayerController. Every other case returns false. TurnArrow uses this to hide the arrow
        /// once the player has arrived.
        /// </summary>
        public bool CheckIfPlayerInRegion()
        {
            if (currentQuestType.Equals(Task.questType.Reach) || currentQuestType.Equals(Task.questType.Jump))
            {
                if (this.MissionPosition != null)
                {
                    Collider[] cols = Physics.OverlapSphere(this.MissionPosition.position, this.radius);
                    foreach (Collider col in cols)
                    {
                        PlayerController pc = col.gameObject.GetComponent<PlayerController>();
                        // Disabled controllers are skipped, so a body carrying a switched-off
                        // PlayerController does not count as the player.
                        if (pc != null && pc.enabled)
                        {
                            return true;
                        }
                    }


                }
            }
            return false;
        }

    }
    public class TaskController : MonoBehaviour
    {
        /// <summary>
        /// Set by the first controller to initialise; later controllers leave it pointing at the
        /// first one but still run their own setup.
        /// </summary>
        public static TaskController Instance;
        /// <summary>
        /// The order being played. InitTaskController chooses it by index into
        /// TaskOrderDescription.
        /// </summary>
        public TaskOreder currentTaskOrder;
        public List<TaskOreder> TaskOrderDescription = new List<TaskOreder>();
        public Text MissionTextGUI;
        public Text MissionTextInMenuGUI;
        public GameObject MissionArrow;
        public GameObject WinBox;
        /// <summary>
        /// When true, missionNumber picks the order instead of StaticData.currentMission, so a
        /// scene can start on a fixed order.
        /// </summary>
        public bool startWith;
        public int missionNumber;

        private void Awake()
        {
            InitTaskController();
        }
        /// <summary>
        /// In MISSIONS mode this selects the order, activates the current task's objects, moves the
        /// player to its start point and shows the description. In SURVIVLE mode it hides the arrow
        /// and clears QuestPosition. The chosen index must lie within TaskOrderDescription, and the
        /// order's currentMission within its taskStructure, or the list lookups throw.
        /// </summary>
        public void InitTaskController()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            if (StaticData.currentGameType == StaticData.GameType.MISSIONS)
            {
                if (this.startWith)
                {
                    currentTaskOrder = TaskOrderDescription[this.missionNumber];
                }
                else
                {
                    currentTaskOrder = TaskOrderDescription[StaticData.currentMission];
                }
                if (currentTaskOrder.taskStructure[currentTaskOrder.currentMission].MissionsObjects != null)
                {
                    currentTaskOrder.taskStructure[currentTaskOrder.currentMission].MissionsObjects.SetActive(true);
                }
                if (currentTaskOrder.taskStructure[currentTaskOrder.currentMission].StartPlayerPosition != null)
                {
                    // Needs a current player; the result is used without a null check.
                    PlayerController pc = PlayerController.FindCurrentPlayerController();
                    pc.transform.position = currentTaskOrder.taskStructure[currentTaskOrder.currentMission].StartPlayerPosition.position;
                    pc.transform.rotation = currentTaskOrder.taskStructure[currentTaskOrder.currentMission].StartPlayerPosition.rotation;
                }
                MissionTextInMenuGUI.text = currentTaskOrder.description;
                ShowMsg();
            }
            else if (StaticData.currentGameType == StaticData.GameType.SURVIVLE)
            {
                MissionArrow.SetActive(false);
                QuestPosition = Vector3.zero;
                MissionTextInMenuGUI.text = "SURVIVE!";
                ShowMsg();
            }
            // Runs in every mode. The coroutine only waits until GMHZ_Show.Instance is non-null,
            // then ends.
            StartCoroutine(cr_WaitForADS());
        }

        IEnumerator cr_WaitForADS()
        {
            yield return new WaitUntil(() => GMHZ_Show.Instance != null);
            yield break;
        }

        /// <summary>
        /// Shared target of the mission arrow, written every frame by TurnArrow. Vector3.zero means
        /// there is no target.
        /// </summary>
        public static Vector3 QuestPosition;

        /// <summary>
        /// The arrow is driven only in MISSIONS mode; in other modes QuestPosition keeps the value
        /// InitTaskController left.
        /// </summary>
        private void Update()
        {
            if (StaticData.currentGameType == StaticData.GameType.MISSIONS)
            {
                TurnArrow();
            }
        }
        /// <summary>
        /// Picks a world position for the current task, then either hides the arrow and zeroes
        /// QuestPosition or aims the arrow at that position. Vector3.zero doubles as "no target".
        /// So once currentMission runs past the last task, or a target sits exactly at the world
        /// origin, the arrow is hidden.
        /// </summary>
        private void TurnArrow()
        {
            Vector3 result = Vector3.zero;
            Transform target = null;
            if (currentTaskOrder.currentMission < currentTaskOrder.taskStructure.Count)
            {
                switch (currentTaskOrder.taskStructure[currentTaskOrder.currentMission].currentQuestType)
                {
                    case Task.questType.Eat:
                        // The finders return null when nothing matches; result then stays zero.
                        target = FindClosesedItem(currentTaskOrder.taskStructure[currentTaskOrder.currentMission].itemToInteract);
                        break;
                    case Task.questType.Jump:
                    case Task.questType.Reach:
                        if (currentTaskOrder.taskStructure[currentTaskOrder.currentMission].MissionPosition != null)
                        {
                            result = currentTaskOrder.taskStructure[currentTaskOrder.currentMission].MissionPosition.position;
                        }
                        else if (currentTaskOrder.taskStructure[currentTaskOrder.currentMission].currentQuestType.Equals(Task.questType.Reach))
                        {
                            // A Reach task without a point logs this every frame; a Jump task
                            // without one just leaves the arrow hidden.
                            Debug.LogError("Mission " + currentTaskOrder.currentMission + " have type: Reach but target point not set!");
                        }
                        break;
                    case Task.questType.Destroy:
                        target = FindClosesedDestractbleObject(currentTaskOrder.taskStructure[currentTaskOrder.currentMission].destroybleType);
                        break;
                    case Task.questType.Kill:
                    case Task.questType.Control:
                    case Task.questType.Bounce:
                        // These three types share the plain nearest-NPC search; only Hit also
                        // skips bitten NPCs.
                        target = FindClosesedNPC(currentTaskOrder.taskStructure[currentTaskOrder.currentMission].NPCType);
                        break;
                    case Task.questType.Hit:
                        target = FindClosesedNotBittenNPC(currentTaskOrder.taskStructure[currentTaskOrder.currentMission].NPCType);
                        break;
                    default:
                        break;
                }
                if (target != null)
                {
                    result = target.position;
                }
            }
            if (result.Equals(Vector3.zero))
            {
                MissionArrow.SetActive(false);
                QuestPosition = Vector3.zero;
            }
            else
            {
                QuestPosition = result;
                // LookAt aims in 3D. The next line keeps only the yaw, so the arrow stays level
                // when the target is higher or lower than it.
                MissionArrow.transform.LookAt(result);
                MissionArrow.transform.eulerAngles = new Vector3(0, MissionArrow.transform.eulerAngles.y, 0);
                // Only a found target shows the arrow, and it stays hidden while the player
                // stands in the Reach/Jump region.
                if (currentTaskOrder.taskStructure[currentTaskOrder.currentMission].CheckIfPlayerInRegion())
                {
                    MissionArrow.SetActive(false);
                }
                else
                {
                    MissionArrow.SetActive(true);
                }
            }
        }
        /// <summary>
        /// Shows the win box and reward, credits goldForCompliting once per call, and freezes the
        /// game with timeScale 0. StopAllCoroutines ends any running message timer and the wait
        /// coroutine this component started.
        /// </summary>
        public void Victory()
        {
            this.WinBox.SetActive(true);
            GUIElements.Instance.guiOnScene.MissionDescription.text = string.Empty;
            GUIElements.Instance.guiOnScene.MissionRevard.text = currentTaskOrder.goldForCompliting.ToString();
            GUIElements.Instance.guiOnScene.JoiStick.SetActive(false);
            StaticData.AddGold(currentTaskOrder.goldForCompliting);
            Time.timeScale = 0f;
            StaticData.currentGameState = StaticData.GameStates.GAMEPAUSED;
            StopAllCoroutines();
        }

        /// <summary>
        /// Scans StaticData.allObjects for the object nearest the player whose isContainType
        /// accepts the type. A distance of -1 marks "nothing found yet". Later matches replace the
        /// best only when strictly closer, so ties keep the earlier one. Example: matches at 5, 3
        /// and 3 units give the first one at 3. Returns null when nothing matches.
        /// </summary>
        private Transform FindClosesedDestractbleObject(DestroybleObject.ObjectType objectType)
        {
            Transform result = null;
            float distance = -1f;
            PlayerController pc = PlayerController.FindCurrentPlayerController();
            foreach (DestroybleObject dObj in StaticData.allObjects)
            {
                if (distance == -1f && dObj.isContainType(objectType))
                {
                    distance = Vector3.Distance(pc.transform.position, dObj.transform.position);
                    result = dObj.transform;
                }
                else if (dObj.isContainType(objectType))
                {
                    float tmpDistance = Vector3.Distance(pc.transform.position, dObj.transform.position);
                    if (tmpDistance < distance)
                    {
                        distance = Vector3.Distance(pc.transform.position, dObj.transform.position);
                        result = dObj.transform;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Same nearest-first scan, limited to items with the wanted name that are not eaten.
        /// </summary>
        private Transform FindClosesedItem(Item.ItemName itemName)
        {
            Transform result = null;
            float distance = -1f;
            PlayerController pc = PlayerController.FindCurrentPlayerController();
            foreach (Item item in StaticData.allItems)
            {
                if (distance == -1f && item.itemName.Equals(itemName) && !item.eaten)
                {
                    distance = Vector3.Distance(pc.transform.position, item.transform.position);
                    result = item.transform;
                }
                else if (item.itemName.Equals(itemName) && !item.eaten)
                {
                    float tmpDistance = Vector3.Distance(pc.transform.position, item.transform.position);
                    if (tmpDistance < distance)
                    {
                        distance = Vector3.Distance(pc.transform.position, item.transform.position);
                        result = item.transform;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Finds the nearest live NPC of the type that is not bitten. NPCs with an enabled
        /// PlayerController are skipped. One with a disabled PlayerController also needs its
        /// GameObject active, while one without a PlayerController needs nothing more.
        /// </summary>
        private Transform FindClosesedNotBittenNPC(NPCController.NPCType npcType)
        {
            Transform result = null;
            float distance = -1f;
            PlayerController pc = PlayerController.FindCurrentPlayerController();
            foreach (NPCController npc in StaticData.allNPCs)
            {
                PlayerController playerController = npc.GetComponent<PlayerController>();
                if (npc.movement.currentState != NPCController.states.Dead)
                {
                    if (playerController == null || (playerController != null && playerController.enabled == false && npc.gameObject.active))
                    {
                        // The NPC's quest flag must equal the task's onlyQuestNPC. An ordinary
                        // task therefore considers only non-quest NPCs, and a quest-only task only
                        // quest NPCs.
                        if (npc.stats.isQuestNPC.Equals(currentTaskOrder.taskStructure[currentTaskOrder.currentMission].onlyQuestNPC))
                        {
                            if (!currentTaskOrder.taskStructure[currentTaskOrder.currentMission].onlyQuestNPC)
                            {
                                if (distance == -1f && npc.isRefersToTheType(npcType) && npc.bitten == false)
                                {
                                    setRangeAndResult(out distance, out result, npc, pc);
                                }
                                else if (npc.isRefersToTheType(npcType) && npc.bitten == false)
                                {
                                    float tmpDistance = Vector3.Distance(pc.transform.position, npc.transform.position);
                                    if (tmpDistance < distance)
                                    {
                                        setRangeAndResult(out distance, out result, npc, pc);
                                    }
                                }
                            }
                            else if (currentTaskOrder.taskStructure[currentTaskOrder.currentMission].onlyQuestNPC)
                            {
                                if (distance == -1f && npc.isRefersToTheType(npcType) && npc.stats.isQuestNPC && npc.bitten == false)
                                {
                                    setRangeAndResult(out distance, out result, npc, pc);
                                    // In quest-only mode the search stops at the first qualifying
                                    // NPC in list order instead of comparing distances.
                                    return result;
                                }
                                else if (npc.isRefersToTheType(npcType) && npc.stats.isQuestNPC && npc.bitten == false)
                                {
                                    float tmpDistance = Vector3.Distance(pc.transform.position, npc.transform.position);
                                    if (tmpDistance < distance)
                                    {
                                        setRangeAndResult(out distance, out result, npc, pc);
                                        return result;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            return result;
        }
        /// <summary>
        /// Finds the nearest live NPC of the type for Kill, Control and Bounce. Unlike the Hit
        /// search it ignores bitten state. When onlyQuestNPC is false it accepts quest and
        /// non-quest NPCs alike; when true it returns the first active quest NPC of the type in
        /// list order.
        /// </summary>
        private Transform FindClosesedNPC(NPCController.NPCType npcType)
        {
            Transform result = null;
            float distance = -1f;
            PlayerController pc = PlayerController.FindCurrentPlayerController();
            foreach (NPCController npc in StaticData.allNPCs)
            {
                PlayerController playerController = npc.GetComponent<PlayerController>();
                if (npc.movement.currentState != NPCController.states.Dead)
                {
                    if (playerController == null || (playerController != null && playerController.enabled == false))
                    {
                        if (!currentTaskOrder.taskStructure[currentTaskOrder.currentMission].onlyQuestNPC)
                        {
                            // Only NPCs whose own GameObject is active count here, so hidden NPCs
                            // get no arrow.
                            if (distance == -1f && npc.isRefersToTheType(npcType) && npc.gameObject.activeSelf)
                            {
                                setRangeAndResult(out distance, out result, npc, pc);
                            }
                            else if (npc.isRefersToTheType(npcType) && npc.gameObject.activeSelf)
                            {
                                float tmpDistance = Vector3.Distance(pc.transform.position, npc.transform.position);
                                if (tmpDistance < distance)
                                {
                                    setRangeAndResult(out distance, out result, npc, pc);
                                }
                            }
                        }
                        else if (currentTaskOrder.taskStructure[currentTaskOrder.currentMission].onlyQuestNPC)
                        {
                            if (distance == -1f && npc.isRefersToTheType(npcType) && npc.stats.isQuestNPC && npc.gameObject.active)
                            {
                                setRangeAndResult(out distance, out result, npc, pc);
                                return result;
                            }
                            else if (npc.isRefersToTheType(npcType) && npc.stats.isQuestNPC && npc.gameObject.active)
                            {
                                float tmpDistance = Vector3.Distance(pc.transform.position, npc.transform.position);
                                if (tmpDistance < distance)
                                {
                                    setRangeAndResult(out distance, out result, npc, pc);
                                    return result;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Writes both the distance and the Transform for the chosen NPC, so the best-so-far pair
        /// always stays in step.
        /// </summary>
        private void setRangeAndResult(out float range, out Transform result, NPCController npc, PlayerController currentPlayerController)
        {
            range = Vector3.Distance(currentPlayerController.transform.position, npc.transform.position);
            result = npc.transform;
        }

        /// <summary>
        /// Shows the current order's description in MissionTextGUI and clears it after a delay.
        /// Each call starts its own timer coroutine.
        /// </summary>
        public void ShowMsg()
        {
            StartCoroutine(cr_Show_missionText(currentTaskOrder.description));
        }
        IEnumerator cr_Show_missionText(string text)
        {
            MissionTextGUI.text = text;
            // WaitForSeconds counts scaled time. While timeScale is 0, for example after Victory
            // or during the tutorial pause, the text stays on screen.
            yield return new WaitForSeconds(15f);
            MissionTextGUI.text = string.Empty;
            yield break;
        }
    }
}
