/*
 * When the object named PLAYER enters the trigger, starts the dizzy timer with 120, hides this
 * pickup, counts a Mushroom item and brings the pickup back after 240 seconds.
 */
using UnityEngine;
using System.Collections;

public class ActivateDizzy : MonoBehaviour {
  
    public PlayerDizzyEffect dizzy;

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "PLAYER")
        {
            dizzy.TurnOnDizzyTimer(120);
            // Runs on the MainConroller, since deactivating this object would stop its own coroutines.
            MainConroller.Instance.StartCoroutine(RessurectItem(240));
            this.gameObject.SetActive(false);
            MainConroller.Instance.taskController.IncrementItem(ItemType.Mushroom);
        }
    }

    IEnumerator RessurectItem(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        gameObject.SetActive(true);
    }
}
