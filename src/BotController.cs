/*
 * Calls Activate on each entry of bots, in array order, when Init runs.
 */
using UnityEngine;

public class BotController : MonoBehaviour
{
    public AI[] bots;

    public void Init()
    {
        foreach (AI bot in bots)
        {
            bot.Activate();
        }
    }
}
