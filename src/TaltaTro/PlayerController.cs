/*
 * Drives one playable character, either the player's own body or an NPC it has taken over, through
 * Unity's frame and physics callbacks. Update reads CnControls input and handles turning, attacks
 * and the take-over toggle; FixedUpdate turns that input into a velocity, runs hunger and HP drain
 * coroutines, updates GUI bars and writes the velocity to the rigidbody. Only the controller whose
 * playerType equals the static currentState acts, so changing currentState hands input from one
 * controller to another. Punch puts the body into a spinning knockback until it lands on a road or
 * destructible layer. Most actions also check the current mission task in TaskController and
 * advance it when its conditions match.
 */
using UnityEngine;
using System.Collections;
using TaltaTro;

namespace TaltaTro
{        
    public class PlayerController : Entity
    {
        #region singleton
        /// <summary>
        /// Cached Original controller, filled on demand by the Instance getter.
        /// </summary>
        private static PlayerController instance;
        //активным игроком всегда являемчя игрок Original
        public static PlayerTypes currentState = PlayerTypes.Original;

        /// <summary>
        /// Compared with the static currentState in Update and FixedUpdate; only the controller
        /// whose type matches reads input and moves.
        /// </summary>
        public enum PlayerTypes
        {
            Original,
            Controlled
        }

        /// <summary>
        /// Selects which of the stats ChangeUpgrades recomputes from the base values and StaticData
        /// upgrade levels.
        /// </summary>
        public enum UpgradeToChange
        {
            ALL,
            HP,
            HUNGER
        }

        /// <summary>
        /// Editor context-menu helper: stores the child named InteractZone as the centre of the
        /// overlap-sphere queries used for attacking, eating and taking control.
        /// </summary>
        [ContextMenu("Inint Interact zone")]
        void initInteractZone()
        {
            fightSettings.interatCollider = transform.Find("InteractZone");
        }

        /// <summary>
        /// Editor context-menu helper that sets the game state that Update and FixedUpdate require
        /// before they do anything.
        /// </summary>
        [ContextMenu("1234")]
        void SetGameRunning()
        {                        
            StaticData.currentGameState = StaticData.GameStates.GAMERUNNING;            
        }

        /// <summary>
        /// Scans all PlayerControllers in the scene and keeps the first whose playerType is
        /// Original. A found controller is cached, so later reads skip the scan; if none is found
        /// an error is logged, null is returned and the next read scans again.
        /// </summary>
        public static PlayerController Instance
        {
            get
            {
                if (instance == null){
                    foreach (PlayerController player in GameObject.FindObjectsOfType<PlayerController>())
                    {
                        if (player.playerType == PlayerTypes.Original)
                        {
                            instance = player;
                            break;
                        }
                    }                    

                    if(instance == null){
                        Debug.LogError("Player inctance is null");
                    }
                }

                return instance;
            }
        }
        #endregion
        
        #region fields

        /// <summary>
        /// Compared with currentState to decide whether this controller is active; Original also
        /// enables upgrades, food detection and the game-over path in PlayerDead.
        /// </summary>
        public PlayerTypes playerType = PlayerTypes.Original;
        //регистрируем попадания из вне (эдакие толчки за попадания по игроку)
        public bool isPunched = false;
        /// <summary>
        /// Upward speed during knockback: Punch sets it to 10 and FixedUpdate lowers it by 0.25
        /// each physics step.
        /// </summary>
        public float punchStrenght = 0f;
        /// <summary>
        /// Only the x and z parts are used, as the horizontal knockback velocity in world space.
        /// </summary>
        private Vector3 punchDirection;
        
        #endregion

        #region properties

        public Animator anim;
        public PlayerStats playerStats = new PlayerStats();        
        public MoveSettings moveSettings = new MoveSettings();        
        public PhysSettings physSettings = new PhysSettings();        
        public InputSettings inputSettings = new InputSettings();        
        public FightSettings fightSettings = new FightSettings();
        public PlayerSounds sounds;

        #endregion
        
        #region private fields
        /// <summary>
        /// Heading built up by Turn; FixedUpdate resyncs it to the transform while the body spins
        /// from a punch.
        /// </summary>
        private Quaternion targetRotation; 
        /// <summary>
        /// Local-space velocity: z comes from Run, y from Jump; FixedUpdate converts it to world
        /// space with TransformDirection.
        /// </summary>
        private Vector3 velocity = Vector3.zero;
        /// <summary>
        /// Maximum HP as it was when InitPlayer ran; ChangeUpgrades adds the upgrade bonus to this
        /// value, so repeated upgrades do not stack on an already upgraded maximum.
        /// </summary>
        private int baseHP;
        private int baseHunger;
        /// <summary>
        /// Held state of the jump button, read in Update by GetInput and used in FixedUpdate by
        /// Jump.
        /// </summary>
        private bool butonJump = false;
        private bool buttonAttack = false;
        /// <summary>
        /// True only in the frame the control button is released; Control or UnControlled clears it
        /// when they act.
        /// </summary>
        private bool buttonControl = false;
        private float forwardInput;
        private float turnInput;
        private float jumpInput;
        private float attackInput;
        private float controlInput;        
        private bool isJumping = false;
        /// <summary>
        /// Nearest eatable item found by ShowFoodButton in the last physics step; Eat reads it
        /// without a null check, so it relies on the eat button being shown only while this is set.
        /// </summary>
        private Item currentFood;

        /// <summary>
        /// True while no hunger drain coroutine is waiting; the coroutine clears it on start, so
        /// FixedUpdate runs at most one at a time. isHPDrain works the same way for HP.
        /// </summary>
        public bool isHungerDrain = true;
        public bool isHPDrain = true;
        /// <summary>
        /// Cleared for one second by cr_checkForQuestReady, which limits reach-quest checks to
        /// about once per second.
        /// </summary>
        public bool isTimeToCheckForReachQuest = true;
        /// <summary>
        /// Stays true for 0.3 seconds after Punch, so a collision in that window does not end the
        /// knockback at once.
        /// </summary>
        public bool isPunchedResently = false;
        #region player attack delay
        /// <summary>
        /// False during the attack cooldown set by cr_AttackCD; Attack does nothing while it is
        /// false.
        /// </summary>
        private bool isFight = true;

        #endregion
        /// <summary>
        /// Cleared when a jump starts and set again by OnCollisionEnter on the road or destructible
        /// layers; Jump needs it to start a new jump.
        /// </summary>
        public bool isGrounded = true;

        #endregion



        #region properties classes

        public Quaternion TargetRotation
        {
            get
            {
                return targetRotation;
            }
        }

        /// <summary>
        /// Inspector-editable health and hunger values; drain intervals are in seconds and drain
        /// values are subtracted once per interval.
        /// </summary>
        [System.Serializable]
        public class PlayerStats
        {
            public int maxHP;
            public int currentHP;
            public int maxHunger;
            public int currentHunger;
            public int hungerDrainValue;
            public float hungerDrainInterval;
            public int HPDrainValue;
            public float HPDrainInterval;
        }

        [System.Serializable]
        public class MoveSettings
        {
            public LayerMask ground;
            public float rotateVelocity = 100;
            public float forwardVelocity = 12;
            /// <summary>
            /// Vertical speed in velocity.y on the step a jump starts, before downAccel is taken
            /// off.
            /// </summary>
            public float jumpVel = 1000;
            public float distToGrounded = 0.1f;
        }

        [System.Serializable]
        public class FightSettings
        {             
            public Transform interatCollider;
            public float interactZoneRadius = 1f;
            public int dmgPerHit = 10;
            public float attackCD = 3f;
        }

        [System.Serializable]
        public class PhysSettings
        {            
            /// <summary>
            /// Subtracted from velocity.y in every physics step, airborne or not, because setting
            /// the rigidbody velocity directly replaces what physics gravity would have added.
            /// </summary>
            public float downAccel = 0.75f;
        }

        [System.Serializable]
        public class InputSettings
        {
            /// <summary>
            /// Dead zone on axis magnitude, not a time: Run and Turn ignore axis values whose
            /// absolute value is at or below it.
            /// </summary>
            public float inputDelay = 0.1f;
            /// <summary>
            /// Axis and button names passed to CnInputManager; jump, attack and control use the
            /// same name for both the raw axis and the button.
            /// </summary>
            public string FORWARD_AXIS = "Vertical";
            public string TURN_AXIS = "Horizontal";
            public string JUMP_AXIS = "Jump";
            public string ATTACK_AXIS = "Attack";
            public string CONTROL_AXIS = "Control";
        }

        [System.Serializable]
        public class PlayerSounds{
            /// <summary>
            /// Single source shared by all player sounds; playing one clip replaces the one already
            /// playing.
            /// </summary>
            public AudioSource source;
            public AudioClip takeDMG;
            public AudioClip Attack;
            public AudioClip Die;
            public AudioClip Eat;
            public AudioClip Jump;

        }
        #endregion

        void Awake()
        {
            // Runs before any Start, so stats and base values are set before other objects read
            // them.
            InitPlayer();
        }

        /// <summary>
        /// Captures base stats before ChangeUpgrades overwrites maxHP and maxHunger, so that order
        /// must stay. Only the Original controller gets upgrade bonuses; a controlled NPC keeps its
        /// inspector stats. Reading StaticData.Instance here can trigger its Init on first access.
        /// </summary>
        public void InitPlayer()
        {
            InitEntity();
            if(anim == null){
                anim = GetComponent<Animator>();
            }
            targetRotation = transform.rotation;
            controlInput = 0;
            // Chained assignment zeroes all five input values by copying controlInput.
            forwardInput = turnInput = jumpInput = attackInput = controlInput;

            baseHP = playerStats.maxHP;
            baseHunger = playerStats.maxHunger;
            if(playerType.Equals(PlayerTypes.Original)){
                ChangeUpgrades(UpgradeToChange.ALL);                
            }
            StaticData.Instance.refreshGUI();
        }

        //methove vizivaetsa kogda igraburet i uluchshayet hp || is HP>0
        public void ChangeUpgrades(UpgradeToChange upgradeType)
        {
            // Each case rebuilds the maximum from the base value plus 10 per upgrade level and
            // refills the current value to it. Example: baseHP 100 and UpgradeHPLevel 3 give maxHP
            // 130 and currentHP 130.
            switch (upgradeType)
            {
                case UpgradeToChange.ALL:
                {
                    playerStats.maxHP = baseHP + StaticData.UpgradeHPLevel * 10;
                    playerStats.currentHP = playerStats.maxHP;
                    playerStats.maxHunger = baseHunger + StaticData.UpgradeHangerLevel * 10;
                    playerStats.currentHunger = playerStats.maxHunger;
                    break;
                }
                case UpgradeToChange.HUNGER: {
                    playerStats.maxHunger = baseHunger + StaticData.UpgradeHangerLevel * 10;
                    playerStats.currentHunger = playerStats.maxHunger;
                    break;
                }
                case UpgradeToChange.HP: {
                    playerStats.maxHP = baseHP + StaticData.UpgradeHPLevel * 10;
                    playerStats.currentHP = playerStats.maxHP;
                    break;
                }
            }
        }        

        void GetInput()
        {
            // GetAxis gives smoothed values for moving and turning, GetAxisRaw gives unsmoothed
            // ones for jump, attack and control; GetButtonUp is true only in the frame of release.
            forwardInput = CnControls.CnInputManager.GetAxis(inputSettings.FORWARD_AXIS);
            turnInput = CnControls.CnInputManager.GetAxis(inputSettings.TURN_AXIS);
            jumpInput = CnControls.CnInputManager.GetAxisRaw(inputSettings.JUMP_AXIS);
            butonJump = CnControls.CnInputManager.GetButton(inputSettings.JUMP_AXIS);

            attackInput = CnControls.CnInputManager.GetAxisRaw(inputSettings.ATTACK_AXIS);
            buttonAttack = CnControls.CnInputManager.GetButton(inputSettings.ATTACK_AXIS);
            controlInput = CnControls.CnInputManager.GetAxisRaw(inputSettings.CONTROL_AXIS);
            buttonControl = CnControls.CnInputManager.GetButtonUp(inputSettings.CONTROL_AXIS);
        }

        //game LOOP        
        void Update()
        {

            // Attack, Control and UnControlled run even while punched; then they use the input
            // read before the punch, since GetInput is skipped.
            if (StaticData.currentGameState == StaticData.GameStates.GAMERUNNING && currentState.Equals(playerType))
            {  
                if(!isPunched){
                    GetInput();
                    Turn();   
                }
                  
                Attack();
                Control();
                UnControlled();
            }
        }

        void FixedUpdate()
        {
            if (StaticData.currentGameState == StaticData.GameStates.GAMERUNNING && currentState.Equals(playerType))
            {                
                if (!isPunched){
                    // Run and Jump only change the local velocity; it reaches the rigidbody
                    // further down in this method.
                    Run();                
                    Jump();
                }

                ShowFoodButton();

                if (isHungerDrain){
                    // The flag is cleared synchronously when the coroutine starts, so this branch
                    // starts no second drain until the wait ends.
                    StartCoroutine(cr_drainHunger(playerStats.hungerDrainInterval));
                }

                // HP drains only once hunger has reached 0.
                if (playerStats.currentHunger <= 0 && isHPDrain){
                    StartCoroutine(cr_drainHP(playerStats.HPDrainInterval));
                }

                if ((StaticData.currentGameType == StaticData.GameType.MISSIONS) && isTimeToCheckForReachQuest){
                    StartCoroutine(cr_checkForQuestReady());
                }

                // Bars switch to panic at or below 30 percent, for example 30 of 100 hunger.
                if ((float)playerStats.currentHunger / playerStats.maxHunger <= 0.3f){
                    GUIElements.Instance.guiOnScene.HungerBar.Panic = true;
                }else{
                    GUIElements.Instance.guiOnScene.HungerBar.Panic = false;
                }

                if ((float)playerStats.currentHP / playerStats.maxHP <= 0.3f){
                    GUIElements.Instance.guiOnScene.HPBar.Panic = true;
                }else{
                    GUIElements.Instance.guiOnScene.HPBar.Panic = false;
                }

                if (!isPunched){
                    // Assigning the velocity every step replaces what the rigidbody gathered, so
                    // vertical motion comes from velocity.y and downAccel rather than from physics
                    // gravity.
                    rb.velocity = transform.TransformDirection(velocity);                    
                }else{
                    // Knockback: the body rises at punchStrenght, spins 5 degrees per step and
                    // loses 0.25 of upward speed per step; from 10 it reaches 0 after 40 steps,
                    // then falls until OnCollisionEnter ends the knockback.
                    rb.velocity = new Vector3(punchDirection.x, punchStrenght, punchDirection.z);
                    transform.Rotate(new Vector3(0,5,0));
                    // Keeps the turn heading in line with the spin, so turning after the knockback
                    // continues from the new direction.
                    targetRotation = transform.rotation;
                    punchStrenght -= 0.25f;
                }
            }
        }

        /// <summary>
        /// Advances the current mission task when it is a Reach task with a target point and the
        /// player is in its region. The return value is always false.
        /// </summary>
        public bool ReachQuestPoint(){
            if(StaticData.currentGameType == StaticData.GameType.MISSIONS && isTimeToCheckForReachQuest){
                // Guards the index into taskStructure; once every mission is done nothing is
                // checked.
                if(TaskController.Instance.currentTaskOrder.currentMission < TaskController.Instance.currentTaskOrder.taskStructure.Count){
                    Task currentTask = TaskController.Instance.currentTaskOrder.taskStructure[TaskController.Instance.currentTaskOrder.currentMission];                
                    if (currentTask.currentQuestType.Equals(Task.questType.Reach) && currentTask.pointToReach != null && currentTask.CheckIfPlayerInRegion()){
                        currentTask.ProgressInMission();                        
                    }
                }
            }

            return false;               
        }

        void ShowFoodButton()
        {
            // Only the Original character can eat, so only it shows or hides the eat button.
            if (playerType.Equals(PlayerTypes.Original)){
                currentFood = FoodInRange();

                if (currentFood != null){
                    GUIElements.Instance.guiOnScene.buttonEat.gameObject.SetActive(true);
                }else{
                    GUIElements.Instance.guiOnScene.buttonEat.gameObject.SetActive(false);
                }
            }
        }

        //Бег вперёд, обновляет скорость для current velocity
        void Run()
        {
            // Example: forwardInput 0.5 is past the 0.1 dead zone, so velocity.z becomes 12 times
            // 0.5, which is 6.
            if (Mathf.Abs(forwardInput) > inputSettings.inputDelay){
                velocity.z = moveSettings.forwardVelocity * forwardInput;
                anim.SetBool("isWalk", true);
            }else{
                velocity.z = 0;
                anim.SetBool("isWalk", false);
            }                
        }

        void Turn()
        {
            if (Mathf.Abs(turnInput) > inputSettings.inputDelay){
                // Rotates by degrees per second scaled by frame time: rotateVelocity 100, full
                // input and a 0.02 second frame give 2 degrees.
                targetRotation *= Quaternion.AngleAxis(moveSettings.rotateVelocity * turnInput * Time.deltaTime, Vector3.up);
                transform.rotation = targetRotation;
            }else{
                // Zeroes the rigidbody velocity only until FixedUpdate assigns it again.
                rb.velocity = Vector3.zero;
            }
        }

        //tотдельный вид скорости для прыжков (чтобы побороть влияние гравитации)
        void Jump()
        {
            // A jump starts only from the ground; clearing isGrounded keeps a held button from
            // jumping again until the next landing.
            if (butonJump && isGrounded){
                velocity.y = moveSettings.jumpVel;
                anim.SetBool("isJumping", true);
                playSound(sounds.Jump);
                isGrounded = false;                
            }else if (!butonJump && isGrounded){
                velocity.y = 0;
                anim.SetBool("isJumping", false);                
            }

            // Example: on the jump step velocity.y becomes 1000 minus 0.75, 999.25, and it drops
            // by 0.75 per step while airborne. On the ground without a press it is reset to 0,
            // then becomes -0.75.
            velocity.y = velocity.y - physSettings.downAccel;          
        }

        //при соприкосновении с обьектом, обнулить прыжок
        void OnCollisionEnter (Collision coll)
        {
            // Only objects on the Road or DestractbleObjects layers count as ground for landing
            // and for ending knockback.
            if (coll.gameObject.layer.Equals(LayerMask.NameToLayer("Road")) || coll.gameObject.layer.Equals(LayerMask.NameToLayer("DestractbleObjects"))){
                if (!isGrounded){
                    if ((StaticData.currentGameType == StaticData.GameType.MISSIONS) && TaskController.Instance.currentTaskOrder.currentMission < TaskController.Instance.currentTaskOrder.taskStructure.Count){
                        Task currentTask = TaskController.Instance.currentTaskOrder.taskStructure[TaskController.Instance.currentTaskOrder.currentMission];                        
                        // A Jump task without a target point advances on any landing; one with a
                        // point advances only when the player lands inside its region.
                        if(currentTask.currentQuestType.Equals(Task.questType.Jump) && currentTask.pointToReach == null){
                            currentTask.ProgressInMission();                                                  
                        }else if (currentTask.currentQuestType.Equals(Task.questType.Jump) && currentTask.pointToReach != null && currentTask.CheckIfPlayerInRegion()){
                            currentTask.ProgressInMission();                        
                        }
                    }

                    isGrounded = true;                    
                }

                // Ends knockback on the first qualifying contact after the 0.3 second window, and
                // advances a current Bounce task.
                if (!isPunchedResently && isPunched){   
                    if((StaticData.currentGameType == StaticData.GameType.MISSIONS) && TaskController.Instance.currentTaskOrder.currentMission < TaskController.Instance.currentTaskOrder.taskStructure.Count){
                        TaskController TC = TaskController.Instance;
                        if(TC.currentTaskOrder.taskStructure[TC.currentTaskOrder.currentMission].currentQuestType == Task.questType.Bounce){
                            TC.currentTaskOrder.taskStructure[TC.currentTaskOrder.currentMission].ProgressInMission();
                        }
                    }
                    isPunched = false;
                }
            }
        }

        //get the same food in range. If ther is no food return null
        Item FoodInRange()
        {
            // Returns the first overlapping item of type Eatable, in the order OverlapSphere
            // gives; items of other types are skipped. Controllers other than Original always get
            // null.
            Item closestItem = null;
            if(playerType.Equals(PlayerTypes.Original)){
                Collider[] cols = Physics.OverlapSphere(fightSettings.interatCollider.position, fightSettings.interactZoneRadius);

                //после получения обьекта колизии, спрашиваем его класс и проверяем, на равносность типу.
                foreach (Collider col in cols)
                {
                    if (col.GetComponent<Item>())
                    {
                        closestItem = col.GetComponent<Item>();
                        if(closestItem.itemType.Equals(Item.ItemType.Eatable)){
                            return closestItem;
                        }
                    }
                }
            }
            return null;
        }

        void Attack()
        {
            // The analog attack axis and the attack button both trigger an attack.
            if (attackInput > 0 || buttonAttack){
                // Blocked while the attack animation flag is set (0.4 seconds) and while the
                // cooldown runs (attackCD, 3 seconds by default), so the longer of the two sets
                // the attack rate.
                if(!anim.GetBool("isAttack") && isFight){
                    StartCoroutine(cr_AttackAnimationCD(0.4f));
                    StartCoroutine(cr_AttackCD(fightSettings.attackCD));

                    Collider[] cols = Physics.OverlapSphere(fightSettings.interatCollider.position, fightSettings.interactZoneRadius);
                    if(cols.Length > 0){                    
                        //после получения обьекта колизии, спрашиваем его класс и проверяем, на равносность типу.
                        foreach (Collider col in cols)
                        {                        
                            if (col.gameObject.GetComponent<NPCController>())
                            {
                                NPCController NPC = col.gameObject.GetComponent<NPCController>();
                                PlayerController PController = NPC.GetComponent<PlayerController>();
                                if((PController != null && !PController.enabled) || PController == null){
                                    if((StaticData.currentGameType == StaticData.GameType.MISSIONS) && TaskController.Instance.currentTaskOrder.currentMission < TaskController.Instance.currentTaskOrder.taskStructure.Count){
                                        Task currentTask = TaskController.Instance.currentTaskOrder.taskStructure[TaskController.Instance.currentTaskOrder.currentMission];
                                        // A Hit task advances only for an NPC of the task's type
                                        // that is not bitten and whose quest-NPC flag equals
                                        // onlyQuestNPC; a task with onlyQuestNPC false therefore
                                        // counts only non-quest NPCs.
                                        if(currentTask.currentQuestType.Equals(Task.questType.Hit) && NPC.isRefersToTheType(currentTask.NPCType) && !NPC.bitten && currentTask.onlyQuestNPC.Equals(NPC.stats.isQuestNPC)){
                                            currentTask.ProgressInMission();
                                        }
                                    }

                                    NPC.takeDmg(fightSettings.dmgPerHit, this.transform.gameObject);
                                    break;
                                }
                            }
                        }

                        // A separate pass hits at most one destructible object, so one attack can
                        // damage both an NPC and an object.
                        foreach (Collider col in cols)
                        {
                            if (col.gameObject.GetComponent<DestroybleObject>())
                            {
                                DestroybleObject dO = col.gameObject.GetComponent<DestroybleObject>();
                                DestroyableBuild dD = col.gameObject.GetComponent<DestroyableBuild>();

                                // The DestroyableBuild component is optional; when present its
                                // Dest runs before HitObject.
                                if (dD != null)
                                {
                                    Debug.Log("Particles was created!");
                                    dD.Dest();
                                }

                                dO.HitObject();
                                break;
                            }
                        }
                    }
                }
            }
        }

        public void Control()
        {         
            // Clearing buttonControl here keeps UnControlled, which runs right after in the same
            // Update, from acting on the same release after the state changes.
            if (buttonControl && currentState.Equals(PlayerTypes.Original)){
                buttonControl = false;
                NPCController someOneCanBeControlled = this.someOneCanBeControlled();
                if (someOneCanBeControlled != null){
                    if ((StaticData.currentGameType == StaticData.GameType.MISSIONS) && TaskController.Instance.currentTaskOrder.currentMission < TaskController.Instance.currentTaskOrder.taskStructure.Count){
                        Task currentTask = TaskController.Instance.currentTaskOrder.taskStructure[TaskController.Instance.currentTaskOrder.currentMission];
                        // A Control task advances only when the target NPC matches its type and
                        // its quest-NPC flag equals onlyQuestNPC; this is checked before the NPC
                        // takes control.
                        if (currentTask.currentQuestType.Equals(Task.questType.Control) && someOneCanBeControlled.isRefersToTheType(currentTask.NPCType) && someOneCanBeControlled.stats.isQuestNPC == currentTask.onlyQuestNPC){
                            currentTask.ProgressInMission();
                        }
                    }
                    someOneCanBeControlled.Control();
                }
            }
        }

        public void UnControlled()
        {
            // Runs on the controller of the NPC being played: the control button's release gives
            // control back and cancels a pending Control task in missions.
            if (buttonControl && currentState.Equals(PlayerTypes.Controlled)){
                buttonControl = false;
                NPCController currentNPCController = GetComponent<NPCController>();
                if(currentNPCController != null){
                    if((StaticData.currentGameType == StaticData.GameType.MISSIONS))
                    {
                        TaskController.Instance.currentTaskOrder.cancelTask(Task.questType.Control);
                    }
                    currentNPCController.UnControled();
                }else{
                    Debug.LogError("NPCController not attached!!!");
                }
            }
        }

        /// <summary>
        /// Returns the first NPC in the interact sphere whose stats allow control, or null if there
        /// is none.
        /// </summary>
        NPCController someOneCanBeControlled()
        {
            NPCController NPC = null;
            Collider[] cols = Physics.OverlapSphere(fightSettings.interatCollider.position, fightSettings.interactZoneRadius);
            if(cols.Length > 0){
                foreach (Collider col in cols)
                {
                    if (col.gameObject.GetComponent<NPCController>())
                    {
                        NPCController npcController = col.gameObject.GetComponent<NPCController>();                    
                        if(npcController.stats.canBeControlled){
                            NPC = npcController;
                            break;
                        }
                    }
                }
            }
            return NPC;
        }        

        #region  corutins
        //crutina dlya progrevaniya kazhdogo hoda glavnoy animacii dlya zaderzhki udarov v crutinah

        IEnumerator cr_AttackAnimationCD(float seconds)
        {            
            // Attack reads this animator flag as a gate, so it also blocks new attacks for the
            // given seconds.
            anim.SetBool("isAttack", true);
            yield return new WaitForSeconds(seconds); 
            anim.SetBool("isAttack", false);
        }

        //crutina dlya zaderzhki otpravki urona, vo vremya prigotovleniy dlya udara, ili animaciya v etot moment (chasto - chasto tukat'), peremenaya v update, dlya controlya
        
        IEnumerator cr_AttackCD(float seconds)
        {            
            // The attack sound plays when the cooldown starts, that is, on every attack that
            // passes the gate.
            isFight = false;
            playSound(sounds.Attack);
            yield return new WaitForSeconds(seconds);
            isFight = true;            
        }

        /// <summary>
        /// Takes hungerDrainValue after each interval, clamped at 0: with 5 hunger and a drain of
        /// 10 the value becomes 0, not -5. The hunger bar shows the new ratio.
        /// </summary>
        IEnumerator cr_drainHunger(float interval){
            isHungerDrain = false;
            yield return new WaitForSeconds(interval);
            
            if(playerStats.currentHunger >= playerStats.hungerDrainValue){
                playerStats.currentHunger -= playerStats.hungerDrainValue;                
            }else{                
                playerStats.currentHunger = 0;
            }

            GUIElements.Instance.guiOnScene.HungerBar.Value = (float)playerStats.currentHunger / playerStats.maxHunger;
            isHungerDrain = true;
        }
        
        IEnumerator cr_drainHP(float interval){
            isHPDrain = false;
            yield return new WaitForSeconds(interval);
            // HP drain goes through dealDmg with the player as source, so it flashes, plays the
            // hit sound and can end the game like any other damage.
            dealDmg(playerStats.HPDrainValue, this.gameObject);
            isHPDrain = true;            
        }

        IEnumerator cr_RedBlink(){
            GUIElements.Instance.guiOnScene.bloodImageGUI.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            GUIElements.Instance.guiOnScene.bloodImageGUI.gameObject.SetActive(false);
        }


        IEnumerator cr_isPunched(){
            // Opens the 0.3 second window in which OnCollisionEnter does not end the knockback.
            isPunchedResently = true;
            yield return new WaitForSeconds(0.3f);
            isPunchedResently = false;
        }

        IEnumerator cr_checkForQuestReady(){
            // The flag stays off during the one second wait, so FixedUpdate starts no other check;
            // the check runs after the flag is turned back on.
            isTimeToCheckForReachQuest = false;
            yield return new WaitForSeconds(1.0f);
            isTimeToCheckForReachQuest = true;
            ReachQuestPoint();
        }
        #endregion

        public void dealDmg(int dmg, GameObject source)
        {
            // HP may go below zero here; it is clamped to 0 only on the death branch, after the
            // bar is updated with the lower ratio.
            playerStats.currentHP -= dmg;
            StartCoroutine(cr_RedBlink());
            GUIElements.Instance.guiOnScene.HPBar.Value = (float)playerStats.currentHP / playerStats.maxHP;
            playSound(sounds.takeDMG);

            if (playerStats.currentHP <= 0){
                playerStats.currentHP = 0;
                playSound(sounds.Die);
                // The source is passed on so PlayerDead can send a killing NPC back to patrol.
                PlayerDead(source);
            }
        }

        public void playSound(AudioClip clip, AudioSource source)
        {
            // Each missing piece is logged and the call returns without playing anything.
            if(source == null){
                Debug.Log("AudioSource not set");
                return;
            }

            if (clip == null){
                Debug.Log("AudioClip not set");
                return;
            }

            source.clip = clip;
            source.Play();            
        }

        public void playSound(AudioClip clip){
            if(sounds.source == null){
                Debug.Log("AudioSource not set");
                return;
            }

            if(clip == null){
                Debug.Log("AudioClip not set");
                return;
            }

            // Assigning the clip and calling Play restarts the single source, so a new sound cuts
            // off the one playing.
            sounds.source.clip = clip;
            sounds.source.Play();


        }

        //Trigerr when player hp < 0
        public void PlayerDead(GameObject source)
        {
            // For the Original character: stops its coroutines, resets animation flags, ends the
            // game and shows the lose dialog. For a controlled NPC: control is given back and the
            // NPC is killed.
            if (playerType.Equals(PlayerTypes.Original)){
                this.StopAllCoroutines();
                anim.SetBool("isAttack", false);
                anim.SetBool("isJumping", false);
                anim.SetBool("isWalk", false);
                StaticData.currentGameState = StaticData.GameStates.GAMEOVER;
                DialogController.instance.ShowDialogLose();
            }else if(playerType.Equals(PlayerTypes.Controlled)){
                this.StopAllCoroutines();
                anim.SetBool("isAttack", false);
                anim.SetBool("isJumping", false);
                anim.SetBool("isWalk", false);
                NPCController npc = GetComponent<NPCController>();
                npc.UnControled();
                npc.Kill();
            }

            // The source that dealt the killing damage, if it is an NPC, drops its target and
            // walks back to its current patrol point, if it has one.
            NPCController sourceNPC = source.GetComponent<NPCController>();
            if (sourceNPC != null){
                if (sourceNPC.movement.navMesh != null){
                    if (sourceNPC.anim != null){
                        sourceNPC.anim.SetBool("isWalk", true);
                    }

                    sourceNPC.movement.navMesh.ResetPath();
                    // Guards against an NPC with an empty patrol point list.
                    if (sourceNPC.movement.points.Length > 0){
                        sourceNPC.movement.navMesh.SetDestination(sourceNPC.movement.points[sourceNPC.movement.currentPointId].position);
                    }
                    sourceNPC.stats.Target = null;                    
                }
                sourceNPC.movement.currentState = NPCController.states.Walk;
            }
        }

        public void RestoreHPandHanger()
        {            
            // Refills both stats to their upgraded maxima; StaticData.AddExp calls it on level up,
            // and it does not update the GUI bars.
            playerStats.currentHP = playerStats.maxHP;
            playerStats.currentHunger = playerStats.maxHunger;
        }

        public void Eat()
        {
            if(playerType.Equals(PlayerTypes.Original)){
                // Example: hunger 90 of 100 plus a restore of 30 gives 120, clamped to 100; HP is
                // clamped the same way.
                playerStats.currentHunger += currentFood.hungerRestore;
                if (playerStats.currentHunger > playerStats.maxHunger)
                {
                    playerStats.currentHunger = playerStats.maxHunger;
                }
                playerStats.currentHP += currentFood.hpRestore;
                if (playerStats.currentHP > playerStats.maxHP)
                { 
                    playerStats.currentHP = playerStats.maxHP; 
                } 
                currentFood.MarkAsEaten();
                //after eating update HP and HUNGER indicators
                UpdateGUIIndicators();
                playSound(sounds.Eat);
                if(StaticData.currentGameType == StaticData.GameType.MISSIONS && TaskController.Instance.currentTaskOrder.currentMission < TaskController.Instance.currentTaskOrder.taskStructure.Count){
                    Task currentTask = TaskController.Instance.currentTaskOrder.taskStructure[TaskController.Instance.currentTaskOrder.currentMission];
                    if (currentTask.currentQuestType.Equals(Task.questType.Eat))
                    {
                        // An Eat task advances only when the food's itemName equals the task's
                        // itemToInteract.
                        if(currentTask.itemToInteract == currentFood.itemName){
                            currentTask.ProgressInMission();                            
                        }
                    }
                }
            }
        }

        //вызыватся при есте
        public void UpdateGUIIndicators()
        {
            // Both bars show the stat as a fraction of its maximum.
            GUIElements.Instance.guiOnScene.HungerBar.Value = (float)playerStats.currentHunger / playerStats.maxHunger;
            GUIElements.Instance.guiOnScene.HPBar.Value = (float)playerStats.currentHP / playerStats.maxHP;
        }
        
        //vizivaetsa tolko snaruzi (naprimer npc driver judit,)
        public void Punch (Vector3 punchDirection)
        {            
            // Sets knockback state that FixedUpdate applies until a qualifying landing; both flags
            // start true, and the recent flag is cleared 0.3 seconds later.
            isPunched = true;
            this.punchStrenght = 10f;
            this.isPunchedResently = true;
            this.punchDirection = punchDirection;
            StartCoroutine(cr_isPunched());
        }

        public static PlayerController FindCurrentPlayerController()
        {
            // Searches the array StaticData.Init filled, so it sees only controllers that existed
            // then; returns the first enabled one matching currentState, or null.
            foreach(PlayerController player in StaticData.allPlayerControllers){
                if(player.playerType.Equals(currentState) && player.enabled){
                    return player;
                }
            }
            return null;
        }
    }
}
