using UnityEngine;

/// <summary>
/// The street game's saved progress. It is read from PlayerPrefs once, when the first scene wakes, so it must wake before
/// TaskController; later scenes keep the values the game has changed since.
/// </summary>
public class PlayerData : MonoBehaviour
{
    public static PlayerData instance;

    public static int missionLevel = 1;
    public static int highestLevel = 1;
    public static int score;

    static bool loaded;

    void Awake()
    {
        instance = this;
        if (loaded)
            return;
        loaded = true;
        // A value that was never saved keeps its default, so a new player starts at level 1.
        if (PlayerPrefs.HasKey("missionLevel"))
            missionLevel = PlayerPrefs.GetInt("missionLevel");
        if (PlayerPrefs.HasKey("highestLevel"))
            highestLevel = PlayerPrefs.GetInt("highestLevel");
        if (PlayerPrefs.HasKey("score"))
            score = PlayerPrefs.GetInt("score");
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("missionLevel", missionLevel);
        PlayerPrefs.SetInt("highestLevel", highestLevel);
        PlayerPrefs.SetInt("score", score);
    }
}
