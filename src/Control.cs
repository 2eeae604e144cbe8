using CnControls;
using UnityEngine;

/// <summary>
/// The street game's player, the goat: driven by the joystick, headbutts, health, bazooka shots and pause. The score is
/// kept in PlayerData.
/// </summary>
public class Control : MonoBehaviour
{
    public static Control control;

    public int maxHP = 100;
    public int hp = 100;
    public int ammo;
    public float speed = 6;
    public float turnSpeed = 120;
    public int damage = 5;
    public float reach = 1;
    private Rigidbody body;

    void Awake()
    {
        control = this;
        body = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// The joystick's "Horizontal" axis turns the goat and "Vertical" drives it forward. It runs in the physics step, so
    /// a pause stops it.
    /// </summary>
    void FixedUpdate()
    {
        transform.Rotate(new Vector3(0, CnInputManager.GetAxis("Horizontal") * turnSpeed * Time.deltaTime, 0));
        Vector3 velocity = transform.forward * CnInputManager.GetAxis("Vertical") * speed;
        velocity.y = body.velocity.y;
        body.velocity = velocity;
    }

    /// <summary>
    /// The attack button: the person in reach is headbutted and loses the goat's damage. ManAI does the rest: it fights
    /// back, flees after the third headbutt and dies at 0.
    /// </summary>
    public void HeadButt()
    {
        ManAI man = PersonInReach();
        if (man == null)
            return;
        man.headButted++;
        man.healthCurrent -= damage;
        man.SetState(2);
    }

    /// <summary>
    /// The nearest live person or animal that touches the sphere of radius reach just in front of the goat, or null.
    /// </summary>
    public ManAI PersonInReach()
    {
        ManAI nearest = null;
        foreach (Collider other in Physics.OverlapSphere(transform.position + transform.forward * reach, reach))
        {
            ManAI man = other.GetComponent<ManAI>();
            if (man != null && man.isOn && (nearest == null || Vector3.Distance(transform.position, man.transform.position) <
                Vector3.Distance(transform.position, nearest.transform.position)))
                nearest = man;
        }
        return nearest;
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
