/*
 * Trigger pickup that gives score, health and ammo to Control. Each nonzero amount shows its own
 * popup and counts its own item type on the task controller.
 */
using UnityEngine;
using System;

public class AddScores : MonoBehaviour, IInterractible {

    [SerializeField]
    private int score;
    [SerializeField]
    private int hp;
    [SerializeField]
    private int ammo;
    [SerializeField]
    private bool setInactiveAfterUse;
    [SerializeField]
    private bool regenerate;

    /// <summary>
    /// Set on the first rewarded contact; later Player contacts are ignored until Regenerate clears
    /// it. Without regenerate it stays set, so the pickup gives nothing again even if it stays
    /// active.
    /// </summary>
    private bool block;

    public event Action<IInterractible> OnDeath;

    public string soundOnHit;

    void OnTriggerEnter(Collider other) {
        if (other.transform.tag == "Player" && !block) {
            if (score != 0) {
                Control.AddScore(score);
                // Example: a score of 50 shows "+50" four units above the pickup in white.
                MainConroller.Instance.PopupMessage("+"+score.ToString(), gameObject.transform, Vector3.up * 4f, Color.white);
                MainConroller.Instance.taskController.IncrementItem(ItemType.Coin);
            }
            if (hp != 0) {
                Control.AddHP(hp);
                MainConroller.Instance.PopupMessage("+" + hp.ToString() + " Health", gameObject.transform, Vector3.up * 4f, Color.red);
                MainConroller.Instance.taskController.IncrementItem(ItemType.HealthPack);
            }
            if (ammo != 0) {
                Control.AddAmmo(ammo);
                MainConroller.Instance.PopupMessage("Bazooka +" + ammo.ToString() + " shoots", gameObject.transform, Vector3.up * 4f, Color.blue);
                MainConroller.Instance.taskController.IncrementItem(ItemType.Bazooka);
            }

            block = true;
            // The sound plays on every rewarded contact, even when all three amounts are zero.
            AudioM.PlaySound(soundOnHit);
            if (setInactiveAfterUse) {
                gameObject.SetActive(false);
            }
            if (regenerate) {
                // After 240 seconds Regenerate shows the object again and clears block.
                Invoke("Regenerate", 240);
            }
        }
    }

    private void Regenerate() {
        gameObject.SetActive(true);
        block = false;
    }

    public GameObject ReturnGameObject() {
        return gameObject;
    }
}
