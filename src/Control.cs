using UnityEngine;

/// <summary>
/// The street game's player: health, bazooka shots and pause. The score is kept in PlayerData.
/// </summary>
public class Control : MonoBehaviour
{
    public static Control control;

    public int maxHP = 100;
    public int hp = 100;
    public int ammo;

    void Awake()
    {
        control = this;
    }

    public static void AddScore(int score)
    {
        PlayerData.score += score;
    }

    /// <summary>
    /// Health never goes above maxHP. At 0 or below the player is dead: the game pauses and the lose screen shows.
    /// </summary>
    public static void AddHP(int value)
    {
        control.hp = Mathf.Min(control.hp + value, control.maxHP);
        if (control.hp <= 0)
        {
            control.SetPause(true);
            MainConroller.Instance.taskController.lose_screen.SetActive(true);
        }
    }

    public static void AddAmmo(int value)
    {
        control.ammo += value;
    }

    public void SetPause(bool pause)
    {
        Time.timeScale = pause ? 0 : 1;
    }
}
