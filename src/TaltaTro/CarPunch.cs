/*
 * Pushes players and NPCs away when they collide with this object, with one shared cooldown
 * between punches. Update counts the cooldown down by frame time. OnCollisionEnter picks a branch
 * by whether the hit object has an enabled PlayerController, then computes a push direction away
 * from this object and calls the target's Punch.
 */
using UnityEngine;

namespace TaltaTro {
    public class CarPunch : MonoBehaviour
    {
        /// <summary>
        /// Seconds until the next punch is allowed. Any value at or below zero means ready, so the
        /// small overshoot below zero left by Update is harmless.
        /// </summary>
        private float delayBeforeNext;
        public float punchForce;
        public float punchFlyForce;

        void Update()
        {
            if (delayBeforeNext>0)
                delayBeforeNext-= Time.deltaTime;
        }

        void OnCollisionEnter(Collision other)
        {
            // A disabled PlayerController is an NPC that nobody drives; the NPC branch below punches it.
            if (other.gameObject.GetComponent<PlayerController>() != null && other.gameObject.GetComponent<PlayerController>().enabled)
            {
                if (delayBeforeNext <= 0)
                {
                    // Unit direction from this object to the target, scaled by punchForce; a
                    // target 3 units along +x gives (punchForce, 0, 0).
                    Vector3 offsetVector = (other.transform.position - transform.position).normalized * punchForce;
                    other.gameObject.GetComponent<PlayerController>().Punch(offsetVector);
                    Debug.Log("Collision done with player");
                    // Both branches set the same cooldown, so punching a player also blocks
                    // punching an NPC for the next second, and the reverse.
                    delayBeforeNext = 1f;
                }
            }
            else if (other.gameObject.GetComponent<NPCController>())
            {
                if (other.gameObject.GetComponent<PlayerController>() != null)
                    if (!other.gameObject.GetComponent<PlayerController>().enabled)
                        if (delayBeforeNext <= 0)
                        {
                            // The NPC push uses a fixed magnitude of 15000 instead of punchForce.
                            Vector3 offsetVector = (other.transform.position - transform.position).normalized * 15000;

                            other.gameObject.GetComponent<NPCController>().Punch(offsetVector);
                            Debug.Log("Collision done with NPC");
                            delayBeforeNext = 1f;
                        }
            }
        }
    }

}
