/*
 * Manages the win, lose, menu, stats and tutorial panels, showing one at a time by hiding the
 * others first. Start shows or hides a separate gift panel according to ObjectsSorter.Hei and
 * wires its buttons. Start also registers the first instance in the static field and hides every
 * dialog. ShowDialogLose also marks the game as paused and hides the blood overlay and joystick
 * through GUIElements.
 */
using UnityEngine;
using UnityEngine.UI;




namespace TaltaTro
{
	public class DialogController : MonoBehaviour
	{
		public static DialogController instance;

		public GameObject DialogWin;
		public GameObject DialogLose;
		public GameObject DialogMenu;
		public GameObject DialogStats;
		public GameObject DialogTutorial;
        public GameObject Gift_game;

        public Button gift_game;
        public Button gift_close;

        void Start()
		{

            // An UnassignedReferenceException from an empty inspector field is swallowed, so the
            // instance registration and HideAllDialogs below still run. Any listener after the
            // failing line is not added.
            try{

                if(ObjectsSorter.Hei == "2"){
                    Gift_game.SetActive(true);
                } else {
                    Gift_game.SetActive(false);
                }
                gift_game.onClick.AddListener(()=>{
                    print("22222");
                });

                gift_close.onClick.AddListener(()=>{
                    Gift_game.SetActive(false);
                });


            }catch(UnassignedReferenceException){
            }

            // Only the first DialogController is stored; any later one still hides its own dialogs
            // but is not reachable through instance.
            if (instance ==null)
				instance = this;
			HideAllDialogs();
		}

        /// <summary>
        /// Both branches hide the gift panel, so any value of num closes it.
        /// </summary>
        public void GiftGame_CallBack(string num)
        {
            if(num == "0")
                Gift_game.SetActive(false);
            else
                Gift_game.SetActive(false);
        }

		/// <summary>
		/// The gift panel is not touched here; only the Start logic and its callbacks change it.
		/// </summary>
		public void HideAllDialogs()
		{
			DialogLose.SetActive(false);
			DialogWin.SetActive(false);
			DialogMenu.SetActive(false);
			DialogStats.SetActive(false);
			DialogTutorial.SetActive(false);
		}

		public void ShowDialogWin()
		{
			HideAllDialogs();
			DialogWin.SetActive(true);
		}

		public void ShowDialogLose()
		{
			HideAllDialogs();
			// Only the game-state flag is set to paused; Time.timeScale is left unchanged.
			StaticData.currentGameState = StaticData.GameStates.GAMEPAUSED;
			GUIElements.Instance.guiOnScene.bloodImageGUI.gameObject.SetActive(false);
			GUIElements.Instance.guiOnScene.JoiStick.gameObject.SetActive(false);

			DialogLose.SetActive(true);
		}

		public void ShowDialogMenu()
		{
			HideAllDialogs();
			DialogMenu.SetActive(true);
		}

		public void ShowDialogStats()
		{
			HideAllDialogs();
			DialogStats.SetActive(true);
		}

		public void ShowDialogTutorial()
		{
			HideAllDialogs();
			DialogTutorial.SetActive(true);
		}



	}

}
