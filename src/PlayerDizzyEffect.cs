using UnityEngine;
using System.Collections;

/// <summary>
/// On the player: the dizzy effect object is shown while the timer runs. A new timer replaces the running one.
/// </summary>
public class PlayerDizzyEffect : MonoBehaviour
{
    public GameObject effect;

    public void TurnOnDizzyTimer(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(DizzyTimer(seconds));
    }

    IEnumerator DizzyTimer(float seconds)
    {
        effect.SetActive(true);
        yield return new WaitForSeconds(seconds);
        effect.SetActive(false);
    }
}
