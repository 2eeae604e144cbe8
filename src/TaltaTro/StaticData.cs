/*
 * Keeps the game's global state in static fields: run state and game type, cached scene objects,
 * progression in gold, level and experience, and upgrade levels. A scene instance, found on first
 * access to Instance, runs Init: it builds the experience table, loads saved values from
 * PlayerPrefs, caches scene objects and the lists of patrolling cars and humans, hides mission
 * objects and fills the GUI texts. Gold and upgrade purchases refresh the GUI and save at once;
 * AddExp changes values without either.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TaltaTro
{
    public class StaticData : MonoBehaviour
    {
        
        /// <summary>
        /// PlayerController's Update and FixedUpdate act only while this is GAMERUNNING.
        /// </summary>
        public static GameStates currentGameState;
        public enum GameStates{
            GAMERUNNING,
            GAMEPAUSED,
            GAMEOVER
        }

        
        public enum GameType{
            SURVIVLE,
            MISSIONS
        }

        private static StaticData _Instance;
        /// <summary>
        /// _Instance is assigned before Init runs, so any read of Instance during Init returns the
        /// cached object instead of starting Init again.
        /// </summary>
        public static StaticData Instance {
            get{
                if(_Instance == null){
                    _Instance = GameObject.FindObjectOfType<StaticData>();
                    Instance.Init();
                }
                return _Instance;
            }
        }

        #region fields
        public static int tutorialCompleted;
        public static NPCController[] allNPCs;
        public static List<NPCController> cars;
        public static List<NPCController> humans;
        public static Item[] allItems;
        public static DestroybleObject[] allObjects;
        /// <summary>
        /// Snapshot taken in Init; controllers created later are not in it.
        /// </summary>
        public static PlayerController[] allPlayerControllers;

        
        //в этом классе будет храниться вообще всё (сохранения и тд)
        public static int currentGold;
        public static int currentLevel;
        public static int currentExp;
        /// <summary>
        /// Entry i is the experience needed to leave level i; filled in Init.
        /// </summary>
        public static int[] expToLevelUp;
        public static int maxLevel = 50;
        public static int highestLevel = 1;

        public static int UpgradeHangerLevel;
        public static int UpgradeHPLevel;
        /// <summary>
        /// Price of the next upgrade level is (level + 1) times this, so level 2 costs 300 to
        /// raise.
        /// </summary>
        public static int UpgradesGoldPerLevelCost = 100;

        #endregion

        #region Unic fields
        /// <summary>
        /// MISSIONS turns on task checks in PlayerController; the default is SURVIVLE.
        /// </summary>
        public static GameType currentGameType = GameType.SURVIVLE;
        /// <summary>
        /// Parent of mission objects; Init deactivates each child.
        /// </summary>
        public GameObject MissionsObjects;
        #endregion

        public static int currentMission;

        public void Init()
        {
            // Builds 50 thresholds from 10 up to 500 in steps of 10: i = 49 gives 10 + 490.
            maxLevel = 50;
            expToLevelUp = new int[maxLevel];
            for (int i = 0; i < maxLevel; i++)
            {
                expToLevelUp[i] = 10 + i * 10;
            }
            // Saved values are loaded before refreshGUI at the end, so the texts show them.
            LoadStats();
            allNPCs = FindObjectsOfType<NPCController>();
            allItems = FindObjectsOfType<Item>();
            allObjects = FindObjectsOfType<DestroybleObject>();
            allPlayerControllers = FindObjectsOfType<PlayerController>();
            cars = new List<NPCController>();
            foreach(NPCController NPC in allNPCs){
                // A car is listed only if it switches off when the player is far, is of type CAR
                // and uses a patrol path; humans are picked the same way below.
                if(NPC.movement.offWhenPlayerFar && NPC.isRefersToTheType(NPCController.NPCType.CAR) && NPC.movement.currentPatchType == NPCController.patchsType.Patrule){
                    cars.Add(NPC);
                }
            }

            humans = new List<NPCController>();
            foreach(NPCController NPC in allNPCs){
                if(NPC.movement.offWhenPlayerFar && NPC.isRefersToTheType(NPCController.NPCType.HUMAN) && NPC.movement.currentPatchType == NPCController.patchsType.Patrule){
                    humans.Add(NPC);
                }
            }

            for(int i = 0; i < MissionsObjects.transform.childCount; i++) {
                MissionsObjects.transform.GetChild(i).gameObject.SetActive(false);
            }

            refreshGUI();
        }

        public void refreshGUI()
        {
            // The level is shown counting from 1, with experience against that level's threshold.
            GUIElements.Instance.guiOnScene.GUICurrentLevel.text = "LEVEL: " + (currentLevel + 1).ToString() +
                                                                    "\nEXP: " + currentExp.ToString() + " / " + expToLevelUp[currentLevel];

            //обновить значение максимального hp
            if(PlayerController.Instance != null){
                GUIElements.Instance.guiOnScene.GUICurrentMaxHPAmount.text = PlayerController.Instance.playerStats.maxHP.ToString();
                GUIElements.Instance.guiOnScene.GUICurrentMaxHungerAmount.text = PlayerController.Instance.playerStats.maxHunger.ToString();
            }

            GUIElements.Instance.guiOnScene.GUIGoldInGameText.text = currentGold.ToString();
            GUIElements.Instance.guiOnScene.GUIGoldUpgradeMenu.text = currentGold.ToString();

            // Shows the price of the next level of each upgrade.
            GUIElements.Instance.guiOnScene.GUIUpgradeHPCost.text = ((UpgradeHPLevel + 1) * UpgradesGoldPerLevelCost).ToString();
            GUIElements.Instance.guiOnScene.GUIUpgradeHungerCost.text = ((UpgradeHangerLevel + 1) * UpgradesGoldPerLevelCost).ToString();

            GUIElements.Instance.guiOnScene.GUIUpgradeHPLevel.text = "Level: " + UpgradeHPLevel.ToString();
            GUIElements.Instance.guiOnScene.GUIUpgradeHungerLevel.text = "Level: " + UpgradeHangerLevel.ToString();
        }
        #region Save Load

        /// <summary>
        /// A missing key leaves its field unchanged, so the defaults stay: 0 for most fields and 1
        /// for highestLevel.
        /// </summary>
        public static void LoadStats()
        {            
            if (PlayerPrefs.HasKey("tutorial")){
                tutorialCompleted = PlayerPrefs.GetInt("tutorial");
            }

            if (PlayerPrefs.HasKey("gold")){
                currentGold = PlayerPrefs.GetInt("gold");
            }
            if (PlayerPrefs.HasKey("level")){
                currentLevel = PlayerPrefs.GetInt("level");
            }

            if (PlayerPrefs.HasKey("exp")){
                currentExp = PlayerPrefs.GetInt("exp");
            }

            if (PlayerPrefs.HasKey("upgrade_hanger")){
                UpgradeHangerLevel = PlayerPrefs.GetInt("upgrade_hanger");
            }

            if (PlayerPrefs.HasKey("upgrade_hp")){
                UpgradeHPLevel = PlayerPrefs.GetInt("upgrade_hp");
            }

            if (PlayerPrefs.HasKey("high_level")){
                highestLevel = PlayerPrefs.GetInt("high_level");
            }           
        }

        public static void SaveStats()
        {            
            PlayerPrefs.SetInt("tutorial", tutorialCompleted);
            PlayerPrefs.SetInt("gold", currentGold);
            PlayerPrefs.SetInt("level", currentLevel);
            PlayerPrefs.SetInt("exp", currentExp);
            PlayerPrefs.SetInt("upgrade_hanger", UpgradeHangerLevel);
            PlayerPrefs.SetInt("upgrade_hp", UpgradeHPLevel);
            PlayerPrefs.SetInt("high_level", highestLevel);
        }
        #endregion

        public static void AddExp(int exp)
        {
            // Example: level 0 with 8 experience plus 5 makes 13, past the threshold of 10, so the
            // level becomes 1 and experience 0; the modulo result is overwritten, so the 3 over
            // the threshold is not carried.
            currentExp += exp;
            // At most one level is gained per call, and the experience counter starts again at 0.
            // The last level of the table, maxLevel - 1, is the highest.
            if(currentLevel < maxLevel - 1 && currentExp >= expToLevelUp[currentLevel]){
                currentExp = currentExp % expToLevelUp[currentLevel];                
                currentLevel++;
                currentExp = 0;
                // A level up also refills the player's HP and hunger.
                PlayerController.Instance.RestoreHPandHanger();
            }
        }

        public static void AddGold(int gold)
        {
            // Gold is saved on every call, together with all other stats.
            currentGold += gold;
            Instance.refreshGUI();
            SaveStats();
        }

        //кнопка, реализующая возможность улучшить голод
        public void BayHanger()
        {
            // Instance method that a UI button on this component can call; the purchase logic is
            // static.
            LevelUpUpgradeHanger();
        }
        //с hp тоже
        public void BayHP()
        {
            LevelUpUpgradeHP();
        }

        public static void LevelUpUpgradeHanger()
        {
            // Example: 250 gold at hunger upgrade level 1 costs 200, leaving 50 gold at level 2;
            // the player's max hunger is rebuilt and refilled.
            if(currentGold >= ((UpgradeHangerLevel+1)*UpgradesGoldPerLevelCost)){
                currentGold -= ((UpgradeHangerLevel + 1) * UpgradesGoldPerLevelCost);
                UpgradeHangerLevel++;
                PlayerController.Instance.ChangeUpgrades(PlayerController.UpgradeToChange.HUNGER);
                Instance.refreshGUI();
                SaveStats();
            }
        }

        public static void LevelUpUpgradeHP()
        {
            // Same as the hunger upgrade: without enough gold nothing changes; otherwise the price
            // is paid, max HP is rebuilt and refilled, the GUI is refreshed and stats are saved.
            if(currentGold >= ((UpgradeHPLevel+1) * UpgradesGoldPerLevelCost)){
                currentGold -= ((UpgradeHPLevel + 1) * UpgradesGoldPerLevelCost);
                UpgradeHPLevel++;
                PlayerController.Instance.ChangeUpgrades(PlayerController.UpgradeToChange.HP);
                Instance.refreshGUI();
                SaveStats();
            }
        }

        
    }
}
