using UnityEngine;
using UnityEngine.UI;

public class LvlButton : MonoBehaviour {

	public Text lvlText;
	public Button btn;
	public int lvl = 1;

	/// <summary>
	/// Set fetches its own Button and child Text, replacing whatever was assigned to those fields.
	/// </summary>
	public void Set (int level) {
		lvl = level;
		btn = GetComponent<Button> ();
		lvlText = GetComponentInChildren<Text>();
		btn.name = lvl.ToString();
		lvlText.text = lvl.ToString ();
		btn.onClick.AddListener (() => {

			// The mission index is zero-based, so level 3 stores 2.
			TaltaTro.StaticData.currentMission = lvl - 1;
			TaltaTro.StaticData.currentGameType = TaltaTro.StaticData.GameType.MISSIONS;
			Loading.LoadLevel("Game");

		});
	}
}
