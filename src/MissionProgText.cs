/*
 * On start, hides itself when the mission level is 0, and otherwise shows the task controller's
 * progress and the special name indexed by the current mission level.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionProgText : MonoBehaviour
{
    public Text text1;
    public Text mission;
    void Start()
    {
        
        if (PlayerData.missionLevel == 0) {
            gameObject.SetActive (false);
        } else {
            text1.text = MainConroller.Instance.taskController.progress.ToString ();
            mission.text = MainConroller.Instance.taskController.special_names[PlayerData.missionLevel];
        }

    }
}
