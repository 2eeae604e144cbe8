/*
 * Central in-game HUD object reached through a lazily found singleton. GUIIndicators groups the
 * scene references it drives. The level-flow methods save stats, reset the HUD through
 * SetStartValues and load the next scene. Pause and resume switch Time.timeScale together with the
 * game-state flag, and CloseMusic toggles the AudioSource and swaps the music icon.
 */
using UnityEngine;
using UnityEngine.UI;
using TalroDor.VSRATE;

namespace TaltaTro
{
	public class GUIElements : MonoBehaviour {

		public bool closemusic;
		/// <summary>
		/// Music button sprites: index 0 is shown while the music is stopped, index 1 while it
		/// plays.
		/// </summary>
		public Sprite[] aa;
		public GameObject music;

		[System.Serializable] // just for wiev in inspector
		public class GUIIndicators
		{
			public Indicator HPBar;
			public Indicator HungerBar;
			public Image bloodImageGUI;
			public Button buttonEat;
			public Text GUIGoldInGameText;
			public Text GUIGoldUpgradeMenu;

			public Text GUICurrentLevel;
			public Text GUIUpgradeHPLevel;
			public Text GUIUpgradeHungerLevel;
			public Text GUICurrentMaxHPAmount;
			public Text GUICurrentMaxHungerAmount;

			public Text GUIUpgradeHPCost;
			public Text GUIUpgradeHungerCost;
			public Text MissionRevard;
			public Text MissionDescription;

			public GameObject WinMenu;
			public GameObject LoseMenu;
			public GameObject PauseMenu;
			public GameObject Avatar;
			public GameObject PauseButton;
			public GameObject JumpButton;
			public GameObject AttackButton;
			public GameObject ControlButton;
			public GameObject GoldBar;
			public GameObject JoiStick;

			public RateUsManager rateManager;	
		}



		private static GUIElements _Instance;
		public static GUIElements Instance
		{
			get {
				// After a scene load the cached object is destroyed, and Unity's overloaded ==
				// reports it as null, so the next access searches the new scene again.
				if (_Instance == null)
					_Instance = UnityEngine.Object.FindObjectOfType<GUIElements>();
				return _Instance; }
		}

		public GUIIndicators guiOnScene = new GUIIndicators();

		public void GoToNextLevel()
		{
			StaticData.currentMission ++;
			// Example with 5 task orders: finishing mission 4 makes currentMission 5, which is at
			// least 5, so play switches to survival mode and highestLevel is left as it was.
			if (StaticData.currentMission >= TaskController.Instance.TaskOrderDescription.Count)
			{
				StaticData.currentGameType = StaticData.GameType.SURVIVLE;
			}
			else
			{
				// Missions count from 0 and levels from 1, so mission n is level n + 1.
				if (StaticData.currentMission + 1 > StaticData.highestLevel)
				{
					StaticData.highestLevel = StaticData.currentMission + 1;
				}
			}

			// Saving comes before the scene load so the new mission index and highest level
			// persist into it.
			StaticData.SaveStats();
			SetStartValues();
			Loading.LoadLevel("Game");
		}

		public void GoToMenu()
		{

			SetStartValues();
			StaticData.SaveStats();
			Loading.LoadLevel("Menu");
		}

		public void RestartLevel()
		{
			SetStartValues();
			StaticData.SaveStats();
			Loading.LoadLevel("Game");
		}
		/// <summary>
		/// Matches the icon to whether the AudioSource is already playing when the scene starts.
		/// </summary>
		void Start () {

			AudioSource audioSource = gameObject.GetComponent<AudioSource>();
			if (audioSource.isPlaying) {
				music.GetComponent<Image> ().sprite = aa [1];

			} else {
				
				music.GetComponent<Image> ().sprite = aa [0];

			}
		}

		/// <summary>
		/// Toggles playback and sets the icon to the new state: stopping shows aa[0], starting
		/// shows aa[1].
		/// </summary>
		public void CloseMusic(){
			AudioSource audioSource = gameObject.GetComponent<AudioSource>();
			print (audioSource.name);
			if (audioSource.isPlaying) {
				audioSource.Stop ();
				music.GetComponent<Image> ().sprite = aa [0];

			}
			else{
				audioSource.Play ();
				music.GetComponent<Image> ().sprite = aa [1];
			}
		}
		public void ShowRate()
		{
			guiOnScene.rateManager.ShowForcedRateUsMessage(true);
		}

		/// <summary>
		/// pause game 
		/// </summary>
		public void PauseGame()
		{
            guiOnScene.JoiStick.gameObject.SetActive(false);
            StaticData.currentGameState = StaticData.GameStates.GAMEPAUSED;
            // A time scale of zero also freezes scaled-time work such as WaitForSeconds coroutines
            // and Time.deltaTime countdowns.
            Time.timeScale = 0;
            print("pauseGame");

            // Calls showPauseAD on the current Android activity, reached through
            // UnityPlayer.currentActivity. The using blocks release the JNI references afterwards.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity"))
                {
                    jo.Call ("showPauseAD");
                }
            }
		}



		/// <summary>
		/// resume game
		/// </summary>
		public void ResumeGame()
		{
			// Undoes PauseGame's joystick, state and time-scale changes; the pause menu itself is
			// not hidden here.
			guiOnScene.JoiStick.gameObject.SetActive(true);
			StaticData.currentGameState = StaticData.GameStates.GAMERUNNING;
			Time.timeScale = 1;
		}

		#region // members

		/// <summary>
		/// Other service
		/// </summary>
		void SetStartValues()
		{
			// Static fields outlive scene loads, so the game state and player type are reset here
			// along with hiding the menus and HUD before the next scene starts.
			guiOnScene.WinMenu.SetActive(false);
			guiOnScene.PauseMenu.SetActive(false);
			guiOnScene.LoseMenu.SetActive(false);

			guiOnScene.buttonEat.gameObject.SetActive(false);
			guiOnScene.HPBar.gameObject.SetActive(false);
			guiOnScene.HungerBar.gameObject.SetActive(false);
			guiOnScene.Avatar.SetActive(false);
			guiOnScene.GoldBar.SetActive(false);
			guiOnScene.PauseButton.SetActive(false);
			guiOnScene.AttackButton.SetActive(false);
			guiOnScene.JumpButton.SetActive(false);
			guiOnScene.ControlButton.SetActive(false);
			guiOnScene.JoiStick.gameObject.SetActive(false);

			StaticData.currentGameState = StaticData.GameStates.GAMERUNNING;
			PlayerController.currentState = PlayerController.PlayerTypes.Original;
		}

		#endregion


	}
}
