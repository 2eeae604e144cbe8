/*
 * Serves as the scene's singleton hub. Awake initializes the object pool and the bot controller,
 * and Start subscribes to the task controller's mission-completed event to show the win screen. On
 * a win it pauses through Control, raises the highest unlocked level when needed, adds the level's
 * reward to the score and saves. Every scene change except LoadLast clears the Control pause and
 * resets the time scale before loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;

public class MainConroller : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other components can use it from their Start onward; ManAI reads the
    /// player from it there.
    /// </summary>
    public static MainConroller Instance;
    public TaskController taskController;
    public BotController botController;

    public GameObject player;

    public MonoPull pull;

    public WinScreen winMenu;

    public bool pause;

    bool missionWon;

    void Awake()
    {
        Instance = this;
        // Initializing in Awake, before any Start runs, means objects that use the pool or bots in
        // their Start find them ready.
        pull.Init ();

        botController.Init ();
    }

    void Start()
    {
        taskController.MissionCompleted += ShowWinMenu;
    }

    /// <summary>
    /// The level handlers raise MissionCompleted again on later items, so only the first call wins the mission.
    /// </summary>
    void ShowWinMenu()
    {
        if (missionWon)
            return;
        missionWon = true;
        StartCoroutine(DelayedAd());
        Control.control.SetPause(true);


        // Example: finishing mission 4 while highestLevel is 4 raises it to 5; replaying an
        // earlier mission, or finishing at 30 or above, leaves it unchanged.
        if (PlayerData.missionLevel == PlayerData.highestLevel && PlayerData.missionLevel < 30)
        {
        PlayerData.highestLevel++;
        }
        
        // The same rewards entry, indexed by missionLevel, is added to the score and passed to the
        // win menu.
        Control.AddScore(taskController.rewards[PlayerData.missionLevel]);
        PlayerData.instance.SaveData();
        
        winMenu.Show(taskController.rewards[PlayerData.missionLevel]);
    }

    /// <summary>
    /// Waits two seconds of unscaled time, so it keeps counting while timeScale is 0, then ends
    /// without doing anything else.
    /// </summary>
    IEnumerator DelayedAd()
    {
        float timeElapsed = 0;

        while (timeElapsed < 2)
        {
            timeElapsed += Time.unscaledDeltaTime;

            yield return null;
        }
    }

    public void Pause()
    {
        // With timeScale at 0, scaled time, WaitForSeconds and physics stop, while unscaled timers
        // keep running.
        Time.timeScale = 0;
        pause = true;
    }

    public void Play()
    {
        Time.timeScale = 1;
        pause = false;

    }

    public void Restart()
    {
        PlayerData.instance.SaveData();
        Control.control.SetPause(false);

        Play();
        SceneManager.LoadScene("suburbScene");
    }

    public void Menu()
    {
        PlayerData.instance.SaveData();
        Control.control.SetPause(false);
        Play();
        SceneManager.LoadScene("menu");
    }

    public void NextLevel()
    {

        Control.control.SetPause(false);
        Play();
        // missionLevel is advanced before saving, so both the saved data and the reloaded scene
        // see the next mission.
        PlayerData.missionLevel++;
        PlayerData.instance.SaveData();

        SceneManager.LoadScene("suburbScene");
    }

    [ContextMenu("LoadHigest")]
    public void LoadLast()
    {
        // Unlike the other scene changes, this neither saves nor unpauses.
        PlayerData.missionLevel = PlayerData.highestLevel;
        SceneManager.LoadScene("suburbScene");
    }


    void OnDestroy()
    {
    }

    public void PopupMessage(string message, Transform gameObjectTransform, Vector3 popupPosition, Color color)
    {

        // Takes a pooled object under the key "Popup" instead of instantiating a new one.
        InGamePopup popup = pull.Pop ("Popup").GetComponent<InGamePopup> ();
        popup.Show (gameObjectTransform.position, color, message, 0);
        // Translate relative to the given transform uses that object's local axes, so the offset
        // turns with it.
        popup.transform.Translate (popupPosition.x, popupPosition.y, popupPosition.z, gameObjectTransform);

    }


    public void OpenGameURL()
    {
        URLsManager.instance.OpenGameURL();

    }

    public void OpenFreeGamesURL()
    {
        URLsManager.instance.OpenFreeGamesURL();
    }





}
